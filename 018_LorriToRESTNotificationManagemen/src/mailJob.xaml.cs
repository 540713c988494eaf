/*
 * Edits one mail job across several pages. show picks the working copy (a new job, an XML clone of
 * a saved one, or the saved one itself), and fill copies its values into the controls. fill sets
 * the cabinet before the dialog and field drop-downs, because the cabinet and dialog selection
 * handlers fill the field map, the dialog list and the search rows. saveJob and the Run Once
 * button both run checkValidity first, then buildJob, which makes a fresh MailJob from the
 * controls. saveJob then gives a new job an ID, writes it as XML and places it in
 * Shared.savedMailJobs. Field drop-downs show labels, and the job stores database names.
 */
using CGLibs.Serialization.Convertor;
using DocuWare.Platform.ServerClient;
using KCLibs.DocuWare.Api;
using LorriTo.REST.NM.Models;
using LorriTo.REST.NM.Resources;
using LorriTo.REST.NM.Resources.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LorriTo.REST.NotificationManagement
{
    /// <summary>
    /// Interaction logic for mailJob.xaml: the mail-job editor. It edits a working copy of the job
    /// and stores it like the other editors, as "&lt;ID&gt;.xml" in the organization's mail job folder.
    /// </summary>
    public partial class mailJob : UserControl
    {
        /// <summary>
        /// The working copy. fill reads from it, and buildJob takes its ID, its subject parts and
        /// its fallback HTML and daily time from it. saveJob replaces it with the job it built.
        /// </summary>
        private MailJob bindJob { get; set; }
        /// <summary>
        /// The host's save action, stored anew on each show and called by the save button.
        /// </summary>
        private Action mainSave { get; set; }
        /// <summary>
        /// The organization's cabinets, minus baskets and sorted by name. They are reloaded on
        /// every fill.
        /// </summary>
        private List<FileCabinet> cabinets;
        /// <summary>
        /// The chosen cabinet, loaded again through its self relation; its Fields and dialogs feed
        /// the drop-downs.
        /// </summary>
        private FileCabinet selectedCab;
        /// <summary>The chosen cabinet's fields, label to database name: the field drop-downs show labels, the job keeps names.</summary>
        private TwoWayDict fieldMap = TwoWayDict.Create();
        /// <summary>Labels of the chosen cabinet's fields: the run matches placeholders and subject parts by label.</summary>
        private List<string> fieldLabels = new List<string>();

        /// <summary>
        /// The control starts hidden, holding a blank job, until show is called. DataContext is the
        /// control itself, so the XAML bindings resolve against its members.
        /// </summary>
        public mailJob()
        {
            bindJob = new MailJob();
            InitializeComponent();
            DataContext = this;
            Visibility = Visibility.Hidden;
            showPage(0);
            recurrentModeDropdown.ItemsSource = Enum.GetValues(typeof(MailJob.SchedulerRecurrentMode));
            // The hours, minutes, seconds and all-day-hours boxes are limited to 0 through
            // int.MaxValue.
            foreach (NumericUpDown n in new[] { hoursNumber, minutesNumber, secondsNumber, allDayHoursNumber })
            {
                n.min = 0;
                n.max = int.MaxValue;
            }
        }

        /// <summary>
        /// The index order follows DayOfWeek, with Sunday as 0 and Saturday as 6, so fill and
        /// buildJob can cast the index: index 3 is Wednesday. Each access builds a new array.
        /// </summary>
        CheckBox[] dayBoxes => new[] { sundayCheckbox, mondayCheckbox, tuesdayCheckbox, wednesdayCheckbox, thursdayCheckbox, fridayCheckbox, saturdayCheckbox };

        /// <summary>
        /// Shows a job: a new one when in_job is null, otherwise the saved one, or an unsaved copy
        /// of it (ID -1) when isCopy is set.
        /// </summary>
        public void show(Action in_mainSave, MailJob in_job, bool isCopy)
        {
            // On failure the control is still made visible, with the error in status, so the user
            // sees what went wrong.
            try
            {
                mainSave = in_mainSave;
                status.Text = "";
                if (in_job == null)
                {
                    bindJob = new MailJob();
                    // The default name uses the current ID counter: with the counter at 12 the job
                    // is called "MailJob12". The counter itself only moves when saveJob stores a
                    // new job.
                    bindJob.Name = "MailJob" + Shared.appdata.mailJobID.ToString();
                }
                else if (isCopy)
                {
                    // The XML round trip makes new objects, so edits to the copy do not reach the
                    // saved job. ID -1 makes saveJob treat the copy as new and give it its own ID
                    // and file.
                    bindJob = clone(in_job);
                    bindJob.ID = -1;
                }
                else
                {
                    // Here the saved instance itself is edited. saveJob still puts a newly built
                    // job in its place in the list.
                    bindJob = in_job;
                }
                fill(bindJob);
                showPage(0);
                Shared.DefaultTip = tips.defaultMailJobTip;
                Visibility = Visibility.Visible;
            }
            catch (Exception e)
            {
                Logger.writeLog(job.failToShowLog, e.Fullstack());
                status.Text = job.failToShowDisp + e.Message;
                Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Only members that XmlSerializer writes survive the round trip; any member it skips comes
        /// back at its default.
        /// </summary>
        private static MailJob clone(MailJob j)
        {
            var xs = new System.Xml.Serialization.XmlSerializer(typeof(MailJob));
            using (var ms = new MemoryStream())
            {
                xs.Serialize(ms, j);
                ms.Position = 0;
                return (MailJob)xs.Deserialize(ms);
            }
        }

        /// <summary>Recipients that can be picked: every saved user by email, every group by name.</summary>
        private List<MailID> recipients()
        {
            // Each user's address list holds only their own email. A group collects the emails of
            // saved users whose ID is in its UserIds, and IDs with no saved user are left out.
            var list = Shared.savedUsers.Select(u => new MailID(MailID.IDType.User, u.ID, u.Email, new List<string> { u.Email })).ToList();
            foreach (NMGroup g in Shared.savedGroups)
                list.Add(new MailID(MailID.IDType.Group, g.ID, g.Name, Shared.savedUsers.Where(u => g.UserIds.Contains(u.ID)).Select(u => u.Email).ToList()));
            return list;
        }

        private static void select(ComboBox box, MailID id)
        {
            // Matching is by Type and ID, not by reference, because recipients() builds new MailID
            // objects on every call. A null id, or one with no match, clears the selection.
            box.SelectedItem = id == null ? null : ((IEnumerable<MailID>)box.ItemsSource).FirstOrDefault(m => m.Type == id.Type && m.ID == id.ID);
        }

        private void fill(MailJob j)
        {
            objectName.Name = j.Name;
            detailedLoggingCheckbox.IsChecked = j.UseDetailedLogging;

            // search
            Organization organization = Shared.dwconn.Organizations.First(o => o.Id == Shared.organizationId);
            // Baskets are left out of the cabinet list.
            cabinets = organization.GetFileCabinetsFromFilecabinetsRelation().FileCabinet.Where(fc => !fc.IsBasket).OrderBy(fc => fc.Name).ToList();
            fileCabinetDropdown.ItemsSource = cabinets;
            // If the job's cabinet is not in the list, nothing is selected, and checkValidity
            // stops the next save.
            fileCabinetDropdown.SelectedItem = cabinets.FirstOrDefault(fc => fc.Id == j.FileCabinetID);
            // The dialog list is null while no cabinet is loaded; the null check then leaves no
            // dialog selected.
            searchDialogDropdown.SelectedItem = ((IEnumerable<DialogInfo>)searchDialogDropdown.ItemsSource)?.FirstOrDefault(d => d.Id == j.DialogID);
            // A criterion is restored only into a row with the same database name. Criteria
            // without a row are lost on the next save, because buildJob reads only the rows.
            foreach (DialogExpressionCondition c in j.SearchCriterian)
                foreach (IFieldRow row in searchStack.Children)
                    if (row.FieldName == c.DBName)
                    {
                        row.SetValue(c.Value.ToList());
                        row.IsChecked = true;
                        // Bound again so that the row shows the restored values and its checked
                        // state.
                        rebind((UserControl)row);
                    }
            // Only the first sort field is shown. buildJob writes at most one, so any further sort
            // fields are dropped on save.
            showField(sortFieldDropdown, j.SortStyle.FirstOrDefault()?.Field ?? "");
            sortDescCheckbox.IsChecked = j.SortStyle.FirstOrDefault()?.Direction == SortDirection.Desc;

            // recipients
            serverDropdown.ItemsSource = Shared.savedServers;
            // The server is matched by ID. A job whose server is no longer saved shows no server.
            serverDropdown.SelectedItem = Shared.savedServers.FirstOrDefault(s => s.ID == j.Server?.ID);
            // Each drop-down gets its own list from a separate call.
            recipientDropdown.ItemsSource = recipients();
            ccDropdown.ItemsSource = recipients();
            adminDropdown.ItemsSource = recipients();
            // Recipients come from a field when MailIDField is set, and from a fixed list
            // otherwise.
            fieldRecipientRadio.IsChecked = !string.IsNullOrEmpty(j.MailIDField);
            fixedRecipientRadio.IsChecked = string.IsNullOrEmpty(j.MailIDField);
            showField(recipientFieldDropdown, j.MailIDField);
            select(recipientDropdown, j.MailIds);
            // CC is decoded as follows. Null or ID -2 means no CC. ID -1 with CCIdField set reads
            // the field. ID -1 without a field also counts as no CC. An ID of 0 or more is a fixed
            // entry.
            noCCRadio.IsChecked = j.CCIds == null || j.CCIds.ID == -2 || (j.CCIds.ID == -1 && string.IsNullOrEmpty(j.CCIdField));
            fieldCCRadio.IsChecked = j.CCIds?.ID == -1 && !string.IsNullOrEmpty(j.CCIdField);
            fixedCCRadio.IsChecked = j.CCIds != null && j.CCIds.ID >= 0;
            showField(ccFieldDropdown, j.CCIdField);
            select(ccDropdown, j.CCIds);
            bccCheckbox.IsChecked = j.UseBCC;
            // A null AdminEmail, or one with ID -1, leaves the admin box unchecked.
            adminCheckbox.IsChecked = j.AdminEmail != null && j.AdminEmail.ID != -1;
            select(adminDropdown, j.AdminEmail);

            // message
            onePerDocRadio.IsChecked = j.IsStandardSearch && !j.GroupDocsForEmail;
            groupDocsRadio.IsChecked = j.IsStandardSearch && j.GroupDocsForEmail;
            missingDocsRadio.IsChecked = !j.IsStandardSearch;
            showField(groupingFieldDropdown, j.SelectListGroupingField);
            useSelectListCheckbox.IsChecked = j.UseSelectListForDocGroups;
            showField(selectListFieldDropdown, j.SelectListField);
            selectListValuesBox.Text = string.Join(";", j.SelectListValues);
            integrationDropdown.ItemsSource = Shared.savedIntegrations;
            integrationDropdown.SelectedItem = Shared.savedIntegrations.FirstOrDefault(i => i.ID == j.Integration?.ID);
            // The editors are rebuilt on each fill, always as header, body and footer. buildJob
            // and reportStyle_Checked rely on indices 0, 1 and 2.
            editorStack.Children.RemoveRange(0, editorStack.Children.Count);
            foreach (string html in new[] { j.Header, j.Body, j.Footer })
                editorStack.Children.Add(new textEditor(html ?? "") { Height = 150, Margin = new Thickness(0, 0, 0, 4) });
            foreach (textEditor te in editorStack.Children)
            {
                te.Visibility = Visibility.Visible;
                // Every editor holds the same fieldLabels list. The cabinet handler clears and
                // refills that list in place, so the editors see new labels without being given
                // the list again.
                te.fields = fieldLabels;
            }
            useIntegrationCheckbox.IsChecked = j.Integration != null;
            // Both handlers are called directly, with null arguments they never read, so the
            // editors match the flags just set.
            useIntegration_Changed(null, null);
            reportStyle_Checked(null, null);
            showSubject(j);

            // attachments and calendar event
            sendAttachCheckbox.IsChecked = j.AttachSettings.SendAttachment;
            standardAttachCheckbox.IsChecked = j.AttachSettings.Standard;
            showField(attachNameFieldDropdown, j.AttachSettings.AttachFieldName);
            includeAnnotCheckbox.IsChecked = j.AttachSettings.IncludeAnnotations;
            attachIdCheckbox.IsChecked = j.AttachSettings.DocID;
            docIdsBox.Text = j.AttachSettings.DocIds;
            splitCharBox.Text = j.AttachSettings.SplitChar.ToString();
            attachFileCheckbox.IsChecked = j.AttachSettings.FilePath;
            fileLocationBox.Text = j.AttachSettings.FileLocation;
            // A job without event settings shows the defaults of a new CalendarEvent.
            CalendarEvent ev = j.EventSettings ?? new CalendarEvent();
            makeEventCheckbox.IsChecked = j.MakeCalendarEvent;
            showField(organizerDropdown, ev.OrganizerName);
            showField(attendeeDropdown, ev.AttendeeName);
            showField(startDropdown, ev.Start);
            showField(endDropdown, ev.End);
            showField(allDayDropdown, ev.IsAllDay);
            allDayHoursNumber.setNumber(ev.MarkAllDayForXHours);
            fixedLocationCheckbox.IsChecked = ev.FixedLocation;
            // A fixed location is free text. Otherwise it is a field name, shown by its label.
            if (ev.FixedLocation)
                locationDropdown.Text = ev.Location;
            else
                showField(locationDropdown, ev.Location);
            cancellationsCheckbox.IsChecked = ev.Cancellations;
            showField(trackFieldDropdown, ev.TrackField);
            showField(statusFieldDropdown, ev.StatusField);
            statusValueBox.Text = ev.StatusValue;
            matchFieldsBox.Text = string.Join(";", ev.MatchFields);

            // index update after sending
            showField(updateFieldDropdown, j.UpdateField);
            updateValueBox.Text = j.UpdateValue;
            showField(updateDateFieldDropdown, j.UpdateDateField);

            // schedule
            noScheduleRadio.IsChecked = j.SchedulerType == MailJob.Scheduler.None;
            dailyRadio.IsChecked = j.SchedulerType == MailJob.Scheduler.Daily;
            recurRadio.IsChecked = j.SchedulerType == MailJob.Scheduler.Recurrent;
            // Only hours and minutes are shown. buildJob parses the text back and adds it to the
            // day of saving, so seconds and the stored date are not kept.
            dailyTimeBox.Text = j.DailyTime.ToString("HH:mm");
            for (int d = 0; d < 7; d++)
                dayBoxes[d].IsChecked = j.Days.Contains((DayOfWeek)d);
            hoursNumber.setNumber(j.Hours);
            minutesNumber.setNumber(j.Minutes);
            secondsNumber.setNumber(j.Seconds);
            recurrentModeDropdown.SelectedItem = j.SchedulerRecurrentType;
        }

        /// <summary>
        /// The rows take their label and state from bindings that were read before the values
        /// were set, so they are bound again.
        /// </summary>
        private static void rebind(UserControl row)
        {
            // Clearing first forces the bindings to be read again; assigning the same object would
            // not change DataContext.
            row.DataContext = null;
            row.DataContext = row;
        }

        private string dbName(ComboBox box)
        {
            // Maps a shown label back to its database name; for example, a label "Invoice No"
            // becomes its name "INVOICE_NO". Text that is not a known label, typed by hand or
            // already a name, is returned as it is, and empty text gives "".
            return fieldMap.keyToVal.TryGetValue(box.Text, out string name) ? name : box.Text;
        }

        private void showField(ComboBox box, string name)
        {
            // Shows the label for a database name. A null name is looked up as "". A name with no
            // label, for example when no cabinet is loaded, is shown as it is.
            box.Text = fieldMap.valToKey.TryGetValue(name ?? "", out string label) ? label : name;
        }

        private void fileCabinetDropdown_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Everything from the previous cabinet is reset first, so its dialogs, rows and
                // mappings are not carried over.
                searchDialogDropdown.ItemsSource = null;
                searchStack.Children.Clear();
                // fieldMap is replaced, while fieldLabels is cleared in place because the editors
                // hold a reference to it.
                fieldMap = TwoWayDict.Create();
                fieldLabels.Clear();
                if (fileCabinetDropdown.SelectedItem == null)
                    return;
                // The cabinet is loaded again through its self relation, and its Fields and
                // dialogs are read from that copy.
                selectedCab = ((FileCabinet)fileCabinetDropdown.SelectedItem).GetFileCabinetFromSelfRelation();
                fieldLabels.AddRange(selectedCab.Fields.Select(f => f.DisplayName));
                // A pair is added only if neither its label nor its name is already there, so the
                // first field wins and the map stays one-to-one both ways. fieldLabels, by
                // contrast, keeps every label, duplicates included.
                foreach (FileCabinetField f in selectedCab.Fields)
                    if (!fieldMap.keyToVal.ContainsKey(f.DisplayName) && !fieldMap.valToKey.ContainsKey(f.DBFieldName))
                        fieldMap.add(f.DisplayName, f.DBFieldName);
                foreach (ComboBox box in new[] { sortFieldDropdown, recipientFieldDropdown, ccFieldDropdown, groupingFieldDropdown, selectListFieldDropdown,
                    attachNameFieldDropdown, organizerDropdown, attendeeDropdown, startDropdown, endDropdown, allDayDropdown, locationDropdown,
                    trackFieldDropdown, statusFieldDropdown, updateFieldDropdown, updateDateFieldDropdown })
                {
                    // The text is saved and put back because changing ItemsSource may reset an
                    // editable combo box's text. This keeps values that fill has shown across a
                    // cabinet reload.
                    string text = box.Text;
                    box.ItemsSource = fieldMap.keyToVal.Keys.ToList();
                    box.Text = text;
                }
                // Only search dialogs are offered.
                searchDialogDropdown.ItemsSource = selectedCab.GetDialogInfosFromDialogsRelation().Dialog.Where(d => d.Type == DialogTypes.Search).ToList();
            }
            catch (Exception ex)
            {
                // The cabinet name comes from the selection and may be null.
                Logger.writeLog(string.Format(job.failGetDialogLog, Shared.organizationName, (fileCabinetDropdown.SelectedItem as FileCabinet)?.Name, ex.Fullstack()), "");
                status.Text = string.Format(job.failGetDialogDisplay, Shared.organizationName, (fileCabinetDropdown.SelectedItem as FileCabinet)?.Name);
            }
        }

        /// <summary>One search row per dialog field, by field type; binary fields cannot be searched.</summary>
        private void searchDialogDropdown_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                searchStack.Children.Clear();
                if (searchDialogDropdown.SelectedItem == null)
                    return;
                // Decimal, numeric and integer fields get number rows. Date and timestamp fields
                // get date rows. Every other type except VarBinary gets a text row.
                foreach (DialogField f in ((DialogInfo)searchDialogDropdown.SelectedItem).GetDialogFromSelfRelation().Fields)
                {
                    UserControl row;
                    if (f.DWFieldType == DWFieldType.Decimal || f.DWFieldType == DWFieldType.Numeric || f.DWFieldType == DWFieldType.Integer)
                        row = new numberFieldRow(f.DBFieldName, f.DlgLabel);
                    else if (f.DWFieldType == DWFieldType.Date || f.DWFieldType == DWFieldType.Timestamp)
                        row = new dateFieldRow(f.DBFieldName, f.DlgLabel);
                    else if (f.DWFieldType != DWFieldType.VarBinary)
                        row = new textFieldRow(f.DBFieldName, f.DlgLabel);
                    else
                        continue;
                    // Each row is bound before it is added, so its label appears at once.
                    rebind(row);
                    searchStack.Children.Add(row);
                }
            }
            catch (Exception ex)
            {
                Logger.writeLog(job.failToGetFieldsDisp, ex.Fullstack());
                status.Text = job.failPopFields + " " + ex.Message;
            }
        }

        /// <summary>
        /// Guards against calls before fill has built the three editors, when editorStack may be
        /// null or hold a different number of children. Index 1 is the body.
        /// </summary>
        private void reportStyle_Checked(object sender, RoutedEventArgs e)
        {
            // The missing-documents placeholder belongs to the missing-documents report only.
            if (editorStack != null && editorStack.Children.Count == 3)
                ((textEditor)editorStack.Children[1]).missingDocsVisibility(missingDocsRadio.IsChecked == true);
        }

        private void useIntegration_Changed(object sender, RoutedEventArgs e)
        {
            if (editorStack == null)
                return;
            foreach (textEditor te in editorStack.Children)
                te.webIntegrationVisibility(useIntegrationCheckbox.IsChecked == true);
        }

        private void showSubject(MailJob j)
        {
            // Field parts are wrapped in brackets: the parts "Invoice " and field "Number" show as
            // "Invoice [Number]".
            subjectBlock.Text = string.Join("", j.MailSubject.Select(t => t.IsDropdown ? "[" + t.Value + "]" : t.Value));
        }

        private void subjectButton_Click(object sender, RoutedEventArgs e)
        {
            // The builder writes the parts straight into the working copy.
            new SubjectBuilder(fieldLabels, bindJob, true) { Owner = Window.GetWindow(this) }.ShowDialog();
            // The dialog is modal, so the subject is shown again only after it has closed.
            showSubject(bindJob);
        }

        /// <summary>
        /// Checks run in page order. The first missing setting switches to its page and throws
        /// RequiredParamsNotSet with the setting's name. When the method returns, it returns true.
        /// </summary>
        private bool checkValidity()
        {
            if (fileCabinetDropdown.SelectedItem == null) { showPage(0); throw new RequiredParamsNotSet("File Cabinet"); }
            if (searchDialogDropdown.SelectedItem == null) { showPage(0); throw new RequiredParamsNotSet("Search Dialog"); }
            if (serverDropdown.SelectedItem == null) { showPage(1); throw new RequiredParamsNotSet("Mail Server"); }
            if (fixedRecipientRadio.IsChecked == true && recipientDropdown.SelectedItem == null) { showPage(1); throw new RequiredParamsNotSet("Recipient"); }
            if (fieldRecipientRadio.IsChecked == true && recipientFieldDropdown.Text == "") { showPage(1); throw new RequiredParamsNotSet("Recipient Field"); }
            if (fixedCCRadio.IsChecked == true && ccDropdown.SelectedItem == null) { showPage(1); throw new RequiredParamsNotSet("CC"); }
            if (fieldCCRadio.IsChecked == true && ccFieldDropdown.Text == "") { showPage(1); throw new RequiredParamsNotSet("CC Field"); }
            if (adminCheckbox.IsChecked == true && adminDropdown.SelectedItem == null) { showPage(1); throw new RequiredParamsNotSet("Admin Email"); }
            // Grouped and missing-document reports group by this field, and the missing-document
            // report compares against the select list.
            if (onePerDocRadio.IsChecked != true && groupingFieldDropdown.Text == "") { showPage(2); throw new RequiredParamsNotSet("Grouping Field"); }
            if (missingDocsRadio.IsChecked == true && selectListFieldDropdown.Text == "") { showPage(2); throw new RequiredParamsNotSet("Select List Field"); }
            if (useIntegrationCheckbox.IsChecked == true && integrationDropdown.SelectedItem == null) { showPage(2); throw new RequiredParamsNotSet("Web Integration"); }
            // The daily time must parse as a TimeSpan, for example "07:30". It is checked only
            // when the daily schedule is chosen; page 5 holds the schedule.
            if (dailyRadio.IsChecked == true && !TimeSpan.TryParse(dailyTimeBox.Text, out _)) { showPage(5); throw new RequiredParamsNotSet("Daily Time"); }
            return true;
        }

        /// <summary>Builds a new job from the screen, keeping the working copy's ID and subject.</summary>
        private MailJob buildJob()
        {
            MailJob j = new MailJob();
            // The working copy's ID is kept, so a new job stays at -1 until saveJob gives it an
            // ID.
            j.ID = bindJob.ID;
            j.Name = objectName.Name;
            j.UseDetailedLogging = detailedLoggingCheckbox.IsChecked == true;
            // A job logs in as the session does (loginManager keeps saved jobs in step with it).
            j.Creds = Shared.appdata.creds;
            j.IsWinLogin = !Shared.appdata.dwlogin;

            // Needs checkValidity to have passed, so that both selections are set.
            FileCabinet cab = (FileCabinet)fileCabinetDropdown.SelectedItem;
            DialogInfo dlg = (DialogInfo)searchDialogDropdown.SelectedItem;
            j.FileCabinetID = cab.Id;
            j.FileCabinetName = cab.Name;
            j.DialogID = dlg.Id;
            j.DialogName = dlg.DisplayName;
            // Only checked rows become search criteria.
            foreach (IFieldRow row in searchStack.Children)
                if (row.IsChecked)
                    j.SearchCriterian.Add(new DialogExpressionCondition { DBName = row.FieldName, Value = row.GetQueryParams() });
            // An empty sort field means the job has no sort.
            if (dbName(sortFieldDropdown) != "")
                j.SortStyle.Add(new SortedField { Field = dbName(sortFieldDropdown), Direction = sortDescCheckbox.IsChecked == true ? SortDirection.Desc : SortDirection.Asc });

            j.Server = (MailServer)serverDropdown.SelectedItem;
            if (fieldRecipientRadio.IsChecked == true)
            {
                j.MailIDField = dbName(recipientFieldDropdown);
                // A field recipient is stored as a DWField MailID with ID -1, named after the
                // field and holding no addresses of its own.
                j.MailIds = new MailID(MailID.IDType.DWField, -1, j.MailIDField, new List<string>());
            }
            else
                j.MailIds = (MailID)recipientDropdown.SelectedItem;
            // CC: ID -2 is none, -1 reads the addresses from CCIdField, otherwise the fixed list.
            if (fixedCCRadio.IsChecked == true)
                j.CCIds = (MailID)ccDropdown.SelectedItem;
            else if (fieldCCRadio.IsChecked == true)
            {
                j.CCIdField = dbName(ccFieldDropdown);
                j.CCIds = new MailID(MailID.IDType.DWField, -1, j.CCIdField, new List<string>());
            }
            else
                j.CCIds = new MailID(MailID.IDType.User, -2, "", new List<string>());
            j.UseBCC = bccCheckbox.IsChecked == true;
            // With the admin box unchecked, a default MailID is stored.
            j.AdminEmail = adminCheckbox.IsChecked == true ? (MailID)adminDropdown.SelectedItem : new MailID();

            // IsStandardSearch is false only for the missing-documents report.
            j.IsStandardSearch = missingDocsRadio.IsChecked != true;
            j.GroupDocsForEmail = groupDocsRadio.IsChecked == true;
            j.SelectListGroupingField = dbName(groupingFieldDropdown);
            j.UseSelectListForDocGroups = useSelectListCheckbox.IsChecked == true;
            j.SelectListField = dbName(selectListFieldDropdown);
            // The text is split on ';', blank entries are dropped and the rest are trimmed: "A;
            // B;;C " gives A, B and C.
            j.SelectListValues = selectListValuesBox.Text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(v => v.Trim()).ToList();
            j.Integration = useIntegrationCheckbox.IsChecked == true ? (NamedIntegration)integrationDropdown.SelectedItem : null;
            // The subject has no control of its own; the parts come from the working copy, which
            // SubjectBuilder edits.
            j.MailSubject = bindJob.MailSubject;
            // If an editor has no document or body, the previous HTML is kept.
            j.Header = ((textEditor)editorStack.Children[0]).doc?.body?.innerHTML ?? bindJob.Header;
            j.Body = ((textEditor)editorStack.Children[1]).doc?.body?.innerHTML ?? bindJob.Body;
            j.Footer = ((textEditor)editorStack.Children[2]).doc?.body?.innerHTML ?? bindJob.Footer;

            // Attachment options. The split character is used only when exactly one character is
            // entered; "" or ";;" falls back to ','.
            j.AttachSettings = new Attach
            {
                SendAttachment = sendAttachCheckbox.IsChecked == true,
                Standard = standardAttachCheckbox.IsChecked == true,
                AttachFieldName = dbName(attachNameFieldDropdown),
                IncludeAnnotations = includeAnnotCheckbox.IsChecked == true,
                DocID = attachIdCheckbox.IsChecked == true,
                DocIds = docIdsBox.Text,
                SplitChar = splitCharBox.Text.Length == 1 ? splitCharBox.Text[0] : ',',
                FilePath = attachFileCheckbox.IsChecked == true,
                FileLocation = fileLocationBox.Text,
            };
            j.MakeCalendarEvent = makeEventCheckbox.IsChecked == true;
            // Field drop-downs store database names. The location stores free text when the
            // location is fixed.
            j.EventSettings = new CalendarEvent
            {
                OrganizerName = dbName(organizerDropdown),
                AttendeeName = dbName(attendeeDropdown),
                Start = dbName(startDropdown),
                End = dbName(endDropdown),
                IsAllDay = dbName(allDayDropdown),
                MarkAllDayForXHours = Convert.ToInt32(allDayHoursNumber.Number),
                FixedLocation = fixedLocationCheckbox.IsChecked == true,
                Location = fixedLocationCheckbox.IsChecked == true ? locationDropdown.Text : dbName(locationDropdown),
                Cancellations = cancellationsCheckbox.IsChecked == true,
                TrackField = dbName(trackFieldDropdown),
                StatusField = dbName(statusFieldDropdown),
                StatusValue = statusValueBox.Text,
                MatchFields = matchFieldsBox.Text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(v => v.Trim()).ToList(),
            };

            j.UpdateField = dbName(updateFieldDropdown);
            j.UpdateValue = updateValueBox.Text;
            j.UpdateDateField = dbName(updateDateFieldDropdown);

            j.SchedulerType = dailyRadio.IsChecked == true ? MailJob.Scheduler.Daily : recurRadio.IsChecked == true ? MailJob.Scheduler.Recurrent : MailJob.Scheduler.None;
            // Text that does not parse keeps the previous time. This only matters when daily
            // scheduling is off, since checkValidity rejects it otherwise.
            j.DailyTime = TimeSpan.TryParse(dailyTimeBox.Text, out TimeSpan at) ? DateTime.Today.Add(at) : bindJob.DailyTime;
            // The checked day boxes become days through their indices; for example, only Monday
            // and Friday checked gives days 1 and 5.
            j.Days = Enumerable.Range(0, 7).Where(d => dayBoxes[d].IsChecked == true).Select(d => (DayOfWeek)d).ToList();
            j.Hours = Convert.ToInt32(hoursNumber.Number);
            j.Minutes = Convert.ToInt32(minutesNumber.Number);
            j.Seconds = Convert.ToInt32(secondsNumber.Number);
            // With nothing selected, the recurrence mode defaults to Minute.
            j.SchedulerRecurrentType = recurrentModeDropdown.SelectedItem is MailJob.SchedulerRecurrentMode mode ? mode : MailJob.SchedulerRecurrentMode.Minute;
            return j;
        }

        /// <summary>
        /// Stores the job. True when a new job was appended to Shared.savedMailJobs; false for an
        /// update (its index is then in Shared.lastUpdatedMailJob) or when the user left a required
        /// field empty on purpose.
        /// </summary>
        public bool saveJob()
        {
            try
            {
                // A missing setting throws RequiredParamsNotSet, which is handled below before
                // anything is written.
                checkValidity();
                bindJob = buildJob();

                bool isNew = false;
                if (bindJob.ID == -1)
                {
                    // The postfix increment gives the job the current counter and moves the
                    // counter on. With the counter at 12, the job gets 12 and the counter becomes
                    // 13. App data is stored before the job file is written.
                    bindJob.ID = Shared.appdata.mailJobID++;
                    Shared.serializeAppData();
                    isNew = true;
                }
                // Jobs are kept per organization under the common application data folder. The
                // folder is created on the first save.
                string jobDirectory = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/" + logPaths.appStoreFolder + Shared.organizationName + logPaths.mailjobfolder;
                if (!Directory.Exists(jobDirectory))
                    Directory.CreateDirectory(jobDirectory);
                // The file is named by ID, so saving again overwrites it.
                Translate.ToXmlFile<MailJob>(bindJob, jobDirectory + bindJob.ID.ToString() + ".xml", true);

                if (isNew)
                    Shared.savedMailJobs.Add(bindJob);
                else
                {
                    // The list entry with the same ID is replaced. If none matches, the list and
                    // lastUpdatedMailJob stay as they were.
                    for (int i = 0; i < Shared.savedMailJobs.Count; i++)
                        if (Shared.savedMailJobs[i].ID == bindJob.ID)
                        {
                            Shared.savedMailJobs[i] = bindJob;
                            Shared.lastUpdatedMailJob = i;
                            break;
                        }
                }
                return isNew;
            }
            catch (RequiredParamsNotSet e)
            {
                // When showParamNotSetMessage returns true, the exception goes on to the caller.
                // Otherwise the save is marked incomplete and returns false, with nothing written.
                if (Shared.showParamNotSetMessage(e.Message))
                    throw e;
                Shared.saveIncomplete = true;
                return false;
            }
            catch (Exception e)
            {
                Logger.writeLog(job.failToSaveJobLog, e.Fullstack());
                // Other failures are logged and passed on to the caller.
                throw e;
            }
        }

        /// <summary>
        /// Runs the job as shown, once, through the open connection: it searches, sends the mails
        /// and updates the documents as a scheduled run would, and shows the run's report.
        /// </summary>
        private void runOnceButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                checkValidity();
                MailJob j = buildJob();
                // The run writes its log messages through this UI's Logger.
                j.LogWriterAction = (message, data) => Logger.writeLog(message, data);
                status.Text = job.sending;
                // Refresh lets the "sending" text appear before the run blocks the UI thread.
                status.Refresh();
                // The one-off run starts with an empty list and no lock, and whatever they hold
                // afterwards is discarded.
                var reUpdateDocs = new List<ReUpdateObject>();
                object reUpdateDocsLock = null;
                RunResults results = j.RunJob(Shared.dwconn, ref reUpdateDocs, ref reUpdateDocsLock);
                status.Text = "";
                // An error is thrown only if nothing was processed; a partial run still shows its
                // report.
                if (results.Error != null && results.TotalProcessed == 0)
                    throw results.Error;
                string report = string.Format(job.runResults, j.Name, results.PrintReport(true));
                // The heading depends on the counts. Nothing processed gives "no results", no
                // failures gives success, and anything else gives the failure text; for example, 5
                // processed with 1 failed shows the failure text above the report.
                MessageBox.Show((results.TotalProcessed == 0 ? job.noResultsFound : results.FailedCount == 0 ? job.jobRunSuccess : job.failRunOnceDisp) + Environment.NewLine + report);
            }
            catch (RequiredParamsNotSet ex)
            {
                MessageBox.Show(tips.setRequiredParam + ex.Message);
            }
            catch (Exception ex)
            {
                status.Text = "";
                Logger.writeLog(string.Format(job.failRunOnceLog, Shared.appdata.creds?.host(), Shared.organizationName, ex.Message), ex.Fullstack());
                MessageBox.Show(job.failRunOnceDisp + " " + ex.Message);
            }
        }

        private void pageButton_Click(object sender, RoutedEventArgs e)
        {
            // Each page button holds its page index in its Uid.
            showPage(Convert.ToInt32(((Button)sender).Uid));
        }

        /// <summary>Shows one page of the editor and marks its button.</summary>
        private void showPage(int page)
        {
            // Page i belongs to button i, so pages and pageButtons must have the same count and
            // order.
            for (int i = 0; i < pages.Children.Count; i++)
            {
                pages.Children[i].Visibility = i == page ? Visibility.Visible : Visibility.Collapsed;
                ((Button)pageButtons.Children[i]).Style = (Style)FindResource(i == page ? "integrateSelectedButton" : "integrateMenuButton");
            }
        }

        private void saveButton_Click(object sender, RoutedEventArgs e)
        {
            // Saving goes through the action given to show, not straight to saveJob.
            mainSave();
        }

        private void tip_MouseEnter(object sender, MouseEventArgs e)
        {
            // Only controls whose Tag is a string show a tip.
            if (((FrameworkElement)sender).Tag is string tip)
                Shared.setTip(tip);
        }

        private void tip_MouseLeave(object sender, MouseEventArgs e)
        {
            Shared.clearTip();
        }
    }
}
