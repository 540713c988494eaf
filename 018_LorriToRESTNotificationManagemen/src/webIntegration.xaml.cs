/*
 * Lets the user edit one web client integration: a named link to a search dialog, a viewer or a
 * result list in a DocuWare file cabinet, with optional hyperlink and query settings. The editor
 * shows four panels, for server, integration, hyperlink and query settings, and the menu buttons
 * and the next and previous buttons switch between them. show fills the controls from defaults or
 * from an existing NamedIntegration, and the selection-changed handlers then load dialogs for the
 * chosen cabinet and fields for the chosen dialog. Saving and testing both run checkValidity and
 * then setUrl, which rebuilds bindIntegration from the controls. saveUrl then writes it to an XML
 * file and updates the shared integration and mail job lists, while testing opens the generated
 * URL.
 */
using DocuWare.Platform.ServerClient;
using DocuWare.WebIntegration;
using KCLibs.DocuWare.Api;
using LorriTo.REST.NM.Models;
using LorriTo.REST.NM.Models.App;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LorriTo.REST.NotificationManagement
{
    /// <summary>
    /// Interaction logic for webIntegration.xaml
    /// </summary>
    public partial class webIntegration : UserControl
    {
        /// <summary>
        /// After show runs, holds only the non-basket cabinets of the organization, sorted by name.
        /// fileCabinetDropdown_SelectionChanged looks a cabinet up here by its display name.
        /// </summary>
        List<FileCabinet> cabinets;
        /// <summary>
        /// The integration being edited. show sets it to a new or passed-in object, and setUrl
        /// swaps it for a freshly built one that keeps only the ID.
        /// </summary>
        private NamedIntegration bindIntegration { get; set; }
        /// <summary>
        /// The cabinet currently chosen. show sets it when loading an existing integration, and the
        /// cabinet selection handler sets it on change. setUrl reads its Id to fill
        /// FileCabinetGUID.
        /// </summary>
        private FileCabinet selectedCab;
        /// <summary>
        /// Callback passed in by show and invoked by the save button, so the host decides how the
        /// save is carried out.
        /// </summary>
        private Action mainSave { get; set; }

        /// <summary>
        /// Builds an empty integration so bindIntegration is never null before show is called.
        /// </summary>
        public webIntegration()
        {
            bindIntegration = new NamedIntegration();
            InitializeComponent();
            // Points bindings in the XAML at this control's own members.
            this.DataContext = this;
            // The control stays hidden until show has filled it.
            this.Visibility = Visibility.Hidden;
            // Aligns the thread's formatting culture with the current UI culture, so the number
            // box and date pickers parse and display values in the UI language.
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.CurrentUICulture;
            // The valid-days count is limited to 1 through int.MaxValue, so a link can never be
            // valid for zero days.
            validDaysNumberbox.max = int.MaxValue;
            validDaysNumberbox.min = 1;
        }

        #region tips
        /// <summary>
        /// Each MouseEnter handler in this region puts a resource tip string into the shared tip
        /// area, and controls_MouseLeave clears it again.
        /// </summary>
        private void objectName_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(NM.Resources.UI.tips.integrationName);
        }
        private void serverNameTextbox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(NM.Resources.UI.tips.serverNameTip);
        }
        private void organizationTextbox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(NM.Resources.UI.tips.organizationIDTip);
        }
        private void winLoginCheckbox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(NM.Resources.UI.tips.windowsLoginWebIntegrationTip);
        }
        private void dwLoginCheckbox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(NM.Resources.UI.tips.docuwareLoginWebIntegrationTip);
        }
        private void usernameTextbox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(NM.Resources.UI.tips.dwUsernameTip);
        }
        private void passwordTextbox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(NM.Resources.UI.tips.dwPasswordTip);
        }
        private void fileCabinetDropdown_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(NM.Resources.UI.tips.fileCabinetWebIntegrationTip);
        }
        private void searchDialogDropdown_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(NM.Resources.UI.tips.searchDialogTip);
        }
        private void resultListDropdown_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(NM.Resources.UI.tips.resultListTip);
        }
        private void taskListDropdown_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(NM.Resources.UI.tips.taskListTip);
        }
        private void usePassphraseCheckbox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(NM.Resources.UI.tips.passphraseTip);
        }
        private void validDaysCheckbox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(NM.Resources.UI.tips.validDaysTip);
        }
        private void validFromCheckbox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(NM.Resources.UI.tips.validFromTip);
        }
        private void validToCheckbox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(NM.Resources.UI.tips.validToTip);
        }
        private void textDisplayCheckbox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(NM.Resources.UI.tips.hyperlinkTextTip);
        }
        private void fieldDisplayCheckbox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(NM.Resources.UI.tips.hyperlinkFieldValTip);
        }
        private void dwdocidCheckbox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(NM.Resources.UI.tips.dwdocidQueryTip);
        }
        private void queryCheckbox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(NM.Resources.UI.tips.fieldQueryTip);
        }
        private void testButton_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(NM.Resources.UI.tips.testButton);
        }
        /// <summary>
        /// Shared handler for every control's MouseLeave, so a tip is shown only while the pointer
        /// is over its control.
        /// </summary>
        private void controls_MouseLeave(object sender, MouseEventArgs e)
        {
            Shared.clearTip();
        }
        #endregion
        /// <summary>
        /// Pass null for in_url to start a new integration; pass an existing one to edit it. Any
        /// exception is logged with its full stack and shown in a message box, and in that case the
        /// control stays hidden.
        /// </summary>
        public void show(Action in_mainSave, NamedIntegration in_url = null)
        {
            try
            {
                // Stored first, so the save button works as soon as the control is visible.
                mainSave = in_mainSave;
                // Retrieve File Cabinets that are not basket Cabs
                Organization organization = null;
                // Picks the connected organization whose Id equals the shared organization id.
                foreach (Organization org in Shared.dwconn.Organizations)
                    if (org.Id == Shared.organizationId)
                    { organization = org; break; }
                cabinets = organization.GetFileCabinetsFromFilecabinetsRelation().FileCabinet;
                List<FileCabinet> validFCs = new List<FileCabinet>();
                fileCabinetDropdown.Items.Clear();
                // Basket cabinets are skipped. Dropdown entries and the filtered list are added in
                // the same name order, so they line up by position.
                foreach (FileCabinet fc in cabinets.OrderBy(m => m.Name))
                {
                    if (!fc.IsBasket)
                    { 
                        fileCabinetDropdown.Items.Add(fc.Name);
                        validFCs.Add(fc);
                    }
                }
                cabinets = validFCs;

                // Set page defaults
                httpCheckbox.IsChecked = true;
                serverNameTextbox.Text = Shared.appdata.creds.host().Replace("http://", "").Replace("https://", "") + "/webclient";
                organizationTextbox.Text = Shared.organizationId;
                dwLoginCheckbox.IsChecked = true; usernameTextbox.Text = ""; passwordTextbox.Password = "";
                vCheckbox.IsChecked = true;
                searchDialogDropdown.SelectedIndex = -1;
                resultListDropdown.SelectedIndex = -1;
                passphraseTextbox.Text = "";
                usePassphraseCheckbox.IsChecked = false;
                // Every control is reset before any saved values are loaded, so reopening the
                // editor never carries over values from the previous integration.
                validDaysNumberbox.setNumber(1);
                validDaysCheckbox.IsChecked = false;
                validFromDatepicker.SelectedDate = DateTime.Now;
                validFromCheckbox.IsChecked = false;
                validToDatepicker.SelectedDate = DateTime.Now;
                validToCheckbox.IsChecked = false;
                textDisplayTextbox.Text = ""; textDisplayCheckbox.IsChecked = false;
                fieldDisplayDropdown.SelectedIndex = -1; fieldDisplayCheckbox.IsChecked = false;
                dwdocidTextbox.Text = "1";
                dwdocidCheckbox.IsChecked = false;
                queryStackpanel.Children.Clear();
                queryCheckbox.IsChecked = false;

                if (in_url == null)
                {
                    bindIntegration = new NamedIntegration();
                    // The default name uses the current integration counter, which is not advanced
                    // here; saveUrl advances it only when the integration is first saved.
                    bindIntegration.Name = objectName.Name = "WebIntegration" + Shared.appdata.integrationID.ToString();
                }
                else
                {
                    bindIntegration = in_url;
                    objectName.Name = bindIntegration.Name;
                    // Any protocol other than "http" is shown as https.
                    if (bindIntegration.Protocol == "http") { httpCheckbox.IsChecked = true; } else { httpsCheckbox.IsChecked = true; }
                    serverNameTextbox.Text = bindIntegration.ServerName;
                    organizationTextbox.Text = bindIntegration.OrganizationID;
                    winLoginCheckbox.IsChecked = bindIntegration.UseWindowsLogin;
                    // Saved credentials are loaded only for DocuWare login. With Windows login the
                    // boxes keep the blank defaults set above.
                    if (!bindIntegration.UseWindowsLogin)
                    {
                        usernameTextbox.Text = bindIntegration.DWLoginCreds.un();
                        passwordTextbox.Password = bindIntegration.DWLoginCreds.pw();
                    }
                    // Cabinets are matched by comparing their Id string with the stored GUID's
                    // string form. Setting the dropdown value by name then raises the cabinet
                    // selection handler, which loads that cabinet's dialog lists.
                    foreach (FileCabinet fc in cabinets)
                        if (fc.Id == bindIntegration.FileCabinetGUID.ToString())
                        {
                            selectedCab = fc.GetFileCabinetFromSelfRelation();
                            fileCabinetDropdown.SelectedValue = selectedCab.Name;
                            break;
                        }
                    // Both viewer types keep their dialog in the search dialog list; any other
                    // type is treated as a result list. The lists are filled only by the cabinet
                    // selection handler, so a match is found only after that handler has run for
                    // the cabinet just selected.
                    if (bindIntegration.integrationType == IntegrationType.VIEWER)
                    {
                        vCheckbox.IsChecked = true;
                        foreach (DialogInfo dlg in searchDialogDropdown.Items)
                            if (dlg.Id == bindIntegration.DialogGUID.ToString())
                                searchDialogDropdown.SelectedItem = dlg;
                    }
                    else if (bindIntegration.integrationType == IntegrationType.NEWVIEWER)
                    {
                        nvCheckbox.IsChecked = true;
                        foreach (DialogInfo dlg in searchDialogDropdown.Items)
                            if (dlg.Id == bindIntegration.DialogGUID.ToString())
                                searchDialogDropdown.SelectedItem = dlg;
                    }
                    else
                    {
                        rlvCheckbox.IsChecked = true;
                        foreach (DialogInfo dlg in resultListDropdown.Items)
                            if (dlg.Id == bindIntegration.DialogGUID.ToString())
                                resultListDropdown.SelectedItem = dlg;
                    }
                    if (bindIntegration.UsePassphrase) { usePassphraseCheckbox.IsChecked = true; passphraseTextbox.Text = bindIntegration.Passphrase; }
                    else { usePassphraseCheckbox.IsChecked = false; }
                    // The stored ValidTo is put into the date picker here as well, but the
                    // valid-to checkbox follows UseValidTo alone.
                    if (bindIntegration.UseValidDays)
                    { validDaysCheckbox.IsChecked = true; validDaysNumberbox.setNumber(bindIntegration.ValidDays); validToDatepicker.SelectedDate = bindIntegration.ValidTo; }
                    else { validDaysCheckbox.IsChecked = false; }
                    if (bindIntegration.UseValidFrom)
                    { validFromCheckbox.IsChecked = true; validFromDatepicker.SelectedDate = bindIntegration.ValidFrom; }
                    else { validFromCheckbox.IsChecked = false; }
                    if (bindIntegration.UseValidTo)
                    { validToCheckbox.IsChecked = true; validToDatepicker.SelectedDate = bindIntegration.ValidTo; }
                    else { validToCheckbox.IsChecked = false; }
                    if (bindIntegration.UseDisplayText)
                    { textDisplayCheckbox.IsChecked = true; textDisplayTextbox.Text = bindIntegration.DisplayText; }
                    else { textDisplayCheckbox.IsChecked = false; }
                    // Selecting by value works only if the dialog selection handler has already
                    // filled the dropdown with field labels.
                    if (bindIntegration.UseFieldName)
                    { fieldDisplayCheckbox.IsChecked = true; fieldDisplayDropdown.SelectedValue = bindIntegration.FieldName; }
                    else { fieldDisplayCheckbox.IsChecked = false; }
                    if (bindIntegration.UseDocID)
                    { dwdocidCheckbox.IsChecked = true; dwdocidTextbox.Text = bindIntegration.DocID; }
                    else { dwdocidCheckbox.IsChecked = false; }
                    if (bindIntegration.UseQueryFields)
                    {
                        queryCheckbox.IsChecked = true;
                        // For each saved query pair, the first row whose database field name
                        // matches is ticked and given the saved value. Pairs with no matching row
                        // are ignored.
                        foreach (TwoTuple tt in bindIntegration.QueryFields)
                            foreach (fieldRow fr in queryStackpanel.Children)
                                if (fr.fieldDBName == tt.Item1)
                                {
                                    fr.isChecked = true;
                                    fr.setValue(tt.Item2);
                                    break;
                                }
                    }
                    else { queryCheckbox.IsChecked = false; }
                }
                // The editor always opens on the server panel.
                servParamsMenuButton_Click(null, null);
                Shared.DefaultTip = NM.Resources.UI.tips.defaultIntegrationTip;
                this.Visibility = Visibility.Visible;
            }
            catch (Exception ex)
            {
                paramsStatus.Text = "";
                Logger.writeLog(NM.Resources.UI.web.failToShowLog, ex.Fullstack());
                MessageBox.Show(NM.Resources.UI.web.failToShowDisp + ex.Message);
            }
        }

        // check parameters for validity
        private bool checkValidity()
        {
            // Each failed check first switches to the panel that holds the missing value and then
            // throws RequiredParamsNotSet naming it. The method therefore either returns true or
            // throws.
            if (serverNameTextbox.Text == "") { servParamsMenuButton_Click(null, null); throw new RequiredParamsNotSet("Server Name"); }
            if (organizationTextbox.Text == "") { servParamsMenuButton_Click(null, null); throw new RequiredParamsNotSet("Organization ID"); }
            // User name and password are required only for DocuWare login, not for Windows login.
            if ((bool)dwLoginCheckbox.IsChecked)
            {
                if (usernameTextbox.Text == "") { servParamsMenuButton_Click(null, null); throw new RequiredParamsNotSet("UserName"); }
                if (passwordTextbox.Password == "") { servParamsMenuButton_Click(null, null); throw new RequiredParamsNotSet("Password"); }
            }
            if (fileCabinetDropdown.SelectedIndex == -1) { integrateParamsMenuButton_Click(null, null); throw new RequiredParamsNotSet("File Cabinet"); }
            // The dialog that is required depends on the chosen kind: viewers need a search
            // dialog, and the result list option needs a result list.
            if (vCheckbox.IsChecked.Value || nvCheckbox.IsChecked.Value)
            {
                if (searchDialogDropdown.SelectedIndex == -1) { integrateParamsMenuButton_Click(null, null); throw new RequiredParamsNotSet("Search Dialog"); }
            }
            else if (rlvCheckbox.IsChecked.Value)
            {
                if (resultListDropdown.SelectedIndex == -1 ) { integrateParamsMenuButton_Click(null, null); throw new RequiredParamsNotSet("Result List"); }
            }
            return true;
        }

        /// <summary>
        /// Set url for session
        /// </summary>
        public void setUrl()
        {
            // set name and protocol
            int curId = bindIntegration.ID;
            // A fresh object is filled on each call, so an option whose checkbox is off keeps the
            // NamedIntegration default. Nothing from the previous object except the ID is carried
            // over, including its query fields.
            bindIntegration = new NamedIntegration();
            bindIntegration.ID = curId; bindIntegration.Name = objectName.Name;
            if ((bool)httpCheckbox.IsChecked) { bindIntegration.Protocol = "http"; } else { bindIntegration.Protocol = "https"; }

            // set server parameters
            bindIntegration.ServerName = serverNameTextbox.Text;
            bindIntegration.OrganizationID = organizationTextbox.Text;
            bindIntegration.UseWindowsLogin = (bool)winLoginCheckbox.IsChecked;
            // Credentials are stored only for DocuWare login.
            if (!bindIntegration.UseWindowsLogin) { bindIntegration.DWLoginCreds = new Credentials(usernameTextbox.Text, passwordTextbox.Password); }

            // set integrate parameters
            bindIntegration.FileCabinetGUID = new Guid(selectedCab.Id);
            // The selected dialog's Id string is turned into a GUID. Which checkbox is ticked
            // decides both the source dropdown and the integration type.
            if ((bool)vCheckbox.IsChecked || (bool)nvCheckbox.IsChecked)
            {
                bindIntegration.DialogGUID = new Guid(((DialogInfo)searchDialogDropdown.SelectedItem).Id);
                if ((bool)vCheckbox.IsChecked)
                    bindIntegration.integrationType = IntegrationType.VIEWER;
                else
                    bindIntegration.integrationType = IntegrationType.NEWVIEWER;
            }
            else
            {
                bindIntegration.DialogGUID = new Guid(((DialogInfo)resultListDropdown.SelectedItem).Id);
                bindIntegration.integrationType = IntegrationType.RESULTLIST;
            }

            // set hyperlink parameters
            if ((bool)usePassphraseCheckbox.IsChecked) { bindIntegration.UsePassphrase = true; bindIntegration.Passphrase = passphraseTextbox.Text; }
            else { bindIntegration.UsePassphrase = false; }
            // The valid-days option computes ValidTo from the day count. The checkbox handlers
            // disable the date options while days are on, so the valid-to line below does not
            // normally overwrite it.
            if ((bool)validDaysCheckbox.IsChecked) 
            { 
                bindIntegration.UseValidDays = true; 
                bindIntegration.ValidDays = Convert.ToInt32(validDaysNumberbox.Number); 
                bindIntegration.ValidTo = bindIntegration.GetValidToFromDays(); 
            }
            else 
            { 
                bindIntegration.UseValidDays = false; 
            }
            if ((bool)validFromCheckbox.IsChecked) { bindIntegration.UseValidFrom = true; bindIntegration.ValidFrom = (DateTime)validFromDatepicker.SelectedDate; }
            else { bindIntegration.UseValidFrom = false; }
            if ((bool)validToCheckbox.IsChecked) { bindIntegration.UseValidTo = true; bindIntegration.ValidTo = (DateTime)validToDatepicker.SelectedDate; }
            else { bindIntegration.UseValidTo = false; }
            // The inner else belongs to the blank-text test. When display text is ticked but
            // empty, the checkbox is unticked and UseDisplayText keeps its default.
            if ((bool)textDisplayCheckbox.IsChecked) 
                if (!string.IsNullOrWhiteSpace(textDisplayTextbox.Text)) 
                { 
                    bindIntegration.UseDisplayText = true; bindIntegration.DisplayText = textDisplayTextbox.Text;
                }
                else { textDisplayCheckbox.IsChecked = false; }
            else { bindIntegration.UseDisplayText = false; }
            // FieldName stores the selected dropdown entry, which is the dialog label and not the
            // database field name. When nothing is selected, the checkbox is unticked instead.
            if ((bool)fieldDisplayCheckbox.IsChecked)
                if (fieldDisplayDropdown.SelectedIndex > -1) 
                { 
                    bindIntegration.UseFieldName = true; bindIntegration.FieldName = fieldDisplayDropdown.SelectedItem.ToString();
                }
                else { fieldDisplayCheckbox.IsChecked = false; }
            else { bindIntegration.UseFieldName = false; }
            if ((bool)dwdocidCheckbox.IsChecked) { bindIntegration.UseDocID = true; bindIntegration.DocID = dwdocidTextbox.Text; }
            else { bindIntegration.UseDocID = false; }
            // Only ticked rows are collected, as pairs of database field name and entered value.
            if ((bool)queryCheckbox.IsChecked)
            {
                bindIntegration.UseQueryFields = true;
                foreach (fieldRow fr in queryStackpanel.Children)
                    if (fr.isChecked) 
                        bindIntegration.QueryFields.Add(new TwoTuple(fr.fieldDBName, fr.getValue())); 
                // When query fields are on but no rows are ticked, the option is turned off both
                // in the object and on screen.
                if (bindIntegration.QueryFields.Count == 0)
                {
                    bindIntegration.UseQueryFields = false;
                    queryCheckbox.IsChecked = false;
                }
            }
            else { bindIntegration.UseQueryFields = false; }
        }

        /// <summary>
        /// Save the url
        /// </summary>
        public bool saveUrl()
        {
            try
            {
                // checkValidity throws on missing values, so the RequiredParamsNotSet catch below
                // handles failed validation.
                if (checkValidity())
                    setUrl();
                else
                    return false;
                bool isNew = false;
                // An ID of -1 marks an integration that has not been saved yet. It takes the
                // current counter value and advances it; for example, a counter of 7 gives ID 7
                // and leaves 8. App data is written at once so the counter is kept across
                // restarts.
                if (bindIntegration.ID == -1)
                {
                    bindIntegration.ID = Shared.appdata.integrationID++;
                    Shared.serializeAppData();
                    isNew = true;
                }
                // Files go under the common application data folder, in a per-organization
                // subfolder, with one file per integration named after its ID, for example 7.xml.
                // The folder is created on first use.
                string IntegrationDirectory = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/" + NM.Resources.logPaths.appStoreFolder + Shared.organizationName + NM.Resources.logPaths.integrationFolder;
                if (!System.IO.Directory.Exists(IntegrationDirectory)) { System.IO.Directory.CreateDirectory(IntegrationDirectory); }
                CGLibs.Serialization.Convertor.Translate.ToXmlFile(bindIntegration, IntegrationDirectory + bindIntegration.ID.ToString() + ".xml", true);

                // if new add to savedIntegrations, old update savedIntegrations
                if (isNew)
                    Shared.savedIntegrations.Add(bindIntegration);
                else
                {
                    for (int i = 0; i < Shared.savedIntegrations.Count; i++)
                        if (Shared.savedIntegrations[i].ID == bindIntegration.ID)
                        {
                            Shared.savedIntegrations[i] = bindIntegration;
                            Shared.lastUpdatedIntegration = i;
                            break;
                        }

                    // update savedMailJobs to use new integration
                    for (int i = 0; i < Shared.savedMailJobs.Count; i++)
                        if (Shared.savedMailJobs[i].Integration?.ID == bindIntegration.ID)
                        {
                            Shared.savedMailJobs[i].Integration = bindIntegration;
                            Shared.autoSaveMailJob(i);
                        }
                }
                // The return value says whether the integration was new, not whether the save
                // worked; updating an existing one also returns false.
                return isNew;
            }
            catch (RequiredParamsNotSet e)
            {
                // The shared message helper decides whether the error goes up to the caller.
                // Otherwise the save is marked incomplete and the method returns false.
                if (Shared.showParamNotSetMessage(e.Message))
                    throw e;
                Shared.saveIncomplete = true;
                return false;
            }
            catch (Exception ex)
            {
                // Other failures are logged with their full stack and passed on to the caller.
                Logger.writeLog(NM.Resources.UI.web.failToSaveIntegrationLog, ex.Fullstack());
                throw ex;
            }
        }
        #region events
        private void saveButton_Click(object sender, RoutedEventArgs e)
        {
            // Saving goes through the callback supplied to show.
            mainSave();

        }
        /// <summary>
        /// The sender must be a CheckBox whose parent StackPanel holds only CheckBoxes, or the
        /// casts throw. Every sibling is unticked, leaving the sender as the only checked box in
        /// that panel.
        /// </summary>
        private void checkboxes_MutualExclusion(object sender, RoutedEventArgs e)
        {
            CheckBox cb = (CheckBox)sender;
            StackPanel sp = (StackPanel)cb.Parent;
            for (int i = 0; i < sp.Children.Count; i++)
            {
                CheckBox curCheckBox = (CheckBox)sp.Children[i];
                if (cb != curCheckBox)
                    curCheckBox.IsChecked = false;
            }
            return;
        }
        /// <summary>
        /// If no box in the sender's panel is still checked, the sender is ticked again. Together
        /// with the handler above, a group acts like radio buttons that can't all be cleared.
        /// </summary>
        private void checkboxes_KeepOneChecked(object sender, RoutedEventArgs e)
        {
            CheckBox cb = (CheckBox)sender;
            StackPanel sp = (StackPanel)cb.Parent;
            bool keepThis = false;
            for (int i = 0; i < sp.Children.Count; i++)
            {
                
                if (((CheckBox)sp.Children[i]).IsChecked == true)
                {
                    keepThis = true;
                    break;
                }
            }
            if (keepThis == false)
                cb.IsChecked = true;
            return;
        }
        
        #region menu buttons
        /// <summary>
        /// Each menu handler marks its own button as selected, resets the other three, shows its
        /// panel, hides the other three panels and sets the default tip. It does nothing if its
        /// panel is already visible. checkValidity calls these handlers with null arguments to jump
        /// to a panel.
        /// </summary>
        private void servParamsMenuButton_Click(object sender, RoutedEventArgs e)
        {
            if (serverParamGrid.Visibility != Visibility.Visible)
            {
                servParamsMenuButton.Style = (Style)FindResource("integrateSelectedButton");
                integrateParamsMenuButton.Style = (Style)FindResource("integrateMenuButton");
                queryParamsMenuButton.Style = (Style)FindResource("integrateMenuButton");
                hyperlinkMenuButton.Style = (Style)FindResource("integrateMenuButton");
                serverParamGrid.Visibility = Visibility.Visible;
                integrateParamGrid.Visibility = Visibility.Hidden;
                queryParamGrid.Visibility = Visibility.Hidden;
                hyperlinkGrid.Visibility = Visibility.Hidden;
                Shared.DefaultTip = NM.Resources.UI.tips.defaultIntegrationTip;
            }
        }
        private void integrateParamsMenuButton_Click(object sender, RoutedEventArgs e)
        {
            if (integrateParamGrid.Visibility != Visibility.Visible)
            {
                servParamsMenuButton.Style = (Style)FindResource("integrateMenuButton");
                integrateParamsMenuButton.Style = (Style)FindResource("integrateSelectedButton");
                queryParamsMenuButton.Style = (Style)FindResource("integrateMenuButton");
                hyperlinkMenuButton.Style = (Style)FindResource("integrateMenuButton");
                serverParamGrid.Visibility = Visibility.Hidden;
                integrateParamGrid.Visibility = Visibility.Visible;
                queryParamGrid.Visibility = Visibility.Hidden;
                hyperlinkGrid.Visibility = Visibility.Hidden;
                Shared.DefaultTip = NM.Resources.UI.tips.defaultIntegrationIntParamTip;
            }
        }
        private void hyperlinkMenuButton_Click(object sender, RoutedEventArgs e)
        {
            if (hyperlinkGrid.Visibility != Visibility.Visible)
            {
                servParamsMenuButton.Style = (Style)FindResource("integrateMenuButton");
                integrateParamsMenuButton.Style = (Style)FindResource("integrateMenuButton");
                queryParamsMenuButton.Style = (Style)FindResource("integrateMenuButton");
                hyperlinkMenuButton.Style = (Style)FindResource("integrateSelectedButton");
                serverParamGrid.Visibility = Visibility.Hidden;
                integrateParamGrid.Visibility = Visibility.Hidden;
                queryParamGrid.Visibility = Visibility.Hidden;
                hyperlinkGrid.Visibility = Visibility.Visible;
                // The hyperlink panel has no default tip.
                Shared.DefaultTip = "";
            }
        }
        private void queryParamsMenuButton_Click(object sender, RoutedEventArgs e)
        {
            if (queryParamGrid.Visibility != Visibility.Visible)
            {
                servParamsMenuButton.Style = (Style)FindResource("integrateMenuButton");
                integrateParamsMenuButton.Style = (Style)FindResource("integrateMenuButton");
                queryParamsMenuButton.Style = (Style)FindResource("integrateSelectedButton");
                hyperlinkMenuButton.Style = (Style)FindResource("integrateMenuButton");
                serverParamGrid.Visibility = Visibility.Hidden;
                integrateParamGrid.Visibility = Visibility.Hidden;
                queryParamGrid.Visibility = Visibility.Visible;
                hyperlinkGrid.Visibility = Visibility.Hidden;
                Shared.DefaultTip = NM.Resources.UI.tips.defaultIntegrationQueryTip;

                // Once any dialog is chosen, the tip changes. It suggests a test run, or, when
                // query fields are on, gives the missing-documents tip instead.
                if (searchDialogDropdown.SelectedIndex > -1 || resultListDropdown.SelectedIndex > -1)
                {
                    Shared.DefaultTip = NM.Resources.UI.tips.defaultIntegrationQueryClickTest;
                    if ((bool)queryCheckbox.IsChecked)
                        Shared.DefaultTip = NM.Resources.UI.tips.defaultIntegrationQueryMissingDocsTip;
                }
                    
            }
        }
        #endregion
        
        private void dwLoginCeckbox_CheckChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                // Events raised while the control is still loading are ignored, and any exception
                // here is swallowed.
                if (IsLoaded)
                {
                    // Ticking DocuWare login unticks Windows login and enables the credential
                    // boxes. Unticking it while Windows login is also off ticks it again, so one
                    // login kind is always chosen.
                    if ((bool)dwLoginCheckbox.IsChecked)
                    {
                        winLoginCheckbox.IsChecked = false;
                        usernameTextbox.IsEnabled = true;
                        passwordTextbox.IsEnabled = true;
                    }
                    else if (winLoginCheckbox.IsChecked == false) //Set back to checked
                    {
                        dwLoginCheckbox.IsChecked = true;
                    }
                }
            }
            catch{}
        }
        private void winLoginCheckbox_CheckChanged(object sender, RoutedEventArgs e)
        {
            // Mirrors the DocuWare login handler: Windows login disables the credential boxes, and
            // both boxes can't be left unticked. This handler has no IsLoaded check.
            if ((bool)winLoginCheckbox.IsChecked)
            {
                dwLoginCheckbox.IsChecked = false;
                usernameTextbox.IsEnabled = false;
                passwordTextbox.IsEnabled = false;
            }
            else if (dwLoginCheckbox.IsChecked == false) //Set back to checked
            {
                winLoginCheckbox.IsChecked = true;
            }
        }
        /// <summary>
        /// Keeps exactly one integration type ticked, then clears both dialog selections so that a
        /// dialog matching the new type must be picked.
        /// </summary>
        private void resetDialogs(object sender, RoutedEventArgs e)
        {
            checkboxes_MutualExclusion(sender, e);
            checkboxes_KeepOneChecked(sender, e);
            if (IsLoaded)
            {
                resultListDropdown.SelectedIndex = -1;
                searchDialogDropdown.SelectedIndex = -1;
            }
        }
        private void fileCabinetDropdown_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Any failure loading dialogs is logged and shown, and the previous lists are already
            // cleared.
            try
            {
                // make dropdowns of only search dialogs and results lists for selected cabinet
                searchDialogDropdown.ItemsSource = null;
                resultListDropdown.ItemsSource = null;
                fieldDisplayDropdown.Items.Clear();
                queryStackpanel.Children.Clear(); queryStatus.Text = "";
                if (fileCabinetDropdown.SelectedIndex > -1)
                {
                    // The cabinet is found by display name, and the first match wins. It is then
                    // re-read through its self relation before its dialogs are requested.
                    foreach (FileCabinet fc in cabinets)
                        if (fileCabinetDropdown.SelectedItem.ToString() == fc.Name)
                        { selectedCab = fc.GetFileCabinetFromSelfRelation(); break; }
                    List<DialogInfo> lstViewers = new List<DialogInfo>();
                    List<DialogInfo> lstResults = new List<DialogInfo>();
                    // Dialogs are sorted by display name, and those with an empty GUID are
                    // skipped. Search dialogs feed the viewer list and result lists feed the
                    // result list; other dialog types are dropped.
                    foreach (DialogInfo dlg in selectedCab.GetDialogInfosFromDialogsRelation().Dialog.OrderBy(m => m.DisplayName))
                        if (dlg.Id != Guid.Empty.ToString())
                        {
                            switch(dlg.Type)
                            {
                                case DialogTypes.Search:
                                    lstViewers.Add(dlg);
                                    break;
                                case DialogTypes.ResultList:
                                    lstResults.Add(dlg);
                                    break;
                            }
                        }
                    searchDialogDropdown.ItemsSource = lstViewers;
                    resultListDropdown.ItemsSource = lstResults;
                    searchDialogDropdown.IsEnabled = true;
                    resultListDropdown.IsEnabled = true;
                }
                else
                {
                    // With no cabinet chosen, both dialog dropdowns are cleared and disabled.
                    searchDialogDropdown.SelectedIndex = -1;
                    searchDialogDropdown.IsEnabled = false;
                    resultListDropdown.SelectedIndex = -1;
                    resultListDropdown.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                integrateStatus.Text = "";
                Logger.writeLog(NM.Resources.UI.web.failToGetDialogsLog, ex.Fullstack());
                MessageBox.Show(NM.Resources.UI.web.failToGetDialogsDisp + ex.Message);
            }
        }
        private void dialogsDropdowns_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // make dropdowns for field name and query fields for search dialog
                fieldDisplayDropdown.Items.Clear();
                queryStackpanel.Children.Clear(); queryStatus.Text = "";
                // The sender is whichever dialog dropdown changed. Its selected dialog is re-read
                // through its self relation to get the fields, sorted by label.
                if (((ComboBox)sender).SelectedIndex > -1)
                {
                    foreach (DialogField dlgfld in ((DialogInfo)((ComboBox)sender).SelectedItem).GetDialogFromSelfRelation().Fields.OrderBy(m => m.DlgLabel))
                    {
                        fieldRow fr = new fieldRow();
                        // Each row keeps both the label, which is shown, and the database name,
                        // which query matching in show and setUrl uses.
                        fr.fieldDispName = dlgfld.DlgLabel; fr.fieldDBName = dlgfld.DBFieldName;
                        // Decimal, Numeric and Integer give numeric rows, Date and Timestamp give date
                        // rows, and VarBinary gets no input kind.
                        if (dlgfld.DWFieldType == DWFieldType.Decimal || dlgfld.DWFieldType == DWFieldType.Numeric || dlgfld.DWFieldType == DWFieldType.Integer)
                            fr.numeric = true;
                        else if (dlgfld.DWFieldType == DWFieldType.Date || dlgfld.DWFieldType == DWFieldType.Timestamp)
                            fr.date = true;
                        else if (dlgfld.DWFieldType != DWFieldType.VarBinary)
                            fr.text = true;
                        // Each field gets a query row and a label entry in the field display
                        // dropdown, both in label order.
                        queryStackpanel.Children.Add(fr);
                        fieldDisplayDropdown.Items.Add(dlgfld.DlgLabel);
                    }
                }
                else
                {
                    // Clearing the dialog also turns off the field display option, because its
                    // list is now empty.
                    fieldDisplayCheckbox.IsChecked = false;
                    fieldDisplayDropdown.Items.Clear();
                    queryStackpanel.Children.Clear(); queryStatus.Text = "";
                }
            }
            catch (Exception ex)
            {
                integrateStatus.Text = "";
                Logger.writeLog(NM.Resources.UI.web.failGetFieldFromDlgLog, ex.Fullstack());
                MessageBox.Show(NM.Resources.UI.web.failGetFieldFromDlgDisp + ex.Message);
            }
        }
        private void validDaysCheckbox_CheckChanged(object sender, RoutedEventArgs e)
        {
            // Valid days and the from/to dates exclude each other. Ticking days unticks and
            // disables both date options.
            if ((bool)validDaysCheckbox.IsChecked) // turn off dates checkboxes
            {
                validFromCheckbox.IsChecked = false; validFromCheckbox.IsEnabled = false;
                validToCheckbox.IsChecked = false; validToCheckbox.IsEnabled = false;
            }
            else // turn on dates checkboxes
            {
                validFromCheckbox.IsEnabled = true;
                validToCheckbox.IsEnabled = true;
            }
        }
        private void validDateCheckbox_CheckChanged(object sender, RoutedEventArgs e)
        {
            // Ticking either date disables the days option, which is enabled again only when both
            // dates are unticked.
            if ((bool)validToCheckbox.IsChecked || (bool)validFromCheckbox.IsChecked) // turn off valid days checkbox
            {
                validDaysCheckbox.IsChecked = false; validDaysCheckbox.IsEnabled = false;
            }
            else // turn on valid days checkboxes
            {
                validDaysCheckbox.IsEnabled = true;
            }
        }
        private void dwdocidCheckbox_CheckChanged(object sender, RoutedEventArgs e)
        {
            // A document id and query fields exclude each other in the same way.
            if ((bool)dwdocidCheckbox.IsChecked) // turn off query checkbox
            {
                queryCheckbox.IsChecked = false; queryCheckbox.IsEnabled = false;
            }
            else // turn on query checkbox
            {
                queryCheckbox.IsEnabled = true;
            }
        }
        private void queryCheckbox_CheckChanged(object sender, RoutedEventArgs e)
        {
            // Turning query fields on or off also clears the query status and sets the tip to
            // match.
            if ((bool)queryCheckbox.IsChecked) // turn off dwdocid checkbox
            {
                dwdocidCheckbox.IsChecked = false; dwdocidCheckbox.IsEnabled = false;
                queryStatus.Text = "";
                Shared.DefaultTip = NM.Resources.UI.tips.defaultIntegrationQueryMissingDocsTip;
            }
            else // turn on dwdocid checkbox
            {
                dwdocidCheckbox.IsEnabled = true;
                queryStatus.Text = "";
                Shared.DefaultTip = NM.Resources.UI.tips.defaultIntegrationQueryClickTest;
            }
        }
        private void dwdocidTextbox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Empty or non-numeric text is replaced with "1". Assigning Text raises this handler
            // again, but "1" parses, so it stops there. For example, "12a" becomes "1", while "-5"
            // parses as a long and is kept.
            if (dwdocidTextbox.Text == "") { dwdocidTextbox.Text = "1"; }
            long holder;
            if (!long.TryParse(dwdocidTextbox.Text, out holder))
            {
                dwdocidTextbox.Text = "1";
            }
        }
        
        /// <summary>
        /// Validation for integration
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void testButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The test runs the same validation and rebuild as saving, so the opened link
                // shows the current unsaved edits. bindIntegration is changed, but nothing is
                // written to disk.
                if (checkValidity())
                {
                    setUrl();
                    // The generated URL is passed to the shell, which opens it with the default
                    // handler.
                    System.Diagnostics.Process.Start(bindIntegration.GetUrl().Url);
                    queryStatus.Text = NM.Resources.UI.web.openSuccessful;
                }
            }
            catch (RequiredParamsNotSet exception)
            {
                // Missing values only show the shared message here; nothing is rethrown.
                Shared.showParamNotSetMessage(exception.Message);
            }
            catch (Exception ex)
            {
                queryStatus.Text = "";
                Logger.writeLog(NM.Resources.UI.web.failToOpenIntegrationLog, ex.Fullstack());
                MessageBox.Show(NM.Resources.UI.web.failToOpenIntegrationDisplay + ex.Message);
            }
        }

        #region next and previous buttons
        /// <summary>
        /// The next and previous buttons step through the panels in the order server, integration,
        /// hyperlink, query.
        /// </summary>
        private void servParamNext_Click(object sender, RoutedEventArgs e)
        {
            integrateParamsMenuButton_Click(sender, e);
        }
        private void integrateParamPrev_Click(object sender, RoutedEventArgs e)
        {
            servParamsMenuButton_Click(sender, e);
        }
        private void integrateParamNext_Click(object sender, RoutedEventArgs e)
        {
            hyperlinkMenuButton_Click(sender, e);
        }
        private void hyperlinkParamPrev_Click(object sender, RoutedEventArgs e)
        {
            integrateParamsMenuButton_Click(sender, e);
        }
        private void hyperlinkParamNext_Click(object sender, RoutedEventArgs e)
        {
            queryParamsMenuButton_Click(sender, e);
        }
        private void queryParamPrev_Click(object sender, RoutedEventArgs e)
        {
            hyperlinkMenuButton_Click(sender, e);
        }
        #endregion
        #endregion
    }
}
