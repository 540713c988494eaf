using System;
using System.Diagnostics;

namespace LorriTo.Workflows.Classification.Management
{
    /// <summary>
    /// Writes the management program's failures to the trace listeners.
    /// </summary>
    internal static class TraceLogger
    {
        public static void Error(Exception ex)
        {
            Trace.TraceError($"{ex.Message}\n{ex.StackTrace}");
        }
    }
}
