/*
 * Keeps a password only in encrypted form and returns the plain text through the explicit
 * ISecured.GetSecuredPassword call.
 */
namespace LorriTo.Accomplice.Security
{
    public class SecurePassword : ISecured
    {
        private string _secret = string.Empty;

        public SecurePassword(string password)
        {
            // A null or whitespace password leaves the secret empty; otherwise the random IV makes
            // Value differ on each construction, even for the same password.
            if(!string.IsNullOrWhiteSpace(password))
            {
                _secret = LorriTo.Accomplice.Security.Rijndael.Encrypt(password, true);
            }
        }

        public string Value
        {
            get { return _secret; }
            private set { _secret = value; }
        }

        string ISecured.GetSecuredPassword()
        {
            if(!string.IsNullOrWhiteSpace(_secret))        
            {
                return LorriTo.Accomplice.Security.Rijndael.Decrypt(_secret, true);
            }

            return _secret;
        }
    }
}
