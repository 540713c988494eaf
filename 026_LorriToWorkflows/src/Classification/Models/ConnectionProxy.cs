/*
 * Serializable proxy settings for a Connection: an enable switch, flags for the default proxy and
 * default credentials, and an explicit URI, user, domain and SecurityString password. No defaults
 * are set, so every flag starts false and every reference starts null.
 */
namespace LorriTo.Workflows.Classification.Models
{
    using System;
    using System.Runtime.Serialization;
    using System.Security;
    using System.Xml.Serialization;

    [DataContract]
    [Serializable()]
    public class ConnectionProxy
    {
        [DataMember]
        [XmlElement]
        public bool IsEnabled { get; set; }

        [DataMember]
        [XmlElement]
        public bool UseDefaultProxy { get; set; }

        [DataMember]
        [XmlElement]
        public bool UseDefaultCredentials { get; set; }

        [DataMember]
        [XmlElement]
        public string ProxyUri { get; set; }

        [DataMember]
        [XmlElement]
        public string UserName { get; set; }

        [DataMember]
        [XmlElement]
        public SecurityString Password { get; set; }

        [DataMember]
        [XmlElement]
        public string Domain { get ; set; }
    }
}
