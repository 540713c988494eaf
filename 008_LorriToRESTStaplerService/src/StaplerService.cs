/*
 * Runs as a Windows service that loads saved staple jobs from XML location lists under the common
 * application data folder and fires each one on its own System.Timers.Timer. OnStart fills three
 * dictionaries keyed by job ID: jobs, their lazily opened DocuWare connections, and their timers.
 * startTimer then attaches a daily or a recurring handler to each timer. Both handlers stop their
 * timer, call runJob, and restart the timer in a finally block, so the timer is not counting while
 * a job runs. runJob checks the background license, connects when needed, tries a failing run up
 * to three times, then disconnects.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceProcess;
using System.Threading;
using LorriTo.REST.DocuWareMethods;
using LorriTo.REST.Stapler.StapleObject;
using SchedulerObject;
using KCLibs.Applications;
using LorriTo.REST.Stapler.Resources;
using System.Collections.Generic;
using CGLibs.Serialization;
using DocuWare.Platform.ServerClient;
using LoggerProject;
using System.Timers;

namespace LorriTo.REST.Stapler.Service
{
    public class StaplerService : ServiceBase
    {
        private System.ComponentModel.IContainer components;

        private static object lockObject = new object();

        private static CancellationTokenSource cancelToken = new CancellationTokenSource();

        /// <summary>
        /// Shared license checker: runJob reads IsModuleLicenseValid before each attempt, and
        /// OnStop stops it.
        /// </summary>
        private static BackgroundLicenseService bls { get; set; }

        /// <summary>
        /// Loaded jobs keyed by job ID; only jobs whose schedule type is not None are added.
        /// </summary>
        private Dictionary<int, StapleObj> jobs = new Dictionary<int, StapleObj>();

        /// <summary>
        /// Holds one entry per job ID, where null means no open connection; runJob connects when it
        /// finds null and sets the entry back to null after each scheduled run.
        /// </summary>
        private static Dictionary<int, ServiceConnection> jobConnections = new Dictionary<int, ServiceConnection>();

        /// <summary>
        /// Filled by startTimer; the handlers look up their own timer here by key to stop it and
        /// restart it.
        /// </summary>
        private Dictionary<int, System.Timers.Timer> timers = new Dictionary<int, System.Timers.Timer>();

        public StaplerService()
        { InitializeComponent(); }

        /// <summary>
        /// Every loading error is caught and logged, so OnStart returns normally even when no jobs
        /// were loaded.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            try
            {
                CGLibs.Serialization.Convertor.Settings.StripXmlNameSpaces = false;
                // The file name is built inside a delegate the writer calls, so its month, day and
                // year parts (not zero-padded) are taken when that delegate runs.
                LogFactory.WireUp(() => new LogFileWriter("Stapler Service Logwriter", "STAPLER", () => new FileInfo($"{Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)}\\{logpaths.serviceLogFile}{DateTime.Now.Month}-{DateTime.Now.Day}-{DateTime.Now.Year}.txt")) { IsSimpleLogging = true, LoggingLevel = TraceEventType.Verbose, MaximumSizeKB = 0, PurgeRotatedLogFileAfterDays = 14 });

                Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = CultureInfo.CurrentUICulture;

                string userdir = $"{Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)}/";

                // Creating the folder up front keeps Directory.GetDirectories below from throwing
                // on a first start.
                if (!Directory.Exists(userdir + logpaths.appStoreFolder))
                {
                    Directory.CreateDirectory(userdir + logpaths.appStoreFolder);
                }

                FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);

                LogFactory.GetLogWriter("STAPLER")?.Log(TraceEventType.Verbose, String.Format(service.serviceStarted, fvi.FileVersion), true);

                bls = new BackgroundLicenseService("NORSAREL DWH ST V7.0.0.0", 3600000);
                // Messages and errors from the license service are only logged, through
                // licenseMessage and licenseError.
                bls.SetAllHandlers(licenseMessage, licenseError);
                bls.Start();

                bls.ClearAllButFailedAndError();

                // Only subfolders holding a location list are read; any others are skipped without
                // a log entry.
                foreach (string folder in Directory.GetDirectories(userdir + logpaths.appStoreFolder))
                {
                    if (File.Exists($@"{folder}{logpaths.StaplerObjectFolder}{logpaths.soLocsFile}"))
                    {
                        var locs = CGLibs.Serialization.Convertor.Translate.FromXmlFile<List<StoredObject>>($@"{folder}{logpaths.StaplerObjectFolder}{logpaths.soLocsFile}");

                        foreach (StoredObject loc in locs)
                        {
                            if (File.Exists(loc.Path))
                            {
                                StapleObj job = CGLibs.Serialization.Convertor.Translate.FromXmlFile<StapleObj>(loc.Path);
                                // Jobs with no schedule are never added, so this service never
                                // runs them.
                                if (job.Schedule.Type != SchedulerType.None)
                                {
                                    // Dictionary.Add throws on a duplicate job ID; the outer catch
                                    // then logs a start failure and loads no further jobs, while
                                    // jobs already started keep their timers.
                                    jobs.Add(job.ID, job);
                                    // The null placeholder lets later lookups by key succeed
                                    // before any connection exists.
                                    jobConnections.Add(job.ID, null);

                                    LogFactory.GetLogWriter("STAPLER")?.Log(TraceEventType.Verbose, String.Format(service.jobAdded, job.ID, job.Name), true);

                                    // Set up scheduler timer for job
                                    startTimer(job.ID);
                                }
                            }
                            else
                            {
                                LogFactory.GetLogWriter("STAPLER")?.Log(TraceEventType.Verbose, string.Format(service.jobNotFound, loc.Path), true);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // If logging the localized message fails, a fixed English message is tried, and a
                // failure of that is ignored.
                try
                {
                    LogFactory.GetLogWriter("STAPLER")?.Log(TraceEventType.Verbose, $"{service.failedToStart}\n{ex}", true);
                }
                catch
                {
                    try
                    {
                        LogFactory.GetLogWriter("STAPLER")?.Log(TraceEventType.Verbose, $"ERROR: Failed to properly start Stapler\n{ex}", true);
                    }
                    catch
                    { }
                }
            }
        }

        /// <summary>
        /// Each cleanup step has its own try, so a failure in one does not skip the rest.
        /// </summary>
        protected override void OnStop()
        {
            try
            {
                foreach (KeyValuePair<int, System.Timers.Timer> keyPair in timers)
                {
                    try
                    {
                        keyPair.Value?.Dispose();
                    }
                    catch
                    { }
                }

                foreach (KeyValuePair<int, ServiceConnection> keyPair in jobConnections)
                {
                    try
                    {
                        keyPair.Value?.Disconnect();
                    }
                    catch
                    { }
                }

                try
                {
                    // bls is null if OnStart failed before creating it; the exception that follows
                    // is swallowed here.
                    bls.Stop();
                }
                catch
                { }

                LogFactory.GetLogWriter("STAPLER")?.Log(TraceEventType.Verbose, service.serviceStopped ?? "", true);
                // Writes out the queued lines before the process ends.
                (LogFactory.GetLogWriter("STAPLER") as IDisposable)?.Dispose();
            }
            catch (Exception ex)
            {
                LogFactory.GetLogWriter("STAPLER")?.Log(TraceEventType.Verbose, $"{service.failedToStop}\n{ex}", true);
            }
        }

        /// <summary>
        /// Creates, registers and starts the timer for one loaded job; a failure is logged and
        /// leaves that job without a timer.
        /// </summary>
        private void startTimer(int key)
        {
            try
            {
                System.Timers.Timer t = new System.Timers.Timer();
                // System.Timers.Timer rejects an interval of zero or less with an exception, which
                // is caught below before the timer is registered.
                t.Interval = jobs[key].Schedule.MSInterval;
                t.Enabled = true;
                timers.Add(key, t);

                // Daily jobs use dailyScheduler; every other type that reaches here uses
                // recurScheduler.
                if (jobs[key].Schedule.Type == SchedulerType.Daily)
                {
                    t.Elapsed += (object sender, ElapsedEventArgs e) => { dailyScheduler(sender, e, key); };
                    LogFactory.GetLogWriter("STAPLER")?.Log(TraceEventType.Verbose, $"{string.Format(service.noticeNewDaily, jobs[key].ID, jobs[key].Name)}\n{string.Format(service.nextRunAt, jobs[key].Schedule.NextDailyRunTime)}", true);
                }
                else
                {
                    t.Elapsed += (object sender, ElapsedEventArgs e) => { recurScheduler(sender, e, key); };
                    LogFactory.GetLogWriter("STAPLER")?.Log(TraceEventType.Verbose, $"{string.Format(service.noticeNewRecur, jobs[key].ID, jobs[key].Name)}\n{string.Format(service.recurInterval, (t.Interval / 1000d), jobs[key].Schedule.RecurrentRunDaysString)}", true);
                }

                t.Start();
            }
            catch (Exception ex)
            {
                LogFactory.GetLogWriter("STAPLER")?.Log(TraceEventType.Verbose, $"{string.Format(service.failStartTimer, jobs[key].ID, jobs[key].Name)}\n{ex}", true);
            }
        }

        /// <summary>
        /// Runs a daily job, then sets the next interval so that firings stay about 24 hours apart.
        /// </summary>
        private void dailyScheduler(object sender, ElapsedEventArgs e, int key)
        {
            // Captured before the run so that the whole run, including retries and padding sleep,
            // can be subtracted from the next interval.
            DateTime start = DateTime.Now;
            // An OperationCanceledException from the run is swallowed without logging; any other
            // exception is logged.
            try
            {
                // Stopping first keeps the timer from firing again during the run.
                timers[key].Stop();
                LogFactory.GetLogWriter("STAPLER")?.Log(TraceEventType.Verbose, string.Format($"{service.dailyScheduleStart}", jobs[key].ID, jobs[key].Name) ?? "", true);
                runJob(key, 0, true);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                LogFactory.GetLogWriter("STAPLER")?.Log(TraceEventType.Verbose, $"{string.Format(service.failRunDaily, jobs[key].ID, jobs[key].Name)}\n{ex}", true);
            }
            finally
            {
                // Example: a run that takes 5 minutes (300,000 ms) gives 86,400,000 − 300,000 =
                // 86,100,000 ms, so the next start lands at the same clock time as this one.
                timers[key].Interval = 1000 * 60 * 60 * 24 - (DateTime.Now - start).TotalMilliseconds;
                timers[key].Start();
                LogFactory.GetLogWriter("STAPLER")?.Log(TraceEventType.Verbose, string.Format($"{service.dailyScheduleRun}", jobs[key].ID, jobs[key].Name) ?? "", true);
            }
        }

        /// <summary>
        /// Runs a recurring job on each firing, but only on the weekdays listed in its schedule.
        /// </summary>
        private void recurScheduler(object sender, ElapsedEventArgs e, int key)
        {
            try
            {
                timers[key].Stop();
                LogFactory.GetLogWriter("STAPLER")?.Log(TraceEventType.Verbose, string.Format($"{service.recurScheduleStart}", jobs[key].ID, jobs[key].Name) ?? "", true);

                // The weekday is read from local time when the timer fires; on a day that is not
                // listed, the timer just restarts.
                if (jobs[key].Schedule.Days.Contains(DateTime.Now.DayOfWeek))
                {
                    runJob(key, 0, true);
                }
            }
            catch (OperationCanceledException)
            { }
            catch (Exception ex)
            {
                LogFactory.GetLogWriter("STAPLER")?.Log(TraceEventType.Verbose, $"{string.Format(service.failRunRecur, jobs[key].ID, jobs[key].Name)}\n{ex}", true);
            }
            finally
            {
                // The interval is left unchanged, so the next firing comes MSInterval after this
                // handler finishes.
                timers[key].Start();
                LogFactory.GetLogWriter("STAPLER")?.Log(TraceEventType.Verbose, string.Format($"{service.recurScheduleRun}", jobs[key].ID, jobs[key].Name) ?? "", true);
            }
        }

        /// <summary>
        /// Runs one job; attempt counts retries, and first marks the outermost call, which alone
        /// does the cleanup.
        /// </summary>
        private void runJob(int key, int attempt = 0, bool first = true)
        {
            try
            {
                // If the license is invalid, nothing runs and nothing is logged, but the finally
                // block still disconnects and pads.
                if (bls.IsModuleLicenseValid)
                {
                    StapleObj job = jobs[key];

                    // A connection left from a failed attempt is reused by the retry; if connect
                    // threw, the entry is still null and the retry connects again.
                    if (jobConnections[key] == null)
                    {
                        connect(key);
                    }

                    var results = job.RunJob(jobConnections[key]);
                    if (results.WasRunSuccessful)
                    {
                        LogFactory.GetLogWriter("STAPLER")?.Log(TraceEventType.Verbose, $"{String.Format(service.jobSucceeded, job.ID, job.Name)}\n{results.GetActionDetailsString(job.UseDetailedLogging)}", true);
                    }
                    else
                    {
                        LogFactory.GetLogWriter("STAPLER")?.Log(TraceEventType.Verbose, $"{String.Format(service.jobFailed, job.ID, job.Name)}\n{results.ex}", true);
                    }

                    // A run reported as successful is still treated as failed if it carries an
                    // exception.
                    if (results.ex != null)
                    {
                        throw results.ex;
                    }
                }
            }
            catch (Exception ex)
            {
                LogFactory.GetLogWriter("STAPLER")?.Log(TraceEventType.Verbose, $"{string.Format(service.failToRunJob, jobs[key].ID, jobs[key].Name)}\n{ex}", true);

                // Attempts 0 and 1 retry, and attempt 2 rethrows, so there are at most three runs.
                // The exception passes back through the earlier calls to the scheduler handler,
                // which logs it.
                if (attempt < 2)
                {
                    runJob(key, attempt + 1, false);
                }
                else
                {
                    throw ex;
                }
            }
            finally
            {
                // Retries pass false, so disconnecting and padding happen once, after all attempts
                // have finished.
                if (first)
                {
                    try
                    {
                        if (jobConnections.Keys.Contains(key) && jobConnections[key] != null)
                        {
                            jobConnections[key].Disconnect();
                            jobConnections[key] = null;
                        }
                    }
                    catch
                    { }

                    // Example: with a 30,000 ms interval this sleeps 90,001 ms while the timer is
                    // stopped, so at least about 120,001 ms pass between the end of one run and
                    // the next firing.
                    if (timers[key].Interval < 120001)
                    {
                        Thread.Sleep(120001 - (int)timers[key].Interval); // backup delay in case things spin out of control
                    }
                }
            }
        }

        /// <summary>
        /// Opens the job's connection and stores it in jobConnections.
        /// </summary>
        private void connect(int key)
        {
            try
            {
                StapleObj job = jobs[key];

                // Passing true selects Windows login; any other LoginType passes false.
                var serv = DWMethods.connectToDocuWare(job.Creds.pw, job.Creds.un, job.Creds.host, job.Creds.org, job.Login == LoginType.windows);

                LogFactory.GetLogWriter("STAPLER")?.Log(TraceEventType.Verbose, $"{service.connectionInfo}\n{String.Format(service.newConnection, jobs[key].ID, jobs[key].Name, Environment.NewLine, serv.ServiceDescription.Version)}", true);

                // The connection is stored only after it opens; on failure the entry stays null.
                jobConnections[key] = serv;
            }
            catch (Exception ex)
            {
                LogFactory.GetLogWriter("STAPLER")?.Log(TraceEventType.Verbose, $"{string.Format(service.failStartConnection, jobs[key].ID, jobs[key].Name)}\n{ex}", true);
                // The exception is rethrown so that runJob's retry logic sees the failure.
                throw ex;
            }
        }

        /// <summary>
        /// Handler registered with the license service; it only logs the message.
        /// </summary>
        private void licenseMessage(string message)
        {
            LogFactory.GetLogWriter("STAPLER")?.Log(TraceEventType.Verbose, $"{service.licenseMessage}\n{message}", true);
        }

        /// <summary>
        /// Handler registered with the license service; it only logs the exception.
        /// </summary>
        private void licenseError(Exception ex)
        {
            LogFactory.GetLogWriter("STAPLER")?.Log(TraceEventType.Verbose, $"{service.licenseError}\n{ex}", true);
        }

        /// <summary>
        /// Disposes the designer component container before base cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ServiceName = "StaplerService";
        }

        #endregion Component Designer generated code
    }
}
