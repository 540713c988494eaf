/*
 * A closed set of sign-in modes. The private constructor makes the three static fields the only
 * instances, so modes can be compared by reference. ToString returns Name, so a list bound to
 * these objects shows their text.
 */
using System.Collections.Generic;

namespace LorriTo.Accomplice.Security
{
    /// <summary>
    /// The sign-in modes of the agent; Name is the text saved and shown for it.
    /// </summary>
    public sealed class AuthenticationType
    {
        public static readonly AuthenticationType DocuWare = new AuthenticationType("DocuWare");
        public static readonly AuthenticationType Ntlm = new AuthenticationType("Ntlm");
        public static readonly AuthenticationType ActiveDirectory = new AuthenticationType("ActiveDirectory");

        private AuthenticationType(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public static List<AuthenticationType> OptionsForDropdown()
        {
            // A new list is built on each call in a fixed order, so a caller that changes it
            // leaves the set untouched.
            return new List<AuthenticationType> { DocuWare, Ntlm, ActiveDirectory };
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
