/*
 * Imports files from a root folder into a DocuWare file cabinet in one of two ways: as a full
 * recursive scan started through Import, or as a stream of file-system watcher events that
 * EnqueueFSWEvents queues and a low-priority background thread drains in ProcessQueue. Both paths
 * filter ordinary files by FileTypes, the regex ExcludeRules and the state from
 * IsAvailableAndUnHandled, then call MapAndUploadFile. That method builds index fields from folder
 * and file-name mappings, an optional companion CSV and fixed values, and UploadDocument then
 * stores the document or replaces it. Unless DeleteAfterUpload is set, a hidden read-only .rcsys
 * XML file beside each source records the DocuWare document ID and copy time, and later passes use
 * it to tell new, changed and already handled files apart. Progress leaves through the
 * UpdateStatus, OnJobComplete and PropertyChanged events, detail logs are written on background
 * tasks, and Import and the queue thread share the token field.
 */
using CGLibs.Serialization.Convertor;
using DocuWare.Platform.ServerClient;
using DocuWare.Platform.ServerClient.Extensions;
using DocuWare.Services.Http.Client;
using LorriTo.REST.RC.Models.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using SchedulerObject;

namespace LorriTo.REST.RC.Models.Import
{
    /// <summary>
    /// Class to import a file based on the contents of the Import.xml file
    /// </summary>
    [Serializable]
    public class ImportJob :  INotifyPropertyChanged
    {
        #region Delagates for events called during import
        /// <summary>
        /// Carries a one-line progress or summary text: PurgeRCSYSFiles raises it for each deleted
        /// file and at the end, UploadToCabinet for each examined file, and Import once with the
        /// final counts.
        /// </summary>
        public delegate void UpdateStatusDelegate(string text);
        /// <summary>
        /// Receives the finished ImportResult with the soId passed to Import or PurgeRCSYSFiles;
        /// both raise it from a finally block, so it fires on success, failure and cancellation
        /// alike.
        /// </summary>
        public delegate void OnJobCompleteDelegate(ImportResult ir, int id);
        /// <summary>
        /// Supplies a connection for a job ID. Only the watcher path uses it, passing ID, because
        /// ProcessQueue has no connection of its own while Import is handed one directly.
        /// </summary>
        public delegate ServiceConnection GetServiceConnectionDelegate(int id);
        #endregion

        #region Events for import
        public event UpdateStatusDelegate UpdateStatus;
        public event OnJobCompleteDelegate OnJobComplete;
        public event GetServiceConnectionDelegate GetServiceConnection;
        #endregion

        #region Public Properties
        
        public string Name { get; set; } = "";
        /// <summary>
        /// Defaults to -1; ProcessQueue passes this value to GetServiceConnection to get the
        /// connection for each queued file.
        /// </summary>
        public int ID { get; set; } = -1;
        /// <summary>
        /// Only ImportType.Folder uploads to the cabinet; Import sends every other value to
        /// CopyToFolder.
        /// </summary>
        public ImportType Type { get; set; } = ImportType.Folder;
        //Login credenitals

        public Security.Credential Creds { get; set; } = new Security.Credential();
        public bool IsDWLogin { get; set; } = true;
        /// <summary>
        /// Cabinet GUID, resolved through the connection at the start of each Import call and again
        /// for each file uploaded from the queue.
        /// </summary>
        public string FCGuid { get; set; } = "";
        public string DlgGuid { get; set; } = "";
        //Import Specific Data
        public List<SimpleFolderMapping> MappedFields { get; set; } = new List<SimpleFolderMapping>();
        /// <summary>
        /// Each entry is a regular expression that IsExcluded tests case-insensitively against the
        /// full file path. The first match excludes the file, and an invalid pattern throws out of
        /// whichever pass is running.
        /// </summary>
        public List<string> ExcludeRules { get; set; } = new List<string>();
        /// <summary>
        /// Paths are made relative by removing RootDirectory followed by one separator, and later
        /// rebuilt as RootDirectory plus separator plus relative path, so both steps expect this
        /// directory spelled the same way and without a trailing separator.
        /// </summary>
        public string RootDirectory { get; set; } = "";
        /// <summary>
        /// Either "*" (spaces are ignored, so " * " also means all files) or a list that must
        /// contain each file's extension with its dot; for example "*.pdf;*.tif" admits "scan.pdf"
        /// because ".pdf" is a substring of it.
        /// </summary>
        public string FileTypes { get; set; } = "*";
        public char SplitChar { get; set; } = '|';
        /// <summary>
        /// Cap on files examined per scan, applied only when UseProcessFirst is set; files skipped
        /// by the state check count toward it too.
        /// </summary>
        public int ProcessFirst { get; set; } = 10;
        /// <summary>
        /// Applied last to every document that already has at least one mapped or CSV field, and
        /// always replaces a value of the same name.
        /// </summary>
        public List<FixedMapping> FixedFields { get; set; } = new List<FixedMapping>();
        public Scheduler Schedule { get; set; } = new Scheduler();
        //Logging Settings
        public bool UseDetailLogging { get; set; }
        /// <summary>
        /// Most skip notices are written only when both this and UseDetailLogging are set.
        /// </summary>
        public bool LogSkippedDocs { get; set; }
        /// <summary>
        /// Optional. Every error report goes through a null-conditional call, so leaving it null
        /// only turns off e-mail.
        /// </summary>
        public Mail.MailServer Server { get; set; }

        #region New Settings
        /// <summary>
        /// Dry-run switch: MapAndUploadFile still maps the fields and logs them, but sends nothing,
        /// and the file still counts as uploaded for DeleteAfterUpload and SuccessCount.
        /// </summary>
        public bool DontUpload { get; set; }
        /// <summary>
        /// Besides deleting each uploaded file and its CSV, this setting changes several other
        /// steps. It drops all but Created watcher events, opens files for read-write in the lock
        /// check and lifts the 255-character path limit. It also deletes extracted zips and writes
        /// no .rcsys companion for new uploads.
        /// </summary>
        public bool DeleteAfterUpload { get; set; }
        /// <summary>
        /// Turns on the ProcessFirst cap in UploadToCabinet; the watcher path does not consult it.
        /// </summary>
        public bool UseProcessFirst { get; set; }
        /// <summary>
        /// Only ProcessQueue extracts zips; a full scan treats a .zip like any other file.
        /// </summary>
        public bool ExtractZip { get; set; }

        /// <summary>
        /// Positional map from the values on the first line of a companion CSV to index fields; the
        /// number of values on that line must equal this list's count.
        /// </summary>
        public List<CSVField> CsvDwFields { get; set; }

        /// <summary>
        /// Routed through SetField so that a change raises PropertyChanged. When true, .csv files
        /// are classed as companions and never uploaded themselves, and each upload looks for a CSV
        /// with the same base name in the same folder.
        /// </summary>
        public bool UploadCompanionCsv
        {
            get => _uploadCompanionCsv;
            set => this.SetField(ref _uploadCompanionCsv, value, nameof(UploadCompanionCsv));
        }
        bool _uploadCompanionCsv;

        /// <summary>
        /// When the companion CSV is missing, true skips the file and counts it as skipped; false
        /// uploads it with its path-mapped and fixed fields only.
        /// </summary>
        public bool SkipIfCsvNotFound { get; set; }
        /// <summary>
        /// Decides whether CSV values overwrite fields of the same name already set from folder and
        /// file-name mappings; when false, the mapped values stay and the CSV only adds fields with
        /// new names.
        /// </summary>
        public bool CsvTakesPrecedence { get; set; }
        #endregion

