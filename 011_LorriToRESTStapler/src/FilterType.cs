/*
 * Filter modes matching the date set, minus its one-sided and relative bounds.
 */
namespace LorriTo.REST.Stapler
{
    public enum FilterType
    {
        equal,
        notequal,
        empty,
        notempty,
        between
    }
}
