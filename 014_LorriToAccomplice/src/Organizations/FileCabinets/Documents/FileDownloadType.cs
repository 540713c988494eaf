/*
 * Names four download forms with the fixed values 0 to 3; DataContract and EnumMember carry them
 * through data contract serialization.
 */
namespace LorriTo.Accomplice.Organizations.FileCabinets.Documents
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum FileDownLoadType
    {
        [EnumMember]
        NotConverted = 0,
        [EnumMember]
        zip = 1,
        [EnumMember]
        pdf = 2,
        [EnumMember]
        ForEditing = 3
    }
}
