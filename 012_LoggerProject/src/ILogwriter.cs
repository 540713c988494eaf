/*
 * Defines what a log sink exposes: an Id that LogFactory keys its registry on, a display name, and
 * Log overloads taking a message or an exception plus a trace level and timestamp options.
 */
using System;
using System.Diagnostics;


namespace LoggerProject
{
    public enum MessageSource
    {
        UserInterface,
        Service
    }

    public interface ILogwriter
    {
        string Id { get; }
        string DisplayName { get; }

        void Log(TraceEventType e, string message, bool includedatetime = true, bool useutctime = false);
        void Log(string message, TraceEventType level = TraceEventType.Error, bool includedatetime = true, bool useutctime = false);
        void Log(Exception ex, TraceEventType level = TraceEventType.Error, bool includedatetime = true, bool useutctime = false);
    }
}
