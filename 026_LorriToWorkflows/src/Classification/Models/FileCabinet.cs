/*
 * Serializable snapshot of one file cabinet, holding its identity, usability and upper-case flags
 * and its field list; ConvertToFileCabinet builds it from an ICabinet.
 */
namespace LorriTo.Workflows.Classification.Models
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    [System.Serializable()]
    public class FileCabinet
    {
        public FileCabinet()
        {
            // Fields starts empty, so ConvertToFileCabinet can add to it directly and a cabinet
            // with no fields still has a list.
            this.Fields = new List<CabinetField>();
        }

        [DataMember]
        public bool AddIndexEntriesUpperCase { get; set; }

        [DataMember]
        public List<CabinetField> Fields { get; set; }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool Usable { get; set; }
    }
}
