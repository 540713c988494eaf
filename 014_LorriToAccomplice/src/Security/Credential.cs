/*
 * Bundles user name, password, authentication type and domain; the three-argument constructor
 * leaves Domain null.
 */
namespace LorriTo.Accomplice.Security
{
    /// <summary>
    /// Sign-in data for IAgent.Connect; the password is held encrypted as a SecurePassword.
    /// </summary>
    public class Credential
    {
        public Credential(string username, string password, AuthenticationType authenticationType)
            : this(username, password, authenticationType, null)
        {
        }

        public Credential(string username, string password, AuthenticationType authenticationType, string domain)
        {
            Username = username;
            // Only the wrapped form of the password is kept, and every property has a private
            // setter, so the object is fixed once built.
            Password = new SecurePassword(password);
            AuthenticationType = authenticationType;
            Domain = domain;
        }

        public string Username { get; private set; }
        public ISecured Password { get; private set; }
        public AuthenticationType AuthenticationType { get; private set; }
        public string Domain { get; private set; }
    }
}
