/*
 * Queues log entries from any thread and appends them to a file on one low-priority background
 * thread. The Log overloads only enqueue under a lock on the queue. WatchLogging polls, peeks the
 * head, formats it, rotates and purges files, appends it, and only then dequeues it, so an entry
 * whose write hits an IOException stays at the head and is retried. Dispose cancels the token and
 * waits briefly for the thread, which leaves once the queue is empty. Defining TRACE keeps the
 * TraceSource call compiled in.
 */
#define  TRACE

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Globalization;


namespace LoggerProject
{

    public class LogFileWriter : IDisposable, ILogwriter
    {
        /// <summary>
        /// Receives exceptions caught in the worker loop other than IOExceptions from the write
        /// itself; where they end up depends on the listeners attached to this source name.
        /// </summary>
        TraceSource ts = new TraceSource("LorriTo.Logging");

        Thread _watchlog;
        FileInfo _logfile;
        /// <summary>
        /// Cancelled by Dispose; the worker stops once this is set and the queue is empty.
        /// </summary>
        CancellationTokenSource cts = new CancellationTokenSource();


        public LogFileWriter()
        {
            // The thread starts before the chaining constructors set Id, DisplayName or the file
            // delegate. Until LogFile is non-null, the worker idles and keeps any queued items.
            _watchlog = new Thread((token) => { WatchLogging(cts.Token); }) { IsBackground = true, Priority = ThreadPriority.Lowest };
            // A background thread does not keep the process alive at exit. The lambda ignores its
            // argument and reads the token from cts.
            _watchlog.Start();
        }

        public LogFileWriter(string displayname, string id) : this()
        {
            this.DisplayName = displayname;
            this.Id = id;
        }
        /// <summary>
        /// With a delegate, LogFile calls it on every read, so the target path can change between
        /// entries and the LogFile setter no longer affects reads.
        /// </summary>
        public LogFileWriter(string displayname, string id, System.Func<FileInfo> getlogfile) : this()
        {
            this.DisplayName = displayname;
            this.Id = id;
            this.GetLogFile = getlogfile;
        }


        public TraceEventType LoggingLevel { get; set; } = TraceEventType.Transfer;
        /// <summary>
        /// Worked number: the default 4096 rotates once the file exceeds 4,194,304 bytes; zero or
        /// less turns rotation off.
        /// </summary>
        public int MaximumSizeKB { get; set; } = 4096; // number of Kilobytes (1024 bytes) to allow before rotating logs


        public string DisplayName { get; set; }
        public string Id { get; set; }
        public FileInfo LogFile
        {
            // The worker reads this several times per entry (null check, path, again after
            // rotation), so the delegate runs each time.
            get { if (GetLogFile != null) { return GetLogFile(); } return _logfile; }
            set { _logfile = value; }
        }
        private Func<FileInfo> GetLogFile { get; set; }
        /// <summary>
        /// When true, only the optional bracketed timestamp and the raw message are written, with
        /// no level line, indentation or separator.
        /// </summary>
        public bool IsSimpleLogging { get; set; }
        /// <summary>
        /// Zero or less turns purging off; otherwise rotated files last written more than this many
        /// days ago are deleted before each entry is written.
        /// </summary>
        public int PurgeRotatedLogFileAfterDays { get; set; }

        /// <summary>
        /// Only enqueues and returns; nothing touches the file on the calling thread. Occurred is
        /// stamped by the Logitem constructor, so the time recorded is when Log was called, not
        /// when the line is written.
        /// </summary>
        public void Log(TraceEventType e, string message, bool includedatetime = true, bool useutctime = false)
        {
            lock (Queued)
            {
                Queued.Enqueue(new Logitem
                {
                    Message = message,
                    LogType = e,
                    IncludeDateTime = includedatetime,
                    IsUtcTime = useutctime
                });
            }
        }
        public void Log(string message, TraceEventType level = TraceEventType.Error, bool includedatetime = true, bool useutctime = false)
        {
            lock (Queued)
            {
                Queued.Enqueue(new Logitem
                {
                    Message = message,
                    LogType = level,
                    IncludeDateTime = includedatetime,
                    IsUtcTime = useutctime
                });
            }
        }
        /// <summary>
        /// The exception is flattened with FullStack here, on the caller's thread, so later changes
        /// to it are not reflected.
        /// </summary>
        public void Log(Exception ex, TraceEventType level = TraceEventType.Error, bool includedatetime = true, bool useutctime = false)
        {
            lock (Queued)
            {
                Queued.Enqueue(new Logitem (ex, level)
                {
                    IncludeDateTime = includedatetime,
                    IsUtcTime = useutctime
                });
            }
        }


