/*
 * Carries a sign-in result: whether it succeeded, the user it produced and a text for the outcome.
 */
using System;

namespace LorriTo.Accomplice.Security
{
    /// <summary>
    /// Outcome of IAgent.Connect.
    /// </summary>
    public class AuthenticatedEventArgs : EventArgs
    {
        public IAuthenticatedUser AuthenticatedAs { get; set; }
        public bool IsAuthenticated { get; set; }
        public string ResultText { get; set; }
    }
}
