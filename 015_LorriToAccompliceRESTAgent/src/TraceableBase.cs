/*
 * Gives each derived object its own AgentService instance. It offers helpers that write warning,
 * information and error events to that service's AgentTrace, always with event id 0.
 */
using System;
using System.Diagnostics;
using LorriTo.Accomplice.trace;

namespace LorriTo.Accomplice.RESTAgent
{
    internal class TraceableBase
    {
        private IAgentServiceTrace trace;


        public TraceableBase()
        {
            trace = new AgentService();
        }

        internal void TraceWarning(string message)
        {
            trace.AgentTrace.TraceEvent(TraceEventType.Warning, 0, message);
        }
        internal void TraceInformation(string message)
        {
            trace.AgentTrace.TraceEvent(TraceEventType.Information, 0, message);
        }
        internal void TraceError(string message)
        {
            trace.AgentTrace.TraceEvent(TraceEventType.Error, 0, message);
        }
        internal void TraceException(Exception ex)
        {
            // The message and stack trace are joined by a newline; inner exceptions are not
            // written.
            trace.AgentTrace.TraceEvent(TraceEventType.Error, 0, ex.Message + "\n" + ex.StackTrace);
        }
    }
}
