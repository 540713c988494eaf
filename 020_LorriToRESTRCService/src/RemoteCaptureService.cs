using DocuWare.Platform.ServerClient;
using KCLibs.Applications;
using LorriTo.REST.RC.Models.App;
using LorriTo.REST.RC.Models.Connectivity;
using LorriTo.REST.RC.Models.Import;
using LorriTo.REST.RC.Models.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using System.Timers;
using CGLibs.Serialization.Convertor;
using SchedulerObject;
using Timer = System.Timers.Timer;
using StoredObject = StoredObjects.StoredObject;

namespace LorriTo.REST.RC.Service
{
    /// <summary>
    /// Windows service that loads every stored import job at start and drives it either by an
    /// RCFileSystemWatcher or by a timer. It keeps one server connection per job ID.
    /// </summary>
    public class RemoteCaptureService : ServiceBase
    {
        #region declarations
        /// <summary>
        /// lock for some sychronous function
        /// </summary>
        private static object lockObject = new object();

        /// <summary>
        /// Cancellation Token for scheduled backend tasks during cancellation or shutdown process
        /// </summary>
        private static CancellationTokenSource cancelToken = new CancellationTokenSource();

        /// <summary>
        /// background license service
        /// </summary>
        private static BackgroundLicenseService bls { get; set; }

        /// <summary>
        /// access ot the jobs by id
        /// </summary>
        Dictionary<int, ImportJob> jobs = new Dictionary<int, ImportJob>();

        /// <summary>
        /// access to the filesystemwatchers by id
        /// </summary>
        private Dictionary<int, RCFileSystemWatcher> watchers = new Dictionary<int, RCFileSystemWatcher>();

        /// <summary>
        /// access to the scheduler timers by id
        /// </summary>
        Dictionary<int, Timer> timers = new Dictionary<int, Timer>();

        /// <summary>
        ///  Manage a job connections correspondence
        /// </summary>
        private static Dictionary<int, ServiceConnection> jobConnections = new Dictionary<int, ServiceConnection>();
        #endregion declarations

        /// <summary>
        /// Constructor.
        /// </summary>
        public RemoteCaptureService()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Start activities.
        /// </summary>
        /// <param name="args"></param>
        protected override void OnStart(string[] args)
        {
            try
            {
                // set the culture info of the thread to the current UI culture at initialization.
                System.Threading.Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = CultureInfo.CurrentUICulture;

                // get the common app data folder as default path for the service
                string progData = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/";
                // Is Logging Directory Configured? If not Make it.
                if (!Directory.Exists(progData + Resources.logPaths.appStoreFolder))
                {
                    Directory.CreateDirectory(progData + Resources.logPaths.appStoreFolder);
                }

                // Pass a Start Command
                FileVersionInfo fvInfo = FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
                Logger.writeLog(string.Format(Resources.service.serviceStarted, fvInfo.FileVersion), "", MessageSource.RESTRCSvc);

                // start the background license service.
                FileVersionInfo fvInfo2 = FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
                // The last argument is the check interval in milliseconds: 3,600,000 ms is 1 hour.
                bls = new BackgroundLicenseService("KC DWH RC V7.0.0.0", fvInfo2.FileVersion, 3600000);// 3600000 = 1 hour
                bls.SetAllHandlers(LicenseMessage, LicenseError);
                bls.Start();
                // Called right after Start; the shown code does not show what is kept.
                bls.ClearAllButFailedAndError();

                // Get All Job Locations
                string[] dirs = System.IO.Directory.GetDirectories(progData + Resources.logPaths.appStoreFolder);

                // loop through all potential entries for valid jobs, and start the watchers and timers.
                foreach (string dir in dirs)
                {
                    #region Each Subdirectory
                    // Each subfolder of the app store folder can hold one job list; subfolders
                    // without the list file are skipped.
                    string jobsLoc = dir + Resources.logPaths.importJobsFolder + Resources.logPaths.ijLocsFile;

                    if (File.Exists(jobsLoc))
                    {
                        foreach (StoredObject item in jobsLoc.FromXmlFile<List<StoredObject>>())
                        {
                            #region each Job
                            // check the file before loading the job.
                            if (File.Exists(item.Path))
                            {
                                ImportJob job = item.Path.FromXmlFile<ImportJob>();
                                // Jobs with schedule type None are not loaded, and they get no
                                // watcher or timer.
                                if (job.Schedule.Type != SchedulerType.None)
                                {
                                    jobs.Add(job.ID, job);
                                    // A null entry means no connection has been made yet;
                                    // GetOrCreateConnectionForClient connects on first use. A
                                    // second job with the same ID throws here, and the outer catch
                                    // then stops loading all remaining jobs.
                                    jobConnections.Add(job.ID, null);
                                    Logger.writeLog(string.Format(Resources.service.jobAdded, job.ID, job.Name), "", MessageSource.RESTRCSvc);

                                    // attach the connection provider to the job.
                                    job.GetServiceConnection += GetOrCreateConnectionForClient;

                                    // start an instance of the job based upon the schedule type.
                                    if (job.Schedule.Type == SchedulerType.Watch)
                                    {
                                        StartWatch(job.ID);
                                    }
                                    else
                                    {
                                        // Every schedule type other than None and Watch gets a
                                        // timer.
                                        StartTimer(job.ID);
                                    }
                                }
                            }
                            else
                            {
                                Logger.writeLog(Resources.service.jobNotFound, item.Path, MessageSource.RESTRCSvc);
                            }
                            #endregion each Job
                        }
                    }
                    #endregion Each Subdirectory
                }
            }
            catch (Exception ex)
            {
                try
                {
                    Logger.writeLog(Resources.service.failedToStart, ex, MessageSource.RESTRCSvc);
                }
                catch
                {
                    // last chance log
                    try
                    {
                        Logger.writeLog(@"ERROR: Failed to properly start Remote Capture", ex, MessageSource.RESTRCSvc);
                    }
                    catch
                    {
                        // ignore exception
                    }
                }
            }
        }

