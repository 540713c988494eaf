/*
 * Data-contract enum naming the dialog kinds; EnumMember puts each name in the serialized
 * contract, and the explicit values 0 to 6 fix what integer casts produce.
 */
using System.Runtime.Serialization;

namespace LorriTo.Accomplice.Organizations
{
    [DataContract]
    public enum DialogTypes
    {
        [EnumMember]
        None = 0,
        [EnumMember]
        SearchDialog = 1,
        [EnumMember]
        StoreDialog = 2,
        [EnumMember]
        ResultDialog = 3,
        [EnumMember]
        ResultTree = 4,
        [EnumMember]
        InfoDialog = 5,
        [EnumMember]
        TaskDialog = 6
    }
}
