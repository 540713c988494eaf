/*
 * Runs scheduled mail jobs as a service or a console program. OnStart creates the folders, starts
 * the licence service, reads every XML job under each organization folder and gives each scheduled
 * job its own timer; jobs and timers share the job's ID as key. On each Elapsed, scheduler pauses
 * that timer, runs the job through RunJob on a new connection if the licence is valid and today is
 * one of its days, then restarts it. Each run gets reUpdateDocs with reUpdateLock, and a separate
 * timer hands the list to ReUpdate. Callbacks run on pool threads, so log serializes file writes.
 */
using DocuWare.Platform.ServerClient;
using KCLibs.Applications;
using LorriTo.REST.NM.Models;
using LorriTo.REST.NM.Resources;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Timers;
using NMMethods = LorriTo.REST.NM.DWMethods.DWMethods;
using Timer = System.Timers.Timer;

namespace NotificationManagementService
{
    /// <summary>
    /// Service that loads the mail jobs of every organization from the folders the management UI saves
    /// them to, runs each on its daily or recurring schedule, and retries the index updates that failed
    /// after a mail was sent.
    /// </summary>
    public class NotificationService : ServiceBase
    {
        private System.ComponentModel.IContainer components;

        /// <summary>The failed index updates are tried again every 10 minutes until they expire.</summary>
        private const double reUpdateInterval = 600000;

        /// <summary>
        /// It is static and shared by all log calls, because job timers and the retry timer can
        /// write at the same time.
        /// </summary>
        private static readonly object logLock = new object();

        /// <summary>
        /// IsModuleLicenseValid is checked before every job run and every retry round, but jobs are
        /// still loaded and timed while the licence is invalid.
        /// </summary>
        private BackgroundLicenseService bls { get; set; }

        /// <summary>
        /// If a second file has an ID that is already loaded, Add throws, and that file is logged
        /// as failed and skipped.
        /// </summary>
        internal Dictionary<int, MailJob> jobs = new Dictionary<int, MailJob>();

        internal Dictionary<int, Timer> timers = new Dictionary<int, Timer>();

        private Timer reUpdateTimer;

        /// <summary>Documents mailed whose index update failed; RunJob skips them until they leave this list.</summary>
        internal List<ReUpdateObject> reUpdateDocs = new List<ReUpdateObject>();

        private object reUpdateLock = new object();

        /// <summary>The common application data folder, ending in a separator.</summary>
        internal string CommonData { get; set; } = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/";

        public NotificationService()
        { InitializeComponent(); }

        /// <summary>Starts the work outside the service host (console mode).</summary>
        internal void Start(string[] args) => OnStart(args);

        internal void Shutdown() => OnStop();

        protected override void OnStart(string[] args)
        {
            // Every start error is caught and logged, so OnStart returns normally even if no job
            // was loaded.
            try
            {
                CGLibs.Serialization.Convertor.Settings.StripXmlNameSpaces = false;
                // The folders must exist before the first log call, because log appends to a file
                // in the log folder.
                Directory.CreateDirectory(CommonData + logPaths.logFolder);
                Directory.CreateDirectory(CommonData + logPaths.appStoreFolder);

                log(svcMain.spacers, "");
                log(svcMain.serviceStarted, FileVersionInfo.GetVersionInfo(typeof(NotificationService).Assembly.Location).FileVersion);

                // The licence is checked again every hour; it is set before any job timer can fire.
                bls = new BackgroundLicenseService("KC DWH NMAN V7.0.0.0", 3600000);
                bls.SetAllHandlers(licenseMessage, licenseError);
                bls.Start();
                bls.ClearAllButFailedAndError();

                // Every organization folder of the app store holds its own mail job folder.
                foreach (string folder in Directory.GetDirectories(CommonData + logPaths.appStoreFolder))
                {
                    string jobFolder = folder + logPaths.mailjobfolder;
                    if (!Directory.Exists(jobFolder))
                        continue;

                    foreach (string file in Directory.GetFiles(jobFolder, "*.xml"))
                    {
                        // Each file has its own try, so one unreadable job is logged and the rest
                        // still load.
                        try
                        {
                            MailJob job = CGLibs.Serialization.Convertor.Translate.FromXmlFile<MailJob>(file);
                            // A recurrent interval of zero or less, such as 0 h 0 min 0 s, is
                            // skipped, since System.Timers.Timer rejects such an interval; daily
                            // jobs always pass this check.
                            if (job.SchedulerType == MailJob.Scheduler.None
                                || (job.SchedulerType == MailJob.Scheduler.Recurrent && new TimeSpan(job.Hours, job.Minutes, job.Seconds) <= TimeSpan.Zero))
                            {
                                log(string.Format(svcMain.jobIgnoredNoSchedule, job.Name), file);
                                continue;
                            }

                            job.LogWriterAction = (message, data) => log(message, data);
                            jobs.Add(job.ID, job);
                            log(string.Format(svcMain.jobadded, job.Name), file);
                            startTimer(job.ID);
                        }
                        catch (Exception ex)
                        {
                            log(svcMain.failedToStart, $"{file}\n{ex}", ConsoleColor.Red);
                        }
                    }
                }

                // The retry timer starts after all jobs are loaded, and each tick retries only
                // while the licence is valid.
                reUpdateTimer = new Timer(reUpdateInterval);
                reUpdateTimer.Elapsed += (sender, e) => { if (bls.IsModuleLicenseValid) ReUpdate(); };
                reUpdateTimer.Start();
            }
            catch (Exception ex)
            {
                // The log call may itself throw, for example on the console write; that is
                // ignored, so OnStart never throws.
                try
                {
                    log(svcMain.failedToStart, ex.ToString(), ConsoleColor.Red);
                }
                catch
                { }
            }
        }

