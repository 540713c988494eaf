/*
 * Data-contract enum of sort directions; Default is 0, so it is what an unset value holds.
 */
using System.Runtime.Serialization;

namespace LorriTo.Accomplice.Organizations
{
    [DataContract]
    public enum SortDirection
    {
        [EnumMember]
        Default = 0,
        [EnumMember]
        Ascending = 1,
        [EnumMember]
        Descending = 2
    }
}