        /// <summary>
        /// Stop activities.
        /// </summary>
        protected override void OnStop()
        {
            try
            {
                // Tell any tasks they have to stop...
                try { cancelToken?.Cancel(); } catch { }

                // just in case, stop these timers first
                foreach (var timer in timers)
                {
                    // Timers are disposed before watchers, so no new scheduled run starts while
                    // watchers are shutting down.
                    try { timer.Value?.Dispose(); } catch { }
                }

                // Kill Tasks
                foreach (var watcher in watchers)
                {
                    try { watcher.Value?.Dispose(); } catch { }
                }

                // Release all connections if any remain
                foreach (var item in jobConnections)
                {
                    try { item.Value?.Disconnect(); } catch { }
                }

                // Stop the background license service.
                try { bls.Stop(); } catch { }

                Logger.writeLog(Resources.service.serviceStopped, "", MessageSource.RESTRCSvc);
            }
            catch (Exception ex)
            {
                Logger.writeLog(Resources.service.failedToStop, ex, MessageSource.RESTRCSvc);
            }
        }

        /// <summary>
        /// Start or Update Change Watcher
        /// </summary>
        /// <param name="key"></param>
        private void StartWatch(int key)
        {
            try
            {
                RCFileSystemWatcher watch = new RCFileSystemWatcher(jobs[key].RootDirectory);
                watch.Changed += jobs[key].EnqueueFSWEvents;
                watch.Created += jobs[key].EnqueueFSWEvents;
                watch.Renamed += jobs[key].EnqueueFSWEvents;
                watch.Deleted += jobs[key].EnqueueFSWEvents;
                watch.Error += jobs[key].HandleFSWError;

                // Connects before the queue and the watcher start, so the first queued events find
                // a connection. A failed connection throws into the catch below, and the watcher
                // is then never enabled or stored.
                Connect(key);

                // kick off queue processing
                jobs[key].StartQueueProcessingThread();

                // this is the keeper of this startup process and shutdown process
                watch.EnableRaisingEvents = true;

                // map the instance of the filesystemwatcher to the job id
                watchers.Add(key, watch);

                Logger.writeLog(string.Format(Resources.service.noticeNewWatch, jobs[key].ID, jobs[key].Name), "", MessageSource.RESTRCSvc);
            }
            catch (Exception ex)
            {
                Logger.writeLog(string.Format(Resources.service.failStartWatch, jobs[key].ID, jobs[key].Name), ex, MessageSource.RESTRCSvc);
                jobs[key].Server?.sendEmailForError(string.Format(Resources.service.failStartWatch, jobs[key].ID, jobs[key].Name), ex);
            }
        }

