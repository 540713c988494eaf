/*
 * Data model for one classification rule that pairs a Pattern with the Value it assigns, along
 * with matching options and a pass priority. It serializes through both data-contract and XML
 * attributes, and ToString builds a one-line label for display.
 */
namespace LorriTo.Workflows.Classification.Models
{
    using System;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    [DataContract]
    [Serializable()]
    public class Classification
    {
        public Classification()
        {
            // Every new instance gets a fresh GUID Id, so two rules share an Id only when one is
            // set afterwards, for example by deserialization.
            this.Id = Guid.NewGuid().ToString();
            this.PassPriority = 0;
        }

        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// This UI-only flag is left out of both data-contract and XML output, so it reads false
        /// again after a round trip.
        /// </summary>
        [IgnoreDataMember]
        [XmlIgnore]
        public bool UiIsDuplicate { get; set; }

        [DataMember]
        [XmlAttribute]
        public bool IsCaseSensitive { get; set; }

        [DataMember]
        [XmlAttribute]
        public bool IsExactMatch { get; set; }

        /// <summary>
        /// Priority is likewise excluded from both serializers, so only PassPriority survives a
        /// save and load.
        /// </summary>
        [IgnoreDataMember]
        [XmlIgnore]
        public int Priority { get; set; }

        [DataMember]
        [XmlAttribute]
        public int PassPriority { get; set; }

        [DataMember]
        public string Pattern { get; set; }

        [DataMember]
        public string Value { get; set; }

        public override string ToString()
        {
            // ToString replaces a blank Id in place, so calling it for display can change Id.
            if (string.IsNullOrWhiteSpace(this.Id))
            {
                this.Id = Guid.NewGuid().ToString();
            }

            // Example: with UiIsDuplicate true, Value "Invoice", Pattern null and PassPriority 2,
            // the result is "**DUPLICATE**Invoice : null [Priority: 2] - [Id: <guid>]".
            return 
            string.Concat(
                (this.UiIsDuplicate ? "**DUPLICATE**" : ""),
                (this.Value ?? "null"),
                " : ", 
                (this.Pattern ?? "null"), 
                " [Priority: ",
                this.PassPriority.ToString(),
                "] - [Id: ",
                this.Id,
                "]");
        }
    }
}
