/*
 * Main settings window of the Remote Capture tool. On construction it makes sure the app-data and
 * log folders exist under the common application-data folder, loads or creates the stored app
 * settings, places a login panel and a hidden job monitor in the content grid, and puts an icon in
 * the system tray. A tree menu opens editors for import jobs and mail servers in a shared editor
 * grid, and curView records which kind is open so the shared Save, Add, Copy and Delete buttons
 * act on the right kind. Before an editor is replaced, checkSave saves the current one, and an
 * exception from that save, such as RequiredParamsNotSet, stops the switch. Right-click popups
 * offer add and delete, and deleting a mail server also clears it from each import job that
 * referenced it. Closing the window only hides it; the tray menu's Exit ends the application.
 */
using System;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.IO;
using System.ServiceProcess;
using System.Reflection;
using LorriTo.REST.RC.Models.App;
using System.Diagnostics;
using LorriTo.REST.RC.Models.Import;
using CGLibs.Serialization.Convertor;
using LorriTo.REST.RemoteCapture.Properties;
using LorriTo.REST.RC.Models.Mail;
using LorriTo.REST.RC.Models.Logging;
using LorriTo.REST.RC.Resources;

namespace LorriTo.REST.RemoteCapture
{
    /// <summary>
    /// Interaction logic for RemoteCapture.xaml
    /// </summary>
    public partial class RemoteCapture : Window
    {
        /// <summary>
        /// Base folder for the app's files; the trailing slash lets the logPaths folder and file
        /// names be appended by plain concatenation.
        /// </summary>
        private string commonData = $"{Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)}/";
        ServiceController sc = new ServiceController("RemoteCaptureService");

        /// <summary>
        /// curView tells the shared toolbar buttons, the hover text and the delete helpers which
        /// kind of object the editor grid holds; it starts as login because the login panel is the
        /// first view shown.
        /// </summary>
        private enum views { import, mail, jobctrl, login }
        private views curView = views.login;

        public RemoteCapture()
        {
            // The startup window is created before the try so that the finally block can close it
            // whether construction succeeds or fails.
            Window startupWindow = new MessageDisplayUserControl(main.startingRC).mdsWin;
            try
            {
                InitializeComponent();

                //set data context to this
                this.DataContext = this;

                //Make sure app data and log folders exist
                if (!Directory.Exists(commonData + logPaths.appLogFolder))
                {
                    Directory.CreateDirectory(commonData + logPaths.appLogFolder);
                }
                if (!Directory.Exists(commonData + logPaths.appStoreFolder))
                {
                    Directory.CreateDirectory(commonData + logPaths.appStoreFolder);
                }
                // An existing app-data file is loaded; otherwise a default AppData is created and
                // written at once, so Shared.appdata is set on both paths and the file exists on
                // the next start.
                if (File.Exists(commonData + logPaths.appDataFile))
                {
                    Shared.deserializeAppData();
                }
                else
                {
                    Shared.appdata = new AppData();
                    Shared.serializeAppData();
                }

                //set up head
                FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
                // Title is set before CreateIcon runs, because the tray icon copies Title as its
                // tooltip text.
                Title = $"{main.remoteCaptureV}{myFileVersionInfo.FileVersion}";
                Shared.menuTree = menuTree;
                Shared.tipsTextblock = tipsBlock;

                //add job monitor to content area
                contentGrid.Children.Add(new jobMonitor() { Visibility = Visibility.Hidden });
                // When Shared raises SetJobMonitor, SetJobMonitorSource binds the monitor's list
                // to Shared.savedImportJobs. The monitor is added before the login manager is
                // inserted at index 1, which places it after the login panel; the handlers below
                // address the login panel as child 1 and the monitor as child 2, and
                // SetJobMonitorSource takes the last child.
                Shared.SetJobMonitor += SetJobMonitorSource;

                //add login to contents
                contentGrid.Children.Insert(1, new loginManager());

                //Create Icon
                CreateIcon();

                // This marker line is written only after every setup step above has succeeded.
                Logger.writeLog($"{main.spacers} {main.rcStarted} v.{myFileVersionInfo.FileVersion} {main.spacers}");
            }
            catch (Exception ex)
            {
                // Each failure step has its own try so that a failure while logging or while
                // loading the localized text cannot escape the constructor; the inner fallback
                // shows a literal message when the resource-based one cannot be shown.
                try { Logger.writeLog(main.failedToStartLog, FullStackExceptions.FullStack(ex)); } catch { }
                try { MessageBox.Show(main.failedToStartDisplay); } catch {
                    try { MessageBox.Show("Failed to properly start Remote Capture. Please check log file."); }
                    catch { }
                }

            }
            finally
            {
                // Runs on success and on failure, so the startup window never stays open after
                // construction.
                startupWindow.Close();
            }
        }