        #region timer events start and handlers
        /// <summary>
        /// Start or update Change Timer
        /// </summary>
        /// <param name="key"></param>
        private void StartTimer(int key)
        {
            try
            {
                Timer timer = new Timer();
                // For Daily jobs this first interval comes from the schedule; after each run
                // DailyScheduler sets it again to 24 hours minus the run time.
                timer.Interval = jobs[key].Schedule.MSInterval;
                // Enabled before the handler is attached; an interval shorter than the code below
                // would fire with no handler, and that tick would be lost.
                timer.Enabled = true;

                // map the instance of the timer to the job id
                timers.Add(key, timer);

                if (jobs[key].Schedule.Type == SchedulerType.Daily)
                {
                    timer.Elapsed += (sender, e) => DailyScheduler(sender, e, key);
                    Logger.writeLog(string.Format(Resources.service.noticeNewDaily, jobs[key].ID, jobs[key].Name), string.Format(Resources.service.nextRunAt, jobs[key].Schedule.NextDailyRunTime), MessageSource.RESTRCSvc);
                }
                else
                {
                    timer.Elapsed += (sender, e) => RecurScheduler(sender, e, key);
                    Logger.writeLog(string.Format(Resources.service.noticeNewRecur, jobs[key].ID, jobs[key].Name), string.Format(Resources.service.recurInterval, (timer.Interval / 1000d), jobs[key].Schedule.RecurrentRunDaysString), MessageSource.RESTRCSvc);
                }

                // start the timer again
                timer.Start();
            }
            catch (Exception ex)
            {
                Logger.writeLog(string.Format(Resources.service.failStartTimer, jobs[key].ID, jobs[key].Name), ex, MessageSource.RESTRCSvc);
                jobs[key].Server?.sendEmailForError(string.Format(Resources.service.failStartTimer, jobs[key].ID, jobs[key].Name), ex);
            }
        }

        /// <summary>
        /// Handle the Daily scheduler tasks.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="key"></param>
        private void DailyScheduler(object sender, ElapsedEventArgs e, int key)
        {
            // precapture the current time and compare it to the end time
            DateTime start = DateTime.Now;

            ImportResult latest = null;
            try
            {
                // always stopping the timer, allows us to reset the true timer after completing the process...
                timers[key].Stop();

                Logger.writeLog(string.Format(Resources.service.dailyScheduleStart, jobs[key].ID, jobs[key].Name), "", MessageSource.RESTRCSvc);

                // run the job
                latest = RunJob(key);

                return;
            }
            catch (OperationCanceledException)
            {
                // ignore this thread exception; its supposed to happen when the task resetes.
                return;
            }
            catch (Exception ex)
            {
                Logger.writeLog(string.Format(Resources.service.failRunDaily, jobs[key].ID, jobs[key].Name), ex, MessageSource.RESTRCSvc);
                jobs[key].Server?.sendEmailForError(string.Format(Resources.service.failRunDaily, jobs[key].ID, jobs[key].Name), ex);
            }
            finally
            {
                // Keeps a 24 hour cycle from the start of each run. Example: a 10 minute run gives
                // 86,400,000 − 600,000 = 85,800,000 ms. A run of a day or more gives zero or less,
                // and the Interval setter throws.
                timers[key].Interval = 86400000 - (DateTime.Now - start).TotalMilliseconds;
                timers[key].Start();

                Logger.writeLog(string.Format(Resources.service.dailyScheduleRun, jobs[key].ID, jobs[key].Name), $"{latest}", MessageSource.RESTRCSvc);
            }
        }

        /// <summary>
        /// Handle the recurring scheduler tasks.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="key"></param>
        private void RecurScheduler(object sender, ElapsedEventArgs e, int key)
        {
            ImportResult latest = null;
            try
            {
                timers[key].Stop();

                Logger.writeLog(string.Format(Resources.service.recurScheduleStart, jobs[key].ID, jobs[key].Name), "", MessageSource.RESTRCSvc);

                // if we are running on this day
                if (jobs[key].Schedule.Days.Contains(DateTime.Now.DayOfWeek))
                {
                    latest = RunJob(key);
                }

                return;
            }
            catch (OperationCanceledException)
            {
                return;
            }
            catch (Exception ex)
            {
                Logger.writeLog(string.Format(Resources.service.failRunRecur, jobs[key].ID, jobs[key].Name), ex, MessageSource.RESTRCSvc);
                jobs[key].Server?.sendEmailForError(string.Format(Resources.service.failRunRecur, jobs[key].ID, jobs[key].Name), ex);
            }
            finally
            {
                // Restarted with the same interval, so the gap between runs is the interval plus
                // the run time.
                timers[key].Start();

                Logger.writeLog(string.Format(Resources.service.recurScheduleRun, jobs[key].ID, jobs[key].Name), $"{latest}", MessageSource.RESTRCSvc);
            }
        }
        #endregion timer events