        #endregion
        /// <summary>
        /// Event to allow the UI to update properties on the job, 
        /// because the UI cannot change the properties of the job on a 
        /// different thread we need to pass the change back to the UI.
        /// </summary>
        protected bool SetField<T>(ref T field, T value, string propertyName)
        {
            // Returning false without raising PropertyChanged keeps a repeated assignment of the
            // same value from notifying listeners.
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            Notify(propertyName);
            return true;
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Event for letting the UI know the job has updated including on a thread different from the 
        /// thread the UI is on.
        /// </summary>
        /// <param name="name"></param>
        public void Notify(string name)
        {
            // Listeners run synchronously on whichever thread calls Notify, which may be the queue
            // thread or an import task rather than the UI thread.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #region FileWatcher Code
        /// <summary>
        /// Work queue shared between the watcher callbacks, which enqueue, and the single consumer
        /// in ProcessQueue, which dequeues and puts back files that are still in use.
        /// </summary>
        ConcurrentQueue<FileSystemEventArgs> toProcess { get; set; } = new ConcurrentQueue<FileSystemEventArgs>();
        Thread queueProcessThread { get; set; }
        /// <summary>
        /// Shared by Import, which sets it for one run and resets it to None afterward, and by
        /// ProcessQueue, which checks it on every loop. Cancelling an Import while it runs can
        /// therefore also raise in the queue loop, whose outer catch then ends that thread.
        /// </summary>
        CancellationToken token { get; set; } = CancellationToken.None;

        /// <summary>
        /// Begins the thread that will upload the watched file changes to the server
        /// </summary>
        public void StartQueueProcessingThread()
        {
            try
            {
                // Waits at most five seconds for an earlier queue thread. ProcessQueue only
                // returns after an exception, so a new thread is started whether or not the old
                // one has ended.
                if(queueProcessThread != null)
                {
                    queueProcessThread.Join(5000);
                }
                queueProcessThread = new Thread(() =>
                {
                    ProcessQueue();
                })
                {
                    // A background thread does not keep the process alive at shutdown, and the
                    // lowest priority puts this polling loop behind other work.
                    IsBackground = true,
                    Priority = ThreadPriority.Lowest,
                };
                queueProcessThread.Start();
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Places watched file system events into the ToProcess queue to be handled by the QueueProcessThread when 
        /// it can, when DeleteAfterUpload is set only Created events are placed in ToProcess
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void EnqueueFSWEvents(object sender, FileSystemEventArgs e)
        {
            if (this.toProcess == null)
            {
                this.toProcess = new ConcurrentQueue<FileSystemEventArgs>();
            }
            // In DeleteAfterUpload mode no .rcsys companion is written, so Deleted and Renamed
            // events have nothing to maintain; only Created events are kept as upload triggers.
            if (DeleteAfterUpload)
            {
                if (e.ChangeType == WatcherChangeTypes.Created)
                {
                    this.toProcess.Enqueue(e);
                }
                //Skip All Deleted, Renamed and Updated Events.
                return;
            }
            else
            {
                // Every change type is queued here, and ProcessQueue decides per type what to do
                // with it.
                this.toProcess.Enqueue(e);
            }
            
        }

        /// <summary>
        /// Error handler for the watcher. It logs to the service log, and also to the detail log
        /// when that is enabled, and mails the exception if Server is set; it restarts nothing.
        /// </summary>
        public void HandleFSWError(object sender, System.IO.ErrorEventArgs e)
        {
            Logger.writeLog(Resources.importJob.fileWatcherFailed, e.GetException(), MessageSource.Service);
            if (UseDetailLogging)
            {
                Logger.writeLog(Resources.importJob.fileWatcherFailed, e.GetException(), MessageSource.DetailLogging);
            }
            Server?.sendEmailForError(Resources.importJob.fileWatcherFailed, e.GetException());
        }

        /// <summary>
        /// Handles the file change events provided by the file watcher, 
        /// it will treat any zip file it finds like a normal import and 
        /// extract the contents of the zip to the same folder as the zip file
        /// it was found in.
        /// 
        /// It will ignore any archived file path, directoy created files and 
        /// any file types not listed in "FileTypes"
        /// </summary>
        public void ProcessQueue()
        {
            try
            {
                // Computed once when the thread starts; the per-event extension test below reads
                // FileTypes afresh each time.
                bool isAll = FileTypes.Replace(" ", "") == "*";
                while (true)
                {
                    // Cancellation surfaces as an exception that the outer catch logs, after which
                    // the thread ends.
                    token.ThrowIfCancellationRequested();
                    if(toProcess == null)
                    {
                        this.toProcess = new ConcurrentQueue<FileSystemEventArgs>();
                    }
                    // Drains the queue completely before the one-second pause below, so events
                    // that arrive during a drain are handled in the same round.
                    while (!toProcess.IsEmpty)
                    {
                        FileSystemEventArgs e = null;
                        if (toProcess.TryDequeue(out e))
                        {
                            try
                            {
                                // The zip test looks at the raw event path and is case-sensitive,
                                // so "A.ZIP" falls through to the ordinary branches. Renamed and
                                // Deleted zip events also land here, because this test comes
                                // first.
                                if (ExtractZip && e.FullPath.EndsWith(".zip"))
                                {
                                    // A zip must pass the same availability check as any other
                                    // file: Upload or Update extracts it, InUse puts it back in
                                    // the queue, and every other state drops the event.
                                    FileState fstate = IsAvailableAndUnHandled(e.FullPath);
                                    if (fstate == FileState.Upload || fstate == FileState.Update)
                                    {
                                        FileInfo zipper = new FileInfo(e.FullPath);
                                        // Extracts beside the zip. An entry whose target file
                                        // already exists makes ExtractToDirectory throw, and the
                                        // per-event catch logs and mails that error.
                                        ZipFile.ExtractToDirectory(e.FullPath, zipper.DirectoryName);
                                        if (DeleteAfterUpload)
                                        {
                                            // The zip itself is removed only in DeleteAfterUpload
                                            // mode; this branch never uploads it.
                                            zipper.Delete();
                                        }
                                    }
                                    else if (fstate == FileState.InUse)
                                    {
                                        this.toProcess.Enqueue(e);
                                    }
                                }
                                else if (e.ChangeType == WatcherChangeTypes.Renamed)
                                {
                                    RenamedEventArgs re = (RenamedEventArgs)e;
                                    // Builds the old companion path by swapping the extension:
                                    // renaming C:\in\a.pdf to C:\in\b.pdf moves a.rcsys to
                                    // b.rcsys.
                                    string oldCompanion = re.OldFullPath.Substring(0, re.OldFullPath.LastIndexOf('.')) + ".rcsys";
                                    if (File.Exists(oldCompanion))
                                    {
                                        CompanionInfo readComp = Translate.FromXmlFile<CompanionInfo>(oldCompanion);
                                        // The companion keeps its document ID and copy time and
                                        // only learns the new path. A rename does not change the
                                        // file's write time, so the renamed file stays Handled and
                                        // is not uploaded again.
                                        readComp.CompanionPath = re.FullPath;
                                        // Companions are stored read-only, so the flag has to be
                                        // cleared before File.Delete can remove one.
                                        SetFileReadonly(oldCompanion, false);
                                        File.Delete(oldCompanion);
                                        string newCompanion = re.FullPath.Substring(0, re.FullPath.LastIndexOf('.')) + ".rcsys";
                                        Translate.ToXmlFile<CompanionInfo>(readComp, newCompanion, true);
                                        // Gives the new companion the same hidden and read-only
                                        // attributes that UploadDocument gives every companion.
                                        File.SetAttributes(newCompanion, File.GetAttributes(newCompanion) | FileAttributes.ReadOnly | FileAttributes.Hidden);
                                    }
                                }
                                else if (e.ChangeType == WatcherChangeTypes.Deleted)
                                {
                                    // A deleted source loses its companion, so a file created
                                    // later under that name has no record and is uploaded as a new
                                    // document.
                                    string comp = e.FullPath.Substring(0, e.FullPath.LastIndexOf('.')) + ".rcsys";
                                    if (File.Exists(comp))
                                    {
                                        SetFileReadonly(comp, false);
                                        File.Delete(comp);
                                    }
                                }
                                else
                                {
                                    bool isAllowedFileType = true;
                                    if (!isAll)
                                    {
                                        // Takes the text from the last dot in the full path and
                                        // looks it up in FileTypes, both lowercased; when the path
                                        // has no dot, the whole path is looked up, which normally
                                        // fails.
                                        isAllowedFileType = FileTypes.ToLower().Contains(e.FullPath.ToLower().Substring(e.FullPath.Contains('.') ? e.FullPath.LastIndexOf('.') : 0));
                                    }
                                    if (isAllowedFileType)
                                    {
                                        // Passing null for the result means exclusions on this
                                        // path are not counted anywhere.
                                        isAllowedFileType = !IsExcluded(e.FullPath, null);
                                    }
                                    if (isAllowedFileType)
                                    {
                                        // InUse covers locked files, hidden, temporary or system
                                        // files, files written in the last 14 seconds and
                                        // unexpected errors, so such events are put back and
                                        // retried. Handled, DNE and the remaining states drop the
                                        // event.
                                        FileState fstate = IsAvailableAndUnHandled(e.FullPath);
                                        if (fstate == FileState.Upload || fstate == FileState.Update)
                                        {
                                            // The connection is requested from the handler for
                                            // each file. The cabinet is then loaded and the path
                                            // made relative before MapAndUploadFile runs, which
                                            // counts nothing here because the result it gets is
                                            // null.
                                            ServiceConnection conn = GetServiceConnection?.Invoke(ID);
                                            FileCabinet cab = (conn.GetFileCabinet(FCGuid)).GetFileCabinetFromSelfRelation();
                                            MapAndUploadFile(e.FullPath.Replace(RootDirectory + Path.DirectorySeparatorChar, ""), conn, cab, null, MessageSource.Service);
                                        }
                                        else if (fstate == FileState.InUse)
                                        {
                                            this.toProcess.Enqueue(e);
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                if (UseDetailLogging)
                                {
                                    // A failure on one event is logged to the detail log when that
                                    // is enabled and to the watcher log, and is mailed; the loop
                                    // then goes on with the next event.
                                    Logger.writeLog(string.Format(Resources.importJob.failProcessFile, e.ChangeType, e.FullPath), ex, MessageSource.DetailLogging);
                                }
                                Logger.writeLog(string.Format(Resources.importJob.failProcessFile, e.ChangeType, e.FullPath), ex, MessageSource.FileWatcher);
                                Server?.sendEmailForError(string.Format(Resources.importJob.failProcessFile, e.ChangeType, e.FullPath), ex);
                            }
                        }
                        else
                        {
                            // A failed dequeue pauses briefly before the emptiness check runs
                            // again.
                            Thread.Sleep(250);
                        }
                    }
                    // Idle pause between drains of the queue.
                    Thread.Sleep(1000);
                }

            }
            catch (Exception ex)
            {
                // Reached only when something escapes the per-event handler, such as cancellation
                // through the shared token. The thread then ends, and EnqueueFSWEvents keeps
                // adding events until StartQueueProcessingThread is called again.
                if (UseDetailLogging)
                {
                    Logger.writeLog(Resources.importJob.failProcessQueue, ex, MessageSource.DetailLogging);
                }
                Logger.writeLog(Resources.importJob.failProcessQueue, ex, MessageSource.FileWatcher);
                Logger.writeLog(Resources.importJob.failProcessQueue, ex, MessageSource.Service);
                Server?.sendEmailForError(Resources.importJob.failProcessQueue, ex);
            }
            
        }
        #endregion

        #region Handles Importing
        /// <summary>
        /// Searches the RootDirectory to find all *.rcsys that are no longer needed and deletes them.
        /// </summary>
        /// <param name="cancelToken"></param>
        /// <param name="soId"></param>
        public void PurgeRCSYSFiles(CancellationToken cancelToken, int soId)
        {
            // SuccessCount serves as the count of companion files deleted.
            ImportResult ir = new ImportResult() { TotalProcessed = -100 };
            try
            {
                // Walks every subfolder of RootDirectory lazily, so a cancel stops the walk
                // part-way and leaves later companions in place.
                var files = Directory.EnumerateFiles(this.RootDirectory, "*.rcsys", SearchOption.AllDirectories);

                foreach (string f in files)
                {
                    cancelToken.ThrowIfCancellationRequested();
                    // Hidden and read-only are cleared first, because File.Delete refuses a
                    // read-only file.
                    File.SetAttributes(f, File.GetAttributes(f) & ~FileAttributes.Hidden & ~FileAttributes.ReadOnly);
                    File.Delete(f);
                    ir.SuccessCount++;
                    UpdateStatus?.Invoke(string.Format(Resources.importJob.deletingFile, ir.SuccessCount, f.Replace(this.RootDirectory + Path.DirectorySeparatorChar, "")));
                }
                UpdateStatus?.Invoke(ir.SuccessCount > 0 ? Resources.importJob.rcsysFilesPurged : Resources.importJob.noRcsysFilesFound);
            }
            catch (OperationCanceledException)
            {
                // Returning from the catch still runs the finally, so OnJobComplete fires on
                // cancellation too, with the partial count and no exception recorded.
                return;
            }
            catch (Exception ex)
            {
                // Other errors stop the purge and reach listeners through ir.ex instead of being
                // thrown.
                ir.ex = ex;
            }
            finally
            {
                OnJobComplete?.Invoke(ir, soId);
            }
        }

        /// <summary>
        /// Imports the root folder associated with the ImportJob's an exposes the ability to cancel 
        /// the upload though the inclusion of the CancelationToken
        /// </summary>
        /// <param name="conn">ServiceConnection to the DW cabinet</param>
        /// <param name="cancelToken">CancelationToken to id the running task started by this object</param>
        /// <param name="soId">the position in the UI ObservableCollection of the ImportJob being processed.</param>
        /// <param name="logto">What Log to send the import results to</param>
        public ImportResult Import(ServiceConnection conn, CancellationToken cancelToken, int soId, MessageSource logto)
        {
            ImportResult ir = new ImportResult();
            // Stores this run's token in the shared field, where UploadToCabinet, MapAndUploadFile
            // and the queue thread check it.
            token = cancelToken;
            try
            {
                switch (Type)
                {
                    case ImportType.Folder:
                        {
                            // The cabinet fetched from its self relation supplies the Id and the
                            // upload methods used for every file in this run.
                            FileCabinet cab = (conn.GetFileCabinet(FCGuid)).GetFileCabinetFromSelfRelation();
                            UploadToCabinet(conn, cab, ir, logto);
                            break;
                        }
                    default: //copy to folder
                        {
                            CopyToFolder();
                            break;
                        }
                }
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is reported in the result rather than thrown; the counts keep
                // whatever was done before it.
                ir.WasCancelled = true;
                ir.ex = ex;
            }
            catch (Exception ex)
            {
                // Any other escaping exception, for example an invalid exclude pattern or a failed
                // directory walk, marks the whole job as failed. Per-file upload errors do not
                // reach this catch, because MapAndUploadFile counts them as failures.
                ir.JobFailed = true;
                ir.ex = ex;
            }
            finally
            {
                // The summary status and OnJobComplete run in every outcome, and the token is
                // reset so the shared field no longer carries this run's cancellation.
                UpdateStatus?.Invoke(string.Format(Resources.importJob.completeOutput, ir.SuccessCount, ir.SkipCount, ir.FailCount));
                OnJobComplete?.Invoke(ir, soId);
                token = CancellationToken.None;
            }
            return ir;
        }


        /// <summary>
        /// Handles the process of uploading the files to the cabinet
        /// </summary>
        private ImportResult UploadToCabinet(ServiceConnection conn, FileCabinet cab, ImportResult ir, MessageSource logto)
        {
            try
            {
                // Starts at 1 and counts every file that reaches the state check, whether uploaded
                // or skipped; filtered and excluded files never reach it.
                int iterator = 1;
                if (FileTypes.Replace(" ", "") == "*")
                {
                    // Removes .rcsys files, and also .csv files when they are CSV companions,
                    // before anything is counted. The filter runs lazily inside the foreach, so
                    // exclusions are added to ir only for files enumerated before the loop stops.
                    var filenames = Directory.EnumerateFiles(RootDirectory, "*", SearchOption.AllDirectories).Where(m => !IsExcluded(m, ir) && !m.EndsWith(".rcsys") && (!UploadCompanionCsv || !m.EndsWith(".csv")));
                    foreach (string filepath in filenames)
                    {
                        token.ThrowIfCancellationRequested();
                        // Handled, InUse, DNE and PathTooLong all count as skips here. Unlike the
                        // watcher path, a file still in use is not retried during this run.
                        FileState state = IsAvailableAndUnHandled(filepath);
                        if (state == FileState.Upload || state == FileState.Update)
                        {
                            // Relative path: with RootDirectory "C:\in", "C:\in\A\x.pdf" becomes
                            // "A\x.pdf", which MapAndUploadFile splits into folder levels.
                            string fileText = filepath.Replace(this.RootDirectory + Path.DirectorySeparatorChar, "");
                            UpdateStatus?.Invoke(string.Format(Resources.importJob.processingFileShort, iterator, fileText));
                            //Process File;
                            MapAndUploadFile(fileText, conn, cab, ir, logto);
                        }
                        else
                        {
                            string fileText = filepath.Replace(this.RootDirectory + Path.DirectorySeparatorChar, "");
                            UpdateStatus?.Invoke(string.Format(Resources.importJob.skippingFileShort, iterator, fileText));
                            ir.SkipCount++;
                            if (UseDetailLogging && LogSkippedDocs)
                            {
                                LogFileStateSkipNotice(filepath, state, logto);
                            }
                        }
                        iterator++;
                        // With ProcessFirst 10, the tenth file raises iterator to 11 and ends the
                        // loop, so TotalProcessed below reports 10.
                        if (UseProcessFirst && iterator > ProcessFirst) { break; }
                    }
                }
                else
                {
                    // Here the extension test is case-sensitive, unlike the lowercased test in
                    // ProcessQueue: with FileTypes "*.pdf", a file named "x.PDF" passes there but
                    // not here.
                    foreach (string filepath in (Directory.EnumerateFiles(RootDirectory, "*", SearchOption.AllDirectories).Where(
                            m => FileTypes.Contains(m.Substring(m.Contains('.') ? m.LastIndexOf('.') : 0)) && !IsExcluded(m, ir) && !m.EndsWith(".rcsys") && (!UploadCompanionCsv || !m.EndsWith(".csv")))) ?? new string[0])
                    {
                        token.ThrowIfCancellationRequested();
                        FileState state = IsAvailableAndUnHandled(filepath);
                        if (state == FileState.Upload || state == FileState.Update)
                        {
                            string fileText = filepath.Replace(this.RootDirectory + Path.DirectorySeparatorChar, "");
                            UpdateStatus?.Invoke(string.Format(Resources.importJob.processingFileShort, iterator, fileText));
                            //Process File;
                            MapAndUploadFile(fileText, conn, cab, ir, logto);
                        }
                        else
                        {
                            string fileText = filepath.Replace(this.RootDirectory + Path.DirectorySeparatorChar, "");
                            UpdateStatus?.Invoke(string.Format(Resources.importJob.skippingFileShort, iterator, fileText));
                            ir.SkipCount++;
                            if (UseDetailLogging && LogSkippedDocs)
                            {
                                LogFileStateSkipNotice(filepath, state, logto);
                            }
                        }
                        iterator++;
                        if (UseProcessFirst && iterator > ProcessFirst) { break; }
                    }
                }
                // Files examined by the state check, not counting filtered or excluded ones.
                ir.TotalProcessed = iterator - 1;
                return ir;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Determines if the given filepath matches and exclude rule and will skip the file if there is a match
        /// </summary>
        /// <param name="filepath">path to file</param>
        /// <returns>TRUE if the file needs to be skipped</returns>
        private bool IsExcluded(string filepath, ImportResult ir)
        {
            try
            {
                // Rules run in list order and the first match wins, so a file is counted and
                // logged only once even when several rules match it.
                foreach (string ex in ExcludeRules)
                {
                    // The pattern is built anew on each call, and Match searches anywhere in the
                    // path, so a rule \\archive\\ hits any file under a folder named archive, in
                    // any letter case.
                    Regex rex = new Regex(ex, RegexOptions.IgnoreCase);
                    if (rex.Match(filepath).Success)
                    {
                        // The watcher path passes null, so only scans count exclusions as skips.
                        if (ir != null)
                        {
                            ir.SkipCount++;
                        }
                        if (UseDetailLogging && LogSkippedDocs)
                        {
                            Logger.writeLog(Resources.importJob.noticeSkippingFile, $"{Resources.importJob.fileDidntMatchRule} : [{ex}]{Environment.NewLine}{Resources.importJob.filePath} : {filepath}", MessageSource.DetailLogging, 0);
                        }
                        return true;
                    }
                }
                return false;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// States returned by IsAvailableAndUnHandled. Upload is a file with no companion, Update
        /// is changed since its companion's copy time, Handled is not changed since then and
        /// Companion is .rcsys or a CSV companion. InUse is a locked, recent, flagged or unreadable
        /// file, DNE is a file that no longer exists, and PathTooLong is over 255 characters.
        /// </summary>
        enum FileState { Handled, Update, Upload, Companion, InUse, DNE, PathTooLong }
        /// <summary>
        /// Checks to see if the .RCSYS file for the given filepath exists and if it is a valid file.
        /// </summary>
        /// <returns>
        /// The FileState that decides whether the file is uploaded, updated or skipped
        /// </returns>
        private FileState IsAvailableAndUnHandled(string filepath)
        {
            try
            {
                // Order matters: companion types are classed before the length and lock checks, so
                // they are never opened.
                if (filepath.ToLower().EndsWith(".rcsys"))
                {
                    return FileState.Companion;
                }
                if (UploadCompanionCsv && filepath.ToLower().EndsWith(".csv"))
                {
                    return FileState.Companion;
                }
                // In DeleteAfterUpload mode this check is skipped, and paths longer than 255
                // characters go on to the lock test.
                if (!DeleteAfterUpload && filepath.Length > 255)
                {
                    return FileState.PathTooLong;
                }
                FileInfo fi = new FileInfo(filepath);
                // Refresh discards cached attributes and times so the checks below see the file as
                // it is now.
                fi.Refresh();

                if (fi.Exists)
                {
                    // Temporary, hidden or system files fall through to InUse, so the watcher
                    // keeps retrying them and a scan counts them as skipped.
                    if ((fi.Attributes & FileAttributes.Temporary) == 0 && (fi.Attributes & FileAttributes.Hidden) == 0 && (fi.Attributes & FileAttributes.System) == 0)
                    {
                        // A file written in the last 14 seconds is treated as in use: written at
                        // 10:00:00, it is InUse when checked at 10:00:10 and goes on at 10:00:15.
                        // The open with FileShare.None that follows is disposed at once and only
                        // tests for a lock; an IOException from it means InUse.
                        if ((System.DateTime.Now - fi.LastWriteTime).TotalSeconds > 14)
                        {
                            //Access to file shows no lock, but not out of the woods cause it might be exclusively open by another application
                            using (fi.Open(FileMode.Open, DeleteAfterUpload ? FileAccess.ReadWrite : FileAccess.Read, FileShare.None)) ;
                            {
                                //Check for companion file
                                string compPath = $"{fi.Directory}{Path.DirectorySeparatorChar}{fi.Name.Remove(fi.Name.LastIndexOf(fi.Extension), fi.Extension.Length)}.rcsys";
                                // The companion sits in the same folder with the extension
                                // swapped, so "report.pdf" pairs with "report.rcsys".
                                if (File.Exists(compPath))
                                {
                                    CompanionInfo ci = Translate.FromXmlFile<CompanionInfo>(compPath);
                                    // CompareTo is not -1 when the file's write time is equal to
                                    // or later than LastCopied: copied at 09:00 and written at
                                    // 09:30 gives Update, while written at 08:50 gives Handled.
                                    if (fi.LastWriteTime.CompareTo(ci.LastCopied) != -1)
                                    {
                                        return FileState.Update;
                                    }
                                    else if (UseDetailLogging && LogSkippedDocs)
                                    {
                                        Logger.writeLog(Resources.importJob.noticeSkippingFile,
                                            $"    {Resources.importJob.fileAlreadyProcessed}{Environment.NewLine}    {Resources.importJob.filePath} : {filepath}",
                                            MessageSource.DetailLogging, 0);
                                    }
                                    return FileState.Handled;
                                }
                                // No companion means the file was never uploaded from this folder,
                                // or its companion has been removed.
                                return FileState.Upload;
                            }
                        }
                    }
                    if (UseDetailLogging && LogSkippedDocs)
                    {
                        Logger.writeLog(Resources.importJob.noticeSkippingFile,
                            $"    {Resources.importJob.fileHasLock}{Environment.NewLine}    {Resources.importJob.filePath} : {filepath}",
                            MessageSource.DetailLogging, 0);
                    }
                    // Reached for a file that is too fresh or carries a blocked attribute; the log
                    // entry uses the same lock message as a real lock.
                    return FileState.InUse;
                }
                // The file was removed between the event or enumeration and this check.
                return FileState.DNE;
            }
            catch (IOException)
            {
                if (UseDetailLogging && LogSkippedDocs)
                {
                    Logger.writeLog(Resources.importJob.noticeSkippingFile,
                        $"    {Resources.importJob.fileHasLock}{Environment.NewLine}    {Resources.importJob.filePath} : {filepath}",
                        MessageSource.DetailLogging, 0);
                }
                // An IOException, for example from the exclusive open while another process holds
                // the file, is treated as a lock.
                return FileState.InUse;
            }
            catch (Exception)
            {
                // Any other error, including a failure reading the companion, also yields InUse,
                // so the watcher puts the file back and a scan skips it.
                return FileState.InUse;
            }
        }
        /// <summary>
        /// Maps a given filepath to the DW cabinet and uploads it, while keeping the import result up to date
        /// </summary>
        /// <param name="filepath">file to map and upload</param>
        /// <param name="conn">connection to the  server</param>
        /// <param name="cab">cabinet to upload files to</param>
        /// <param name="ir">import tracking object, may be null</param>

        private void MapAndUploadFile(string filepath, ServiceConnection conn, FileCabinet cab, ImportResult ir, MessageSource logto)
        {
            // Initialized before the try so the catch can log whichever fields had been built when
            // an error occurred.
            List<DocumentIndexField> fields = new List<DocumentIndexField>();
            try
            {
                //Map (continue if no file fields)
                fields = CreateMappings(filepath);

                // CSV values are merged after the path mappings so that CsvTakesPrecedence can
                // decide which source wins for a shared field name.
                if (UploadCompanionCsv)
                {
                    // The CSV has the file's base name in the same folder: "A\x.pdf" under "C:\in"
                    // looks for "C:\in\A\x.csv". A name with no dot makes Substring throw, and the
                    // catch counts that as a failure.
                    string csvPath = $"{RootDirectory}{Path.DirectorySeparatorChar}{filepath.Substring(0, filepath.LastIndexOf('.'))}.csv";
                    if (!File.Exists(csvPath))
                    {
                        // Skipping returns before any upload, so in DeleteAfterUpload mode the
                        // file also stays on disk.
                        if (SkipIfCsvNotFound)
                        {
                            LogNoCsvSkipNotice(filepath, logto);
                            if (ir != null)
                            {
                                ir.SkipCount++;
                            }
                            return;
                        }
                    }
                    else
                    {
                        string[] csvLines = File.ReadAllLines(csvPath);
                        // An empty CSV is an error rather than a skip, and ends up counted as a
                        // failure.
                        if (csvLines == null || csvLines.Length == 0)
                        {
                            throw new Exception(Resources.importJob.failEmptyCsv +": [" + csvPath + "]");
                        }
                        // Only the first line is read, and its values are matched to CsvDwFields
                        // by position; the line INV-7,"Smith, J",42 yields three values for three
                        // configured fields.
                        string[] csvFields = ReadCSV(csvLines[0]);
                        // A value count that differs from CsvDwFields.Count fails the whole file
                        // instead of mapping part of it.
                        if (csvFields == null || (csvFields != null && csvFields.Length != CsvDwFields.Count))
                        {
                            throw new Exception(Resources.importJob.failMapCsvFile + Environment.NewLine + csvPath);
                        }

                        for (int i = 0; i < csvFields.Length; i++)
                        {
                            CreateIndexField(fields, CsvDwFields[i].FieldName, csvFields[i], CsvDwFields[i].Type, CsvTakesPrecedence);
                        }
                    }
                }
                //Upload to cabinet.
                token.ThrowIfCancellationRequested();
                // A document with no mapped or CSV field is not uploaded, and fixed fields alone
                // never cause an upload. It is only logged, when skip logging is on, and ir is
                // left unchanged.
                if (fields != null && fields.Count > 0)
                {
                    // Fixed fields come last with replace on, so they override any path or CSV
                    // value of the same name.
                    FixedFields.ForEach(fm => { CreateIndexField(fields, fm.FieldName, fm.Value, fm.Type, true); });

                    // Starts true so that the DontUpload dry run is treated below like a
                    // successful upload.
                    bool uploaded = true;
                    if (DontUpload)
                    {
                        if (UseDetailLogging)
                        {
                            LogDocUploadNotice(new Document() { Id = -1, Fields = fields }, fields, filepath, false, logto);
                        }
                    }
                    else
                    {
                        // Returns false only when the existing document is locked on the server;
                        // other failures throw into the catch.
                        uploaded = UploadDocument(
                                            $"{RootDirectory}{Path.DirectorySeparatorChar}{filepath}",
                                            fields, conn, cab, logto);
                    }
                    // A file skipped for a locked document is kept for the next pass.
                    if (DeleteAfterUpload && uploaded)
                    {
                        // Deletes the source and, when CSV companions are in use, its CSV. The
                        // DontUpload dry run deletes as well, because uploaded stays true there.
                        File.Delete($"{RootDirectory}{Path.DirectorySeparatorChar}{filepath}");
                        if (UploadCompanionCsv)
                        {
                            string csvPath = $"{RootDirectory}{Path.DirectorySeparatorChar}{filepath.Substring(0, filepath.LastIndexOf('.'))}.csv";
                            if (File.Exists(csvPath))
                            {
                                File.Delete(csvPath);
                            }
                        }
                    }
                    // ir is null on the watcher path, so counts only build up during scans.
                    if (ir != null)
                    {
                        if (uploaded)
                        {
                            ir.SuccessCount++;
                        }
                        else
                        {
                            ir.SkipCount++;
                        }
                    }
                    // A cancel that arrives during the upload is raised after the counters are
                    // updated, so the finished file is still counted.
                    token.ThrowIfCancellationRequested();
                }
                else if (UseDetailLogging && LogSkippedDocs)
                {
                    LogNoMatchDocSkipNotice(filepath, logto);
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown so the whole run stops instead of counting this file as
                // failed.
                throw;
            }
            catch (Exception ex)
            {
                // Every other error, whether from mapping, CSV reading or upload, is logged in the
                // background with the fields built so far and counted as one failure; the run then
                // continues with the next file.
                LogDocUploadError(ex, fields, filepath, logto);
                if (ir != null)
                {
                    ir.FailCount++;
                }
            }
        }
        /// <summary>
        /// Splits one CSV line on commas that are outside double quotes. Quotes only toggle the
        /// quoted state and are dropped, so a,"b,c",d gives three values (a, then b,c, then d), and
        /// a doubled quote adds nothing.
        /// </summary>
        private string[] ReadCSV(string input)
        {
            var vals = new List<string>();
            string temp = "";
            bool inVal = false;
            foreach (char c in input)
            {
                if(c == '"')
                {
                    inVal = !inVal;
                    continue;
                }
                if(c == ',')
                {
                    if (inVal)
                    {
                        temp += c;
                    }
                    else
                    {
                        vals.Add(temp);
                        temp = "";
                    }
                    continue;
                }
                temp += c;
            }
            // The last value has no trailing comma, so it is added after the loop; an empty line
            // yields one empty value, and a line ending in a comma yields a final empty value.
            vals.Add(temp);
            return vals.ToArray();
        }
        /// <summary>
        /// Maps the directory structure of the given filepath to a list of Indexfields
        /// based on the MappedFields list stored on the model
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns>null if there is no directory in the filepath, or 
        ///          a DocumentIndexField list if the directory structure, can be mapped</returns>
        private List<DocumentIndexField> CreateMappings(string filePath)
        {
            try
            {
                List<DocumentIndexField> fields = new List<DocumentIndexField>();
                // Splits the relative path into its folders and file name: "Client\Year\inv.pdf"
                // gives three parts, two folders and the file.
                string[] path = filePath.Split(Path.DirectorySeparatorChar);
                // A path deeper than MappedFields allows returns null, and MapAndUploadFile
                // uploads nothing for it; with three entries, only files up to two folders deep
                // are mapped.
                if (path.Length <= MappedFields.Count)
                {
                    //Process folder Mappings
                    for (int i = 0; i < (path.Length - 1); i++)
                    {
                        // Entry k holds the mapping for the k-th folder level and for files k
                        // folders deep. Folder i therefore uses entry i+1, and entry 0 serves only
                        // files in the root itself. For "Client\Year\inv.pdf", Client uses entry
                        // 1, Year uses entry 2 and inv.pdf uses entry 2's FileMap.
                        SimpleFolderMapping map = MappedFields[i + 1];
                        if (!string.IsNullOrWhiteSpace(map.FieldName))
                        {
                            // The whole folder name goes into the field, with replace on, so a
                            // deeper level or a regex group that writes the same field overwrites
                            // it.
                            CreateIndexField(fields, map.FieldName, path[i], map.FieldType, true);
                        }
                        if (map.Parse)
                        {
                            // Regex parsing can add further fields taken from parts of the segment
                            // or of the whole path.
                            MapRegexChecks(map.Regexes, path[i], filePath, fields);
                        }
                    }
                    //Process file Mapping from last string in filepath array.
                    SimpleFileMapping fileMap = MappedFields[path.Length - 1].FileMap;
                    string fileName = path[path.Length - 1];
                    if (!string.IsNullOrWhiteSpace(fileMap.FieldName))
                    {
                        CreateIndexField(fields, fileMap.FieldName, fileName, fileMap.FieldType, true);
                    }
                    if (fileMap.Parse)
                    {
                        MapRegexChecks(fileMap.Regexes, fileName, filePath, fields);
                    }

                    return fields;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Handles when there is more than one regex to match against in SimpleParsingStructure
        /// </summary>
        /// <param name="Regexes">All the regex for this strucutre</param>
        /// <param name="parsestring">a single part of the path.split('\\') of the filepath</param>
        /// <param name="wholePath">the whole string for the filepath</param>
        /// <param name="fields">all the DocumentIndex Fields found so far</param>
        private void MapRegexChecks(List<SimpleRegexCheck> Regexes, string parsestring, string wholePath, List<DocumentIndexField> fields)
        {
            try
            {
                /* process mappings on a file level - Relying on regex parasing with only one value in field parse*/
                foreach (SimpleRegexCheck regex in Regexes)
                {
                    // Checks are tried in list order, each built on every call with its own case
                    // option; only the first one that matches is used.
                    Regex rex = new Regex(regex.Regex, regex.IgnoreCase ? RegexOptions.IgnoreCase : RegexOptions.None);
                    // MatchWholePath tests the full relative path instead of the single segment,
                    // so a rule on one segment can take values from other folders.
                    Match rmatch = rex.Match(regex.MatchWholePath ? wholePath : parsestring);
                    if (rmatch.Success)
                    {
                        foreach (SimpleGroupMapping parse in regex.Groups)
                        {
                            // Group mappings with no field name, or with an index beyond the
                            // match's groups, are ignored. For the pattern (\w+)_(\d+) on
                            // "Smith_42", group 1 is Smith, group 2 is 42 and group 0 is the whole
                            // match.
                            if (!string.IsNullOrWhiteSpace(parse.FieldName) && parse.GroupIndex < rmatch.Groups.Count)
                            {
                                CreateIndexField(fields, parse.FieldName, rmatch.Groups[parse.GroupIndex].Value, parse.FieldType, true);
                            }
                        }
                        break; //Break once we have a match.
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Helper to validate input into creating a DocuWare Index Field object
        /// </summary>
        /// <param name="fields">user defined field list to upload to DW</param>
        /// <param name="FieldName">string that is a valid DW Field Name</param>
        /// <param name="FieldValue">a string field value, could need to convert to decimal or date, or null</param>
        /// <param name="FieldType">the fieldtype to use for the output</param>
        private void CreateIndexField(List<DocumentIndexField> fields, string FieldName, string FieldValue, DWFieldType FieldType, bool replaceExisting)
        {
            try
            {
                DocumentIndexField field = null;
                // Chooses the DocuWare value type from FieldType; a value that cannot be converted
                // leaves field null, and the field is left out without any error.
                switch (FieldType)
                {
                    case DWFieldType.Text:
                        {
                            field = DocumentIndexField.Create(FieldName, FieldValue);
                            break;
                        }
                    case DWFieldType.Memo:
                        {
                            field = DocumentIndexField.Create(FieldName, FieldValue);
                            break;
                        }
                    case DWFieldType.Decimal:
                        {
                            // Parses with NumberStyles.Any in the current culture, so "1,234.50"
                            // reads as 1234.50 under an English culture; a failed parse drops the
                            // field.
                            if (decimal.TryParse(FieldValue, NumberStyles.Any, CultureInfo.CurrentCulture, out decimal cvalue))
                            {
                                field = DocumentIndexField.Create(FieldName, cvalue);
                            }
                            break;
                        }
                    case DWFieldType.Numeric:
                        {
                            if (decimal.TryParse(FieldValue, NumberStyles.Any, CultureInfo.CurrentCulture, out decimal dvalue))
                            {
                                field = DocumentIndexField.Create(FieldName, dvalue);
                            }
                            break;
                        }
                    case DWFieldType.Keywords:
                        {
                            // Keywords get a single keyword holding the whole value; nothing
                            // splits it here.
                            var keyword = new DocumentIndexFieldKeywords();
                            keyword.Keyword = new List<string>();
                            keyword.Keyword.Add(FieldValue);
                            field = DocumentIndexField.Create(FieldName, keyword);
                            break;
                        }
                    case DWFieldType.Date:
                        {
                            // Tries the current culture first, then an eight-digit year-month-day
                            // value with no separators, then the default parse; if all three fail,
                            // the field is dropped.
                            if (DateTime.TryParse(FieldValue, CultureInfo.CurrentCulture.DateTimeFormat, DateTimeStyles.None, out DateTime date1))
                            {
                                field = DocumentIndexField.CreateDate(FieldName, date1);
                            }
                            else if (DateTime.TryParseExact(FieldValue, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date3))
                            {
                                field = DocumentIndexField.CreateDate(FieldName, date3);
                            }
                            else if (DateTime.TryParse(FieldValue, out DateTime date2))
                            {
                                field = DocumentIndexField.CreateDate(FieldName, date2);
                            }
                            break;
                        }
                    case DWFieldType.DateTime:
                        {
                            if (DateTime.TryParse(FieldValue, CultureInfo.CurrentCulture.DateTimeFormat, DateTimeStyles.None, out DateTime date1))
                            {
                                // Only a value parsed by this first attempt keeps its time of day
                                // through Create; the two fallbacks go through CreateDate, as in
                                // the Date case.
                                field = DocumentIndexField.Create(FieldName, date1);
                            }
                            else if (DateTime.TryParseExact(FieldValue, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date3))
                            {
                                field = DocumentIndexField.CreateDate(FieldName, date3);
                            }
                            else if (DateTime.TryParse(FieldValue, out DateTime date2))
                            {
                                field = DocumentIndexField.CreateDate(FieldName, date2);
                            }
                            break;
                        }
                    case DWFieldType.Table:
                        {
                            // Table fields produce no field in this mapping.
                            break;
                        }
                }
                if (field != null)
                {
                    // Existing fields are matched by exact, case-sensitive name, and a new name is
                    // appended.
                    int index = fields.FindIndex(f => f.FieldName == FieldName);
                    if (index == -1)
                    {
                        fields.Add(field);
                    }
                    else if (replaceExisting)
                    {
                        // Replacement swaps only the value and keeps the existing entry and its
                        // position; with replace off, the value set first stays.
                        fields[index].Item = field.Item;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Handles uploading a single document, while checking for easy checkout and chunk upload requirements
        /// </summary>
        /// <param name="filepath">file to upload to cabinet</param>
        /// <param name="fields">a list of field for to map to a DW DocIndexField list</param>
        /// <returns>TRUE if the uploaded file was found and mapped to an existing replacement document, or was uploaded as a new file, and FALSE if the uploaded file was skipped.</returns>
        private bool UploadDocument(string filepath, List<DocumentIndexField> fields, ServiceConnection conn, FileCabinet cab, MessageSource logto, int attempt = 0)
        {
            try
            {
                // The companion is looked up beside the full path; if one exists, this upload
                // becomes a new version of the document it records.
                string compPath = $"{filepath.Substring(0, filepath.LastIndexOf('.'))}.rcsys";
                if (File.Exists(compPath))
                {
                    CompanionInfo readComp = Translate.FromXmlFile<CompanionInfo>(compPath);
                    try
                    {
                        // Loads the recorded document, then follows it to its latest version so
                        // the checkout and the version number start from the current state.
                        Document doc = (Document)conn.GetFromDocumentForDocumentAsync(readComp.DWDocId, cab.Id).Result;
                        doc = doc.GetDocumentFromLatestVersionRelation();
                        string fileToCheckout = "";

                        // Checks the document out; only the encoded file name is used from the
                        // result, and the result is disposed right away.
                        var res = conn.EasyCheckOutToFileSystemAsync(cab.Id, doc.Id).ConfigureAwait(false).GetAwaiter().GetResult();
                        using (res)
                        {
                            fileToCheckout = res.EncodedFileName;
                        }

                        // The local file is copied into a folder under the common application data
                        // path, named as the checkout returned, and that copy is what check-in
                        // receives.
                        string checkoutDir = $"{System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)}{Path.DirectorySeparatorChar}{Resources.logPaths.copiedFileDirectory}";
                        if (!Directory.Exists(checkoutDir))
                        {
                            Directory.CreateDirectory(checkoutDir);
                        }
                        checkoutDir += fileToCheckout;
                        // File.Copy without overwrite throws if a file of that name is already
                        // present there.
                        File.Copy(filepath, checkoutDir);

                        FileInfo fileToCheckin = new FileInfo(checkoutDir);
                        // The new version bumps the major number and resets the minor, so version
                        // 2.3 checks in as 3.0, with a comment stamped with the current time.
                        CheckInActionParameters checkInParameters = new CheckInActionParameters()
                        {
                            CheckInReturnDocument = CheckInReturnDocument.On,
                            Comments = $"{Resources.importJob.uploadFromRC} {System.DateTime.Now}",
                            DocumentVersion = new DocumentVersion()
                            {
                                Major = doc.Version.Major + 1,
                                Minor = 0,
                            },
                        };

                        // Check-in returns the new document, and its ID becomes the one recorded
                        // in the companion.
                        Document newdoc = (Document)conn.EasyCheckInFromFileSystemAsync(fileToCheckin, checkInParameters).ConfigureAwait(false).GetAwaiter().GetResult();

                        // The temporary copy is removed once check-in has succeeded.
                        File.Delete(checkoutDir);
                        // Refreshes the recorded ID and copy time, then rewrites the companion:
                        // read-only is cleared, the old file deleted, the new XML written, and
                        // hidden plus read-only set again.
                        readComp.UpdateDocIdAndLastCopied(newdoc.Id);
                        SetFileReadonly(compPath, false);
                        File.Delete(compPath);
                        Translate.ToXmlFile<CompanionInfo>(readComp, compPath, true);
                        File.SetAttributes(compPath, File.GetAttributes(compPath) | FileAttributes.Hidden | FileAttributes.ReadOnly);
                        // Index fields are sent to the new version after check-in.
                        newdoc.PutToFieldsRelationForDocumentIndexFields(new DocumentIndexFields() { Field = fields });
                        if (UseDetailLogging)
                        {
                            LogDocUpdateNotice(newdoc, doc, fields, filepath, logto);
                        }
                        return true;
                    }
                    catch(HttpClientRequestException cre)
                    {
                        // This upload mirrors the branch for files with no companion, but here the
                        // existing companion is updated instead of created, even in
                        // DeleteAfterUpload mode.
                        if(cre.StatusCode == HttpStatusCode.NotFound)
                        {
                            //if it is a 404 we can assume the doc got deleted and we need to upload it again.
                            var f = new FileInfo(filepath);
                            Document doc = new Document() { Fields = fields };
                            // Files larger than 2,000,000 bytes go through chunked upload in
                            // chunks of 4 * 4096 * 1024 = 16,777,216 bytes; smaller files go in a
                            // single request.
                            if (f.Length > 2000000)
                            {
                                doc = cab.ChunkUploadDocument(doc, f, 4 * 4096 * 1024);
                            }
                            else
                            {
                                doc = cab.UploadDocument(doc, new System.IO.FileInfo[] { f });
                            }
                            readComp.UpdateDocIdAndLastCopied(doc.Id);

                            SetFileReadonly(compPath, false);
                            File.Delete(compPath);
                            Translate.ToXmlFile<CompanionInfo>(readComp, compPath, true);
                            File.SetAttributes(compPath, File.GetAttributes(compPath) | FileAttributes.Hidden | FileAttributes.ReadOnly);
                            if (UseDetailLogging)
                            {
                                LogDocUploadNotice(doc, fields, filepath, true, logto);
                            }
                            return true;
                        } 
                        else if(cre.StatusCode == HttpStatusCode.Forbidden)
                        {
                            //Means it is locked - skip it for now and try again later.
                            if (UseDetailLogging)
                            {
                                LogLockedDocSkipNotice(readComp.DWDocId, filepath, cre, logto);
                            }
                            // MapAndUploadFile then counts a skip instead of a success, and
                            // DeleteAfterUpload leaves the file in place.
                            return false;
                        }
                        // Any other status leaves this block and reaches the outer catch, where
                        // the retry rule is applied.
                        throw;
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
                else
                {
                    // No companion exists, so the file is uploaded as a new document with the
                    // mapped fields attached.
                    var f = new FileInfo(filepath);
                    Document doc = new Document() { Fields = fields };
                    if (f.Length > 2000000)
                    {
                        doc = cab.ChunkUploadDocument(doc, f, 4 * 4096 * 1024);
                    }
                    else
                    {
                        doc = cab.UploadDocument(doc, new System.IO.FileInfo[] { f });
                    }
                    // A companion is written only outside DeleteAfterUpload mode, recording the
                    // full path, the new document ID and the current time as LastCopied.
                    if (!DeleteAfterUpload)
                    {
                        var comp = new CompanionInfo()
                        {
                            CompanionPath = $"{filepath}",
                            DWDocId = doc.Id,
                            LastCopied = System.DateTime.Now,
                        };
                        // Later passes read this file back in IsAvailableAndUnHandled to choose
                        // between Update and Handled.
                        Translate.ToXmlFile<CompanionInfo>(comp, compPath, true);
                        File.SetAttributes(compPath, File.GetAttributes(compPath) | FileAttributes.Hidden | FileAttributes.ReadOnly);

                    }
                    if (UseDetailLogging)
                    {
                        LogDocUploadNotice(doc, fields, filepath, false, logto);
                    }
                    return true;
                }
            }
            catch(HttpClientRequestException ere)
            {
                // Retries only when the error carries a status whose remainder modulo 400 is under
                // 100: 404 (remainder 4) retries, while 500 (remainder 100) does not. A null Error
                // makes the comparison false, and the exception is rethrown.
                if(ere.Error?.StatusCode % 400 < 100)
                {
                    // attempt counts from 0, so a file gets at most four tries, 250 ms apart, and
                    // the fourth failure is rethrown to MapAndUploadFile's catch.
                    if (attempt < 3)
                    {
                        System.Threading.Thread.Sleep(250);
                        // The retry repeats the whole method, including the companion check and
                        // the choice between update and new upload.
                        return UploadDocument(filepath, fields, conn, cab, logto, attempt + 1);
                    }
                    throw;
                }
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Returns an index field string based on the input collection.
        /// </summary>
        /// <param name="fields">non-null collection of index fields</param>
        /// <returns>string of indexfields</returns>
        private string GetIndexFieldString(List<DocumentIndexField> fields)
        {
            try
            {
                string nl = Environment.NewLine;
                string output = $"    {Resources.importJob.indexFields}{nl}";
                foreach (DocumentIndexField df in fields)
                {
                    // Writes one line per field, with the name left-aligned in 10 characters
                    // ("Invoice" becomes "Invoice   ") and an empty value for null fields.
                    output += $"        {Resources.importJob.field}: {df.FieldName,-10} -->  {(df.IsNull ? "" : df.Item)}{nl}";
                }
                return $"{output}{nl}";
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Sets or clears the read only attribute of an existing file
        /// </summary>
        /// <param name="path">file to change</param>
        /// <param name="readOnly">TRUE to set the attribute, FALSE to clear it</param>
        public static void SetFileReadonly(string path, bool readOnly)
        {
            // A missing path is ignored, and the attributes are written only when the read-only
            // bit actually has to change.
            if (File.Exists(path))
            {
                if (readOnly)
                {
                    FileAttributes attributes = File.GetAttributes(path);
                    if ((attributes & FileAttributes.ReadOnly) != FileAttributes.ReadOnly)
                    {
                        File.SetAttributes(path, attributes | FileAttributes.ReadOnly);
                    }
                }
                else
                {
                    FileAttributes attributes = File.GetAttributes(path);
                    if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        File.SetAttributes(path, attributes & ~FileAttributes.ReadOnly);
                    }
                }
            }
        }
        /// <summary>
        /// Action that copies files to a given folder, allows preserving folder structure if entered
        /// </summary>
        /// <returns></returns>
        private ImportResult CopyToFolder()
        {
            try
            {
                ImportResult ir = new ImportResult();

                return ir;
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        #region Logging Handlers

        /// <summary>
        /// Handles the logging of the upload of a single document
        /// </summary>
        /// <param name="d">DW doc created</param>
        /// <param name="fields">field values assigned to it</param>
        private void LogDocUploadNotice(Document d, List<DocumentIndexField> fields, string filepath, bool isReupload, MessageSource logto)
        {
            // Runs on the thread pool, so the caller does not wait for the log write; an error
            // while logging goes to logto and is mailed.
            Task.Run(() =>
            {
                try
                {
                    // isReupload picks the re-upload heading, which is used when a recorded
                    // document returned 404 and was uploaded again.
                    string temp = GetIndexFieldString(fields) + $"    {Resources.importJob.filePath} : {filepath}{Environment.NewLine}" +
                    $"    {Resources.importJob.docInfo} : DocID: {d.Id} , {Resources.importJob.docTitle}: {d.Title}";
                    Logger.writeLog(isReupload ? Resources.importJob.docReuploadInfo : Resources.importJob.docUploadInfo, temp, MessageSource.DetailLogging, 0);
                }
                catch (Exception ex)
                {
                    Logger.writeLog(Resources.importJob.failLogError, ex, logto);
                    Server?.sendEmailForError(Resources.importJob.failLogError, ex);
                }
            });
        }
        /// <summary>
        /// Handles the logging of the upload of a single document
        /// </summary>
        /// <param name="d">DW doc created</param>
        /// <param name="fields">field values assigned to it</param>
        private void LogDocUpdateNotice(Document newdoc, Document olddoc, List<DocumentIndexField> fields, string filepath, MessageSource logto)
        {
            // Records both the old and the new document ID of a version check-in.
            Task.Run(() =>
            {
                try
                {
                    string temp = GetIndexFieldString(fields) + $"    {Resources.importJob.filePath} : {filepath}{Environment.NewLine}" +
                    $"    {Resources.importJob.docInfo} : Old DocId: {olddoc.Id} ,  DocID: {newdoc.Id} , {Resources.importJob.docTitle}: {newdoc.Title}";
                    Logger.writeLog(Resources.importJob.docUpdateInfo, temp, MessageSource.DetailLogging, 0);
                }
                catch (Exception ex)
                {
                    Logger.writeLog(Resources.importJob.failLogError, ex, logto);
                    Server?.sendEmailForError(Resources.importJob.failLogError, ex);
                }
            });
        }
        /// <summary>
        /// Handles the logging for any skips based on the state the file is in during the file check
        /// </summary>
        /// <param name="filepath">the filepath being checked for processing</param>
        /// <param name="state">the state of the file found during the process</param>
        private void LogFileStateSkipNotice(string filepath, FileState state, MessageSource logto)
        {
            // The FileState name is written to the log, which tells Handled, InUse, DNE and the
            // other skip reasons apart.
            Task.Run(() =>
            {
                try
                {
                    string nl = Environment.NewLine;
                    Logger.writeLog(Resources.importJob.incorrectStateSkippedInfo,
                        $"    {Resources.importJob.filePath} : {filepath}{nl}" +
                        $"    FileState: {state}{nl}",
                        MessageSource.DetailLogging, 0);
                }
                catch (Exception ex)
                {
                    Logger.writeLog(Resources.importJob.failLogError, ex, logto);
                    Server?.sendEmailForError(Resources.importJob.failLogError, ex);
                }
            });
        }

        /// <summary>
        /// Logged when a companion CSV is missing and SkipIfCsvNotFound is set; this notice is
        /// written to the detail log without checking the logging switches.
        /// </summary>
        private void LogNoCsvSkipNotice(string filepath, MessageSource logto)
        {
            Task.Run(() =>
            {
                try
                {
                    string nl = Environment.NewLine;
                    Logger.writeLog(Resources.importJob.csvSkipInfo,
                        "    " + Resources.importJob.filePath + " : " + filepath + nl,
                        MessageSource.DetailLogging, 0);
                }
                catch (Exception ex)
                {
                    Logger.writeLog(Resources.importJob.failLogError, ex, logto);
                    Server?.sendEmailForError(Resources.importJob.failLogError, ex);
                }
            });
        }

        /// <summary>
        /// Indents every line of the exception text by four spaces so it lines up under the
        /// heading.
        /// </summary>
        private void LogLockedDocSkipNotice(int docid, string filepath, HttpClientRequestException hcrex, MessageSource logto)
        {
            Task.Run(() =>
            {
                try
                {
                    string nl = Environment.NewLine;
                    Logger.writeLog(Resources.importJob.docSkippedInfo,
                        $"    {Resources.importJob.filePath} : {filepath}{nl}" +
                        $"    DocID: {docid}{nl}" +
                        $"    {Resources.importJob.lockExceptionInfo} :{nl}" +
                        $"    {hcrex.ToString().Replace(nl, nl + "    ")}",
                        MessageSource.DetailLogging, 0);
                }
                catch (Exception ex)
                {
                    Logger.writeLog(Resources.importJob.failLogError, ex, logto);
                    Server?.sendEmailForError(Resources.importJob.failLogError, ex);
                }
            });
        }

        /// <summary>
        /// Logged when neither the path mappings nor a CSV produced any field.
        /// </summary>
        private void LogNoMatchDocSkipNotice(string filepath, MessageSource logto)
        {
            Task.Run(() =>
            {
                try
                {
                    Logger.writeLog(Resources.importJob.noMatchDocSkippedInfo,
                        "    " + Resources.importJob.filePath + " : " + filepath,
                        MessageSource.DetailLogging, 0);
                }
                catch (Exception ex)
                {
                    Logger.writeLog(Resources.importJob.failLogError, ex, logto);
                    Server?.sendEmailForError(Resources.importJob.failLogError, ex);
                }
            });
        }

        /// <summary>
        /// Always writes to logto, adds the detail log when that is enabled, and mails the upload
        /// exception; the context lists the fields built before the failure.
        /// </summary>
        private void LogDocUploadError(Exception ex, List<DocumentIndexField> fields, string filepath, MessageSource logto)
        {
            Task.Run(() =>
            {
                try
                {
                    string errorContext = GetIndexFieldString(fields) + $"    {Resources.importJob.filePath}: {filepath}";
                    Logger.writeLog(Resources.importJob.failUploadDocument, ex, errorContext, logto);
                    if (UseDetailLogging)
                    {
                        Logger.writeLog(Resources.importJob.failUploadDocument, ex, errorContext, MessageSource.DetailLogging);
                    }
                    Server?.sendEmailForError(Resources.importJob.failUploadDocument, ex);
                }
                catch (Exception lex)
                {
                    Logger.writeLog(Resources.importJob.failLogError, lex, logto);
                    Server?.sendEmailForError(Resources.importJob.failLogError, ex);
                }
            });
        }
        #endregion

        /// <summary>
        /// One constant value for FieldName, converted according to Type by CreateIndexField and
        /// applied to every document that has mapped fields.
        /// </summary>
        public struct FixedMapping
        {
            public string FieldName;
            public string Value;
            public DWFieldType Type;
        }
        /// <summary>
        /// Describes one CSV column: its position in CsvDwFields is the column index, and Type
        /// drives the value conversion.
        /// </summary>
        public struct CSVField
        {
            public string FieldName;
            public DWFieldType Type;
        }
    }
}
