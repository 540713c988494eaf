using System.Diagnostics;

namespace LoggerProject
{
    /// <summary>
    /// The one-line detail log ImportJob writes to (`Logger.writeLog`): it goes to the first log
    /// writer the running program wired up in LogFactory, or nowhere when there is none.
    /// </summary>
    internal static class Logger
    {
        public static void writeLog(string message)
        {
            LogFactory.GetFirstLogWriter()?.Log(message, TraceEventType.Information);
        }
    }
}