        #region job pointer
        /// <summary>
        /// Run The Selected Job
        /// </summary>
        /// <param name="key"></param>
        private ImportResult RunJob(int key, int attempt = 0, bool first = true)
        {
            try
            {
                // With no valid licence the job is skipped and null is returned; the caller logs
                // nothing about it.
                if (bls.IsModuleLicenseValid == true)
                {
                    // Get the job
                    ImportJob job = jobs[key];
                    ServiceConnection myConnection = GetOrCreateConnectionForClient(key);

                    // process the request
                    ImportResult latest = job.Import(myConnection, cancelToken.Token, -1, MessageSource.RESTRCSvc);

                    // pipe module exceptions to the schedulers.
                    if (latest.ex != null)
                        throw latest.ex;

                    return latest;
                }
            }
            catch (OperationCanceledException)
            {
                // catch exception but ignore
            }
            catch (Exception ex)
            {
                Logger.writeLog(string.Format(Resources.service.failToRunJob, jobs[key].ID, jobs[key].Name), ex, MessageSource.RESTRCSvc);

                // attempt counts from 0, so a job runs at most 3 times in all before the last
                // exception goes to the scheduler.
                if (attempt < 2)
                    return RunJob(key, attempt + 1, false);
                else                
                    throw ex;
            }
            finally
            {
                // Only the outermost call disconnects, so the retries reuse the connection until
                // the whole run ends.
                if (first)
                {
                    // disconnect from the server after the run for long intervals,
                    // so a fresh connection is used the next time.
                    try
                    {
                        // if the interval is over 2 minutes and a connection exists then destroy connection.
                        if (timers[key].Interval > 120000 && jobConnections.Keys.Contains(key) && jobConnections[key] != null)
                        {
                            jobConnections[key].Disconnect();

                            // remember to set to null..
                            jobConnections[key] = null;
                        }
                    }
                    catch { }
                }
            }

            return null;
        }
        #endregion job pointer

        #region connections
        private void Connect(int key)
        {
            try
            {
                ImportJob job = jobs[key];
                // The last argument is the opposite of IsDWLogin.
                ServiceConnection con = DWConnection.connectToDocuWare(job.Creds.pw, job.Creds.un, job.Creds.host, job.Creds.org, !job.IsDWLogin);
                Logger.writeLog(Resources.service.connectionInfo, string.Format(Resources.service.newConnection, jobs[key].ID, jobs[key].Name, Environment.NewLine, con.ServiceDescription.Version), MessageSource.RESTRCSvc);

                // over ride the unit connection.
                jobConnections[key] = con;
            }
            catch (Exception ex)
            {
                Logger.writeLog(string.Format(Resources.service.failStartConnection, jobs[key].ID, jobs[key].Name), ex, MessageSource.RESTRCSvc);
                jobs[key].Server?.sendEmailForError(string.Format(Resources.service.failStartConnection, jobs[key].ID, jobs[key].Name), ex);
                // Rethrown, so StartWatch and RunJob see the failure; the entry in jobConnections
                // is not changed.
                throw ex;
            }
        }

        /// <summary>
        /// Gets the connection of the job, creating a new one when none exists or the existing one fails a test.
        /// </summary>
        /// <value>The connection of the job.</value> 
        public ServiceConnection GetOrCreateConnectionForClient(int key)
        {
            if (jobConnections.ContainsKey(key))
            {
                if (jobConnections[key] == null)
                {
                    Connect(key);
                }
                else
                {
                    try
                    {
                        // A cheap call on the server that is used as a test; if it throws, the
                        // connection is made again.
                        var testCon = jobConnections[key].Organizations[0].GetFileCabinetsFromFilecabinetsRelation().FileCabinet;
                    }
                    catch (Exception ex)
                    {
                        Logger.writeLog(string.Format(Resources.service.failTestConnection, jobs[key].ID, jobs[key].Name), ex, MessageSource.RESTRCSvc);

                        Connect(key);
                    }
                }
            }
            else
            {
                Connect(key);
            }

            // Connect either sets this entry or throws, so the value returned here is the
            // connection just tested or created.
            return jobConnections[key];
        }
        #endregion connections

        #region license mates
        // background license service runs every hour.
        private void LicenseMessage(string message)
        {
            Logger.writeLog(Resources.service.licenseMessage, message, MessageSource.RESTRCSvc);
        }

        private void LicenseError(Exception ex)
        {
            Logger.writeLog(Resources.service.licenseError, ex, MessageSource.RESTRCSvc);
        }
        #endregion license mates


        #region required services component unmodified state
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;


        #region Service Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ServiceName = "RemoteCaptureService";
        }
        #endregion required services component unmodified state
        #endregion
    }
}
