using System.Runtime.Serialization;

namespace LorriTo.Accomplice.Organizations
{
    [DataContract]
    public enum SortDirection
    {
        [EnumMember]
        Default = 0,
        [EnumMember]
        Asc = 1,
        [EnumMember]
        Desc = 2
    }
}
