namespace LorriTo.Accomplice.Security
{
    /// <summary>
    /// Saved sign-in data of a connection: server address, organization, user, password, mode, domain.
    /// </summary>
    public class CredentialV2
    {
        public string host { get; set; }
        public string org { get; set; }
        public string un { get; set; }
        public string pw { get; set; }
        public AuthenticationType authtype { get; set; }
        public string domain { get; set; }
    }
}