        protected override void OnStop()
        {
            try
            {
                // Each job timer is disposed in its own try, so one failure doesn't skip the rest.
                reUpdateTimer?.Dispose();
                foreach (Timer t in timers.Values)
                {
                    try { t.Dispose(); } catch { }
                }

                try { bls?.Stop(); } catch { }

                log(svcMain.serviceStopped, "");
            }
            catch (Exception ex)
            {
                log(svcMain.failedToStop, ex.ToString(), ConsoleColor.Red);
            }
        }

        /// <summary>Milliseconds until the job's daily time comes round next.</summary>
        internal static double msToNextDailyRun(MailJob job, DateTime now)
        {
            // Only the time of day of DailyTime counts. For DailyTime 08:30 at 09:00, today's
            // 08:30 has passed, so the run moves to tomorrow 08:30: 23.5 h = 84,600,000 ms. At
            // 08:00 the result is 1,800,000 ms, and a time equal to now also moves to the next
            // day.
            DateTime next = now.Date + job.DailyTime.TimeOfDay;
            if (next <= now)
                next = next.AddDays(1);
            return (next - now).TotalMilliseconds;
        }

        private void startTimer(int key)
        {
            MailJob job = jobs[key];
            try
            {
                // A recurrent job waits its set interval, for example 1 h 30 min 0 s = 5,400,000
                // ms, counted from when the timer starts.
                Timer t = new Timer(job.SchedulerType == MailJob.Scheduler.Daily
                    ? msToNextDailyRun(job, DateTime.Now)
                    : new TimeSpan(job.Hours, job.Minutes, job.Seconds).TotalMilliseconds);
                timers.Add(key, t);
                t.Elapsed += (sender, e) => scheduler(key);

                if (job.SchedulerType == MailJob.Scheduler.Daily)
                    log(string.Format(svcMain.dailyScheduleStart, job.Name, job.DailyTime.ToShortTimeString(), DateTime.Now.AddMilliseconds(t.Interval)), "");
                else
                    log(string.Format(svcMain.recurScheduleStart, job.Name, string.Join(", ", job.Days)) + string.Format(svcMain.secondsOn, t.Interval / 1000d), "");

                t.Start();
            }
            catch (Exception ex)
            {
                // A failure is only logged, and the job then has no started timer, so it doesn't
                // run.
                log(string.Format(svcMain.failStartTimer, job.Name, job.DailyTime.ToShortTimeString(), job.SchedulerType), ex.ToString(), ConsoleColor.Red);
            }
        }

        private void scheduler(int key)
        {
            MailJob job = jobs[key];
            Timer t = timers[key];
            try
            {
                // The timer is stopped while the job runs, so runs of one job never overlap.
                t.Stop();

                // A job runs only on its chosen weekdays, by local time.
                if (bls.IsModuleLicenseValid && job.Days.Contains(DateTime.Now.DayOfWeek))
                {
                    // A connect failure in RunJob is logged there and rethrown into the catch
                    // below.
                    RunJob(job);
                }
            }
            catch (Exception ex)
            {
                log(string.Format(job.SchedulerType == MailJob.Scheduler.Daily ? svcMain.failRunDaily : svcMain.failRunRecur, job.Name), ex.ToString(), ConsoleColor.Red);
            }
            finally
            {
                // The timer restarts even when the run was skipped or failed. A daily job
                // recomputes its wait from now. A recurrent job keeps its interval, which then
                // counts from the end of the run: with a 5 min interval and a 2 min run, runs
                // start 7 min apart.
                if (job.SchedulerType == MailJob.Scheduler.Daily)
                    t.Interval = msToNextDailyRun(job, DateTime.Now);
                t.Start();
                log(string.Format(svcMain.nextRunAt, job.Creds.org(), job.Name, DateTime.Now.AddMilliseconds(t.Interval)), "");
            }
        }

