/*
 * Holds proxy settings: enabled, the default proxy and the process default credentials, with no
 * proxy URI set.
 */
using System;
using System.Net;
using LorriTo.Accomplice.Security;

namespace LorriTo.Accomplice.RESTAgent.Security
{
    /// <summary>
    /// Proxy configuration
    /// </summary>
    internal class proxy : IProxy
    {
        public proxy()
        {
            IsEnabled = true;
            UseDefaultProxy = true;
            UseDefaultCredentials = true;
            ProxyUri = null;
        }
        public bool IsEnabled { get; set; }
        public bool UseDefaultProxy { get;set; }
        public bool UseDefaultCredentials { get; set; }

        private ICredentials _credentials;
        public ProxyCredential Credentials
        {
            // Each read returns a new ProxyCredential. While UseDefaultCredentials is true, a
            // value stored through the setter is ignored.
            get
            {
                if (UseDefaultCredentials)
                {
                    return new ProxyCredential(CredentialCache.DefaultCredentials);
                }
                return new ProxyCredential(_credentials);
            }
            set
            {
                // Only the wrapped ICredentials is kept; the ProxyCredential object passed in is
                // not.
                _credentials = value.Credentials;
            }
        }

        public Uri ProxyUri { get; set; }
    }
}