        /// <summary>
        /// One pending entry; every constructor chains to the level-only one, which stamps Occurred
        /// in local time and sets a placeholder message that the others overwrite.
        /// </summary>
        private class Logitem
        {
            public Logitem(TraceEventType level = TraceEventType.Error)
            {
                this.Occurred = DateTime.Now;
                this.LogType = level;
                this.Message = "Unknown error";
            }
            public Logitem(string message, TraceEventType level = TraceEventType.Error) : this (level)
            {
                this.Message = message;
            }
            public Logitem(Exception ex, TraceEventType level = TraceEventType.Error) : this (level)
            {
                this.Message = FullStackExceptions.FullStack(ex);
            }

            public DateTime Occurred { get; set; }
            public TraceEventType LogType { get; set; }
            public string Message { get; set; }
            public bool IncludeDateTime { get; set; }
            public bool IsUtcTime { get; set; }
        }

        /// <summary>
        /// Shared by callers and the worker, and also used as the lock object for every enqueue,
        /// peek and dequeue.
        /// </summary>
        private Queue<Logitem> Queued = new Queue<Logitem>();
        /// <summary>
        /// Handles at most one entry per pass and then sleeps 100 ms, so it writes roughly ten
        /// entries a second at most.
        /// </summary>
        private void WatchLogging(CancellationToken token)
        {
            while (true)
            {
                try
                {
                    // Execute items in queue
                    if (Queued.Count > 0)
                    {
                        // Checked only when items are pending. A null file leaves the items queued
                        // until a file is assigned, or ends the thread once cancellation is requested.
                        if (LogFile == null)
                        {
                            if (token.IsCancellationRequested)
                            {
                                break;
                            }
                            Thread.Sleep(100);
                            continue;
                        }

                        Logitem current = null;
                        lock (Queued)
                        {
                            // Peek rather than Dequeue leaves the entry at the head until its
                            // write succeeds. The lock is released during formatting and file
                            // work, so callers can keep enqueuing meanwhile.
                            current = Queued.Peek();
                        }

                        if (current != null) // always check
                        {
                            StringBuilder logtext = new StringBuilder();
                            if (current.IncludeDateTime)
                            {
                                if (current.IsUtcTime)
                                {
                                    logtext.Append("[" + current.Occurred.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ", DateTimeFormatInfo.InvariantInfo) + "] ");
                                }
                                else
                                {
                                    // The zz specifier adds the signed hour offset, such as (+02),
                                    // while the UTC form converts the local stamp and ends with Z.
                                    logtext.Append("[" + current.Occurred.ToString("yyyy-MM-ddTHH:mm:ss (zz)", DateTimeFormatInfo.InvariantInfo) + "] ");
                                }
                                if (!IsSimpleLogging)
                                {
                                    // In full mode the timestamp sits on its own line, and the
                                    // level line starts indented by two spaces.
                                    logtext.Append(Environment.NewLine + "  ");
                                }
                            }

                            if (!IsSimpleLogging)
                            {
                                logtext.Append(string.Format("Trace Level: {0}", current.LogType.ToString()));
                                logtext.Append(Environment.NewLine);

                                logtext.Append("  Message Details:" + Environment.NewLine);
                                // Splitting on \n and dropping \r and blank lines makes LF and
                                // CRLF text both come out as tab-indented lines.
                                foreach (string track in current.Message.Split(char.Parse("\n")))
                                {
                                    if (!string.IsNullOrWhiteSpace(track))
                                    {
                                        logtext.Append("\t").Append(track.Replace("\r", "")).AppendLine();
                                    }
                                }

                                logtext.Append("--------------------------------------------------------------------------------------------------------------------" + Environment.NewLine);
                            }
                            else
                            {
                                logtext.AppendLine(current.Message);
                            }

                            // An IOException, for example a file held open elsewhere, skips the
                            // dequeue, so the same entry is retried on the next pass.
                            try
                            {
                                // A fresh FileInfo, with LogFile read again, gives current Exists
                                // and Length values for the size check.
                                var loguse = new FileInfo(this.LogFile.FullName);
                                if (!loguse.Directory.Exists)
                                {
                                    loguse.Directory.Create();
                                }

                                // The check runs before writing, so a file can pass the limit by
                                // one entry. The file is then renamed in place to
                                // name_[ROT-n].ext, where n is the current UTC time as an OLE
                                // Automation date.
                                if (loguse.Exists && MaximumSizeKB > 0 && loguse.Length > 1024 * MaximumSizeKB)
                                {
                                    loguse.MoveTo(Path.Combine(loguse.DirectoryName, Path.GetFileNameWithoutExtension(loguse.Name)) + "_[ROT-" + DateTime.UtcNow.ToOADate().ToString() + "]" + loguse.Extension);
                                    // MoveTo repoints loguse at the renamed file, so it is rebuilt
                                    // to target a new, empty file at the original path.
                                    loguse = new FileInfo(this.LogFile.FullName);
                                }

                                if (PurgeRotatedLogFileAfterDays > 0)
                                {
                                    // Looks only in the log's own directory for files containing
                                    // the base name followed by _[ROT-, and runs on every written
                                    // entry.
                                    foreach (var logrotate in loguse.Directory.EnumerateFiles("*" + Path.GetFileNameWithoutExtension(loguse.Name) + "_[ROT-*", SearchOption.TopDirectoryOnly))
                                    {
                                        if (DateTime.Now.Subtract(logrotate.LastWriteTime).TotalDays > PurgeRotatedLogFileAfterDays)
                                        {
                                            logrotate.Delete();
                                        }
                                    }
                                }

                                // Opens in append mode, creating the file if needed, and closes it
                                // after each entry.
                                using (StreamWriter sw = new StreamWriter(loguse.FullName, true))
                                {
                                    // An empty trim array strips trailing whitespace, so the
                                    // trailing newline from the body is removed before WriteLine
                                    // adds exactly one.
                                    sw.WriteLine(logtext.ToString().TrimEnd(new char[] { }));
                                }

                                lock (Queued)
                                {
                                    // Only callers add entries, at the tail, and only this loop
                                    // removes them, so the head is expected to still be the entry
                                    // just written; a mismatch is thrown to the outer catch.
                                    if (Queued.Dequeue() != current)
                                    {
                                        throw new ApplicationException("Queue overload!!!!!");
                                    }
                                }
                            }
                            catch (IOException)
                            {
                                // need to make sure it writes
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The entry was not dequeued, so it is retried next pass; if cancellation was
                    // already requested, the loop ends with entries still queued.
                    ts.TraceEvent(TraceEventType.Error, 0, ex.FullStack());
                    if (token.IsCancellationRequested)
                    {
                        break;
                    }
                }

                // break out of loop on main application exiting
                if (token.IsCancellationRequested && Queued.Count <= 0)
                {
                    // Leaving only when cancelled and empty lets Dispose flush pending entries
                    // before the thread ends.
                    break;
                }

                Thread.Sleep(100);
            }
        }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// IsDisposed is set even when disposing is false, but cancellation and the join happen
        /// only when it is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    if (cts != null)
                    {
                        if (cts.Token.CanBeCanceled)
                        {
                            // Any exception from cancelling is swallowed so Dispose still reaches
                            // the join.
                            try { cts.Cancel(false); }
                            catch { }
                        }
                    }

                    if (_watchlog != null)
                    {
                        // Worked number: at one entry per 100 ms, the 5 s wait covers about 50
                        // pending entries; after that Dispose returns while the background thread
                        // may keep writing.
                        _watchlog.Join(5000);
                    }
                }
                IsDisposed = true;
            }
        }




        public void Dispose()
        {
            Dispose(true);
        }
    }
}
