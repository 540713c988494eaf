namespace LorriTo.Accomplice.Organizations.FileCabinets.Documents
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Form in which a document download is delivered; the numeric values are part of the data
    /// contract.
    /// </summary>
    [DataContract]
    public enum FileDownLoadType
    {
        [EnumMember]
        Auto = 0,
        [EnumMember]
        Zip = 1,
        [EnumMember]
        PDF = 2
    }
}
