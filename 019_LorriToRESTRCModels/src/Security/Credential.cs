using System;
using System.Xml.Serialization;

namespace LorriTo.REST.RC.Models.Security
{
    /// <summary>
    /// The remote-capture name of the shared credential (Credentials.Credential): same encrypted
    /// storage and constructors.
    /// </summary>
    [Serializable]
    [XmlType("RCCredential")]
    public class Credential : Credentials.Credential
    {
        public Credential() { }
        public Credential(string in_un, string in_org, string in_host, string in_pw) : base(in_un, in_org, in_host, in_pw) { }
        public Credential(string in_host, string in_org, bool isWinLogin) : base(in_host, in_org, isWinLogin) { }
    }
}
