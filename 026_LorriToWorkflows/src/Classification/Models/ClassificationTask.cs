namespace LorriTo.Workflows.Classification.Models
{
    using LorriTo.Accomplice.Organizations.FileCabinets.Query;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using LorriTo.Accomplice.Organizations;
    using LorriTo.Accomplice.Organizations.FileCabinets.Metadata;
    using LorriTo.Workflows.Scheduling;

    [DataContract]
    public class ClassificationTask
    {
        public ClassificationTask()
        {
        }

        /// <summary>
        /// Gets or sets the connection Id.
        /// </summary>
        [DataMember]
        [XmlAttribute]
        public string ConnectionId { get; set; }

        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        [DataMember]
        [XmlAttribute]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        [DataMember]
        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the organization Id.
        /// </summary>
        [DataMember]
        [XmlAttribute]
        public string OrganizationId { get; set; }

        /// <summary>
        /// Gets or sets the search cabinet.
        /// </summary>
        [DataMember]
        public FileCabinet Cabinet { get; set; }

        /// <summary>
        /// Gets or sets the classification field to set.
        /// </summary>
        [DataMember]
        public CabinetField ClassificationField { get; set; }

        /// <summary>
        /// The memo field found within the cabinet.
        /// </summary>
        [DataMember]
        public CabinetField FullTextMemoField { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the full-text memo field is to be used as the source of classification.
        /// </summary>
        [DataMember]
        public bool IsFullTextSourceMemoField { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to get the text shot content regardless.
        /// </summary>
        [DataMember]
        public bool IsTextShotFirstAlways { get; set; }

        /// <summary>
        /// Gets or sets the collection of classification values.
        /// </summary>
        [DataMember]
        public List<Classification> Classifications { get; set; }

        /// <summary>
        /// Gets or sets the options for updating success.
        /// </summary>
        [DataMember]
        public CompletionUpdate CompletionUpdateOne { get; set; }

        /// <summary>
        /// Gets or sets the options for updating failure.
        /// </summary>
        [DataMember]
        public CompletionUpdate CompletionUpdateTwo { get; set; }

        /// <summary>
        /// Gets or sets the search dialog Id.
        /// </summary>
        [DataMember]
        public string SearchDialogId { get; set; }

        /// <summary>
        /// Gets or sets the result dialog Id.
        /// </summary>
        [DataMember]
        public string ResultDialogId { get; set; }

        /// <summary>
        /// Gets the expression used for search.
        /// </summary>
        [DataMember]
        public QueryExpression QueryExpression { get; set; }

        /// <summary>
        /// Gets or sets the workflow schedule.
        /// </summary>
        [DataMember]
        public Schedule Schedule { get; set; }
    }
}
