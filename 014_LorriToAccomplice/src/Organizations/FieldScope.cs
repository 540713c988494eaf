using System.Runtime.Serialization;

namespace LorriTo.Accomplice.Organizations
{
    [DataContract]
    public enum FieldScope
    {
        [EnumMember]
        User = 0,
        [EnumMember]
        System = 1
    }
}
