/*
 * A Windows service that loads every scheduled import job from each organization folder in the
 * common app data store and runs each job on its own timer. OnStart wires up the file log, starts
 * the license check, and creates one timer per job. Each Elapsed handler stops its timer, runs the
 * job through runJob, and restarts the timer. runJob connects on demand, imports, logs the result
 * and then disconnects. The jobs, connections and timers dictionaries share the job id as key, and
 * OnStop cancels the shared token, disposes the timers and disconnects.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using System.Timers;
using CGLibs.Serialization.Convertor;
using DocuWare.Platform.ServerClient;
using KCLibs.Applications;
using LoggerProject;
using LorriTo.REST.DocuWareMethods;
using LorriTo.REST.TI.ImportJobObject;
using LorriTo.REST.TI.Service.Resources;
using SchedulerObject;
using StoredObjects;
using UsageTracker;

namespace LorriTo.REST.TI.Service
{
    /// <summary>
    /// Runs the saved tray-import jobs of every organization on their daily or recurring schedule.
    /// </summary>
    public class TrayImportService : ServiceBase
    {
        // The TrayImport window saves its jobs here (the same values as its logpaths resources):
        // <CommonAppData>/<appStoreFolder><organization><importJobsFolder><ijLocsFile>.
        internal const string appStoreFolder = "DWAddOns/Tray Import/appstore/";
        internal const string importJobsFolder = "/importjobs/";
        internal const string ijLocsFile = "ImportJob_Locations.xml";
        internal const string serviceLogFile = "DWAddOns/Tray Import/log/TrayImportService";

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// One token serves all runs. Every job.Import call receives it, and OnStop cancels it.
        /// </summary>
        private static CancellationTokenSource cancelToken = new CancellationTokenSource();

        private static BackgroundLicenseService bls { get; set; }

        private Usage use;

        /// <summary>
        /// jobs, jobConnections and timers share job ids as keys. Each job added here gets a null
        /// connection entry and a timer.
        /// </summary>
        private Dictionary<int, ImportJob> jobs = new Dictionary<int, ImportJob>();

        /// <summary>
        /// A connection exists only during a run and is null between runs.
        /// </summary>
        private Dictionary<int, ServiceConnection> jobConnections = new Dictionary<int, ServiceConnection>();

        private Dictionary<int, System.Timers.Timer> timers = new Dictionary<int, System.Timers.Timer>();

        /// <summary>
        /// The writer is looked up on each use and is null until LogFactory.WireUp has run, hence
        /// the ?. on every call.
        /// </summary>
        private static ILogwriter log => LogFactory.GetLogWriter("TI");

        public TrayImportService()
        { InitializeComponent(); }

        protected override void OnStart(string[] args)
        {
            try
            {
                string userdir = $"{Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)}/";
                // The log file name ends in month-day-year without zero padding, so each day gets
                // its own file. Rotated files are purged after 14 days.
                LogFactory.WireUp(() => new LogFileWriter("Tray Import Service Logwriter", "TI", () => new FileInfo($"{userdir}{serviceLogFile}{DateTime.Now.Month}-{DateTime.Now.Day}-{DateTime.Now.Year}.txt")) { IsSimpleLogging = true, LoggingLevel = TraceEventType.Verbose, MaximumSizeKB = 0, PurgeRotatedLogFileAfterDays = 14 });

                if (!Directory.Exists(userdir + appStoreFolder))
                {
                    Directory.CreateDirectory(userdir + appStoreFolder);
                }

                log?.Log(TraceEventType.Verbose, ServiceMain.serviceStarted, true);

                // The license is checked again every hour; without one no job runs.
                bls = new BackgroundLicenseService("KC DWH TI V7.0.0.0", 3600000);
                bls.SetAllHandlers(licenseMessage, licenseError);
                bls.Start();
                bls.ClearAllButFailedAndError();

                // The trial counter every run draws its uses from.
                use = new Usage();

                // Each subfolder of the store is one organization. Folders without a locations
                // file are skipped, and locations whose job file no longer exists are ignored.
                foreach (string folder in Directory.GetDirectories(userdir + appStoreFolder))
                {
                    if (File.Exists($"{folder}{importJobsFolder}{ijLocsFile}"))
                    {
                        var locs = Translate.FromXmlFile<List<StoredObject>>($"{folder}{importJobsFolder}{ijLocsFile}");

                        foreach (StoredObject loc in locs.Where(m => File.Exists(m.Path)))
                        {
                            ImportJob job = Translate.FromXmlFile<ImportJob>(loc.Path);
                            // Jobs without a schedule are only run once from the window.
                            if (job.Schedule.Type != SchedulerType.None)
                            {
                                // A second job with an id that is already loaded makes Add throw.
                                // The catch below then ends loading for all remaining jobs.
                                jobs.Add(job.ID, job);
                                jobConnections.Add(job.ID, null);

                                log?.Log(TraceEventType.Verbose, String.Format(ServiceMain.jobAdded, job), true);

                                startTimer(job.ID);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log?.Log(TraceEventType.Verbose, $"{ServiceMain.failedToStart}\n{ex}", true);
            }
        }

        protected override void OnStop()
        {
            try
            {
                cancelToken.Cancel();

                foreach (System.Timers.Timer t in timers.Values)
                {
                    t?.Dispose();
                }

                foreach (ServiceConnection conn in jobConnections.Values)
                {
                    try
                    {
                        // Disconnect errors are swallowed so that one failing connection does not
                        // keep the others from closing.
                        conn?.Disconnect();
                    }
                    catch
                    { }
                }

                bls?.Stop();

                log?.Log(TraceEventType.Verbose, ServiceMain.serviceStopped, true);
                // Disposing the writer writes out what is still queued before the process ends.
                (log as IDisposable)?.Dispose();
            }
            catch (Exception ex)
            {
                log?.Log(TraceEventType.Verbose, $"{ServiceMain.failedToStop}\n{ex}", true);
            }
        }

        private void startTimer(int key)
        {
            try
            {
                System.Timers.Timer t = new System.Timers.Timer();
                // MSInterval sets the first wait. A daily job resets its interval after each run,
                // while a recurring job keeps this one.
                t.Interval = jobs[key].Schedule.MSInterval;
                timers.Add(key, t);

                if (jobs[key].Schedule.Type == SchedulerType.Daily)
                {
                    t.Elapsed += (object sender, ElapsedEventArgs e) => { dailyScheduler(key); };
                    log?.Log(TraceEventType.Verbose, $"{string.Format(ServiceMain.noticeNewDaily, jobs[key].Name)}\n{string.Format(ServiceMain.nextRunAt, jobs[key].Schedule.NextDailyRunTime)}", true);
                }
                else
                {
                    t.Elapsed += (object sender, ElapsedEventArgs e) => { recurScheduler(key); };
                    // The interval is logged in minutes, so 900000 ms shows as 15.
                    log?.Log(TraceEventType.Verbose, $"{string.Format(ServiceMain.noticeNewRecur, jobs[key].Name)}\n{string.Format(ServiceMain.recurInterval, t.Interval / 60000d)}", true);
                }

                t.Start();
            }
            catch (Exception ex)
            {
                log?.Log(TraceEventType.Verbose, $"{ServiceMain.failStartTimer} {jobs[key].Name}\n{ex}", true);
            }
        }

        private void dailyScheduler(int key)
        {
            // The start time is taken before the run so that the next interval can subtract the
            // run's length. For example, a 10-minute run (600000 ms) gives 86400000 - 600000 =
            // 85800000 ms.
            DateTime start = DateTime.Now;
            try
            {
                // Stopped while running, so a long run cannot overlap the next one.
                timers[key].Stop();
                log?.Log(TraceEventType.Verbose, string.Format(ServiceMain.dailyScheduleStart, timers[key].Interval / 60000d), true);
                runJob(key);
            }
            catch (Exception ex)
            {
                log?.Log(TraceEventType.Verbose, $"{ServiceMain.failRunDaily} {jobs[key].Name}\n{ex}", true);
            }
            finally
            {
                // The next run is 24 hours after this one started.
                timers[key].Interval = 1000 * 60 * 60 * 24 - (DateTime.Now - start).TotalMilliseconds;
                timers[key].Start();
                log?.Log(TraceEventType.Verbose, ServiceMain.dailyScheduleRun, true);
            }
        }

        private void recurScheduler(int key)
        {
            try
            {
                // The timer is stopped for the run and restarted in finally. The next interval
                // therefore counts from the end of this run, and runs do not overlap.
                timers[key].Stop();
                log?.Log(TraceEventType.Verbose, string.Format(ServiceMain.recurScheduleStart, timers[key].Interval / 60000d), true);

                // The timer fires on every interval, but the job runs only on the chosen weekdays.
                if (jobs[key].Schedule.Days.Contains(DateTime.Now.DayOfWeek))
                {
                    runJob(key);
                }
            }
            catch (Exception ex)
            {
                log?.Log(TraceEventType.Verbose, $"{ServiceMain.failRunRecur} {jobs[key].Name}\n{ex}", true);
            }
            finally
            {
                timers[key].Start();
                log?.Log(TraceEventType.Verbose, ServiceMain.recurScheduleRun, true);
            }
        }

        private void runJob(int key)
        {
            ImportJob job = jobs[key];
            try
            {
                // With an invalid license nothing runs.
                if (bls.IsModuleLicenseValid)
                {
                    // Connects only when no connection exists. A connect failure is rethrown and
                    // logged below as a failed import.
                    if (jobConnections[key] == null)
                    {
                        connect(key);
                    }

                    ImportResult result = job.Import(jobConnections[key], use, cancelToken);
                    // Counts the ' FAILED! =>' markers, since splitting on them gives one more
                    // part than there are markers. For example, two markers give three parts, so
                    // 2; null FailedIDs gives one part, so 0.
                    int failed = (result.FailedIDs ?? "").Split(new[] { " FAILED! =>" }, StringSplitOptions.None).Length - 1;

                    if (result.Succeeded)
                    {
                        log?.Log(TraceEventType.Verbose, ServiceMain.importSucceeded, true);
                        if (job.UseDetailedLogging)
                        {
                            // The imported count is the number of non-empty entries in ImportedIDs
                            // separated by ', '.
                            log?.Log(TraceEventType.Verbose, $"{string.Format(ServiceMain.detailResults, result.ImportedIDs.Split(new[] { ", " }, StringSplitOptions.RemoveEmptyEntries).Length)}\n{result.ImportedIDs}\n{result.SkippedIDs}", true);
                        }
                    }
                    if (failed > 0)
                    {
                        log?.Log(TraceEventType.Verbose, $"{string.Format(ServiceMain.docsFailed, failed)}\n{result.FailedIDs}", true);
                    }
                    // This is also logged after a successful result when the result carries
                    // exceptions.
                    if (!result.Succeeded || result.exception.Count > 0)
                    {
                        log?.Log(TraceEventType.Verbose, string.Format(ServiceMain.importFailed, string.Join("\n", result.exception)), true);
                    }
                }
            }
            catch (Exception ex)
            {
                log?.Log(TraceEventType.Verbose, $"{string.Format(ServiceMain.failToImport, job.ID, job.Name)}\n{ex}", true);
            }
            finally
            {
                // Every scheduled run starts with a new connection.
                try
                {
                    jobConnections[key]?.Disconnect();
                }
                catch
                { }
                jobConnections[key] = null;
            }
        }

        private void connect(int key)
        {
            try
            {
                ImportJob job = jobs[key];

                jobConnections[key] = DWMethods.connectToDocuWare(job.Creds.pw, job.Creds.un, job.Creds.host, job.Creds.org, job.IsWinLogin);

                log?.Log(TraceEventType.Verbose, $"{string.Format(ServiceMain.connectionInfo, job.Creds.host, job.Creds.org, job.Creds.un)}\n{ServiceMain.newConnection}", true);
            }
            catch (Exception ex)
            {
                log?.Log(TraceEventType.Verbose, $"{ServiceMain.failStartConnection} {jobs[key].Name}\n{ex}", true);
                // Rethrown so that runJob skips the import; runJob's finally then leaves the
                // connection null.
                throw;
            }
        }

        private void licenseMessage(string message)
        {
            log?.Log(TraceEventType.Verbose, string.Format(ServiceMain.licenseMessage, message), true);
        }

        private void licenseError(Exception ex)
        {
            log?.Log(TraceEventType.Verbose, $"{ServiceMain.licenseError}\n{ex}", true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ServiceName = "TrayImportService";
        }
    }
}
