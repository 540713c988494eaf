/*
 * Data-contract enum choosing whether conditions combine with And or Or.
 */
using System.Runtime.Serialization;

namespace LorriTo.Accomplice.Organizations
{
    [DataContract]
    public enum QueryExpressionOperation
    {
        [EnumMember]
        And = 0,
        [EnumMember]
        Or = 1
    }
}