        /// <summary>
        /// The service is started here, after construction has finished, through serviceController
        /// rather than through the sc field.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //Start service
            serviceController.StartService();
        }

        /// <summary>
        /// Relies on the job monitor being the last child of contentGrid, as the constructor
        /// arranges.
        /// </summary>
        public void SetJobMonitorSource()
        {
            ((jobMonitor)contentGrid.Children[contentGrid.Children.Count - 1]).jobsListBox.ItemsSource = Shared.savedImportJobs;
        }

        /// <summary>
        /// Handles the login tree item and, by Uid, the import-job and mail-server header panels; a
        /// null sender, used after a delete, resets to the login view.
        /// </summary>
        private void loginTvi_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Saving first means a RequiredParamsNotSet from the open editor jumps to the
                // empty catch below and leaves the current editor and view in place.
                checkSave();
                userControlGrid.Children.Clear();
                Shared.defaultTip = "";
                contentGrid.Children[1].Visibility = Visibility.Visible; // loginControl
                contentGrid.Children[2].Visibility = Visibility.Hidden; // jobControl

                string uid = ((StackPanel)sender)?.Uid;
                // Because | binds tighter than &&, this reads as sender != null && (uid is "impj"
                // or "mail"); a null sender also gives a null uid and falls to the else branch.
                if (sender != null && uid == "impj" | uid == "mail")
                {
                    // On a header only Add is offered, and curView records the kind so the Add
                    // button creates the matching object.
                    hideSaveDeleteShowAdd();
                    if (uid == "impj")
                    {
                        curView = views.import;
                    }
                    else
                    {
                        curView = views.mail;
                    }
                }
                else
                {
                    hideSaveAddDelete();
                    curView = views.login;
                }
            }
            catch (RequiredParamsNotSet) { }
            catch (Exception) { }
        }

        /// <summary>
        /// Switches to the job monitor: saves the open editor, refreshes the job list so it shows
        /// the current contents of Shared.savedImportJobs, and hides every toolbar button.
        /// </summary>
        private void jobControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                checkSave();
                userControlGrid.Children.Clear();
                Shared.defaultTip = "";
                ((jobMonitor)contentGrid.Children[2]).jobsListBox.Items.Refresh();
                contentGrid.Children[1].Visibility = Visibility.Hidden; // loginControl
                contentGrid.Children[2].Visibility = Visibility.Visible; // jobControl
                hideSaveAddDelete();
                curView = views.jobctrl;
            }
            catch (RequiredParamsNotSet) { }
            catch (Exception) { }
        }

        //Binds to the behavior on the import job tree view item and to the mouse left button up on the add new grid button
        private void importJob_Selected(object sender, MouseButtonEventArgs e)
        {
            try
            {
                StoredObject item;
                // sender is a TreeViewItem when a saved job is clicked, with the StoredObject in
                // its DataContext; it is null when a new job is requested, and any other sender is
                // cast to StoredObject directly.
                if (sender?.GetType() == typeof(TreeViewItem))
                {
                    item = (StoredObject)((TreeViewItem)sender).DataContext;
                }
                else
                {
                    item = (sender == null) ? null : (StoredObject)sender;
                }
                // If the same job is already open in the import view, throwing
                // RequiredParamsNotSet ends the handler through the empty catch, so nothing is
                // saved or rebuilt.
                if (userControlGrid.Children.Count == 1 && curView == views.import)
                {
                    if (((ISaveable)userControlGrid.Children[0]).ObjectID == item?.ID)
                    {
                        throw new RequiredParamsNotSet();
                    }
                }

                // The save comes after that check, so reselecting the open job does not trigger a
                // save.
                checkSave();

                contentGrid.Children[1].Visibility = Visibility.Hidden; // loginControl
                contentGrid.Children[2].Visibility = Visibility.Hidden; // jobControl
                userControlGrid.Children.Clear();
                Shared.defaultTip = tips.ijPropTabDefaultStatus;
                userControlGrid.Children.Add(new importJobUserControl(importJobTvi, item, false));
                // A new job (null item) gets Save and Add; a saved job also gets Delete.
                if (item == null)
                {
                    showSaveAdd();
                }
                else
                {
                    showSaveAddDelete();
                }
                userControlGrid.Visibility = Visibility.Visible;
                curView = views.import;
            }
            catch (RequiredParamsNotSet) { }
            catch (Exception ex) { 
                // Other failures are logged with the full stack and shown to the user; steps
                // already done before the failure, such as clearing the editor grid, are not
                // undone.
                Logger.writeLog(main.failOpenObjectImportJobLog, FullStackExceptions.FullStack(ex));
                MessageBox.Show(main.failOpenObjectImportJobDisp + ex.Message);
            }
        }

        //Binds to the behavior on the mail server tree view item and to the mouse left button up on the add new grid button
        private void mailServer_Selected(object sender, MouseButtonEventArgs e)
        {
            // Same flow as importJob_Selected, but for mail servers, using the mail server tree
            // and the mail view; it clears the default tip instead of setting one.
            try
            {
                //Get the StoredObject we want to display from the datacontext
                StoredObject item;
                if (sender?.GetType() == typeof(TreeViewItem))
                {
                    item = (StoredObject)((TreeViewItem)sender).DataContext;
                }
                else
                {
                    item = (sender == null) ? null : (StoredObject)sender;
                }
                //No need to load it if it is already loaded
                if (userControlGrid.Children.Count == 1 && curView == views.mail)
                {
                    if (((ISaveable)userControlGrid.Children[0]).ObjectID == item?.ID)
                    {
                        throw new RequiredParamsNotSet();
                    }
                }

                //Before loading the mail server determine if we need to save the old one
                checkSave();

                contentGrid.Children[1].Visibility = Visibility.Hidden; // loginControl
                contentGrid.Children[2].Visibility = Visibility.Hidden; // jobControl
                userControlGrid.Children.Clear();
                Shared.defaultTip = "";
                userControlGrid.Children.Add(new mailServerUserControl(mailServersTvi, item, false));
                if (item == null)
                {
                    showSaveAdd();
                }
                else
                {
                    showSaveAddDelete();
                }
                userControlGrid.Visibility = Visibility.Visible;
                curView = views.mail;
            }
            catch (RequiredParamsNotSet) { }
            catch (Exception ex)
            { 
                Logger.writeLog(main.failOpenObjectMailServerLog, FullStackExceptions.FullStack(ex));
                MessageBox.Show(main.failOpenObjectMailServerDisp + ex.Message);
            }
        }

        /// <summary>
        /// Saves whatever editor is in the grid, which holds at most one child because every caller
        /// clears it before adding, then refreshes both trees so new or renamed objects appear.
        /// </summary>
        private void checkSave()
        {
            try
            {
                if (userControlGrid.Children.Count > 0)
                {
                    ((ISaveable)userControlGrid.Children[0]).SaveObject();
                    importJobTvi.Items.Refresh();
                    mailServersTvi.Items.Refresh();
                }
            }
            catch (RequiredParamsNotSet ex)
            {
                // Both cases are passed up keeping their type, so callers can still tell
                // RequiredParamsNotSet apart from other errors and cancel the switch quietly.
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Called with a null sender from the toolbar Delete button, which takes the ID from the
        /// open editor, or with a popup Border whose Uid holds the job's ID.
        /// </summary>
        private void deleteImportJob(object sender, MouseEventArgs e)
        {
            try
            {
                if (MessageBox.Show(main.wantDeleteImportJob, "", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    int soid = -1;
                    if (sender == null)
                    {
                        soid = ((importJobUserControl)userControlGrid.Children[0]).ObjectID;
                    }
                    else
                    {
                        soid = Convert.ToInt32(((Border)sender).Uid);
                    }
                    // If no saved job has the ID, item stays null and the File.Exists check
                    // throws, which the catch below logs and shows.
                    StoredObject item = null;

                    //Find the job in the list
                    foreach (StoredObject so in Shared.savedImportJobs)
                    {
                        if (so.ID == soid)
                        {
                            item = so;
                            break;
                        }
                    }

                    //Delete the file
                    if (File.Exists(item.Path))
                    {
                        // The job's file is removed first, then the list without it is serialized
                        // again and the tree refreshed.
                        File.Delete(item.Path);
                    }

                    //Remove the soe from the list and reserialize
                    Shared.savedImportJobs.Remove(item);
                    Shared.serializeImportJobs();
                    importJobTvi.Items.Refresh();

                    //If the job was loaded then we'll need to clear out the bindings or any subsequent save of the object will throw an error.
                    if (userControlGrid.Children.Count > 0 && curView == views.import && ((ISaveable)userControlGrid.Children[0]).ObjectID == item.ID)
                    {
                        // The editor is removed before calling the login handler, so that
                        // handler's checkSave finds an empty grid and does not try to save the
                        // deleted job.
                        userControlGrid.Children.Clear();
                        loginTvi_MouseLeftButtonUp(null, null);
                    }
                }
            }
            catch (Exception ex) { 
                Logger.writeLog(main.failDeleteImportJobLog, FullStackExceptions.FullStack(ex));
                MessageBox.Show(main.failDeleteImportJobDisp + ex.Message);
            }
        }

        /// <summary>
        /// Same steps as deleteImportJob for mail servers, plus a pass over the saved import jobs
        /// to drop references to the deleted server.
        /// </summary>
        private void deleteMailServer(object sender, MouseEventArgs e)
        {
            try
            {
                if (MessageBox.Show(main.wantDeleteMailServer, "", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    int soid = -1;
                    if (sender == null)
                    {
                        soid = ((mailServerUserControl)userControlGrid.Children[0]).ObjectID;
                    }
                    else
                    {
                        soid = Convert.ToInt32(((Border)sender).Uid);
                    }
                    StoredObject item = null;

                    //Find the mail server in the list
                    foreach (StoredObject so in Shared.savedMailServers)
                    {
                        if (so.ID == soid)
                        {
                            item = so;
                            break;
                        }
                    }

                    //Delete the file
                    if (File.Exists(item.Path))
                    {
                        File.Delete(item.Path);
                    }

                    //Remove the soe from the list and reserialize
                    Shared.savedMailServers.Remove(item);
                    Shared.serializeMailServers();
                    mailServersTvi.Items.Refresh();

                    //Iterate through all the import jobs
                    foreach (StoredObject so in Shared.savedImportJobs)
                    {
                        // Each import job's XML file is read in full; only jobs whose Server ID
                        // matches the deleted server are written back, with Server set to null.
                        ImportJob importJob = Translate.FromXmlFile<ImportJob>(so.Path);

                        //If the user deleted the mail server used by the import job remove the association
                        if (importJob.Server != null && importJob.Server.ID == item.ID)
                        {
                            importJob.Server = null;
                            Translate.ToXmlFile(importJob, so.Path, true);
                        }
                    }

                    //If the job was loaded then we'll need to clear out the bindings or any subsequent save of the object will throw an error.
                    if (userControlGrid.Children.Count > 0 && curView == views.mail && ((ISaveable)userControlGrid.Children[0]).ObjectID == item.ID)
                    {
                        // Cleared before the login handler runs, for the same reason as in
                        // deleteImportJob.
                        userControlGrid.Children.Clear();
                        loginTvi_MouseLeftButtonUp(null, null);
                    }
                }
            }
            catch (Exception ex) { 
                Logger.writeLog(main.failDeleteImportJobLog, FullStackExceptions.FullStack(ex));
                MessageBox.Show(main.failDeleteImportJobDisp + ex.Message);
            }
        }

        private void importJobTvi_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Right-clicking a tree header shows a one-item popup; clicking it opens an empty
            // editor through the selection handler with a null sender.
            Border addBorder = createPopup(main.newImportJob);
            addBorder.MouseDown += sendTo_importJobTvi_Selected;
        }

        private void mailServerTvi_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            Border addBorder = createPopup(main.newMailServer);
            addBorder.MouseDown += sendTo_mailServerTvi_Selected;
        }

        private void sendTo_importJobTvi_Selected(object sender, MouseButtonEventArgs e)
        {
            importJob_Selected(null, null);
        }

        private void sendTo_mailServerTvi_Selected(object sender, MouseButtonEventArgs e)
        {
            mailServer_Selected(null, null);
        }

        private void savedImportJob_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            Border deleteBorder = createPopup(main.deleteImportJob);
            // The popup's Uid carries the clicked object's ID as text, which deleteImportJob reads
            // back with Convert.ToInt32.
            deleteBorder.Uid = ((StoredObject)((TreeViewItem)sender).DataContext).ID.ToString();
            deleteBorder.MouseDown += deleteImportJob;
        }

        private void savedMailServer_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            Border deleteBorder = createPopup(main.deleteMailServer);
            deleteBorder.Uid = ((StoredObject)((TreeViewItem)sender).DataContext).ID.ToString();
            deleteBorder.MouseDown += deleteMailServer;
        }

        /// <summary>
        /// Builds a dark bordered label at the mouse position measured against menuGrid and adds it
        /// to wrapperGrid; callers attach the click handler to the returned Border.
        /// </summary>
        private Border createPopup(string text)
        {
            Point relativePoint = Mouse.GetPosition(menuGrid);
            TextBlock rClickTextblock = new TextBlock();
            rClickTextblock.Style = (Style)FindResource("rclickBlock");
            rClickTextblock.Text = text;
            Border searchBorder = new Border();
            searchBorder.Padding = new Thickness(10, 4, 10, 4);
            // The 5-pixel offset puts the popup under the pointer: a click at (120, 40) gives a
            // left margin of 115 and a top margin of 35, so the pointer starts inside it and
            // leaving it fires mouseoff.
            searchBorder.Margin = new Thickness(relativePoint.X - 5, relativePoint.Y - 5, 0, 0);
            searchBorder.HorizontalAlignment = HorizontalAlignment.Left;
            searchBorder.VerticalAlignment = VerticalAlignment.Top;
            searchBorder.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#404040"));
            searchBorder.MouseLeave += mouseoff;
            searchBorder.Child = rClickTextblock;
            searchBorder.BorderThickness = new Thickness(1);
            searchBorder.BorderBrush = Brushes.LightGray;
            wrapperGrid.Children.Add(searchBorder);
            return searchBorder;
        }

        /// <summary>
        /// The popup stays only until the pointer leaves it; removing it from wrapperGrid is its
        /// only cleanup.
        /// </summary>
        private void mouseoff(object sender, MouseEventArgs e)
        {
            Border searchBorder = (Border)sender;
            wrapperGrid.Children.Remove(searchBorder);
        }

        private void addObject_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try {
                // Add depends on curView; in the login or job monitor view nothing happens.
                if (curView == views.import)
                {
                    importJob_Selected(null, null);
                }
                else if (curView == views.mail)
                {
                    mailServer_Selected(null, null);
                }
            }
            catch (RequiredParamsNotSet) { }
            catch (Exception) { }
        }

        /// <summary>
        /// Copy lists the saved objects of the current kind in a modal dialog; a selectedID of -1
        /// means nothing was chosen.
        /// </summary>
        private void copyObject_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (curView == views.import)
                {
                    if (Shared.savedImportJobs.Count > 0)
                    {
                        checkSave();
                        copyJobUserControl cjuc = new copyJobUserControl();
                        cjuc.listBoxContent.ItemsSource = Shared.savedImportJobs;
                        cjuc.listBoxContent.Items.Refresh();
                        // ShowDialog blocks until the dialog closes, so selectedID is read only
                        // after the user's choice.
                        cjuc.cjWin.ShowDialog();
                        if (cjuc.selectedID != -1)
                        {
                            contentGrid.Children[1].Visibility = Visibility.Hidden; // loginControl
                            contentGrid.Children[2].Visibility = Visibility.Hidden; // jobControl
                            userControlGrid.Children.Clear();
                            Shared.defaultTip = "";
                            // The chosen job is opened with true as the last argument, while the
                            // selection handlers pass false; curView is not changed because this
                            // branch runs only when it is already import.
                            userControlGrid.Children.Add(new importJobUserControl(importJobTvi, Shared.savedImportJobs.FirstOrDefault(so => so.ID == cjuc.selectedID), true));
                            showSaveAddDelete();
                            userControlGrid.Visibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        MessageBox.Show(main.noJobExist);
                    }
                }
                else if (curView == views.mail)
                {
                    if (Shared.savedMailServers.Count > 0)
                    {
                        checkSave();
                        copyJobUserControl cjuc = new copyJobUserControl();
                        cjuc.listBoxContent.ItemsSource = Shared.savedMailServers;
                        cjuc.listBoxContent.Items.Refresh();
                        cjuc.cjWin.ShowDialog();
                        if (cjuc.selectedID != -1)
                        {
                            contentGrid.Children[1].Visibility = Visibility.Hidden; // loginControl
                            contentGrid.Children[2].Visibility = Visibility.Hidden; // jobControl
                            userControlGrid.Children.Clear();
                            Shared.defaultTip = "";
                            userControlGrid.Children.Add(new mailServerUserControl(mailServersTvi, Shared.savedMailServers.FirstOrDefault(so => so.ID == cjuc.selectedID), true));
                            showSaveAddDelete();
                            userControlGrid.Visibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        MessageBox.Show(main.noJobExist);
                    }
                }
            }
            catch (RequiredParamsNotSet) { }
            catch (Exception) { }
        }

        /// <summary>
        /// The success message appears only when SaveObject returns without throwing;
        /// RequiredParamsNotSet and every other error are swallowed here with no message.
        /// </summary>
        private void saveObject_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try {
                ((ISaveable)userControlGrid.Children[0]).SaveObject();
                if (curView == views.import) 
                {
                    importJobTvi.Items.Refresh();
                    MessageBox.Show(main.ijSaveSuccessful);
                }
                else if (curView == views.mail) 
                {
                    mailServersTvi.Items.Refresh();
                    MessageBox.Show(main.msSaveSuccessful);
                }
            }
            catch (RequiredParamsNotSet) { }
            catch (Exception) { }
        }

        /// <summary>
        /// A null sender makes the delete helpers take the ID from the open editor.
        /// </summary>
        private void deleteObject_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (curView == views.import)
            {
                deleteImportJob(null, null);
            }
            else if (curView == views.mail)
            {
                deleteMailServer(null, null);
            }
        }

        //Generic behaviors that are overridden only if mail or import is active when the change occurs.
        private void jobControlButton_MouseEnter(object sender, MouseEventArgs e)
        {
            // The hover text is an action prefix plus the kind taken from curView, which stays
            // empty outside the import and mail views; any Uid other than save, add or copy is
            // treated as delete.
            string itemType = "";
            if (curView == views.import)
            {
                itemType = main.importJob;
            }
            else if (curView == views.mail)
            {
                itemType = main.mailServer;
            }
            ((Grid)sender).Background = Brushes.LightGray;
            if(((Grid)sender).Uid == "save")
            {
                buttonHoverBlock.Text = $"{main.savecur}{itemType}";
            }
            else if (((Grid)sender).Uid == "add")
            {
                buttonHoverBlock.Text = $"{main.addnew}{itemType}";
            }
            else if (((Grid)sender).Uid == "copy")
            {
                buttonHoverBlock.Text = $"{main.copyExisting}{itemType}";
            }
            else
            {
                buttonHoverBlock.Text = $"{main.deletecur}{itemType}";
            }
        }
        private void jobControlButton_MouseLeave(object sender, MouseEventArgs e)
        {
            ((Grid)sender).Background = Brushes.Transparent;
            buttonHoverBlock.Text = "";
        }

        /// <summary>
        /// These helpers change the parent Grid of each button, so the whole button cell is shown
        /// or collapsed, and Collapsed also frees its layout space.
        /// </summary>
        private void hideSaveDeleteShowAdd()
        {
            ((Grid)addObject.Parent).Visibility = Visibility.Visible;
            ((Grid)saveObject.Parent).Visibility = Visibility.Collapsed;
            ((Grid)deleteObject.Parent).Visibility = Visibility.Collapsed;
        }

        private void showSaveAdd()
        {
            ((Grid)saveObject.Parent).Visibility = Visibility.Visible;
            ((Grid)addObject.Parent).Visibility = Visibility.Visible;
            ((Grid)deleteObject.Parent).Visibility = Visibility.Collapsed;
        }

        private void showSaveAddDelete()
        {
            ((Grid)saveObject.Parent).Visibility = Visibility.Visible;
            ((Grid)addObject.Parent).Visibility = Visibility.Visible;
            ((Grid)deleteObject.Parent).Visibility = Visibility.Visible;
        }

        private void hideSaveAddDelete()
        {
            ((Grid)saveObject.Parent).Visibility = Visibility.Collapsed;
            ((Grid)addObject.Parent).Visibility = Visibility.Collapsed;
            ((Grid)deleteObject.Parent).Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// The tray icon is a Windows Forms NotifyIcon kept in Shared; double-clicking it or
        /// choosing the settings item shows the window again, and the exit item ends the app.
        /// </summary>
        private void CreateIcon()
        {
            Shared.notifyIcon = new System.Windows.Forms.NotifyIcon();
            Shared.notifyIcon.Icon = Properties.Resources.RCIcon;
            Shared.notifyIcon.Text = Title;
            Shared.notifyIcon.DoubleClick +=
                new EventHandler(this.NotifyIcon_DoubleClick);

            // New context menu.
            System.Windows.Forms.ContextMenuStrip cstrip = new System.Windows.Forms.ContextMenuStrip();

            // Custom menu item to show the window.
            System.Windows.Forms.ToolStripMenuItem showItem =
                new System.Windows.Forms.ToolStripMenuItem();
            showItem.Text = main.settings;
            showItem.Click += new EventHandler(this.NotifyIcon_DoubleClick);
            showItem.Image = Properties.Resources.Cog;
            cstrip.Items.Add(showItem);

            // Custom menu item to close the window.
            System.Windows.Forms.ToolStripMenuItem closeContext =
                new System.Windows.Forms.ToolStripMenuItem();
            closeContext.Text = main.exit;
            closeContext.Click += new EventHandler(this.exit_Click);
            closeContext.Image = Properties.Resources.Exit;
            cstrip.Items.Add(closeContext);

            // Make the context menu available.
            Shared.notifyIcon.ContextMenuStrip = cstrip;

            // Action to take if the icon is clicked.
            Shared.notifyIcon.MouseClick +=
                new System.Windows.Forms.MouseEventHandler(this.NotifyIcon_MouseClick);

            // The icon appears only once Visible is set, after the menu and handlers are in place.
            Shared.notifyIcon.Visible = true;
        }

        private void NotifyIcon_MouseClick(object sender,
          System.Windows.Forms.MouseEventArgs e)
        {
            // Left clicks open the same context menu as right clicks, by calling NotifyIcon's
            // non-public ShowContextMenu method through reflection.
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                typeof(System.Windows.Forms.NotifyIcon).GetMethod("ShowContextMenu",
                    BindingFlags.Instance | BindingFlags.NonPublic).
                    Invoke(Shared.notifyIcon, null);
            }
        }

        /// <summary>
        /// Show brings back a window that Window_Closing hid.
        /// </summary>
        private void NotifyIcon_DoubleClick(Object sender, EventArgs e)
        {
            // Show the form when the user double clicks on the notify icon.
            this.Show();
        }
        private void exit_Click(object Sender, EventArgs e)
        {
            // Close the form, which closes the application.
            this.Close();
            // Close is cancelled by Window_Closing and only hides the window, so Shutdown is what
            // ends the application.
            Application.Current.Shutdown();
            Shared.disposeObjects();
        }
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Every close request is cancelled and turned into a hide, so the app keeps running in
            // the tray until Exit is chosen.
            e.Cancel = true;
            this.Hide();
        }
        private void Window_Closed(object sender, EventArgs e)
        {
            // disposeObjects runs here and also from exit_Click.
            Shared.disposeObjects();
        }
    }
}
