using LorriTo.REST.RC.Models.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace LorriTo.REST.RC.Service
{
    #region Basic Remote Capture Service

    /// <summary>
    /// Wraps FileSystemWatcher so that files already in the folder are raised as Created events at
    /// start and after reconnects, .rcsys files are never passed on, and a background thread
    /// re-enables watching when the folder disappears and returns.
    /// </summary>
    public class RCFileSystemWatcher : FileSystemWatcher
    {
        #region inherited FileWatcher Code
        #region setup the objects
        #region helper object without setters and getters

        // used to keep track how much idle time has passed for this watcher.
        private TimeSpan _idletimer;
        #endregion helper object without setters and getters

        #region inheritied object with setters and getters
        #region THread

        // The process thread is the thread for this watcher that can be either shutdown and recreated at any time.
        public Thread _processThread { get; set; }
        #endregion THread

        #region temporary objects for requests
        /// <summary>
        /// Replaced on every enable; the keep-alive thread, the idle task and the startup scans all
        /// read this property, so after a replacement they see the new token rather than the one
        /// they started with.
        /// </summary>
        public CancellationTokenSource ts { get; set; } = new CancellationTokenSource();
        #endregion temporary objects for requests

        // filters may be combined with a ; character
        private string _filter = "*";
        #endregion inheritied object with setters and getters
        #endregion setup the objects

        #region main constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="filter"></param>
        public RCFileSystemWatcher(string path, string filter)
        {
            // 64 KB; when the buffer overflows the base watcher raises Error, which with
            // AutoResetOnError restarts the watcher and rescans the folder.
            this.InternalBufferSize = 65536; // manually setting the internal buffer size, so numerous file changes at the same time can be detected.

            // assign the base events to the handlers of this class.
            base.Changed += RCFileWatcher_Changed;
            base.Created += RCFileWatcher_Created;
            base.Deleted += RCFileWatcher_Deleted;
            base.Renamed += RCFileWatcher_Renamed;
            base.Error += RCFileWatcher_Error;

            // Directory names are not in the notify filter, so folder renames and deletes raise no
            // events, but files inside subfolders still do because IncludeSubdirectories is set.
            this.NotifyFilter = NotifyFilters.FileName | NotifyFilters.Size | NotifyFilters.LastWrite;
            this.IncludeSubdirectories = true;

            // use the property assignment to determine how to process this item correctly with the rest of the components
            if (!string.IsNullOrWhiteSpace(path))
                this.Path = path;

            // An empty or whitespace filter leaves _filter at "*", so the startup scan then picks
            // up every file.
            if (!string.IsNullOrWhiteSpace(filter))
                this.Filter = filter;

            // Set after the events are wired, so an Error raised by the base watcher always leads
            // to a disable and re-enable, which rescans the folder.
            this.AutoResetOnError = true;
        }
        #endregion main constructor

        #region supporting constructors

        /// <summary>
        /// Constructor with basic defaults.
        /// </summary>
        public RCFileSystemWatcher() : this(string.Empty, string.Empty)
        {
        }

        /// <summary>
        /// Constructor with some basic defaults.
        /// </summary>
        /// <param name="path"></param>
        public RCFileSystemWatcher(string path) : this(path, string.Empty)
        {
        }
        #endregion supporting constructors

        #region folder keep and folder process

        // check periodically if the directory still exists.
        // if it does, keep looping checking at 15 second intervals, reconnecting the watch when needed.
        // else disable raising events until the directory returns.

        /// <summary>
        /// Function that keeps the path watch alive. 
        /// </summary>
        private void KeepAlive()
        {
            #region create the initial startup process if required.
            try
            {
                // Runs before the first check, so files already present are queued even though no
                // event will be raised for them.
                InitStartup();
            }
            catch (OperationCanceledException)
            {
                // Remote capture was shut down, don't process the rest of this code.
                return;
            }
            catch (Exception ex)
            {
                this.OnError(this, new ErrorEventArgs(ex));
                Logger.writeLog(Resources.fsw.keepAliveException, ex, MessageSource.RESTRCFSW);
                // This assignment goes straight to the base watcher, so the keep-alive thread is
                // not cancelled or joined from inside itself.
                base.EnableRaisingEvents = false;
                return;
            }
            #endregion create the initial startup process if required.

            #region By this Point The Process has been initialized, so keep Checking Periodially For the folder watch.
            try
            {
                while (true)
                {
                    try
                    {
                        // Cancellation is checked on every pass, so a disable stops this loop
                        // within one pass.
                        ts.Token.ThrowIfCancellationRequested();                    // Breaks based upon an external termination request.

                        // if the the directory does not exist disable watching, so it does not handle new events.
                        if (Directory.Exists(Path))
                        {
                            if (!base.EnableRaisingEvents)
                            {
                                // Enabled through base so that this thread does not cancel and
                                // join itself, which the overriding EnableRaisingEvents setter
                                // would do.
                                base.Path = Path;
                                base.EnableRaisingEvents = true;
                                this.OnErrorRecovery($"{Resources.fsw.directory} {Path} {Resources.fsw.hasBeenReconnected} {System.DateTime.Now}");

                                // Files that appeared while the folder was gone raised no events,
                                // so the folder is rescanned after a reconnect.
                                InitStartup();
                            }
                        }
                        else
                        {
                            if (base.EnableRaisingEvents)
                            {
                                // Disabled through base as well; the loop keeps running, so it can
                                // reconnect when the folder comes back.
                                base.EnableRaisingEvents = false;
                                this.OnErrorRecovery($"{Resources.fsw.directory} {Path} {Resources.fsw.hasBeenDisconnected} {System.DateTime.Now}");
                            }
                        }
                    }
                    catch (OperationCanceledException)
                    {
                        Logger.writeLog(Resources.fsw.keepAliveTerminate, "", MessageSource.RESTRCFSW);
                        break;  // Remote capture was shut down, don't process the rest of this code.
                    }
                    catch (Exception ex)
                    {
                        // Other failures are reported and the loop goes on, so one failed check
                        // does not end the keep-alive thread.
                        this.OnError(this, new ErrorEventArgs(ex));
                    }

                    // always wait 15 seconds between checks, for efficiency.
                    for (var i = 0; i < 150; i++)
                    {
                        // 150 sleeps of 100 ms make the 15 second wait while a cancel is noticed
                        // within about 100 ms; one 15 second sleep would hold up the 5 second Join
                        // in the setter.
                        Thread.Sleep(100);
                        ts.Token.ThrowIfCancellationRequested();                    // Breaks based upon an external termination request.
                    }
                }
            }
            catch (OperationCanceledException)
            {
                Logger.writeLog(Resources.fsw.keepAliveTerminate, "", MessageSource.RESTRCFSW);
            }
            #endregion By this Point The Process has been initialized, so keep Checking Periodially For the folder watch.
        }

        /// <summary>
        /// Processes the files already present in the watch path at startup.
        /// </summary>
        private void InitStartup()
        {
            try
            {
                List<Task> tasks = new List<Task>();

                // handle all filter keys... split them and do all sub tasks concurrently.
                foreach (string filter in _filter.ToLower().Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // Each filter is scanned on its own task. A file that matches two patterns,
                    // for example "*.pdf;*.*", is therefore raised twice.
                    tasks.Add(Task.Run(() => { ProcessDirectories(filter, ts.Token); }, ts.Token));
                }

                // wait for all file specific jobs to be done
                Task.WaitAll(tasks.ToArray(), ts.Token);
            }
            catch (OperationCanceledException)
            {
                // end the thread.
            }
            catch (Exception ex)
            {
                // Scan failures are logged and not rethrown, so the keep-alive loop still starts.
                Logger.writeLog(Resources.fsw.initStartupException, ex, MessageSource.RESTRCFSW);
            }
        }

        /// <summary>
        /// Looks at the directory and, if set, all sub directories, and raises a created event for every valid file.
        /// </summary>
        private void ProcessDirectories(string filter, CancellationToken cancellation)
        {
            try
            {
                // Get The Watch Directoy
                var files = Directory.EnumerateFiles(Path, filter, IncludeSubdirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);

                foreach (var file in files)
                {
                    // Files removed between enumeration and this check are skipped.
                    if (IsFileValid(file))
                    {
                        // pass the FileSystemEventArgs into the OnCreated event so that a processing queue will get the next 
                        // file to process.
                        FileInfo fileInfo = new FileInfo(file);
                        // Raised through OnCreated, so a file found in the scan goes through the
                        // same validity check and Created handler as a live event.
                        OnCreated(new FileSystemEventArgs(WatcherChangeTypes.Created, fileInfo.Directory.FullName, fileInfo.Name));
                    }

                    // Checked after each file, so a cancel stops a long scan within one file.
                    cancellation.ThrowIfCancellationRequested(); // throw opperation cancelled exception, shutdown specific instance of remote capture
                }
            }
            catch (OperationCanceledException)
            {
                // Ignore exceptions here, the task has ended.
            }
            catch (Exception ex)
            {
                Logger.writeLog(Resources.fsw.processDirectoriesException, ex, MessageSource.RESTRCFSW);
            }
        }
        #endregion Basic WatcherTimer and Setups

        #region Custom Extensions To FileWatchers

        /// <summary>
        /// Get the amounbt of time that has passed since the last action on this watcher.
        /// </summary>
        public TimeSpan TimeSinceLastAction
        {
            get
            {
                return _idletimer;
            }
        }

        /// <summary>
        /// Unique identifier of the task being run.
        /// </summary>
        public string TaskId { get; set; }

        /// <summary>
        /// Automatically reset the file watcher when an error occurs
        /// </summary>
        public bool AutoResetOnError { get; set; }
        #endregion Custom Extensions To FileWatchers

        #region Redefining Default FSW Properties as RCFWproperties

        /// <summary>
        /// the path to montor for remote capture.
        /// </summary>
        public new string Path { get; set; }

        /// <summary>
        /// Filter of the watcher; several filters may be separated by ';'.
        /// The base watcher always uses "*", the filters are applied when processing the directories.
        /// </summary>
        public new string Filter
        {
            get
            {
                return _filter;
            }
            set
            {
                _filter = value;
                // The base watcher stays on "*" so that all changes reach the handlers; the ';'
                // list is only used by the startup scan, because FileSystemWatcher takes a single
                // pattern.
                base.Filter = "*";
            }
        }

        /// <summary>
        /// primary method to toggle the watcher on and off.
        /// </summary>
        public new bool EnableRaisingEvents
        {
            get
            {
                return base.EnableRaisingEvents;
            }
            set
            {
                // enable raising events to false
                if (value == false)
                {
                    // Cancels the token before the join, so the keep-alive loop, the idle task and
                    // any scans can see the stop while the join waits.
                    ts.Cancel();

                    // wait up to 5 seconds for the thread to end.
                    if (_processThread != null)
                        _processThread.Join(5000);

                    // The base watcher is turned off even if the thread is still running after the
                    // 5 second join.
                    base.EnableRaisingEvents = false;
                    return;
                }

                // enable raising events to true

                _idletimer = TimeSpan.FromSeconds(0);

                // reset the base path
                try
                {
                    // A missing or invalid path is logged here rather than thrown; the existence
                    // check below then reports the folder as missing.
                    base.Path = Path;
                }
                catch (Exception ex)
                {
                    Logger.writeLog(Resources.fsw.enableRaiseEventException, ex, MessageSource.RESTRCFSW);
                }

                // ensure directory exists before triggering raising events
                if (Directory.Exists(Path))
                {
                    base.EnableRaisingEvents = true;
                }
                else
                {
                    this.OnError(this, new ErrorEventArgs(new Exception(Resources.fsw.directory + " " + Path + " " + Resources.fsw.doesNotExist)));
                    // The folder is missing, but the keep-alive thread is still started below, so
                    // watching resumes once the folder appears.
                    base.EnableRaisingEvents = false;   // disable on directory not existing
                }

                // if there is an existing thread shut it down gracefully
                if (_processThread != null)
                {
                    // A previous thread from an earlier enable is cancelled before the token
                    // source is replaced; otherwise it would keep running on a token that is no
                    // longer cancelled.
                    ts.Cancel();

                    // give the thread 5 seconds to close, then allow the main thread to continue.
                    _processThread.Join(5000);
                }

                // after the thread is shutdown, issue the same behaviour as a Reset
                ts.Dispose();
                // A new source is needed because a cancelled CancellationTokenSource cannot be
                // reset.
                ts = new CancellationTokenSource();

                // Create and start a new background _processThread
                _processThread = new Thread(this.KeepAlive);
                _processThread.IsBackground = true;
                // Lowest priority, because this thread only polls for the folder and scans; it
                // must not compete with import work.
                _processThread.Priority = ThreadPriority.Lowest;
                _processThread.Start();

                // also start a task to increment idle timer
                try
                {
                    // The idle counter ends when this token is cancelled, so the next disable or
                    // re-enable stops it.
                    Task.Run(() => { this.ProcessIdle(); }, ts.Token);
                }
                catch (OperationCanceledException)
                {
                    // ignore this exception, it simply means the watcher has been shutdown.
                }
            }
        }
        #endregion Redefining Default FSW Properties as RCFWproperties

        #region Watcher Events

        /// <summary>
        /// Signature of the event raised when the watched directory is disconnected or reconnected.
        /// </summary>
        public delegate void ErrorRecovery(string details);

        /// <summary>
        /// Raised when the watched directory is disconnected or reconnected.
        /// </summary>
        public event ErrorRecovery ErrorRecoveryEvent;

        /// <summary>
        /// The Event For when we successfully create a new file.
        /// </summary>
        public new event FileSystemEventHandler Created;

        /// <summary>
        /// The Event For when we successfully change a file.
        /// </summary>
        public new event FileSystemEventHandler Changed;

        /// <summary>
        /// The Event For when we successfully delete a file.
        /// </summary>
        public new event FileSystemEventHandler Deleted;

        /// <summary>
        /// The Event For when we successfully rename a file.
        /// </summary>
        public new event RenamedEventHandler Renamed;

        /// <summary>
        /// The Event For when an error occurs.
        /// </summary>
        public new event ErrorEventHandler Error;
        #endregion Watcher Events

        #region inheritied Events and Safe Handlers.
        private void RCFileWatcher_Created(object sender, FileSystemEventArgs e)
        {
            try
            {
                // We don't want to process any event raising if the files are somehow invalid
                if (IsFileValid(e.FullPath))
                {
                    this._idletimer = TimeSpan.FromSeconds(0);
                    // Any file event resets the idle counter to zero, so TimeSinceLastAction
                    // measures time since the last valid file event.
                    Created?.Invoke(sender, e);
                }
            }
            catch (Exception ex)
            {
                Logger.writeLog(Resources.fsw.createdEventException, ex, MessageSource.RESTRCFSW);
            }
        }
        private void RCFileWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            try
            {
                // We don't want to process any event raising if the files are somehow invalid
                if (IsFileValid(e.FullPath))
                {
                    this._idletimer = TimeSpan.FromSeconds(0);
                    Changed?.Invoke(sender, e);
                }
            }
            catch (Exception ex)
            {
                Logger.writeLog(Resources.fsw.changedEventException, ex, MessageSource.RESTRCFSW);
            }
        }

        private void RCFileWatcher_Error(object sender, ErrorEventArgs e)
        {

            try
            {
                Logger.writeLog(Resources.fsw.internalException, e.GetException(), MessageSource.RESTRCFSW);
                // Subscribers are told about the error before the reset, so they see it even if
                // the reset fails.
                OnError(sender, e);

                if (AutoResetOnError)
                {
                    // Going through this class's setter cancels and joins the old thread, then
                    // rescans the folder. Events missed because of a buffer overflow are recovered
                    // by that rescan.
                    this.EnableRaisingEvents = false;
                    this.EnableRaisingEvents = true;
                }
            }
            catch (Exception ex)
            {
                Logger.writeLog(Resources.fsw.internalEventException, ex, MessageSource.RESTRCFSW);
            }
        }

        /// <summary>
        /// On renames the target of the renaming is checked; rcsys files are not passed on.
        /// Set the Idle Timer to zero on rename.
        /// </summary>
        private void RCFileWatcher_Renamed(object sender, RenamedEventArgs e)
        {
            try
            {
                // We don't want to process any event raising if the files are somehow invalid
                if (IsFileValid(e.FullPath))
                {
                    this._idletimer = TimeSpan.FromSeconds(0);
                    Renamed?.Invoke(sender, e);
                }
            }
            catch (Exception ex)
            {
                Logger.writeLog(Resources.fsw.renamedEventException, ex, MessageSource.RESTRCFSW);
            }
        }

        /// <summary>
        /// On delete the idle time is set to zero and the event passed on if the file is not a .rcsys file.
        /// </summary>
        private void RCFileWatcher_Deleted(object sender, FileSystemEventArgs e)
        {
            try
            {
                // A deleted file no longer exists, so only the extension is checked here.
                if (IsFileValid(e.FullPath, true))
                {
                    this._idletimer = TimeSpan.FromSeconds(0);
                    Deleted?.Invoke(sender, e);
                }
            }
            catch (Exception ex)
            {
                Logger.writeLog(Resources.fsw.deletedEventException, ex, MessageSource.RESTRCFSW);
            }
        }

        /// <summary>
        /// Log the error and raise the error event.
        /// </summary>
        protected new void OnError(object sender, ErrorEventArgs e)
        {
            try
            {
                Logger.writeLog(Resources.fsw.onErrorOccurred, e.GetException(), MessageSource.RESTRCFSW);
                // Raises this class's Error event, not the base one; the handlers wired in the
                // constructor listen to base.Error.
                Error?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                Logger.writeLog(Resources.fsw.onErrorException, ex, MessageSource.RESTRCFSW);
            }
        }

        /// <summary>
        /// Raise the error recovery event.
        /// </summary>
        protected void OnErrorRecovery(string details)
        {
            try
            {
                ErrorRecoveryEvent?.Invoke(details);
            }
            catch (Exception ex)
            {
                Logger.writeLog(Resources.fsw.onErrorRecoveryException, ex, MessageSource.RESTRCFSW);
            }
        }
        #endregion inheritied Events and Safe Handlers.
        #endregion inherited FileWatcher Code

        #region the Custom Code For the RCFileSystemWatcher

        #region file valid

        /// <summary>
        /// File type checker, rcsys files are not valid, skip files that don't exist too!
        /// </summary>
        /// <returns>State of the file type being valid for processing or not.</returns>
        private bool IsFileValid(string filepath, bool isdeleted = false)
        {
            try
            {
                // don't care if the file exists if its deleted!
                if (isdeleted)
                    return !filepath.ToLower().EndsWith(".rcsys");

                // File type checker, rcsys files are not valid, skip files that don't exist too!
                FileInfo file = new FileInfo(filepath);
                // Files that no longer exist are treated as invalid, so short-lived files seen
                // only by a Changed or Renamed event are dropped.
                return file.Exists && !file.Extension.ToLower().EndsWith(".rcsys");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion file valid

        #region prevent idle task
        /// <summary>
        /// Counts up the idle timer.
        /// </summary>
        private void ProcessIdle()
        {
            try
            {
                // Keep On Ticking The Timer Since The last Action We took.
                CancellationToken token = ts.Token;
                while (true)
                {
                    token.ThrowIfCancellationRequested();
                    // Adds one second per loop and ignores time lost in scheduling, so the counter
                    // can lag the wall clock.
                    Thread.Sleep(1000);
                    _idletimer = _idletimer.Add(TimeSpan.FromSeconds(1));
                }
            }
            catch (OperationCanceledException)
            {
                // catch exception from the task components.
            }
        }
        #endregion idling removal

        #region public routine items.
        public async Task RecycleAsync()
        {
            // Runs Recycle on the thread pool because the disable part can block for up to 5
            // seconds on the join.
            await Task.Run(() => Recycle());
        }

        /// <summary>
        /// Cancel the past task, and re-initialize the process once more.
        /// </summary>
        public void Recycle()
        {
            try
            {
                EnableRaisingEvents = false;

                // kill the idle timer.
                _idletimer = TimeSpan.FromSeconds(0);

                // re-enable raising events, so that we can reset the thread.
                EnableRaisingEvents = true;
            }
            catch (Exception ex)
            {
                Logger.writeLog(Resources.fsw.recycleException, ex, MessageSource.RESTRCFSW);
            }
        }
        #endregion public routine items.

        #endregion the Custom Code For the RCFileSystemWatcher

        #region full project implemented dispose of resources.

        /// <summary>
        /// Tracks whether Dispose has been called.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Release the resources used by the FileWatcher.
        /// </summary>
        /// <param name="disposing">
        /// <para><see langword="true"/> to release both managed and unmanaged resources; <see langword="false"/> to release only unmanaged resources.</para>
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Guards against a second Dispose, because the disable below would cancel a disposed
            // token source.
            if (IsDisposed)
                return;

            if (disposing)
            {
                try
                {
                    // stop raising events
                    this.EnableRaisingEvents = false;
                }
                catch (Exception ex)
                {
                    Logger.writeLog(Resources.fsw.disposeException, ex, MessageSource.RESTRCFSW);
                }
            }

            base.Dispose(disposing);
            IsDisposed = true;
        }
        #endregion full project implemented dispose of resources.
    }

    #endregion Basic Remote Capture Service
}
