/*
 * Data-contract enum of the value kinds a field can hold; each member has an explicit integer from
 * 0 to 11, so casts to and from int keep their meaning.
 */
using System;
using System.Runtime.Serialization;

namespace LorriTo.Accomplice.Organizations
{
    [DataContract]
    public enum FieldType
    {
        [EnumMember]
        Date = 0,
        [EnumMember]
        DateTime = 1,
        [EnumMember]
        Keyword = 2,
        [EnumMember]
        Memo = 3,
        [EnumMember]
        Numeric = 4,
        [EnumMember]
        Decimal = 5,
        [EnumMember]
        String = 6,
        [EnumMember]
        Table = 7,
        [EnumMember]
        Currency = 8,
        [EnumMember]
        Integer = 9,
        [EnumMember]
        Unknown = 10,
        [EnumMember]
        Dynamic = 11,
    }
}
