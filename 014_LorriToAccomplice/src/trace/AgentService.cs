namespace LorriTo.Accomplice.trace
{
    using System.Diagnostics;

    /// <summary>
    /// Switch of the "LorriTo.Accomplice" trace source; off unless the configuration names a level.
    /// </summary>
    public class AgentTraceSwitch : SourceSwitch
    {
        public AgentTraceSwitch() : base("LorriTo.Accomplice", "Off")
        {
        }
    }

    /// <summary>
    /// The trace source that the agent's objects write to.
    /// </summary>
    public class AgentService : IAgentServiceTrace
    {
        public AgentService()
        {
            AgentTraceSwitch = new AgentTraceSwitch();
            AgentTrace = new TraceSource("LorriTo.Accomplice") { Switch = AgentTraceSwitch };
        }

        public AgentTraceSwitch AgentTraceSwitch { get; private set; }
        public TraceSource AgentTrace { get; private set; }

        public SourceLevels TraceSwitchLevel
        {
            get { return AgentTraceSwitch.Level; }
            set { AgentTraceSwitch.Level = value; }
        }
    }
}
