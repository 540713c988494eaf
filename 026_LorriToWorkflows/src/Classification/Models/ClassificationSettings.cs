/*
 * Root settings container for the classification tasks and the connections. The constructor
 * creates both lists empty, but data-contract deserialization skips constructors, so a missing
 * element can still leave a list null.
 */
namespace LorriTo.Workflows.Classification.Models
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    [Serializable()]
    public class ClassificationSettings
    {
        public ClassificationSettings()
        {
            this.Tasks = new List<ClassificationTask>();
            this.Connections = new List<Connection>();
        }

        [DataMember]
        public List<ClassificationTask> Tasks { get; set; }

        [DataMember]
        public List<Connection> Connections { get; set; }
    }
}
