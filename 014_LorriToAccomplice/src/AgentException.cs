using System;

namespace LorriTo.Accomplice
{
    /// <summary>
    /// A failure of the agent (connection, sign-in or a server call).
    /// </summary>
    public class AgentException : Exception
    {
        public AgentException(string message) : base(message)
        {
        }

        public AgentException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    public static class AggregateExceptionExtensions
    {
        /// <summary>
        /// The first inner exception of a (nested) AggregateException, or the exception itself.
        /// </summary>
        public static Exception UnWrap(this AggregateException ex)
        {
            var inner = ex.Flatten().InnerExceptions;
            return inner.Count > 0 ? inner[0] : ex;
        }
    }
}
