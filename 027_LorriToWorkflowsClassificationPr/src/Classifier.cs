/*
 * Runs scheduled classification jobs against a document store. Each job searches for documents,
 * matches their full text against configured patterns, and writes the chosen classification and
 * completion values back into index fields. Classifier loads an XML settings file from the common
 * application data folder, then starts a low-priority background thread that creates one
 * ClassifierTask per configured task and polls for cancellation. Each ClassifierTask hooks its
 * task's schedule, and every trigger starts a new background thread running OnProcess. OnProcess
 * serializes runs through a lock, connects or reuses a REST agent, walks the query result pages
 * and updates each document. Stopping flows from Classifier.Stop through the cancellation token to
 * the polling loop, which disposes every task.
 */
namespace LorriTo.Workflows.Classification.Process
{
    using LorriTo.Accomplice;
    using LorriTo.Accomplice.customs;
    using LorriTo.Accomplice.Organizations;
    using LorriTo.Accomplice.Organizations.FileCabinets;
    using LorriTo.Accomplice.Organizations.FileCabinets.Dialogs;
    using LorriTo.Accomplice.Organizations.FileCabinets.Documents;
    using LorriTo.Accomplice.Organizations.FileCabinets.Metadata;
    using LorriTo.Accomplice.Organizations.FileCabinets.Query;
    using LorriTo.Accomplice.Security;
    using LorriTo.Workflows.Classification.Models;
    using CGLibs.Serialization.Convertor;
    using LorriTo.Accomplice.RESTAgent.Extensions;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Threading;

    /// <summary>
    /// Owns the settings and the single polling thread; ClassifierTask instances are created and
    /// disposed only on that thread.
    /// </summary>
    public class Classifier : IDisposable
    {
        #region Fields

