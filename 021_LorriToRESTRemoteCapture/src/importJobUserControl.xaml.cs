/*
 * Edits one import job and writes it to its XML file. The constructor loads or creates the
 * ImportJob, copies its fixed and CSV fields into FieldRow collections for the grids, and fills
 * the weekday, mail-server and cabinet lists. Choosing a cabinet loads its field names into the
 * grid columns and their types into fieldTypes. SaveObject commits the grids, validates the job,
 * writes the rows and the cabinet's field types back into it, and stores it through Shared. A job
 * without an id takes a new one from the app data counter.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CGLibs.Serialization.Convertor;
using DocuWare.Platform.ServerClient;
using LorriTo.REST.RC.Models.App;
using LorriTo.REST.RC.Models.Import;
using LorriTo.REST.RC.Models.Logging;
using LorriTo.REST.RC.Models.Mail;
using LorriTo.REST.RC.Resources;

namespace LorriTo.REST.RemoteCapture
{
    /// <summary>
    /// Editor of an import job: cabinet, folder and file mappings, fixed and CSV fields, options, schedule,
    /// logging and error mail. With no item a new job is made; with isCopy the stored job is loaded under a
    /// new name and id. Saving also stores the login the service connects with.
    /// </summary>
    public partial class importJobUserControl : UserControl, ISaveable
    {
        /// <summary>
        /// This stays -1 while the job has never been saved, whether new or copied, and is set to
        /// the job's id once SaveObject stores it.
        /// </summary>
        public int ObjectID { get; set; }
        TreeViewItem updateTvi;
        ImportJob job;
        /// <summary>
        /// Holds the selected cabinet's field types keyed by database field name. It is empty until
        /// a cabinet is chosen, and TypeOf reads it on save.
        /// </summary>
        Dictionary<string, DWFieldType> fieldTypes = new Dictionary<string, DWFieldType>();

        /// <summary>
        /// A fixed or CSV field: those are structs with fields, which WPF cannot bind, so rows of this class
        /// edit them.
        /// </summary>
        public class FieldRow
        {
            public string FieldName { get; set; }
            public string Value { get; set; }
            public DWFieldType Type { get; set; }
        }
        /// <summary>
        /// The grids edit these rows, and SaveObject rebuilds job.FixedFields and job.CsvDwFields
        /// from them, so the job's own lists are untouched while editing.
        /// </summary>
        ObservableCollection<FieldRow> fixedRows, csvRows;

        public importJobUserControl(TreeViewItem in_updateTvi, StoredObject item, bool isCopy)
        {
            try
            {
                InitializeComponent();
                updateTvi = in_updateTvi;
                if (item == null)
                {
                    // The name uses the current counter value without advancing it; the counter
                    // only moves on when the job is saved. For example, a counter of 5 gives
                    // ImportJob5 here and id 5 on save.
                    job = new ImportJob() { Name = "ImportJob" + Shared.appdata.importJobID };
                    ObjectID = -1;
                }
                else
                {
                    job = Translate.FromXmlFile<ImportJob>(item.Path);
                    if (isCopy)
                    {
                        job.Name = "ImportJob" + Shared.appdata.importJobID;
                        // A copy keeps the stored job's settings but gets id -1, so saving it
                        // creates a new entry instead of overwriting the source.
                        job.ID = ObjectID = -1;
                    }
                    else
                    {
                        ObjectID = job.ID;
                    }
                }
                // Keeps at least one mapping row, the root level, in the grid.
                if (job.MappedFields.Count == 0)
                {
                    job.MappedFields.Add(new SimpleFolderMapping());
                }
                objectName.Name = job.Name;
                // The rules are shown joined by ';' and split back apart on save.
                excludeBox.Text = string.Join(";", job.ExcludeRules);
                fixedRows = new ObservableCollection<FieldRow>(job.FixedFields.Select(f => new FieldRow { FieldName = f.FieldName, Value = f.Value, Type = f.Type }));
                // A stored job may have null CsvDwFields, which shows as an empty grid.
                csvRows = new ObservableCollection<FieldRow>((job.CsvDwFields ?? new List<ImportJob.CSVField>()).Select(f => new FieldRow { FieldName = f.FieldName, Type = f.Type }));
                fixedGrid.ItemsSource = fixedRows;
                csvGrid.ItemsSource = csvRows;
                foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek)))
                {
                    daysList.Items.Add(day);
                    if (job.Schedule.Days.Contains(day))
                    {
                        daysList.SelectedItems.Add(day);
                    }
                }
                mailServerCombo.ItemsSource = Shared.savedMailServers;
                // The server is matched by id against the saved servers. With no server in the
                // job, or none with that id, nothing is selected.
                mailServerCombo.SelectedItem = Shared.savedMailServers.FirstOrDefault(m => m.ID == job.Server?.ID);
                // First throws when the connection has no organization of that name. The catch
                // below then logs and shows the error, and DataContext stays unset. Baskets are
                // filtered out, so only cabinets are offered.
                cabinetCombo.ItemsSource = Shared.dwconn.Organizations.First(o => o.Name == Shared.organizationName)
                    .GetFileCabinetsFromFilecabinetsRelation().FileCabinet.Where(c => !c.IsBasket).ToList();
                this.DataContext = job;
            }
            catch (Exception e)
            {
                Logger.writeLog(importJobUC.failInitIJWinLog, e);
                MessageBox.Show(importJobUC.failInitIJWinDisp + e.Message);
            }
        }

        private void showTip(object sender, MouseEventArgs e)
        {
            Shared.setTip(((FrameworkElement)sender).Tag as string);
        }

        private void controls_MouseLeave(object sender, MouseEventArgs e)
        {
            Shared.clearTip();
        }

        /// <summary>
        /// Loads the chosen cabinet's fields (the choices of every field column, and the types saved with
        /// them) and its store dialogs.
        /// </summary>
        private void cabinetCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!(cabinetCombo.SelectedItem is FileCabinet selected))
            {
                return;
            }
            FileCabinet cab = null;
            try
            {
                cab = selected.GetFileCabinetFromSelfRelation();
                // System fields are left out. The names fill all six field columns, with an empty
                // first entry so that a mapping can be cleared. If this block throws, fieldTypes
                // keeps the previous cabinet's types and the dialogs are not loaded.
                fieldTypes = cab.Fields.Where(f => f.Scope != FileCabinetFieldScope.System).ToDictionary(f => f.DBFieldName, f => f.DWFieldType);
                List<string> names = new List<string> { "" };
                names.AddRange(fieldTypes.Keys);
                foreach (DataGridComboBoxColumn column in new[] { folderFieldColumn, fileFieldColumn, folderGroupFieldColumn, fileGroupFieldColumn, fixedFieldColumn, csvFieldColumn })
                {
                    column.ItemsSource = names;
                }
            }
            catch (Exception ex)
            {
                Logger.writeLog(importJobUC.failGetFieldsLog, ex);
                MessageBox.Show(importJobUC.failGetFieldsDisp + ex.Message);
                return;
            }
            try
            {
                // Result blocks the UI thread until the store dialogs arrive.
                dialogCombo.ItemsSource = ((DialogInfos)cab.GetDialogInfosFromStoresRelationAsync().Result).Dialog;
            }
            catch (Exception ex)
            {
                Logger.writeLog(importJobUC.failGetDialogsLog, ex);
                MessageBox.Show(importJobUC.failGetDialogsDisp + ex.Message);
            }
        }

        private void browseButton_Click(object sender, RoutedEventArgs e)
        {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog() { SelectedPath = job.RootDirectory })
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    job.RootDirectory = dialog.SelectedPath;
                    // Clearing and then resetting DataContext makes every binding read the job
                    // again, so the new root directory shows.
                    this.DataContext = null;
                    this.DataContext = job;
                }
            }
        }

        /// <summary>
        /// Adds mapping rows down to the deepest folder under the root: a file at folder depth n needs n + 1 rows.
        /// </summary>
        private void findDepthButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Depth counts directory separators in each subfolder path relative to the root.
                // For example, root C:\in with C:\in\a\b gives \a\b, which is depth 2 and needs 3
                // rows. A root without subfolders gives depth 0 and 1 row. Rows are only ever
                // added, never removed.
                string root = job.RootDirectory.TrimEnd(Path.DirectorySeparatorChar);
                int depth = Directory.EnumerateDirectories(root, "*", SearchOption.AllDirectories)
                    .Select(d => d.Substring(root.Length).Count(c => c == Path.DirectorySeparatorChar)).DefaultIfEmpty(0).Max();
                while (job.MappedFields.Count < depth + 1)
                {
                    job.MappedFields.Add(new SimpleFolderMapping());
                }
                mappingGrid.Items.Refresh();
                maxDepthBlock.Text = importJobUC.maxFolderDepth + " " + depth;
            }
            catch (Exception ex)
            {
                Logger.writeLog(importJobUC.failFindDepthLog, ex);
                MessageBox.Show(importJobUC.failFindDepthDisp + ex.Message);
            }
        }

        /// <summary>
        /// The type saved with a field is the cabinet's type of that field (kept as it was when the cabinet's
        /// fields could not be read).
        /// </summary>
        DWFieldType TypeOf(string field, DWFieldType current)
        {
            // A null or unknown field name keeps current, for example when no cabinet has been
            // selected.
            return field != null && fieldTypes.TryGetValue(field, out DWFieldType type) ? type : current;
        }

        public void SaveObject()
        {
            try
            {
                // Pending cell edits are committed first so that the rows read below hold what the
                // user typed.
                mappingGrid.CommitEdit(DataGridEditingUnit.Row, true);
                fixedGrid.CommitEdit(DataGridEditingUnit.Row, true);
                csvGrid.CommitEdit(DataGridEditingUnit.Row, true);
                job.Name = objectName.Name;
                // The checks run in this order, and the first failing one stops the save. The name
                // has already been copied into the job by then.
                if (string.IsNullOrWhiteSpace(job.Name))
                    throw new RequiredParamsNotSet(LorriTo.REST.RC.Resources.main.importJob);
                if (string.IsNullOrWhiteSpace(job.FCGuid))
                    throw new RequiredParamsNotSet(LorriTo.REST.RemoteCapture.Properties.Resources.fileCabinet);
                if (!Directory.Exists(job.RootDirectory))
                    throw new RequiredParamsNotSet(importJobUC.rootDirNotValid);
                if (job.UseProcessFirst && job.ProcessFirst < 1)
                    throw new RequiredParamsNotSet(importJobUC.onlyProcessFirstGreater);

                // For example, '*.tmp; ;thumbs.db' becomes '*.tmp' and 'thumbs.db', since blank
                // entries are dropped.
                job.ExcludeRules = excludeBox.Text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).Where(s => s != "").ToList();
                // Rows without a field name are dropped.
                job.FixedFields = fixedRows.Where(r => !string.IsNullOrEmpty(r.FieldName))
                    .Select(r => new ImportJob.FixedMapping { FieldName = r.FieldName, Value = r.Value, Type = TypeOf(r.FieldName, r.Type) }).ToList();
                job.CsvDwFields = csvRows.Where(r => !string.IsNullOrEmpty(r.FieldName))
                    .Select(r => new ImportJob.CSVField { FieldName = r.FieldName, Type = TypeOf(r.FieldName, r.Type) }).ToList();
                // Each folder, file and regex-group mapping takes its type from the cabinet, so a
                // changed field name is saved with the matching type.
                foreach (SimpleFolderMapping map in job.MappedFields)
                {
                    map.FieldType = TypeOf(map.FieldName, map.FieldType);
                    map.FileMap.FieldType = TypeOf(map.FileMap.FieldName, map.FileMap.FieldType);
                    foreach (SimpleGroupMapping group in map.Regexes.Concat(map.FileMap.Regexes).SelectMany(r => r.Groups))
                    {
                        group.FieldType = TypeOf(group.FieldName, group.FieldType);
                    }
                }
                job.Schedule.Days = daysList.SelectedItems.Cast<DayOfWeek>().ToList();
                // The job stores its own copy of the mail server, read from that server's file.
                // Later edits to the server do not reach the job until the job is saved again.
                job.Server = mailServerCombo.SelectedItem is StoredObject ms ? Translate.FromXmlFile<MailServer>(ms.Path) : null;
                // The service connects with the login of the user who saved the job.
                job.Creds = Shared.appdata.creds;
                job.IsDWLogin = Shared.appdata.IsDWLogin;

                string filePath = null;
                if (job.ID == -1)
                {
                    // The post-increment gives the job the current counter value and moves the
                    // counter on. The app data is written before the job is added, so the advanced
                    // counter is already on disk.
                    ObjectID = job.ID = Shared.appdata.importJobID++;
                    Shared.serializeAppData();
                    filePath = Shared.addImportJob(job);
                }
                else
                    filePath = Shared.updateImportJob(job);

                Translate.ToXmlFile<ImportJob>(job, filePath, true);
            }
            catch (RequiredParamsNotSet e)
            {
                // The exception is rethrown only when showParamNotSetMessage returns true;
                // otherwise the failed save ends here.
                if (Shared.showParamNotSetMessage(e.Message))
                    throw e;
            }
            catch (Exception e)
            {
                // Any other failure is logged with its full stack, shown to the user, and rethrown
                // to the caller.
                Logger.writeLog(importJobUC.failSaveObjectLog, FullStackExceptions.FullStack(e));
                MessageBox.Show(importJobUC.failSaveObjectDisp + e.Message);
                throw e;
            }
        }
    }
}
