/*
 * Lets a user log in to DocuWare, pick or create tray-import jobs, edit them, save them as XML
 * files, delete them, run one at once, and start or stop the Windows tray-import service. The
 * static Shared class holds the connection, the app data with the login, and the saved-job list,
 * and it pushes tips and job lists back into the window through the handlers the constructor adds.
 * connect_Click must run first: it fills the tray and cabinet lists and loads the job locations.
 * Choosing or adding a job goes through showJob, then loadCabinet, then loadTrustRows. Save and
 * run both call readJob, which checks the job and copies the rows that are not bound into it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ApplicationData;
using CGLibs.Serialization.Convertor;
using DocuWare.Platform.ServerClient;
using LoggerProject;
using LorriTo.REST.DocuWareMethods;
using LorriTo.REST.TI.ImportJobObject;
using LorriTo.REST.TrayImport.Resources;
using SchedulerObject;
using StoredObjects;

namespace LorriTo.REST.TrayImport
{
    /// <summary>
    /// The tray-import window: login, the job list (add, save, delete), the job editor, run once,
    /// control of the tray-import service, and the tip line.
    /// </summary>
    public partial class TrayImport : Window
    {
        /// <summary>
        /// ServiceController looks the service up by this name when starting, stopping and reading
        /// its status, so it must match the installed service.
        /// </summary>
        private const string serviceName = "TrayImportService";

        /// <summary>
        /// The job bound to the editor; it is null until one is selected or added and again after a
        /// delete, and the handlers that need it return early while it is null.
        /// </summary>
        private ImportJob job;

        /// <summary>
        /// The cabinet whose fields fill the editor; its Id is compared with the cabinet selection
        /// so the same cabinet is not fetched again.
        /// </summary>
        private FileCabinet cabinet;

        /// <summary>
        /// The window's log writer, wired up by App at start.
        /// </summary>
        private static ILogwriter log => LogFactory.GetLogWriter(App.LogId);

        public TrayImport()
        {
            InitializeComponent();
            try
            {
                // Other code sets the tip text, the job list's source and its refresh through
                // these Shared handlers, so each runs against this window's controls.
                Shared.SetTip += text => tipText.Text = text;
                Shared.SetImportJobSource += locs => jobList.ItemsSource = locs;
                Shared.RefreshImportJob += () => jobList.Items.Refresh();
                // Every control names its tip resource in Tag; focusing it shows the tip.
                AddHandler(GotFocusEvent, new RoutedEventHandler((s, e) => { if ((e.OriginalSource as FrameworkElement)?.Tag is string tip) Shared.setTip(tip); }));

                addButton.Content = main.addnew;
                saveButton.Content = main.savecur;
                deleteButton.Content = main.deletecur;
                startButton.Content = main.startService;
                stopButton.Content = main.stopService;
                // The destination, page and trust combo boxes list every value of their enums,
                // while the schedule box offers just three SchedulerType values.
                destBox.ItemsSource = Enum.GetValues(typeof(DestinationType));
                pageBox.ItemsSource = Enum.GetValues(typeof(UploadPageComparison));
                updateValueBox.ItemsSource = Enum.GetValues(typeof(IntellixFieldTrust));
                scheduleBox.ItemsSource = new[] { SchedulerType.None, SchedulerType.Daily, SchedulerType.Recurrent };
                foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek)))
                {
                    // The resource key is the lower-cased day name; Tag keeps the DayOfWeek, which
                    // showJob and readJob read back.
                    daysPanel.Children.Add(new CheckBox { Content = Properties.Resources.ResourceManager.GetString(day.ToString().ToLower()), Tag = day, Margin = new Thickness(4) });
                }

                Shared.restrictForDemo = Shared.use.IsDemo;
                Shared.deserializeAppData();
                // The login fields are filled only when the login was remembered and credentials
                // exist; the null check covers app data that failed to load.
                if (Shared.appdata?.rememberLogin == true && Shared.appdata.creds != null)
                {
                    hostBox.Text = Shared.appdata.creds.host;
                    unBox.Text = Shared.appdata.creds.un;
                    pwBox.Password = Shared.appdata.creds.pw;
                    orgBox.Text = Shared.appdata.creds.org;
                    // The check box means Windows login, so it is the inverse of IsDWLogin.
                    winLoginBox.IsChecked = !Shared.appdata.IsDWLogin;
                    rememberBox.IsChecked = true;
                }
                Shared.defaultTip = "docuWareLoginTip";
            }
            catch (Exception ex)
            {
                log?.Log(TraceEventType.Error, string.Format(trayimport.failInitIJWinLog, ex), true);
                MessageBox.Show($"{trayimport.failInitIJWinDisp}\n{ex.Message}");
            }
            // This runs outside the try, so the service status shows even when setup fails;
            // showServiceStatus catches its own errors.
            showServiceStatus();
        }

        private void connect_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A blank server is refused before any connect; the RequiredParamsNotSet catch
                // below shows the missing-parameter message and does not log.
                if (string.IsNullOrWhiteSpace(hostBox.Text))
                    throw new RequiredParamsNotSet(login.enterServer);

                tipText.Text = string.Format(login.connecting, hostBox.Text);
                Shared.dwconn = DWMethods.connectToDocuWare(pwBox.Password, unBox.Text, hostBox.Text, orgBox.Text, winLoginBox.IsChecked == true);
                // The organization is matched by exact name; if none matches, for example with a
                // blank box, the first one is used, and if the server lists none, First throws
                // into the general catch.
                Organization org = Shared.dwconn.Organizations.FirstOrDefault(o => o.Name == orgBox.Text) ?? Shared.dwconn.Organizations.First();
                Shared.organizationId = org.Id;
                Shared.organizationName = org.Name;

                // The app data may still be null when nothing was loaded at start.
                Shared.appdata = Shared.appdata ?? new AppData();
                Shared.appdata.rememberLogin = rememberBox.IsChecked == true;
                Shared.appdata.IsDWLogin = winLoginBox.IsChecked != true;
                // Kept whether or not the login is remembered: every saved job carries them for the service.
                Shared.appdata.creds = Shared.appdata.IsDWLogin
                    ? new Credentials.Credential(unBox.Text, org.Name, hostBox.Text, pwBox.Password)
                    : new Credentials.Credential(hostBox.Text, org.Name, true);
                Shared.serializeAppData();

                // Baskets go to the tray list and all other cabinets to the destination cabinet
                // list.
                List<FileCabinet> cabinets = org.GetFileCabinetsFromFilecabinetsRelation().FileCabinet;
                trayBox.ItemsSource = cabinets.Where(m => m.IsBasket).ToList();
                cabinetBox.ItemsSource = cabinets.Where(m => !m.IsBasket).ToList();

                // The saved-job locations are loaded only after a login; add_Click does nothing
                // while savedImportJobs is null.
                Shared.deserializeObjectLocs();
                tipText.Text = string.Format(login.welcome, unBox.Text);
            }
            catch (RequiredParamsNotSet ex)
            {
                Shared.showParamNotSetMessage(ex.Message);
            }
            catch (Exception ex)
            {
                log?.Log(TraceEventType.Error, string.Format(login.failToConnectLog, hostBox.Text, ex), true);
                MessageBox.Show($"{login.failToConnectDisp}\n{ex.Message}");
            }
        }

        private void jobList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared selection, or an item that is not a StoredObject, leaves the editor as it
            // is.
            if (!(jobList.SelectedItem is StoredObject loc))
                return;
            try
            {
                // The job is read fresh from its XML file, so any unsaved edits to the job shown
                // before are dropped.
                showJob(Translate.FromXmlFile<ImportJob>(loc.Path));
            }
            catch (Exception ex)
            {
                log?.Log(TraceEventType.Error, string.Format(main.failOpenObjectImportJobLog, loc.Name, ex), true);
                MessageBox.Show($"{main.failOpenObjectImportJobDisp}\n{ex.Message}");
            }
        }

        private void add_Click(object sender, RoutedEventArgs e)
        {
            if (Shared.savedImportJobs == null)
                return;
            // A new job keeps ID -1 until it is saved.
            showJob(new ImportJob { Name = main.newImportJob });
        }

        private void showJob(ImportJob shown)
        {
            // job is set before loadCabinet, which reads its cabinet and dialog GUIDs, fixed
            // values and trust rules.
            job = shown;
            editor.DataContext = job;
            editor.IsEnabled = true;
            foreach (CheckBox day in daysPanel.Children)
            {
                // Each day box is checked when the job's schedule lists that day.
                day.IsChecked = job.Schedule.Days.Contains((DayOfWeek)day.Tag);
            }
            loadCabinet();
            Shared.defaultTip = "ijPropTabDefaultStatus";
        }

        private void cabinetBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // This reloads only when the selection differs from the loaded cabinet, so setting the
            // same cabinet again does not refetch its fields.
            if (job != null && cabinetBox.SelectedValue as string != cabinet?.Id)
                loadCabinet();
        }

        /// <summary>
        /// Loads the chosen cabinet's fields (fixed values, update field) and store dialogs.
        /// </summary>
        private void loadCabinet()
        {
            // These are cleared first so an early return or a failed fetch leaves no fields from
            // the previous cabinet.
            cabinet = null;
            fixedGrid.ItemsSource = null;
            trustPanel.Children.Clear();
            // The cabinet selected in the box wins over the job's stored GUID; the dialog and
            // update-field values are read here, before any list is replaced.
            string cabinetId = cabinetBox.SelectedValue as string ?? job.FileCabinetGUID, dialogId = job.StoreDialogGUID, updateField = job.IIUpdateField;
            // Without a login or a cabinet, the editor keeps the empty field lists.
            if (Shared.dwconn == null || string.IsNullOrWhiteSpace(cabinetId))
                return;
            try
            {
                // New item lists clear the bound selections, so the job's values are put back.
                cabinet = Shared.dwconn.GetFileCabinet(cabinetId).GetFileCabinetFromSelfRelation();
                // Only fields with User scope are offered for the update field and the fixed
                // values.
                List<FileCabinetField> fields = cabinet.Fields.Where(m => m.Scope == FileCabinetFieldScope.User).ToList();
                updateFieldBox.ItemsSource = fields;
                updateFieldBox.SelectedValue = updateField;
                fixedGrid.ItemsSource = fields.Select(m =>
                {
                    var row = new FixedMappingObject(m.DBFieldName, m.DisplayName, m.DWFieldType);
                    // A fixed value is matched to its row by database field name; if there are
                    // duplicates, the first one wins.
                    if (job.FixedFields.Any(f => f.FieldName == m.DBFieldName))
                        row.Entry = job.FixedFields.First(f => f.FieldName == m.DBFieldName).Value;
                    return row;
                }).ToList();
                // Only store dialogs are listed, since the job stores through one.
                dialogBox.ItemsSource = cabinet.GetDialogInfosFromDialogsRelation().Dialog.Where(m => m.Type == DialogTypes.Store).ToList();
                dialogBox.SelectedValue = dialogId;
                // A change of dialog selection also reloads the rows, but the job's dialog is set
                // above, so the rows are built here as well.
                loadTrustRows();
            }
            catch (Exception ex)
            {
                log?.Log(TraceEventType.Error, string.Format(trayimport.failGetFieldsLog, ex), true);
                MessageBox.Show($"{trayimport.failGetFieldsDisp}\n{ex.Message}");
            }
        }

        private void dialogBox_SelectionChanged(object sender, SelectionChangedEventArgs e) => loadTrustRows();

        /// <summary>
        /// One trust row per store-dialog field, filled from the job's trust rules.
        /// </summary>
        private void loadTrustRows()
        {
            trustPanel.Children.Clear();
            // With no dialog chosen the panel stays empty, and readJob then leaves the job's trust
            // rules unchanged.
            if (!(dialogBox.SelectedItem is DialogInfo info))
                return;
            try
            {
                foreach (DialogField field in info.GetDialogFromSelfRelation().Fields)
                {
                    var row = new fieldRatingRow(field.DBFieldName, field.DlgLabel);
                    // The first rule for the field fills the row; fields without a rule keep the
                    // row's defaults.
                    if (job.TrustFields.Any(m => m.FieldName == field.DBFieldName))
                    {
                        ImportJob.IIFieldTrust rule = job.TrustFields.First(m => m.FieldName == field.DBFieldName);
                        row.Trust = rule.Trust;
                        row.AllowNull = rule.AllowNull;
                        row.CheckSLField = rule.CheckSLField;
                    }
                    trustPanel.Children.Add(row);
                }
            }
            catch (Exception ex)
            {
                log?.Log(TraceEventType.Error, string.Format(trayimport.failGetDialogsLog, ex), true);
                MessageBox.Show($"{trayimport.failGetDialogsDisp}\n{ex.Message}");
            }
        }

        /// <summary>
        /// Copies the login and the rows that are not bound straight to the job (trust rules, fixed
        /// values, days) back into it.
        /// </summary>
        private void readJob()
        {
            // The checks run in order and the first missing value is reported through its resource
            // name.
            if (string.IsNullOrWhiteSpace(job.Name))
                throw new RequiredParamsNotSet(Properties.Resources.properties);
            if (string.IsNullOrWhiteSpace(job.TrayGUID))
                throw new RequiredParamsNotSet(Properties.Resources.tray);
            // The cabinet and store dialog are required only for a cabinet destination, and the
            // folder only for a folder destination.
            if (job.Destination == DestinationType.FileCabinet && string.IsNullOrWhiteSpace(job.FileCabinetGUID))
                throw new RequiredParamsNotSet(Properties.Resources.fileCabinet);
            if (job.Destination == DestinationType.FileCabinet && string.IsNullOrWhiteSpace(job.StoreDialogGUID))
                throw new RequiredParamsNotSet(Properties.Resources.storeDialog);
            if (job.Destination == DestinationType.Folder && string.IsNullOrWhiteSpace(job.FolderPath))
                throw new RequiredParamsNotSet(Properties.Resources.folder);

            // The service connects with the job's own login.
            job.Creds = Shared.appdata.creds;
            // The job's Windows-login flag is the inverse of IsDWLogin, as in the login box.
            job.IsWinLogin = !Shared.appdata.IsDWLogin;

            // Without rows the job's earlier trust rules are kept, for example when the dialog's
            // fields could not be loaded.
            if (trustPanel.Children.Count > 0)
            {
                // Rows left at trust None are dropped, so only real rules are saved.
                job.TrustFields = trustPanel.Children.Cast<fieldRatingRow>().Where(m => m.Trust != IntellixFieldTrust.None)
                    .Select(m => new ImportJob.IIFieldTrust { FieldName = m.FieldName, Trust = m.Trust, AllowNull = m.AllowNull, CheckSLField = m.CheckSLField }).ToList();
            }
            if (fixedGrid.ItemsSource != null)
            {
                // Only rows marked Use become fixed values.
                job.FixedFields = fixedGrid.ItemsSource.Cast<FixedMappingObject>().Where(m => m.Use)
                    .Select(m => new ImportJob.FixedMapping { FieldName = m.FieldName, Value = m.Entry, Type = m.Type }).ToList();
            }
            // The days are rebuilt from the check boxes each time, so an unchecked box removes
            // that day.
            job.Schedule.Days = daysPanel.Children.Cast<CheckBox>().Where(m => m.IsChecked == true).Select(m => (DayOfWeek)m.Tag).ToList();
        }

        private void save_Click(object sender, RoutedEventArgs e)
        {
            if (job == null)
                return;
            try
            {
                readJob();
                if (job.ID == -1)
                {
                    // The service keys the jobs of all organizations by ID alone, so a new job takes
                    // the next ID of the app-wide counter, past every ID in this organization's list.
                    job.ID = Math.Max(Shared.appdata.StapleObjectID, Shared.savedImportJobs.Select(m => m.ID).DefaultIfEmpty(0).Max() + 1);
                    // The counter moves past the new ID and is saved at once. For example, with
                    // counter 5 and list IDs 2 and 7, the ID is max(5, 8) = 8 and the counter
                    // becomes 9; with an empty list it is max(counter, 1).
                    Shared.appdata.StapleObjectID = job.ID + 1;
                    Shared.serializeAppData();
                }
                // The path returned here is where the job's XML is written, after which the job
                // list is reloaded.
                string path = Shared.updateImportJob(job);
                Translate.ToXmlFile(job, path);
                Shared.deserializeObjectLocs();
                MessageBox.Show(string.Format(main.objectSaveSuccessful, job.Name));
            }
            catch (RequiredParamsNotSet ex)
            {
                Shared.showParamNotSetMessage(ex.Message);
            }
            catch (Exception ex)
            {
                // Other save errors are shown but not logged.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Removes the job from the list; its file is moved to the organization's deleted folder.
        /// </summary>
        private void delete_Click(object sender, RoutedEventArgs e)
        {
            if (!(jobList.SelectedItem is StoredObject loc))
                return;
            if (MessageBox.Show(string.Format(main.wantDeleteImportJob, loc.Name), main.deleteImportJob, MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                return;
            try
            {
                // The deleted folder sits under the common application data folder, one per
                // organization.
                string deleted = $"{Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)}/{logpaths.appStoreFolder}{Shared.organizationName}{logpaths.deletedFolder}";
                Directory.CreateDirectory(deleted);
                // A copy left from an earlier delete with the same file name is overwritten;
                // File.Delete does not throw when the file is already gone.
                if (File.Exists(loc.Path))
                    File.Copy(loc.Path, deleted + Path.GetFileName(loc.Path), true);
                File.Delete(loc.Path);
                // The location is removed from the list, the list is saved, and the locations are
                // reloaded before the editor is cleared and disabled.
                Shared.savedImportJobs.Remove(loc);
                Shared.serializeImportJobs();
                Shared.deserializeObjectLocs();
                job = null;
                editor.DataContext = null;
                editor.IsEnabled = false;
            }
            catch (Exception ex)
            {
                log?.Log(TraceEventType.Error, string.Format(main.failDeleteImportJobLog, loc.Name, ex), true);
                MessageBox.Show($"{main.failDeleteImportJobDisp}\n{ex.Message}");
            }
        }

        private async void runOnce_Click(object sender, RoutedEventArgs e)
        {
            // A run needs both a job and a live connection.
            if (job == null || Shared.dwconn == null)
                return;
            try
            {
                readJob();
                // The same token source goes to the progress control and to the import.
                var cts = new CancellationTokenSource();
                var progress = new ProgressControl(cts);
                // The local copy keeps the run on this job even if another job is chosen while it
                // works.
                ImportJob run = job;
                // The import runs on the thread pool so the window stays responsive; the await
                // resumes on the UI thread for the dialogs that follow.
                ImportResult result = await Task.Run(() => run.Import(Shared.dwconn, Shared.use, cts));
                progress.win.Close();

                string text = result.Succeeded ? trayimport.importSucceeded : string.Format(trayimport.importFailed, string.Join("\n", result.exception.Select(m => m.Message)));
                if (!string.IsNullOrEmpty(result.FailedIDs))
                    text += "\n" + string.Format(trayimport.docsFailed, result.FailedIDs.Split(new[] { " FAILED! =>" }, StringSplitOptions.None).Length - 1);
                if (Shared.use.IsDemo)
                    text += "\n" + string.Format(trayimport.usesLeft, result.UsesLeft);
                log?.Log(TraceEventType.Information, $"{run.Name}: {text}", true);
                if (run.UseDetailedLogging)
                    log?.Log(TraceEventType.Information, $"{string.Format(trayimport.detailResults, result.ImportedIDs.Split(new[] { ", " }, StringSplitOptions.RemoveEmptyEntries).Length)}\n{result.ImportedIDs}\n{result.SkippedIDs}\n{result.FailedIDs}", true);
                MessageBox.Show(text);
            }
            catch (RequiredParamsNotSet ex)
            {
                Shared.showParamNotSetMessage(ex.Message);
            }
            catch (Exception ex)
            {
                log?.Log(TraceEventType.Error, string.Format(trayimport.failRunOnceLog, ex), true);
                MessageBox.Show($"{trayimport.failRunOnceDisp}\n{ex.Message}");
            }
        }

        private void selectFolder_Click(object sender, RoutedEventArgs e)
        {
            if (job == null)
                return;
            // A job without a folder opens the browser with an empty path.
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog { SelectedPath = job.FolderPath ?? "" })
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    folderBox.Text = job.FolderPath = dialog.SelectedPath;
            }
        }

        private void startService_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (var sc = new ServiceController(serviceName))
                {
                    sc.Start();
                    // WaitForStatus throws after 30 seconds without reaching Running, and the
                    // catch below reports it.
                    sc.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(30));
                }
            }
            catch (Exception ex)
            {
                log?.Log(TraceEventType.Error, string.Format(main.failedToStartLog, ex), true);
                MessageBox.Show($"{main.failStartService}\n{ex.Message}");
            }
            // The status is refreshed whether or not the start succeeded.
            showServiceStatus();
        }

        private void stopService_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (var sc = new ServiceController(serviceName))
                {
                    sc.Stop();
                    sc.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30));
                }
            }
            catch (Exception ex)
            {
                log?.Log(TraceEventType.Error, $"{main.failStopService}\n{ex}", true);
                MessageBox.Show($"{main.failStopService}\n{ex.Message}");
            }
            showServiceStatus();
        }

        private void showServiceStatus()
        {
            try
            {
                using (var sc = new ServiceController(serviceName))
                {
                    // Any status other than Running or StartPending, such as StopPending or
                    // Paused, shows as stopped.
                    serviceStatus.Text = sc.Status == ServiceControllerStatus.Running ? main.running : sc.Status == ServiceControllerStatus.StartPending ? main.starting : main.stopped;
                }
            }
            catch
            {
                // A service that is not installed or cannot be queried also shows as stopped.
                serviceStatus.Text = main.stopped;
            }
        }
    }
}
