/*
 * Marks types that expose one parameterless save operation with no result.
 */
namespace LorriTo.REST.Stapler
{
    public interface ISaveable
    {
        void save();
    }
}