        /// <summary>Connects with the job's login, runs it and logs its report.</summary>
        internal RunResults RunJob(MailJob job)
        {
            DateTime start = DateTime.Now;
            log(string.Format(svcMain.jobWaitStarted, job.Name), "");

            ServiceConnection conn;
            try
            {
                log(string.Format(svcMain.connectionInfo, job.Creds.host()), "");
                conn = NMMethods.connectToDocuWare(job.Creds.pw(), job.Creds.un(), job.Creds.host(), job.Creds.org(), job.IsWinLogin);
                log(string.Format(svcMain.dwVersion, conn.ServiceDescription.Version), "");
            }
            catch (Exception ex)
            {
                log(string.Format(svcMain.failStartConnection, DateTime.Now), ex.ToString(), ConsoleColor.Red);
                // The error is rethrown so that scheduler also logs the job as failed.
                throw;
            }

            try
            {
                RunResults results = job.RunJob(conn, ref reUpdateDocs, ref reUpdateLock);
                // The entry is green only when the results show no error and no failed count.
                log(string.Format(svcMain.runResults, results.PrintReport(job.UseDetailedLogging)), results.Error?.ToString() ?? "",
                    results.Error == null && results.FailedCount == 0 ? ConsoleColor.Green : ConsoleColor.Red);
                return results;
            }
            finally
            {
                try { conn.Disconnect(); } catch { }
                log(string.Format(svcMain.noticeExecutionFinished, job.Name, DateTime.Now, start, DateTime.Now - start), "");
            }
        }

        /// <summary>
        /// Tries each failed index update again and drops it once it succeeds or is over 24 hours old.
        /// </summary>
        internal void ReUpdate()
        {
            List<ReUpdateObject> pending;
            // The list is copied under the lock so the server calls below run without holding it.
            // Jobs can add entries meanwhile, and those wait for the next tick.
            lock (reUpdateLock)
                pending = reUpdateDocs.ToList();

            foreach (ReUpdateObject item in pending)
            {
                // An expired entry is logged as a final failure and removed without another try.
                bool done = item.IsExpired();
                if (done)
                {
                    log(string.Format(svcMain.failRunReattemptUpdate, item.Docid), $"{item.FCGuid} {item.UpdateField}={item.UpdateValue}", ConsoleColor.Red);
                }
                else
                {
                    try
                    {
                        log(string.Format(svcMain.reattemptUpdateOn, item.Docid), $"{item.FCGuid} {item.UpdateField}={item.UpdateValue}");
                        // Each entry connects with the login stored in it, so one round can handle
                        // entries from different logins.
                        ServiceConnection conn = NMMethods.connectToDocuWare(item.Creds.pw(), item.Creds.un(), item.Creds.host(), item.Creds.org(), item.IsWinLogin);
                        try
                        {
                            Document doc = NMMethods.getDocument(conn, item.Docid, item.FCGuid);
                            DocumentExtensions.PutToFieldsRelationForDocumentIndexFields(doc, new DocumentIndexFields()
                            {
                                Field = new List<DocumentIndexField>() { DocumentIndexField.Create(item.UpdateField, item.UpdateValue) }
                            });
                            // Reaching this line means the field update returned without throwing.
                            done = true;
                        }
                        finally
                        {
                            try { conn.Disconnect(); } catch { }
                        }
                    }
                    catch (Exception ex)
                    {
                        // After a failed try the entry stays in the list until a later tick
                        // succeeds or it expires.
                        log(string.Format(svcMain.reUpdateAttemptFail, item.Docid), ex.ToString(), ConsoleColor.Red);
                    }
                }

                if (done)
                {
                    lock (reUpdateLock)
                        reUpdateDocs.Remove(item);
                }
            }
        }

        /// <summary>
        /// Appends to the service's log file of the day, the one the mail jobs write to, and shows the
        /// entry on the console when run interactively.
        /// </summary>
        private void log(string message, string data, ConsoleColor color = ConsoleColor.Gray)
        {
            Interactions.WriteScreen(string.IsNullOrEmpty(data) ? message : $"{message}{Environment.NewLine}{data}", color);
            try
            {
                // There is one file per local day, named by month, day and year without leading
                // zeros. The lock keeps entries from concurrent timers from interleaving.
                lock (logLock)
                    File.AppendAllText($"{CommonData}{logPaths.logFolder}{logPaths.logFile}{DateTime.Now.Month}-{DateTime.Now.Day}-{DateTime.Now.Year}.txt",
                        $"{message} .      {DateTime.Now}{Environment.NewLine}{data}{Environment.NewLine}{Environment.NewLine}");
            }
            catch
            { }
        }

        private void licenseMessage(string message)
        {
            log(string.Format(svcMain.licenseMessage, message), "");
        }

        private void licenseError(Exception ex)
        {
            log(svcMain.licenseError, ex.ToString(), ConsoleColor.Red);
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
            ServiceName = "NotificationManagementService";
        }
    }
}
