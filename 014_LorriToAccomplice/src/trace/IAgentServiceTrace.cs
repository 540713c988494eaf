/*
 * Exposes a TraceSource for agent tracing, its AgentTraceSwitch, and a settable SourceLevels
 * threshold.
 */
namespace LorriTo.Accomplice.trace
{
    using System.Diagnostics;

    public interface IAgentServiceTrace
    {
        AgentTraceSwitch AgentTraceSwitch { get; }
        TraceSource AgentTrace { get; }
        SourceLevels TraceSwitchLevel { get; set; }
    }
}
