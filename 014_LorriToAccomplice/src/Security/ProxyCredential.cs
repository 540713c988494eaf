using System.Net;

namespace LorriTo.Accomplice.Security
{
    /// <summary>
    /// Credentials handed to the proxy of the agent's connection.
    /// </summary>
    public class ProxyCredential
    {
        public ProxyCredential(string username, string password, string domain)
            : this(new NetworkCredential(username, password, domain))
        {
        }

        public ProxyCredential(ICredentials credentials)
        {
            Credentials = credentials;
        }

        public ICredentials Credentials { get; private set; }
    }
}
