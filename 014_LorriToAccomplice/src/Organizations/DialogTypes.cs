using System.Runtime.Serialization;

namespace LorriTo.Accomplice.Organizations
{
    [DataContract]
    public enum DialogTypes
    {
        [EnumMember]
        Unknown = 0,
        [EnumMember]
        Search = 1,
        [EnumMember]
        Store = 2,
        [EnumMember]
        ResultList = 3,
        [EnumMember]
        ResultTree = 4,
        [EnumMember]
        InfoDialog = 5,
        [EnumMember]
        TaskList = 6
    }
}
