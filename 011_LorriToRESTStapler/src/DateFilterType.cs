/*
 * Enumerates date filter modes: equality, emptiness, fixed bounds and ranges, plus past or next
 * windows.
 */
namespace LorriTo.REST.Stapler
{
    public enum DateFilterType
    {
        equal,
        notequal,
        empty,
        notempty,
        after,
        before,
        between,
        withinpast,
        withinnext,
        afterpast,
        afternext,
        beforepast,
        beforenext,
    }
}
