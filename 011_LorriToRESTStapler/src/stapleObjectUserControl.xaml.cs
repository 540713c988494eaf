/*
 * Edits one stapling job, held in obj as a StapleObj, through a four-page WPF wizard, and can
 * trial-run it against the DocuWare connection held in Shared. The constructor fills the file
 * cabinet and tray lists from the current organization and either creates a new job or reads one
 * from its XML file. Picking a cabinet loads its search dialogs, and picking a dialog builds the
 * grouping, sort, update and filter controls. UserControl_Loaded then copies the job's saved
 * values back into those controls. Saving and the dry run both call checkValidity and then
 * setObject, which copies the controls into obj, before anything is written or searched.
 */
using DocuWare.Platform.ServerClient;
using LoggerProject;
using LorriTo.REST.Stapler.StapleObject;
using System;
using MessageDisplayUserControl = LorriTo.REST.NotificationManagement.MessageDisplayUserControl;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Policy;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LorriTo.REST.Stapler
{
    public partial class stapleObjectUserControl : UserControl, ISaveable
    {
        /// <summary>
        /// The job being edited and the control's DataContext; the constructor replaces it, and
        /// every other method reads or fills this instance.
        /// </summary>
        public StapleObj obj { get; set; } = null;

        /// <summary>
        /// so is null for a new job; otherwise so.Path names the XML file the job is read from.
        /// </summary>
        public stapleObjectUserControl(StoredObject so = null)
        {
            try
            {
                // Any failure below is logged and shown in a message box instead of thrown, so the
                // control can still open with obj left null.
                InitializeComponent();
                // Sets the thread's formatting culture to its UI culture, so dates and numbers are
                // formatted like the UI text.
                System.Threading.Thread.CurrentThread.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;


                // Lists the organization's regular file cabinets; IsBasket is false for these.
                fileCabinetDropdown.ItemsSource = Shared.dwconn.Organizations.FirstOrDefault(m => m.Id == Shared.organizationId).GetFileCabinetsFromFilecabinetsRelation()?.FileCabinet?.Where(m => !m.IsBasket);


                // The tray list is the same query but keeps only baskets, which the Staple
                // operation needs.
                trayDropdown.ItemsSource = Shared.dwconn.Organizations.FirstOrDefault(m => m.Id == Shared.organizationId).GetFileCabinetsFromFilecabinetsRelation()?.FileCabinet?.Where(m => m.IsBasket);

                if (so == null)
                {
                    // A new job starts from the current app credentials; its ID of -1 is what
                    // marks it as unsaved in UserControl_Loaded and save.
                    obj = new StapleObj(Shared.appdata.creds);
                }
                else
                {
                    // An existing job is read by deserializing the XML file at so.Path into a
                    // StapleObj.
                    FileInfo fi = new FileInfo(so.Path);

                    if (!fi.Directory.Exists)
                        fi.Directory.Create();

                    obj = CGLibs.Serialization.Convertor.Translate.FromXmlFile<StapleObj>(fi.FullName);
                }

                // Bindings in the markup resolve against obj from here on.
                DataContext = obj;

                // The schedule time is not bound, so it is set by hand; with no saved time the
                // picker shows today at midnight.
                timePicker.Value = obj?.Schedule?.Time ?? DateTime.Today;
            }
            catch (Exception ex)
            {
                LogFactory.GetLogWriter("STAPLER")?.Log(TraceEventType.Verbose, $"{LorriTo.REST.Stapler.Resources.stapleobjUserControl.error}: {LorriTo.REST.Stapler.Resources.stapleobjUserControl.failOpenWizard}\n{ex}", true);
                MessageBox.Show(LorriTo.REST.Stapler.Resources.stapleobjUserControl.failOpenWizard + ". " + LorriTo.REST.Stapler.Resources.stapleobjUserControl.plsChkLog + ". " + ex.Message);
            }
        }

        #region Events

        /// <summary>
        /// Copies the saved grouping fields, filter values and days into the controls built from
        /// the chosen search dialog, showing one message for the whole step and a separate message
        /// for each filter row that fails.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Each saved grouping name is matched case-insensitively against the field's
                // DBFieldName; a name with no match in the dropdown is skipped without a message.
                obj.GroupingFields.ForEach(m =>
                {
                    // The scan runs from the last item down and stops at the first match, so
                    // removing that item while moving it cannot shift an index still to be
                    // visited.
                    for (int i = groupingFieldsDropdown.Items.Count - 1; i > -1; i--)
                    {
                        if (((FileCabinetField)groupingFieldsDropdown.Items[i]).DBFieldName.Equals(m, StringComparison.InvariantCultureIgnoreCase))
                        {
                            groupingFieldsDropdown.SelectedItem = groupingFieldsDropdown.Items[i];
                            // Reuses the add button's handler to move the selected field from the
                            // dropdown into selectedGroupingFields, exactly as a click would.
                            addRowButton_MouseDown(null, null);
                            break;
                        }
                    }
                });

                // Each filter row is paired with the saved criterion whose DBName equals the row's
                // FieldName exactly; rows with no saved criterion keep their defaults.
                foreach (IFieldRow fr in filterPanel.Children)
                {
                    int index = obj.SearchCriteria.FindIndex(m => m.DBName == fr.FieldName);

                    // A bad value in one row is reported and the loop carries on with the other
                    // rows.
                    try
                    {
                        if (index > -1)
                            fr.SetValue(obj.SearchCriteria[index].Value);
                    }
                    catch (Exception ex)
                    {


                        LogFactory.GetLogWriter("STAPLER")?.Log(TraceEventType.Verbose, $"{LorriTo.REST.Stapler.Resources.stapleobjUserControl.error}: {LorriTo.REST.Stapler.Resources.stapleobjUserControl.failSetValueForField} '{fr.FieldName}'\n{ex}", true);
                        MessageBox.Show(LorriTo.REST.Stapler.Resources.stapleobjUserControl.failSetValueForField + " '" + fr.FieldLabel + "'. " + LorriTo.REST.Stapler.Resources.stapleobjUserControl.plsChkLog + ". " + ex.Message);
                    }
                }

                // A new job gets all seven days, so it runs daily unless the user clears some.
                if (obj.ID == -1)//stapler default for days when adding new item
                    obj.Schedule.Days = new List<DayOfWeek> { DayOfWeek.Sunday, DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday, DayOfWeek.Saturday };

                // Selecting each saved day in daysPanel is what makes setObject write the same
                // days back on save.
                obj.Schedule.Days.ForEach(m =>
                {
                    daysPanel.SelectedItems.Add(m);
                });
            }
            catch (Exception ex)
            {
                LogFactory.GetLogWriter("STAPLER")?.Log(TraceEventType.Verbose, $"{LorriTo.REST.Stapler.Resources.stapleobjUserControl.error}: {LorriTo.REST.Stapler.Resources.stapleobjUserControl.failOpenWizard}\n{ex}", true);
                MessageBox.Show(LorriTo.REST.Stapler.Resources.stapleobjUserControl.failOpenWizard + ". " + LorriTo.REST.Stapler.Resources.stapleobjUserControl.plsChkLog + ". " + ex.Message);
            }
        }

        /// <summary>
        /// This handler and the ones below show a tip for the control under the mouse;
        /// controls_MouseLeave clears it.
        /// </summary>
        private void objectName_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(LorriTo.REST.Stapler.Resources.tips.objectNameTip);
        }

        private void fileCabinetDropdown_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(LorriTo.REST.Stapler.Resources.tips.fileCabinetTip);
        }

        private void searchDialogDropdown_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(LorriTo.REST.Stapler.Resources.tips.searchDialogTip);
        }

        private void trayDropdown_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(LorriTo.REST.Stapler.Resources.tips.trayTip);
        }

        private void deleteOriginals_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(LorriTo.REST.Stapler.Resources.tips.deleteOriginalsTip);
        }

        private void mixedMerge_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(LorriTo.REST.Stapler.Resources.tips.mixedMergeTip);
        }

        private void groupingIsCaseSensitive_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(LorriTo.REST.Stapler.Resources.tips.groupingIsCaseSensitiveTip);
        }

        private void alwaysUpdateIfSingleDocument_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(LorriTo.REST.Stapler.Resources.tips.updateStatusWhenSingleDocumentTip);
        }

        private void groupingFields_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(LorriTo.REST.Stapler.Resources.tips.groupingFieldTip);
        }

        private void mergeOperation_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(LorriTo.REST.Stapler.Resources.tips.mergeOperationTip);
        }

        private void updateFieldCombobox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(LorriTo.REST.Stapler.Resources.tips.updateFieldTip);
        }

        private void updateValue_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(LorriTo.REST.Stapler.Resources.tips.updateValueTip);
        }

        private void sortFieldCombobox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(LorriTo.REST.Stapler.Resources.tips.sortFieldTip);
        }

        private void sortDirection_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(LorriTo.REST.Stapler.Resources.tips.sortDirectionTip);
        }

        private void stapleWhenComparison_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(LorriTo.REST.Stapler.Resources.tips.stapleWhenComparisonTip);
        }

        private void stapleWhenCount_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(LorriTo.REST.Stapler.Resources.tips.stapleWhenCountTip);
        }

        private void useDetailLogging_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(LorriTo.REST.Stapler.Resources.tips.detailedLoggingTip);
        }

        private void filterPanel_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(LorriTo.REST.Stapler.Resources.tips.filtersTip);
        }

        private void scheduleType_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(LorriTo.REST.Stapler.Resources.tips.scheduleTypeTip);
        }

        private void timePicker_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(LorriTo.REST.Stapler.Resources.tips.runAtTip);
        }

        private void daysPanel_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(LorriTo.REST.Stapler.Resources.tips.runOnTip);
        }

        private void controls_MouseLeave(object sender, MouseEventArgs e)
        {
            Shared.clearTip();
        }

        #endregion

        #region Windows Events

        /// <summary>
        /// Each of the four menu handlers gives its own button the selectedBase style and the other
        /// three buttonBase, then shows its own grid and hides the other three; nothing changes if
        /// its page is already showing.
        /// </summary>
        private void propertiesMenuButton_Click(object sender, RoutedEventArgs e)
        {
            // The check skips the style and visibility work when the Properties page is already
            // visible.
            if (propertiesGrid.Visibility != Visibility.Visible)
            {
                propertiesMenuButton.Style = (Style)this.FindResource("selectedBase");
                searchCriteriaMenuButton.Style = (Style)this.FindResource("buttonBase");
                resultsMenuButton.Style = (Style)this.FindResource("buttonBase");
                schedulerMenuButton.Style = (Style)this.FindResource("buttonBase");

                propertiesGrid.Visibility = Visibility.Visible;
                searchCriteriaGrid.Visibility = Visibility.Hidden;
                resultGrid.Visibility = Visibility.Hidden;
                schedulerGrid.Visibility = Visibility.Hidden;
            }
        }

        private void searchCriteriaMenuButton_Click(object sender, RoutedEventArgs e)
        {
            if (searchCriteriaGrid.Visibility != Visibility.Visible)
            {
                propertiesMenuButton.Style = (Style)this.FindResource("buttonBase");
                searchCriteriaMenuButton.Style = (Style)this.FindResource("selectedBase");
                resultsMenuButton.Style = (Style)this.FindResource("buttonBase");
                schedulerMenuButton.Style = (Style)this.FindResource("buttonBase");

                propertiesGrid.Visibility = Visibility.Hidden;
                searchCriteriaGrid.Visibility = Visibility.Visible;
                resultGrid.Visibility = Visibility.Hidden;
                schedulerGrid.Visibility = Visibility.Hidden;
            }
        }

        private void resultsMenuButton_Click(object sender, RoutedEventArgs e)
        {
            if (resultGrid.Visibility != Visibility.Visible)
            {
                propertiesMenuButton.Style = (Style)this.FindResource("buttonBase");
                searchCriteriaMenuButton.Style = (Style)this.FindResource("buttonBase");
                resultsMenuButton.Style = (Style)this.FindResource("selectedBase");
                schedulerMenuButton.Style = (Style)this.FindResource("buttonBase");

                propertiesGrid.Visibility = Visibility.Hidden;
                searchCriteriaGrid.Visibility = Visibility.Hidden;
                resultGrid.Visibility = Visibility.Visible;
                schedulerGrid.Visibility = Visibility.Hidden;
            }
        }

        private void schedulerMenuButton_Click(object sender, RoutedEventArgs e)
        {
            if (schedulerGrid.Visibility != Visibility.Visible)
            {
                propertiesMenuButton.Style = (Style)this.FindResource("buttonBase");
                searchCriteriaMenuButton.Style = (Style)this.FindResource("buttonBase");
                resultsMenuButton.Style = (Style)this.FindResource("buttonBase");
                schedulerMenuButton.Style = (Style)this.FindResource("selectedBase");

                propertiesGrid.Visibility = Visibility.Hidden;
                searchCriteriaGrid.Visibility = Visibility.Hidden;
                resultGrid.Visibility = Visibility.Hidden;
                schedulerGrid.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// The Next and Prev buttons only reuse the menu handlers, in the page order Properties,
        /// Search criteria, Results, Scheduler.
        /// </summary>
        private void propertiesNext_Click(object sender, RoutedEventArgs e)
        {
            searchCriteriaMenuButton_Click(sender, e);
        }

        private void searchCriteriaPrev_Click(object sender, RoutedEventArgs e)
        {
            propertiesMenuButton_Click(sender, e);
        }

        private void searchCriteriaNext_Click(object sender, RoutedEventArgs e)
        {
            resultsMenuButton_Click(sender, e);
        }

        private void resultPrev_Click(object sender, RoutedEventArgs e)
        {
            searchCriteriaMenuButton_Click(sender, e);
        }

        private void resultNext_Click(object sender, RoutedEventArgs e)
        {
            schedulerMenuButton_Click(sender, e);
        }

        private void schedulerPrev_Click(object sender, RoutedEventArgs e)
        {
            resultsMenuButton_Click(sender, e);
        }

        #endregion

        #region Save

        /// <summary>
        /// Throws RequiredParamsNotSet, named after the first missing item, when the cabinet, the
        /// search dialog, the tray (for Staple only) or at least one grouping field is missing.
        /// </summary>
        public void checkValidity()
        {
            // step is never changed, so any failure moves the user to the Properties page, where
            // all four checked items live, before the exception is rethrown.
            int step = 0;

            try
            {
                if (string.IsNullOrWhiteSpace(obj.FileCabinetId))
                    throw new RequiredParamsNotSet(Properties.Resources.fileCabinet);

                if (string.IsNullOrWhiteSpace(obj.SearchDialogId))
                    throw new RequiredParamsNotSet( Properties.Resources.searchDialog);

                // Only Staple needs a tray; Clip passes this check with an empty TrayId.
                if (obj.MergeOperation == ContentMergeOperation.Staple && string.IsNullOrWhiteSpace(obj.TrayId))
                    throw new RequiredParamsNotSet(Properties.Resources.tray);

                // The grouping check reads the list control and not obj.GroupingFields, since
                // setObject has not copied the list yet at this point.
                if (selectedGroupingFields.Items.Count == 0)
                   throw new RequiredParamsNotSet(Properties.Resources.groupingFields );

            } catch(Exception ex)
            {
                if (step == 0)
                    propertiesMenuButton_Click(null, null);

                throw ex;
            }


        }

        /// <summary>
        /// Overwrites obj's name, login, grouping fields, filters and schedule from the controls;
        /// every list is cleared first, so a second call gives the same result as the first.
        /// </summary>
        public void setObject()
        {
            try
            {
                // A blank or whitespace-only name is replaced by the default job name from the
                // resources.
                if (string.IsNullOrWhiteSpace(obj.Name))
                    obj.Name = LorriTo.REST.Stapler.Resources.stapleobjUserControl.defaultJobName;

                obj.Creds = Shared.appdata.creds;
                // The login type follows the current app login: a DocuWare login or a Windows
                // login.
                obj.Login = Shared.appdata.IsDWLogin ? LoginType.docuware : LoginType.windows;

                // The grouping order saved is the order of selectedGroupingFields, that is, the
                // order in which the fields were added.
                obj.GroupingFields.Clear();
                foreach (FileCabinetField fcf in selectedGroupingFields.Items)
                {
                    obj.GroupingFields.Add(fcf.DBFieldName);
                }


                obj.SearchCriteria.Clear();
                foreach (IFieldRow fr in filterPanel.Children)
                {
                    // Only checked filter rows become search criteria; unchecked rows keep their
                    // values on screen but are not saved.
                    if (fr.IsChecked)
                        obj.SearchCriteria.Add(fr.GenerateSearchCondition());
                }

                obj.Schedule.Time = timePicker.Value;
                obj.Schedule.Days.Clear();
                // Days come from the panel's selection, so a job with no day selected is saved
                // with an empty day list.
                foreach (DayOfWeek day in daysPanel.SelectedItems)
                {
                    obj.Schedule.Days.Add(day);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Validates, copies the controls into obj, gives a new job an ID and writes obj as XML to
        /// the path Shared returns; failures are reported here and then rethrown to the caller.
        /// </summary>
        public void save()
        {
            try
            {
                // A missing field throws before setObject runs, so obj is left exactly as it was
                // when the check fails.
                checkValidity();

                setObject();

                string path = null;

                if (obj.ID == -1)
                {
                    // Post-increment: with a counter of 5 the job gets ID 5 and the counter
                    // becomes 6, and the counter is saved before the job file is added.
                    obj.ID = Shared.appdata.StapleObjectID++;
                    Shared.serializeAppData();
                    // A new job is registered through addStapleObject, while an existing one goes
                    // through updateStapleObject; both return the XML path.
                    path = Shared.addStapleObject(obj);
                }
                else
                {
                    path = Shared.updateStapleObject(obj);
                }


                // The path's folder is created when it does not exist, so writing the file cannot
                // fail on a missing directory.
                FileInfo fi = new FileInfo(path);

                if (!fi.Directory.Exists)
                    fi.Directory.Create();

                CGLibs.Serialization.Convertor.Translate.ToXmlFile(obj, fi.FullName, false);



                Shared.showSaveAddDelete();
            }
            catch (RequiredParamsNotSet rpns)
            {
                // An OK answer to the missing-parameter message rethrows, leaving the user in the
                // wizard to fill in the field.
                if (Shared.showParamNotSetMessage(rpns.Message) == MessageBoxResult.OK)
                    throw rpns;

                // With any other answer the user may delete the incomplete job (Yes), which ends
                // save without an exception; No rethrows.
                if (MessageBox.Show(LorriTo.REST.Stapler.Resources.stapleobjUserControl.incompleteJobDelete, "", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                    Shared.deleteStapleObject(obj.ID);
                else
                    throw rpns;
            }
            catch (Exception ex)
            {
                // Any other failure is logged and shown here and then rethrown, so callers do not
                // need to report it again.
                LogFactory.GetLogWriter("STAPLER")?.Log(TraceEventType.Verbose, $"{LorriTo.REST.Stapler.Resources.stapleobjUserControl.error}: {LorriTo.REST.Stapler.Resources.stapleobjUserControl.failSaveStapleObject}\n{ex}", true);
                MessageBox.Show(LorriTo.REST.Stapler.Resources.stapleobjUserControl.failSaveStapleObject + ". " + LorriTo.REST.Stapler.Resources.stapleobjUserControl.plsChkLog + ". " + ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// The success message is shown only when save returns without throwing; save has already
        /// reported its errors, so the catch is left empty.
        /// </summary>
        private void saveButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                save();
                MessageBox.Show(LorriTo.REST.Stapler.Resources.stapleobjUserControl.saveSuccessful);
            }
            catch (Exception ex) { }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Reloads the search dialog list for the chosen cabinet, keeping only search dialogs whose
        /// Id is not the empty Guid; clearing the cabinet empties the list.
        /// </summary>
        private void fileCabinetDropdown_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The dialog list is emptied first, so a failing lookup leaves nothing from the
                // previous cabinet selectable.
                searchDialogDropdown.ItemsSource = null;
                if (fileCabinetDropdown.SelectedItem != null)
                {
                    searchDialogDropdown.ItemsSource = ((FileCabinet)this.fileCabinetDropdown.SelectedItem).GetFileCabinetFromSelfRelation().GetDialogInfosFromDialogsRelation().Dialog
                        .Where(m => m.Type == DialogTypes.Search && m.Id != Guid.Empty.ToString());
                }
                else
                {
                    searchDialogDropdown.ItemsSource = null;
                }

            }
            catch (Exception ex)
            {
                LogFactory.GetLogWriter("STAPLER")?.Log(TraceEventType.Verbose, $"{LorriTo.REST.Stapler.Resources.stapleobjUserControl.error}: {LorriTo.REST.Stapler.Resources.stapleobjUserControl.failGetDialogs}\n{ex}", true);
                MessageBox.Show(LorriTo.REST.Stapler.Resources.stapleobjUserControl.failGetDialogs + ". " + LorriTo.REST.Stapler.Resources.stapleobjUserControl.plsChkLog + ". " + ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds every control that depends on the search dialog: the grouping lists, the update
        /// and sort fields and the filter rows, all cleared before the new ones are built.
        /// </summary>
        private void searchDialogDropdown_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                groupingFieldsDropdown.Items.Clear();
                selectedGroupingFields.Items.Clear();
                updateFieldCombobox.ItemsSource = null;
                sortFieldCombobox.ItemsSource = null;
                filterPanel.Children.Clear();


                if (searchDialogDropdown.SelectedItem != null)
                {
                    //refresh the fields for the search dialog
                    Dialog dlg = ((DialogInfo)this.searchDialogDropdown.SelectedItem).GetDialogFromSelfRelation();

                    // The grouping dropdown is filled through Items, not ItemsSource, so entries
                    // can be moved one by one between it and selectedGroupingFields.
                    groupingFieldsDropdown.ItemsSource = null;
                    FileCabinet fc = ((FileCabinet)fileCabinetDropdown.SelectedItem).GetFileCabinetFromSelfRelation();


                    // Keeps cabinet index fields that are also visible in the dialog, sorted by
                    // display name; this list feeds both the grouping and the update choices.
                    ObservableCollection<FileCabinetField> ocFCF = new ObservableCollection<FileCabinetField>(fc.Fields
                        .Where(m => m.Scope == FileCabinetFieldScope.CabinetIndex && dlg.Fields.FirstOrDefault(n => n.DBFieldName == m.DBFieldName && n.Visible) != null)
                        .OrderBy(m => m.DisplayName));

                    ocFCF.ToList().ForEach(m =>
                    {
                        groupingFieldsDropdown.Items.Add(m);
                    });

                    updateFieldCombobox.ItemsSource = ocFCF;

                    // The sort list is a copy, so the two system fields added below appear only as
                    // sort choices.
                    ObservableCollection<FileCabinetField> ocFCF2 = new ObservableCollection<FileCabinetField>(ocFCF);

                    // DWDOCID and DWSTOREDATETIME are found case-insensitively, and their display
                    // names are set to their upper-cased DB names on the shared field objects.
                    FileCabinetField fcfd = fc.Fields.FirstOrDefault(m => m.DBFieldName.Equals("dwdocid", StringComparison.InvariantCultureIgnoreCase));
                    if (fcfd != null)
                    {
                        fcfd.DisplayName = fcfd.DBFieldName.ToUpper();
                        ocFCF2.Add(fcfd);
                    }

                    FileCabinetField fcfd2 = fc.Fields.FirstOrDefault(m => m.DBFieldName.Equals("dwstoredatetime", StringComparison.InvariantCultureIgnoreCase));
                    if (fcfd2 != null)
                    {
                        fcfd2.DisplayName = fcfd2.DBFieldName.ToUpper();
                        ocFCF2.Add(fcfd2);
                    }

                    //    update/refresh the fields for the combobox
                    sortFieldCombobox.ItemsSource = ocFCF2;


                    // Filter rows follow the dialog's visible fields in label order: number and
                    // currency fields get a numberFieldRow with a currency flag, date and datetime
                    // fields get a dateFieldRow, memo fields get none and every other type gets a
                    // textFieldRow.
                    foreach (DialogField df in dlg.Fields.OrderBy(m => m.DlgLabel))
                    {
                        if (df.Visible)
                        {
                            if (df.DWFieldType == DWFieldType.CurrencyAmount || df.DWFieldType == DWFieldType.Number)
                            {
                                filterPanel.Children.Add(new numberFieldRow(df.DBFieldName, df.DlgLabel, df.DWFieldType == DWFieldType.CurrencyAmount));
                            }
                            else if (df.DWFieldType == DWFieldType.Date || df.DWFieldType == DWFieldType.Datetime)
                            {
                                filterPanel.Children.Add(new dateFieldRow(df.DBFieldName, df.DlgLabel));
                            }
                            else if (df.DWFieldType != DWFieldType.Memo)
                            {
                                filterPanel.Children.Add(new textFieldRow(df.DBFieldName, df.DlgLabel));
                            }
                        }
                    }

                    // Two more filter rows always come last: the store date, labelled with the
                    // upper-cased name set above, and the file extension field with its own
                    // display name.
                    filterPanel.Children.Add(new dateFieldRow(fcfd2.DBFieldName, fcfd2.DisplayName));


                    FileCabinetField fcfd3 = fc.Fields.FirstOrDefault(m => m.DBFieldName.Equals("dwextension", StringComparison.InvariantCultureIgnoreCase));
                    filterPanel.Children.Add(new textFieldRow(fcfd3.DBFieldName, fcfd3.DisplayName));
                }
            }
            catch (Exception ex)
            {
                LogFactory.GetLogWriter("STAPLER")?.Log(TraceEventType.Verbose, $"{LorriTo.REST.Stapler.Resources.stapleobjUserControl.error}: {LorriTo.REST.Stapler.Resources.stapleobjUserControl.failGetFields}\n{ex}", true);
                MessageBox.Show(LorriTo.REST.Stapler.Resources.stapleobjUserControl.failGetFields + ". " + LorriTo.REST.Stapler.Resources.stapleobjUserControl.plsChkLog + ". " + ex.Message);
            }


        }

        /// <summary>
        /// Moves the chosen field from the dropdown to the end of selectedGroupingFields;
        /// UserControl_Loaded also calls it with null arguments.
        /// </summary>
        private void addRowButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (groupingFieldsDropdown.SelectedItem != null)
            {
                FileCabinetField fcf = (FileCabinetField)groupingFieldsDropdown.SelectedItem;
                selectedGroupingFields.Items.Add(fcf);
                groupingFieldsDropdown.Items.Remove(fcf);
            }
        }

        /// <summary>
        /// The hover highlight is painted on the button's parent, which must be a Border.
        /// </summary>
        private void addRowButton_MouseEnter(object sender, MouseEventArgs e)
        {
            ((Border)addRowButton.Parent).Background = System.Windows.Media.Brushes.SlateGray;
        }

        private void addRowButton_MouseLeave(object sender, MouseEventArgs e)
        {
            ((Border)addRowButton.Parent).Background = System.Windows.Media.Brushes.Transparent;
        }

        private void groupingFieldStackPanel_MouseEnter(object sender, MouseEventArgs e)
        {
            ((StackPanel)sender).Background = System.Windows.Media.Brushes.LightGray;
        }

        private void groupingFieldStackPanel_MouseLeave(object sender, MouseEventArgs e)
        {
            ((StackPanel)sender).Background = System.Windows.Media.Brushes.Transparent;
        }

        /// <summary>
        /// The clicked image's DataContext is the field of its row; that field goes back to the end
        /// of the dropdown, not to its sorted place.
        /// </summary>
        private void deleteRowButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            FileCabinetField fcf = (FileCabinetField)((Image)sender).DataContext;

            groupingFieldsDropdown.Items.Add(fcf);
            selectedGroupingFields.Items.Remove(fcf);
        }


        /// <summary>
        /// Clip clears the default tip and hides the PDF-only note; any other operation sets the
        /// staple default tip and shows the note.
        /// </summary>
        private void mergeOperationCombobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (((ContentMergeOperation)((ComboBox)sender).SelectedItem) == ContentMergeOperation.Clip)
            {
                Shared.defaultTip = "";
                pdfOnlyTextblock.Visibility = Visibility.Hidden;
            }
            else
            {
                Shared.defaultTip = LorriTo.REST.Stapler.Resources.tips.stapleDefaultTip;
                pdfOnlyTextblock.Visibility = Visibility.Visible;
            }

        }

        #endregion

        #region DryRun

        /// <summary>
        /// Runs the current settings as a search without changing documents and shows one tree node
        /// per group, each with a grid of its documents and a button that merges just that group.
        /// </summary>
        private void generateResultsButton_Click(object sender, RoutedEventArgs e)
        {
            MessageDisplayUserControl _msg = null;


            try
            {
                // Run once stays hidden until groups are shown, so it can only act on the tree
                // shown below.
                runOnceButton.Visibility = Visibility.Hidden;

                generateResultsButton.IsEnabled = false;
                resultDisplayGrid.Children.Clear();

                // Validation and setObject run first, so the search uses what is on screen even
                // when it has not been saved.
                checkValidity();

                setObject();

                _msg = new MessageDisplayUserControl(LorriTo.REST.Stapler.Resources.stapleobjUserControl.searchingForDocs);

                // Groups are keyed by the group value; each list holds the documents that would be
                // merged together.
                Dictionary<string, List<Document>> groups = obj.getDocumentGroups(Shared.dwconn);

                if (groups.Count > 0)
                {
                    TreeView tv = new TreeView()
                    {
                        Height = resultDisplayGrid.MaxHeight,
                        Width = resultDisplayGrid.MaxWidth
                    };

                    foreach (KeyValuePair<string, List<Document>> kvp in groups)
                    {
                        // The header's children are, in order, the merge image, the group key and
                        // a hidden hint; the hover handlers read index 2 and runOnceButton_Click
                        // reads index 0.
                        StackPanel sp = new StackPanel()
                        {
                            Orientation = Orientation.Horizontal,
                        };

                        // The image carries the whole group as its DataContext, which is how
                        // mergeGroupButton_Click knows what to merge.
                        Image mergeButton = new Image()
                        {
                            Style = (Style)this.FindResource("stapleGroupImage"),
                            DataContext = kvp
                        };
                        mergeButton.MouseUp += new MouseButtonEventHandler(mergeGroupButton_Click);
                        mergeButton.MouseEnter += new MouseEventHandler(mergeGroupButton_MouseEnter);
                        mergeButton.MouseLeave += new MouseEventHandler(mergeGroupButton_MouseLeave);

                        sp.Children.Add(mergeButton);

                        sp.Children.Add(new TextBlock()
                        {
                            Text = kvp.Key
                        });

                        sp.Children.Add(new TextBlock()
                        {
                            Style = (Style)this.FindResource("TextblockBase"),
                            Foreground = System.Windows.Media.Brushes.Black,
                            Text = LorriTo.REST.Stapler.Resources.stapleobjUserControl.mergeThisGroup,
                            Visibility = Visibility.Hidden
                        });

                        TreeViewItem tvi = new TreeViewItem()
                        {
                            Header = sp
                        };

                        DataGrid dg = new DataGrid()
                        {
                            IsReadOnly = true,
                            CanUserAddRows = false,
                            CanUserResizeColumns = true,
                            CanUserReorderColumns = true,
                            AutoGenerateColumns = false,
                            Style = (Style)this.FindResource("dataGridBase"),
                            ColumnHeaderStyle = (Style)this.FindResource("columnHeaderContainerBackground"),
                        };
                        dg.Columns.Clear();

                        // Columns are DWDOCID followed by the fields of the group's first
                        // document; each binds to an indexer path such as "[NAME]" on a row
                        // dictionary.
                        String dwdocidStr = "DWDOCID";

                        dg.Columns.Add(new DataGridTextColumn { Header = dwdocidStr, Binding = new System.Windows.Data.Binding(String.Format("[{0}]", dwdocidStr)), HeaderStyle = (Style)this.FindResource("columnHeaderCell") });

                        foreach (DocumentIndexField dif in kvp.Value[0].Fields)
                        {
                            dg.Columns.Add(new DataGridTextColumn
                            {
                                Header = dif.FieldLabel,
                                Binding = new System.Windows.Data.Binding(String.Format("[{0}]", dif.FieldName)),
                                HeaderStyle = (Style)this.FindResource("columnHeaderCell")
                            });
                        }

                        // Each document becomes a dictionary from field name to text; a repeated
                        // field name keeps its first value and a null field shows as an empty
                        // string.
                        ObservableCollection<Dictionary<string, string>> ocdsv = new ObservableCollection<Dictionary<string, string>>();

                        foreach (Document doc in kvp.Value)
                        {
                            Dictionary<string, string> vals = new Dictionary<string, string>();
                            vals.Add(dwdocidStr, doc.Id.ToString());
                            doc.Fields.ForEach(f =>
                            {
                                if (!vals.ContainsKey(f.FieldName))
                                    vals.Add(f.FieldName, f.IsNull ? "" : f.Item.ToString());
                            });

                            ocdsv.Add(vals);
                        }
                        dg.ItemsSource = ocdsv;
                        tvi.Items.Add(dg);
                        tv.Items.Add(tvi);
                    }

                    resultDisplayGrid.Children.Add(tv);
                    runOnceButton.Visibility = Visibility.Visible;
                }
                else if (e != null)
                {
                    MessageBox.Show(LorriTo.REST.Stapler.Resources.stapleobjUserControl.noDocumentsFound);
                }
            }
            catch (Exception ex)
            {
                _msg?.mdsWin?.Close();
                LogFactory.GetLogWriter("STAPLER")?.Log(TraceEventType.Verbose, $"{LorriTo.REST.Stapler.Resources.stapleobjUserControl.error}: {LorriTo.REST.Stapler.Resources.stapleobjUserControl.failGenerateGroups}\n{ex}", true);
                MessageBox.Show(LorriTo.REST.Stapler.Resources.stapleobjUserControl.failGenerateGroups + ". " + LorriTo.REST.Stapler.Resources.stapleobjUserControl.plsChkLog + ". " + ex.Message);
            }
            finally
            {
                // Whatever the outcome, the button is enabled again and the wait message is
                // closed.
                generateResultsButton.IsEnabled = true;
                _msg?.mdsWin?.Close();
                _msg = null;
            }
        }

        /// <summary>
        /// Shows the group's hint text, the third child of the header panel, while the mouse is
        /// over its merge image.
        /// </summary>
        private void mergeGroupButton_MouseEnter(object sender, MouseEventArgs e)
        {
            ((TextBlock)((StackPanel)((Image)sender).Parent).Children[2]).Visibility = Visibility.Visible;
        }

        private void mergeGroupButton_MouseLeave(object sender, MouseEventArgs e)
        {
            ((TextBlock)((StackPanel)((Image)sender).Parent).Children[2]).Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Merges one group from the results tree, logs the outcome, searches again and shows a
        /// short summary.
        /// </summary>
        private void mergeGroupButton_Click(object sender, RoutedEventArgs e)
        {
            Image img = sender as Image;

            MessageDisplayUserControl _msg = null;

            try
            {
                if (img == null)
                    return;

                this.generateResultsButton.IsEnabled = false;

                _msg = new MessageDisplayUserControl(LorriTo.REST.Stapler.Resources.stapleobjUserControl.mergingGroup);

                // The group to merge is the key and document list stored on the clicked image.
                KeyValuePair<string, List<Document>> kvp = (KeyValuePair<string, List<Document>>)img.DataContext;

                Results res = new Results();

                // res collects the actions taken, which are then written to the log in detail or
                // in short according to UseDetailedLogging.
                obj.operateOnDocumentGroup(Shared.dwconn, kvp.Value, kvp.Key, res);

                LogFactory.GetLogWriter("STAPLER")?.Log(TraceEventType.Verbose, LorriTo.REST.Stapler.Resources.stapleobjUserControl.groupMergeSuccess + "\n" + res.GetActionDetailsString(obj.UseDetailedLogging), true);
                _msg?.mdsWin?.Close();
                // Searching again with e null rebuilds the tree without the merged group and
                // without the empty-result message.
                generateResultsButton_Click(sender, null);

                MessageBox.Show(LorriTo.REST.Stapler.Resources.stapleobjUserControl.groupMergeSuccess + res.GetShortActionString());
            }
            catch (Exception ex)
            {
                _msg?.mdsWin?.Close();
                // The log entry adds the group key in brackets when the clicked image is known.
                LogFactory.GetLogWriter("STAPLER")?.Log(TraceEventType.Verbose, $"{LorriTo.REST.Stapler.Resources.stapleobjUserControl.error}: {LorriTo.REST.Stapler.Resources.stapleobjUserControl.failMergeGroup}{(img == null ? "" : " [" + ((KeyValuePair<string, List<Document>>)img.DataContext).Key + "]")}\n{ex}", true);
                MessageBox.Show(LorriTo.REST.Stapler.Resources.stapleobjUserControl.failMergeGroup + ". " + LorriTo.REST.Stapler.Resources.stapleobjUserControl.plsChkLog + ". " + ex.Message);
            }
            finally
            {
                this.generateResultsButton.IsEnabled = true;
                _msg?.mdsWin?.Close();
                _msg = null;
            }
        }

        /// <summary>
        /// Merges every group shown in the results tree in turn, off the UI thread, then searches
        /// again and shows a summary.
        /// </summary>
        private async void runOnceButton_Click(object sender, RoutedEventArgs e)
        {
            Results res;
            runOnceDisplayUserControl runOnceDUC = null;


            // The three controls stay disabled while groups are merged, so the tree cannot be
            // rebuilt or run again in the middle of a run.
            generateResultsButton.IsEnabled = false;
            resultDisplayGrid.IsEnabled = false;
            runOnceButton.IsEnabled = false;

            try
            {
                // Groups are read from the tree built by the last dry run, not from a new search.
                if (resultDisplayGrid.Children.Count > 0)
                {
                    if (((TreeView)resultDisplayGrid.Children[0]).Items.Count > 0)
                    {
                        runOnceDUC = new runOnceDisplayUserControl();

                        res = new Results();


                        try
                        {
                            // Groups run one at a time: each Task.Run is awaited before the next
                            // group starts, which keeps the window responsive.
                            foreach (TreeViewItem tvi in ((TreeView)resultDisplayGrid.Children[0]).Items)
                            {
                                // A cancel request stops the loop before the next group; a group
                                // already being merged runs to its end.
                                runOnceDUC.cancelTokenSource.Token.ThrowIfCancellationRequested();

                                Image img = (Image)((StackPanel)tvi.Header).Children[0];
                                KeyValuePair<string, List<Document>> kvp = (KeyValuePair<string, List<Document>>)img.DataContext;

                                runOnceDUC.DisplayText = LorriTo.REST.Stapler.Resources.stapleobjUserControl.mergingGroup + Environment.NewLine + kvp.Key;

                                await Task.Run(() =>
                                {
                                    // All groups add their actions to the same res, so the final
                                    // summary covers the whole run.
                                    obj.operateOnDocumentGroup(Shared.dwconn, kvp.Value, kvp.Key, res);
                                });

                            }

                            LogFactory.GetLogWriter("STAPLER")?.Log(TraceEventType.Verbose, LorriTo.REST.Stapler.Resources.stapleobjUserControl.groupMergeSuccess + "\n" + res.GetActionDetailsString(obj.UseDetailedLogging), true);
                        }catch(OperationCanceledException) { }

                        runOnceDUC?.mdsWin?.Close();
                        // Searching again with e null redraws the tree with whatever is still left
                        // to merge.
                        generateResultsButton_Click(sender, null);

                        MessageBox.Show(LorriTo.REST.Stapler.Resources.stapleobjUserControl.runOnceComplete + res.GetShortActionString());
                    }
                    else
                    {
                        MessageBox.Show(LorriTo.REST.Stapler.Resources.stapleobjUserControl.noGroupsToOperateOn);
                    }
                }
                else
                {
                    MessageBox.Show(LorriTo.REST.Stapler.Resources.stapleobjUserControl.noGroupsToOperateOn);
                }
            }
            catch (Exception ex)
            {
                runOnceDUC?.mdsWin?.Close();
                LogFactory.GetLogWriter("STAPLER")?.Log(TraceEventType.Verbose, $"{LorriTo.REST.Stapler.Resources.stapleobjUserControl.error}: {LorriTo.REST.Stapler.Resources.stapleobjUserControl.failRunOnce}\n{ex}", true);
                MessageBox.Show(LorriTo.REST.Stapler.Resources.stapleobjUserControl.failRunOnce + ". " + LorriTo.REST.Stapler.Resources.stapleobjUserControl.plsChkLog + ". " + ex.Message);
            }
            finally
            {
                // The disabled controls are enabled again and the progress window closed, whatever
                // the outcome.
                generateResultsButton.IsEnabled = true;
                resultDisplayGrid.IsEnabled = true;
                runOnceButton.IsEnabled = true;

                runOnceDUC?.mdsWin?.Close();
            }
        }
        #endregion
    }
}