        /// <summary>
        /// Uses the same trace source name as ClassifierTask, so messages from both classes reach
        /// the same configured listeners.
        /// </summary>
        private TraceSource ts = new TraceSource("LorriTo.Workflows.Classification");
        /// <summary>
        /// Filled by OnRunning on the process thread and cleared there once cancellation is seen;
        /// Start and Stop never touch it directly.
        /// </summary>
        private List<ClassifierTask> ClassifierTasks = new List<ClassifierTask>();
        /// <summary>
        /// Null until the first Start; its cancellation is the only signal the polling loop in
        /// OnRunning watches.
        /// </summary>
        private CancellationTokenSource cts;
        private bool disposedValue;
        private Thread procThread;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Classifier"/> class.
        /// </summary>
        public Classifier()
        {
            Settings = new ClassificationSettings();
            // The settings file name is appended to this folder in Start.
            SettingsPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\DwAddons\Classification";
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the settings.
        /// </summary>
        /// <value>
        /// The settings.
        /// </value>
        private ClassificationSettings Settings { get; set; }

        /// <summary>
        /// Gets or sets the settings path.
        /// </summary>
        /// <value>
        /// The settings path.
        /// </value>
        private string SettingsPath { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Informations the specified details.
        /// </summary>
        /// <param name="details">The details.</param>
        private void Information(string details)
        {
            // Each message is prefixed with the local time and written to both the trace source
            // and the console.
            ts.TraceInformation(DateTime.Now.ToString() + " - " + details);
            Console.WriteLine(DateTime.Now.ToString() + " - " + details);
        }

        /// <summary>
        /// Starts this instance.
        /// </summary>
        public void Start()
        {
            try
            {
                // Stopping first means a repeated Start cancels the previous loop and waits for
                // its thread before cts is replaced; on the first call cts is null, so Stop only
                // logs and returns.
                Stop();
                // A fresh source is needed because the previous one stays cancelled after Stop.
                cts = new CancellationTokenSource();

                Information("Starting classifier...");

                Information("Loading settings file...");
                FileInfo fi = new FileInfo(SettingsPath + @"\Classification.settings");
                // The folder is created even when no settings file exists yet.
                if (!fi.Directory.Exists)
                {
                    fi.Directory.Create();
                }
                if (fi.Exists)
                {
                    // Deserializes the whole settings graph, including tasks and connections, from
                    // the XML file.
                    Settings = Translate.FromXmlFile<ClassificationSettings>(fi.FullName);
                }
                else
                {
                    // Without a file the thread still starts, with whatever tasks a new
                    // ClassificationSettings holds.
                    Settings = new ClassificationSettings();
                }

                Information("Starting classifier process thread...");
                // Background thread at lowest priority, so it does not keep the process alive on
                // exit.
                procThread = new Thread(OnRunning);
                procThread.IsBackground = true;
                procThread.Priority = ThreadPriority.Lowest;
                procThread.Start();
            }
            catch (Exception ex)
            {
                // Any failure, such as unreadable settings XML, is only logged; if it happens
                // before the thread starts, no tasks run.
                Information(ex.Message + "\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Called when [running].
        /// </summary>
        private void OnRunning()
        {
            // Task creation has its own try, so an exception here skips the remaining tasks but
            // the polling loop below still runs.
            try
            {
                Information("Starting classifier tasks defined...");
                foreach (var task in Settings.Tasks)
                {
                    // Passes the whole settings object; the task looks itself and its connection
                    // up again by id.
                    ClassifierTask classifierTask = new ClassifierTask(Settings, task.Id);
                    ClassifierTasks.Add(classifierTask);
                    classifierTask.Start();
                }
            }
            catch (Exception ex)
            {
                Information(ex.Message + "\n" + ex.StackTrace);
            }

            // The only exit from this loop is the break after cancellation, so the thread lives
            // until Stop is called.
            while (true)
            {
                try
                {
                    // cts is read on every pass; Stop cancels it and then waits on this thread
                    // with Join.
                    if (cts != null && cts.IsCancellationRequested)
                    {
                        Information("Stopping classifier tasks...");

                        if (ClassifierTasks != null)
                        {
                            foreach (var ct in ClassifierTasks)
                            {
                                // Disposing each task stops its schedule and cancels its running
                                // work before the list is emptied.
                                ct.Dispose();
                            }

                            ClassifierTasks.Clear();
                        }

                        break;
                    }

                    // Sleeps about 5 seconds (50 x 100 ms), and cancellation is checked only once
                    // per pass, so shutdown can lag by up to that long.
                    for (int i = 0; i < 50; i++)
                    {
                        Thread.Sleep(100);
                    }
                }
                catch (Exception ex)
                {
                    // A failure inside one pass is logged and the loop continues, so shutdown
                    // still proceeds on a later pass.
                    Information(ex.Message + "\n" + ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// Stops this instance.
        /// </summary>
        public void Stop()
        {
            try
            {
                Information("Stopping classifier...");
                // Nothing was started yet, so there is no thread to wait for.
                if (cts == null)
                {
                    return;
                }

                cts.Cancel();

                if (procThread != null)
                {
                    // Waits at most 45 seconds; if the thread is still running, Stop logs
                    // "stopped" and returns anyway.
                    procThread.Join(TimeSpan.FromSeconds(45));
                }

                Information("Classifier stopped...");
            }
            catch (Exception ex)
            {
                Information(ex.Message + "\n" + ex.StackTrace);
            }
        }

        #endregion Methods

        #region IDisposable

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls a no-op after the first.
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Only the explicit dispose path stops the thread; there is no finalizer
                    // calling Dispose(false).
                    Stop();
                }

                disposedValue = true;
            }
        }

        /// <summary>
        /// Implements dispose logic.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        #endregion IDisposable
    }

    /// <summary>
    /// Runs one configured classification task each time its schedule fires. The task keeps its
    /// agent connection between runs.
    /// </summary>
    internal class ClassifierTask : IDisposable
    {
        #region Fields

        /// <summary>
        /// Registered with UnityConfig.Create in the constructor and disposed in Dispose; it
        /// supplies the IAgent instance.
        /// </summary>
        private AgentResolver resolver;
        /// <summary>
        /// Resolved lazily on the first run and reused by later runs; set back to null after a
        /// failed run so the next run resolves and connects again.
        /// </summary>
        private IAgent Agent = null;
        private TraceSource ts = new TraceSource("LorriTo.Workflows.Classification");
        /// <summary>
        /// Replaced in Start; each run thread receives the token current at trigger time.
        /// </summary>
        private CancellationTokenSource cts = new CancellationTokenSource();
        /// <summary>
        /// Serializes runs, so overlapping triggers wait for each other, and lets Stop wait for a
        /// run that holds the lock.
        /// </summary>
        private object procLock = new object();
        private bool disposedValue;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <param name="taskid">The taskid.</param>
        public ClassifierTask(ClassificationSettings settings, string taskid)
        {
            resolver = new AgentResolver();
            // The resolver must be registered before OnProcess calls Resolve<IAgent>.
            resolver.Register(UnityConfig.Create());

            // Task is null when no task has this id; Start then does nothing.
            Task = settings.Tasks.FirstOrDefault(m => m.Id == taskid);
            if (Task != null)
            {
                // Connection stays null when no connection id matches, and every run then fails at
                // the connection check.
                Connection = settings.Connections.FirstOrDefault(m => m.ConnectionId == Task.ConnectionId);
            }
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the connection.
        /// </summary>
        /// <value>
        /// The connection.
        /// </value>
        private Connection Connection { get; set; }

        /// <summary>
        /// Gets or sets the task.
        /// </summary>
        /// <value>
        /// The task.
        /// </value>
        private ClassificationTask Task { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is running.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is running; otherwise, <c>false</c>.
        /// </value>
        private bool IsRunning { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Informations the specified details.
        /// </summary>
        /// <param name="details">The details.</param>
        private void Information(string details)
        {
            ts.TraceInformation(DateTime.Now.ToString() + " - " + details);
            Console.WriteLine(DateTime.Now.ToString() + " - " + details);
        }

        /// <summary>
        /// Starts this instance.
        /// </summary>
        public void Start()
        {
            Information("Starting classifier task...");

            // Restarting stops the old schedule and cancels its token before a new one is made.
            if (IsRunning)
            {
                Stop();
            }

            // A new token is needed because Stop leaves the old one cancelled.
            cts = new CancellationTokenSource();

            // Only an enabled schedule is hooked; otherwise IsRunning stays false and no run is
            // ever triggered.
            if (Task != null && Task.Schedule != null && Task.Schedule.Enabled)
            {
                // The task name becomes the schedule's id, which appears in the status log line.
                Task.Schedule.TaskId = Task.Name;
                Task.Schedule.OnScheduleStatusUpdate += Schedule_OnScheduleStatusUpdate;
                Task.Schedule.OnScheduleTriggered += Schedule_OnScheduleTriggered;
                Task.Schedule.StartScheduler();
                IsRunning = true;
            }
        }

        /// <summary>
        /// Runs on its own thread per trigger; ctoken is the boxed CancellationToken passed to
        /// Thread.Start.
        /// </summary>
        private void OnProcess(object ctoken)
        {
            try
            {
                var ct = (CancellationToken)ctoken;
                // Checked before waiting on the lock, so a cancelled run does not queue behind
                // another.
                if (ct.IsCancellationRequested)
                {
                    return;
                }

                Information("Task schedule triggered...acquiring lock...");

                lock (procLock)
                {
                    // Checked again because Stop may have cancelled while this run was waiting for
                    // the lock.
                    if (ct.IsCancellationRequested)
                    {
                        return;
                    }
                    Information("Lock acquired...");

                    // This exception reaches the outer catch, which logs it and drops the agent.
                    if (Connection == null)
                    {
                        throw new Exception("No valid connection found for task.");
                    }

                    Information("Resolving REST agent...");
                    if (Agent == null)
                    {
                        Agent = resolver.Resolve<IAgent>();
                    }

                    if (Agent == null)
                    {
                        throw new AgentException("Agent service was not initialized");
                    }

                    // Connects only when the reused agent is not connected or has no current user;
                    // otherwise the existing session is kept.
                    if (!Agent.IsConnected || Agent.CurrentUser == null)
                    {
                        Agent.Proxy.IsEnabled = Connection.Proxy.IsEnabled;
                        Agent.Proxy.UseDefaultProxy = Connection.Proxy.UseDefaultProxy;
                        Agent.Proxy.UseDefaultCredentials = Connection.Proxy.UseDefaultCredentials;

                        if (Connection.Proxy.IsEnabled)
                        {
                            // An explicit proxy address is parsed only when the default proxy is
                            // not used; the Uri constructor throws on a malformed value.
                            if (!Connection.Proxy.UseDefaultProxy)
                            {
                                Agent.Proxy.ProxyUri = new Uri(Connection.Proxy.ProxyUri);
                            }

                            if (!Connection.Proxy.UseDefaultCredentials)
                            {
                                // Stored proxy and connection passwords are decrypted just before
                                // use.
                                Agent.Proxy.Credentials = new ProxyCredential(Connection.Proxy.UserName, Connection.Proxy.Password.GetDecryptedValue(), Connection.Proxy.Domain);
                            }
                        }

                        Information("Connecting REST agent...");
                        // Blocks the run thread on the asynchronous connect; the run holds
                        // procLock for the whole wait.
                        var authResult = Agent.ConnectAsync(new ServiceHost(new Uri(Connection.Uri), "docuware-connector"), new Credential(Connection.UserName, Connection.Password.GetDecryptedValue(), AuthenticationType.DocuWare)).GetAwaiter().GetResult();
                        Information($"REST agent authenticated ? [{authResult.IsAuthenticated}] - [{authResult.ResultText}]");

                        // On failed authentication the agent is disposed and the exception sends
                        // control to the outer catch, which nulls the reference for the next run.
                        if (!authResult.IsAuthenticated)
                        {
                            Agent.Dispose();
                            throw new Exception(authResult.ResultText);
                        }
                    }

                    // If the configured organization cannot be fetched, the first organization the
                    // agent can list is used instead.
                    IOrganization organization = Agent.GetOrganizationAsync(Task.OrganizationId).GetAwaiter().GetResult();
                    if (organization == null)
                    {
                        Information("Error accessing default organization [" + Task.OrganizationId + "]");

                        var orgs = Agent.GetOrganizationsAsync().GetAwaiter().GetResult();

                        if (orgs == null)
                        {
                            throw new Exception("Unable to retrieve organizations...");
                        }

                        organization = orgs[0];
                    }

                    // Cancellation is checked between each loading step, so Stop takes effect
                    // without waiting for the whole run.
                    if (ct.IsCancellationRequested)
                    {
                        return;
                    }

                    // Organization, cabinet and dialogs are loaded only when not already loaded.
                    if (!organization.IsLoaded)
                    {
                        organization.LoadSelf();
                    }

                    ICabinet fc = organization.GetFileCabinet(Task.Cabinet.Id);
                    if (fc == null)
                    {
                        throw new Exception("Unable to get file cabinet...");
                    }

                    if (!fc.IsLoaded)
                    {
                        fc.LoadSelf();
                    }

                    if (ct.IsCancellationRequested)
                    {
                        return;
                    }

                    // The search dialog is used both to run the query and to fetch full-text shots
                    // per document.
                    IDialog searchDialog = fc.GetSearchDialog(Task.SearchDialogId);
                    if (searchDialog == null)
                    {
                        throw new Exception("Unable to get search dialog...");
                    }

                    if (!searchDialog.IsLoaded)
                    {
                        searchDialog.LoadSelf();
                    }

                    if (ct.IsCancellationRequested)
                    {
                        return;
                    }

                    IDialog resultDialog = fc.GetResultDialog(Task.ResultDialogId);
                    if (resultDialog == null)
                    {
                        throw new Exception("Unable to get result dialog...");
                    }

                    if (!resultDialog.IsLoaded)
                    {
                        resultDialog.LoadSelf();
                    }

                    if (ct.IsCancellationRequested)
                    {
                        return;
                    }

                    // A task without a query expression fails every run here.
                    if (Task.QueryExpression == null)
                    {
                        throw new Exception("Query expression not assigned to task...");
                    }

                    var qe = Task.QueryExpression;

                    var qr = searchDialog.GetQueryResults(qe);

                    if (qr == null)
                    {
                        throw new Exception("Query failed to return results...");
                    }

                    if (ct.IsCancellationRequested)
                    {
                        return;
                    }

                    // Results arrive in pages; this is the first, and later pages come from
                    // GetNext.
                    var qresult = qr.GetFirst();

                    if (ct.IsCancellationRequested)
                    {
                        return;
                    }

                    // Counts documents across all pages, used only for log numbering.
                    int tmpDocCount = 0;

                    // Ordered by PassPriority, then Value; within one text source the first
                    // matching entry in this order wins. Example: A (2), B (1), C (1) is tried as
                    // B, C, A, with B before C by Value.
                    var sortedClassifications = Task.Classifications.OrderBy(m => m.PassPriority).ThenBy(m => m.Value);

                    do
                    {
                        if (ct.IsCancellationRequested)
                        {
                            return;
                        }

                        // Each document has its own try, so a failing document is logged and the
                        // loop moves on to the next one.
                        foreach (IDocument doc in qresult.Items)
                        {
                            try
                            {
                                // Leaves only the item loop; the check after the loop then ends
                                // paging.
                                if (ct.IsCancellationRequested)
                                {
                                    break;
                                }

                                Information($"Processing row [{++tmpDocCount}] with docid [{doc.Id}]");

                                // Database-only records are skipped entirely, and none of their
                                // fields are updated.
                                if (!doc.IsDbRecord)
                                {
                                    if (!doc.IsLoaded)
                                    {
                                        doc.LoadSelf();
                                    }

                                    // Holds at most two matches: one from the text shot and one
                                    // from the memo field.
                                    List<ClassificationMatch> allMatches = new List<ClassificationMatch>();

                                    string tmpFulltext = "";

                                    // The text shot is scanned when the memo field is not the
                                    // source, when no memo field is set, or when the
                                    // text-shot-first flag is on.
                                    if (!Task.IsFullTextSourceMemoField || Task.FullTextMemoField == null || Task.IsTextShotFirstAlways)
                                    {
                                        var tmpFullText = searchDialog.GetDocumentFullTextShot(doc.Id);

                                        tmpFulltext = tmpFullText?.FullTextContents;

                                        if (tmpFullText != null)
                                        {
                                            foreach (var c in sortedClassifications)
                                            {
                                                if (ct.IsCancellationRequested)
                                                {
                                                    break;
                                                }

                                                // A non-exact pattern is wrapped in asterisks, so
                                                // "invoice" becomes "*invoice*"; the second argument
                                                // asks for case-insensitive matching when
                                                // IsCaseSensitive is false.
                                                if (tmpFullText.FullTextContents.Like((c.IsExactMatch ? c.Pattern : "*" + c.Pattern + "*"), (!c.IsCaseSensitive)))
                                                {
                                                    // MatchPosition is 1 for a text-shot match and 2 for
                                                    // a memo match found after one; the break keeps only
                                                    // the first match per source.
                                                    allMatches.Add(new ClassificationMatch(c) { MatchPosition = allMatches.Count + 1 });
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    if (Task.IsFullTextSourceMemoField && Task.FullTextMemoField != null)
                                    {

                                        if (!Task.IsTextShotFirstAlways || (Task.IsTextShotFirstAlways && allMatches.Count == 0))
                                        {
                                            var tmpFullField = doc.Fields.FirstOrDefault(m => m.DbName == Task.FullTextMemoField.DbName);
                                            if (tmpFullField != null)
                                            {
                                                // The memo value is cast to string; a blank or
                                                // whitespace value yields no match from this source.
                                                tmpFulltext = (string)tmpFullField.Value;

                                                if (!string.IsNullOrWhiteSpace(tmpFulltext))
                                                {
                                                    foreach (var c in sortedClassifications)
                                                    {
                                                        if (ct.IsCancellationRequested)
                                                        {
                                                            break;
                                                        }

                                                        if (tmpFulltext.Like((c.IsExactMatch ? c.Pattern : "*" + c.Pattern + "*"), (!c.IsCaseSensitive)))
                                                        {
                                                            allMatches.Add(new ClassificationMatch(c) { MatchPosition = allMatches.Count + 1 });
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    foreach (var m in allMatches)
                                    {
                                        if (ct.IsCancellationRequested)
                                        {
                                            break;
                                        }

                                        Information(string.Format("Match in position [{0}] found at [{1}] for docid [{2}] as [{3}] with priority [{4}]", m.MatchPosition, m.MatchedAt, doc.Id, m.Value, m.PassPriority));
                                    }

                                    // The chosen match has the lowest Priority, a different
                                    // property from the PassPriority used for ordering; OrderBy is
                                    // stable, so ties keep the earlier position.
                                    var matched = allMatches.OrderBy(m => m.Priority).FirstOrDefault();

                                    if (matched != null)
                                    {
                                        // The document is locked before its index fields are
                                        // changed.
                                        doc.LockDocument(doc.Create20SecondLock());

                                        // All changed fields are collected and sent in one update
                                        // call.
                                        List<IIndexField> uFields = new List<IIndexField>();

                                        // A completion field gets the success value unless its
                                        // mode is None or OnFailure. The failure branch below
                                        // mirrors this and excludes OnSuccess instead.
                                        if (Task.CompletionUpdateOne.Mode != UpdateMode.None)
                                        {
                                            if (Task.CompletionUpdateOne.Mode != UpdateMode.OnFailure)
                                            {
                                                // Fields are found by database name within the
                                                // loaded document.
                                                var tmpField = doc.Fields.FirstOrDefault(m => m.DbName == Task.CompletionUpdateOne.Field.DbName);
                                                tmpField.Value = Task.CompletionUpdateOne.SuccessValue;
                                                uFields.Add(tmpField);
                                            }
                                        }

                                        if (Task.CompletionUpdateTwo.Mode != UpdateMode.None)
                                        {
                                            if (Task.CompletionUpdateTwo.Mode != UpdateMode.OnFailure)
                                            {
                                                var tmpField = doc.Fields.FirstOrDefault(m => m.DbName == Task.CompletionUpdateTwo.Field.DbName);
                                                tmpField.Value = Task.CompletionUpdateTwo.SuccessValue;
                                                uFields.Add(tmpField);
                                            }
                                        }

                                        // always update this field...
                                        var matchedField = doc.Fields.FirstOrDefault(m => m.DbName == Task.ClassificationField.DbName);
                                        // The classification field receives the matched entry's
                                        // Value.
                                        matchedField.Value = matched.Value;
                                        uFields.Add(matchedField);

                                        // Blocks until the update completes, so documents are
                                        // updated one at a time.
                                        doc.UpdateIndexFieldsAsync(uFields).GetAwaiter().GetResult();
                                    }
                                    else
                                    {
                                        Information($"No match found for docid [{doc.Id}]");

                                        // The document is also locked when nothing matched, since
                                        // completion fields may still be written.
                                        doc.LockDocument(doc.Create20SecondLock());

                                        List<IIndexField> uFields = new List<IIndexField>();

                                        // A completion field gets the failure value unless its
                                        // mode is None or OnSuccess. The classification field is
                                        // left untouched when nothing matched.
                                        if (Task.CompletionUpdateOne.Mode != UpdateMode.None)
                                        {
                                            if (Task.CompletionUpdateOne.Mode != UpdateMode.OnSuccess)
                                            {
                                                var tmpField = doc.Fields.FirstOrDefault(m => m.DbName == Task.CompletionUpdateOne.Field.DbName);
                                                tmpField.Value = Task.CompletionUpdateOne.FailureValue;
                                                uFields.Add(tmpField);
                                            }
                                        }

                                        if (Task.CompletionUpdateTwo.Mode != UpdateMode.None)
                                        {
                                            if (Task.CompletionUpdateTwo.Mode != UpdateMode.OnSuccess)
                                            {
                                                var tmpField = doc.Fields.FirstOrDefault(m => m.DbName == Task.CompletionUpdateTwo.Field.DbName);
                                                tmpField.Value = Task.CompletionUpdateTwo.FailureValue;
                                                uFields.Add(tmpField);
                                            }
                                        }

                                        // The list may be empty when neither completion field
                                        // applies to failure; it is passed to the update call
                                        // regardless.
                                        doc.UpdateIndexFieldsAsync(uFields).GetAwaiter().GetResult();
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Information(ex.Message + "\n" + ex.StackTrace);
                            }
                        }

                        // Paging ends on cancellation or when the result count reports no more
                        // pages.
                        if (ct.IsCancellationRequested || !qresult.Count.HasMore)
                        {
                            break;
                        }

                        // A null next page also ends the loop through the while condition.
                        qresult = qresult.GetNext();

                    } while (qresult != null);
                }

                // Logged only when the run finishes normally; early returns on cancellation skip
                // it.
                Information("Task schedule triggered...lock released...");
            }
            catch (Exception ex)
            {
                Information(ex.Message + "\n" + ex.StackTrace);

                // Dropping the agent after any failure makes the next run resolve and authenticate
                // a fresh one.
                if (Agent != null)
                {
                    Agent.Dispose();
                    Agent = null;
                }
            }
        }

        /// <summary>
        /// Each trigger starts a new thread, so overlapping triggers run in turn behind procLock.
        /// The token is taken when the trigger fires, so runs started before a restart keep their
        /// cancelled token.
        /// </summary>
        private void Schedule_OnScheduleTriggered(LorriTo.Workflows.Scheduling.ScheduleTriggeredEventArgs e)
        {
            try
            {
                Thread procThread = new Thread(OnProcess);
                procThread.IsBackground = true;
                procThread.Priority = ThreadPriority.Lowest;
                procThread.Start(cts.Token);
            }
            catch (Exception ex)
            {
                Information(ex.Message + "\n" + ex.StackTrace);
            }
        }

        private void Schedule_OnScheduleStatusUpdate(LorriTo.Workflows.Scheduling.ScheduleStatusEventArgs e)
        {
            try
            {
                // The task id shown is the task name assigned in Start.
                Information(@"Task [" + e.TaskId + "] - (" + e.Schedule.Enabled.ToString() + ") Next run scheduled for [" + e.NextRunAt + "]");
            }
            catch (Exception ex)
            {
                Information(ex.Message + "\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Stops this instance.
        /// </summary>
        public void Stop()
        {
            try
            {
                Information("Stopping classifier task...");

                // The schedule is stopped before the token is cancelled; queued and running runs
                // see cancellation at their next check.
                Task.Schedule.StopSchedule();

                if (cts != null)
                {
                    cts.Cancel();
                }

                // Taking procLock makes Stop wait until any run currently holding the lock has
                // left it.
                lock (procLock)
                {
                    IsRunning = false;
                }

                Information("Classifier task stopped...");
            }
            catch (Exception ex)
            {
                // Failures while stopping are only logged, so Dispose continues with the agent and
                // resolver.
                Information(ex.Message + "\n" + ex.StackTrace);
            }
        }

        #endregion Methods

        #region IDisposable

        /// <summary>
        /// Exposes the dispose flag; nothing in this class reads it.
        /// </summary>
        public bool IsDisposed => disposedValue;

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Stop runs first, so any active run has released the lock before the agent is
                    // disposed.
                    Stop();

                    if (Agent != null)
                    {
                        try
                        {
                            // Exceptions from disposing the agent are ignored so the resolver is
                            // still disposed.
                            Agent.Dispose();
                        }
                        catch
                        {
                        }
                    }

                    if (resolver != null)
                    {
                        try
                        {
                            resolver.Dispose();
                        }
                        catch
                        {
                            
                        }
                    }
                    
                }

                // Set even when disposing is false, so a later Dispose(true) does nothing.
                disposedValue = true;
            }
        }

        /// <summary>
        /// Implements dispose logic.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        #endregion IDisposable
    }
}
