/*
 * Plain data holder for one cabinet field's metadata, serialized through data-contract attributes.
 * FileCabinetExtensions fills it by copying each property from an ICabinetField, and FileCabinet,
 * ClassificationTask and CompletionUpdate carry it.
 */
namespace LorriTo.Workflows.Classification.Models
{
    using System.Runtime.Serialization;
    using LorriTo.Accomplice.Organizations;
    using LorriTo.Accomplice.Organizations.FileCabinets.Metadata;

    [DataContract]
    [System.Serializable()]
    public class CabinetField : IField
    {
        #region *** Implementation of IField ***

        [DataMember]
        public string DbName { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public FieldType FieldType { get; set; }

        [DataMember]
        public string FixedEntry { get; set; }

        /// <summary>
        /// No range check is made here: Length and the other values are stored exactly as they are
        /// copied or deserialized.
        /// </summary>
        [DataMember]
        public int Length { get; set; }

        [DataMember]
        public bool NotEmpty { get; set; }

        [DataMember]
        public FieldScope Scope { get; set; }

        [DataMember]
        public bool UseAsDocumentName { get; set; }
        #endregion
    }
}
