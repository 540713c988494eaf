/*
 * Data-contract enum telling whether a field is local or global.
 */
using System.Runtime.Serialization;

namespace LorriTo.Accomplice.Organizations
{
    [DataContract]
    public enum FieldScope
    {
        [EnumMember]
        Local = 0,
        [EnumMember]
        Global = 1
    }
}
