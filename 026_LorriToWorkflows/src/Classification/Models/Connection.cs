/*
 * Serializable description of one server connection: its identity, credentials, target
 * organization and URI, plus optional ConnectionProxy settings. Passwords are held as
 * SecurityString, which serializes as text produced by SymmetricEncryptor rather than as the plain
 * password.
 */
namespace LorriTo.Workflows.Classification.Models
{
    using System;
    using System.Runtime.Serialization;
    using System.Security;
    using System.Xml.Serialization;

    [DataContract]
    [Serializable()]
    public class Connection
    {
        public Connection()
        {

            // Each new connection gets a fresh GUID string, and deserialization overwrites it with
            // the stored value.
            this.ConnectionId = Guid.NewGuid().ToString();
        }

        [DataMember]
        [XmlAttribute]
        public string ConnectionId { get; set; }

        [DataMember]
        [XmlAttribute]
        public string Name { get; set; }

        [DataMember]
        [XmlAttribute]
        public bool IsValidated { get; set; }

        /// <summary>
        /// Defaults to a fixed mode name, which stays in place unless deserialization or a caller
        /// overwrites it.
        /// </summary>
        [DataMember]
        [XmlElement]
        public string AuthenticationMode { get; set; } = "DocuWare";

        [DataMember]
        [XmlElement]
        public ConnectionProxy Proxy { get; set; }

        [DataMember]
        [XmlElement]
        public string UserName { get; set; }

        [DataMember]
        [XmlElement]
        public string Domain { get; set; }

        /// <summary>
        /// Written through SecurityString's own XML handling as encrypted element text.
        /// </summary>
        [DataMember]
        [XmlElement]
        public SecurityString Password { get; set; }

        [DataMember]
        [XmlElement]
        public string Organization { get; set; }

        [DataMember]
        [XmlElement]
        public string Uri { get; set; }
    }
}
