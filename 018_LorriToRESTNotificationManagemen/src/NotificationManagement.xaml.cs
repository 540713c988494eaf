using CGLibs.Serialization;
using DocuWare.Platform.ServerClient;
using KCLibs.DocuWare.Api;
using KCLibs.Licensing;
using LorriTo.REST.NM.Models;
using LorriTo.REST.NM.Models.App;
using LorriTo.REST.NM.Resources;
using LorriTo.REST.NM.Resources.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace LorriTo.REST.NotificationManagement
{
    /// <summary>
    /// The main window for the notification manager
    /// </summary>
    public partial class NotificationManagement : Window
    {
        /// <summary>
        /// Identifies which editor the top-bar add, save and delete icons and their hover text act
        /// on. Anything that is not users, groups, server or url falls into the mail-job branch of
        /// those handlers.
        /// </summary>
        enum controls
        {
            login,
            users,
            groups,
            url,
            job,
            server
        }
        loginManager lm { get; set; }
        users us { get; set; }
        groups gr { get; set; }
        webIntegration wi { get; set; }
        mailJob mj { get; set; }
        mailServer ms { get; set; }

        private controls curwin;
        string commonData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/";
        /// <summary>
        /// One controller for the service is shared by every start, stop and restart handler and by
        /// the status check in the constructor.
        /// </summary>
        ServiceController sc = new ServiceController("NotificationManagementService");

        /// <summary>
        /// Initializes a new instance of the NotificationManagement class
        /// </summary>
        public NotificationManagement()
        {
            // Shown while the window builds, and closed in the finally block so it goes away
            // whether or not start-up succeeds.
            var taskWindow = new MessageDisplayUserControl(main.startingNM).mdsWin;
            
            try
            {
                InitializeComponent();
                DataContext = this;


                // Sets the thread's formatting culture to the UI culture so that numbers and dates
                // follow the same culture as the resource strings.
                Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.CurrentUICulture;

                string commonData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/";
                // The log and store folders under CommonApplicationData are created before
                // anything is logged or loaded. Logger.writeLog and the per-organization store
                // paths below depend on them.
                if (!System.IO.Directory.Exists(commonData + logPaths.appLogFolder))
                {
                    System.IO.Directory.CreateDirectory(commonData + logPaths.appLogFolder);
                }
                if (!System.IO.Directory.Exists(commonData + logPaths.appStoreFolder))
                {
                    System.IO.Directory.CreateDirectory(commonData + logPaths.appStoreFolder);
                }

                // On first run there is no app data file, so an empty AppData is written out
                // straight away. Later loads then always find a file to deserialize.
                if (System.IO.File.Exists(commonData + logPaths.appDataFile))
                {
                    //read appdata
                    Shared.deserializeAppData();
                }
                else {
                    //create empty appdata
                    Shared.appdata = new AppData();
                    Shared.serializeAppData();
                }


                System.Diagnostics.FileVersionInfo fvi = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
                string version = fvi.FileVersion;
                Title = "Notification Management v." + version;
                // The version is taken from the executing assembly's file version, so the title
                // and the start log line always match the running binary.
                Logger.writeLog(main.spacers + main.nmStarted + "v." + version + " " + main.spacers, "", 0);

                Shared.tipsTextblock = tipsBlock;
                // Every editor lives in contentGrid at the same time, and only one is visible at a
                // time. The login manager is added last so that it is drawn on top, and it is the
                // one visible at start.
                wi = new webIntegration();
                contentGrid.Children.Add(wi);
                us = new users();
                contentGrid.Children.Add(us);
                gr = new groups();
                contentGrid.Children.Add(gr);
                mj = new mailJob();
                contentGrid.Children.Add(mj);
                ms = new mailServer();
                contentGrid.Children.Add(ms);
                lm = new loginManager(this);
                lm.setAppData();
                contentGrid.Children.Add(lm);

                // start service if it hasnt been started
                try
                {
                    // Any status other than Running (Stopped, StartPending, StopPending, Paused)
                    // triggers a start here. Start throws InvalidOperationException when the
                    // service is missing or cannot be started, and the catch below handles that.
                    if (sc.Status != ServiceControllerStatus.Running)
                    {


                        // The handlers are detached so the icons cannot start a second service
                        // operation while this one waits.
                        runService.MouseDown -= runService_MouseDown;
                        stopService.MouseDown -= stopService_MouseDown;
                        startService.MouseDown -= startService_MouseDown;
                        // The icons and label are switched to the "starting" state before the
                        // blocking wait below, so the user sees that a start is in progress.
                        this.Dispatcher.Invoke(() =>
                        {
                            stopService.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/ServiceOffNo.png", UriKind.Relative));
                            stopService.Refresh();
                            startService.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/ServiceStartingYes.png", UriKind.Relative));
                            startService.Refresh();

                            servStatusLabel.Text = main.starting;
                            servStatusLabel.Refresh();
                        });
                        sc.Start();
                        // The window's construction blocks while the service is start pending.
                        waitForStartResult();
                        this.Dispatcher.Invoke(() =>
                        {
                            startService.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/ServiceStartingNo.png", UriKind.Relative));
                            runService.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/ServiceOnYes.png", UriKind.Relative));

                            servStatusLabel.Text = main.running;
                            servStatusLabel.Refresh();
                        });



                        runService.MouseDown += runService_MouseDown;
                        stopService.MouseDown += stopService_MouseDown;
                        startService.MouseDown += startService_MouseDown;
                    }
                    else
                    {
                        // The service is already running, so only the run icon and the label are
                        // set, and no start is attempted.
                        runService.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/ServiceOnYes.png", UriKind.Relative));

                        servStatusLabel.Text = main.running;
                        servStatusLabel.Refresh();
                    }

                }
                catch (System.InvalidOperationException iox)
                {
                    Logger.writeLog(main.failStartServiceOnStart, iox.Fullstack(), 0);
                    // Resets the icons to match whatever state the service actually reached.
                    handleServiceControlError();
                }
                
                //place within a thread to allow the service buttons to appear changed
                new Thread(new ThreadStart(enableServiceButtons)).Start();
            }
            catch (Exception e)
            {
                // Each step of the failure path has its own try, so that an error while logging or
                // showing the localized message cannot stop the plain fallback message from being
                // shown.
                try
                {
                    Logger.writeLog(main.failedToStartLog, e.Fullstack(), 0);
                }
                catch { }

                try
                {
                    MessageBox.Show(main.failedToStartDisplay);
                }
                catch
                {
                    try
                    {
                        MessageBox.Show("Failed to properly start Notification Management. Please check log file.");
                    }
                    catch { }
                }
            }
            finally {
                taskWindow.Close();
            }
        }

        #region tips
        /// <summary>
        /// The hover handlers below put a help text for the hovered tree section into the tips
        /// area, and MouseLeave clears it again.
        /// </summary>
        private void usersTvi_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(tips.userTviTip);
        }

        private void groupsTvi_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(tips.groupTviTip);
        }

        private void mailServerTvi_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(tips.mailServerTviTip);
        }

        private void integrationTvi_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(tips.integrationTviTip);
        }

        private void mailJobTvi_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(tips.mailJobTviTip);
        }

        private void controls_MouseLeave(object sender, MouseEventArgs e)
        {
            Shared.clearTip();
        }
        #endregion


        /// <summary>
        /// Hides every editor and shows the login manager. Category headers and deletes use it so
        /// that no item editor is left open on a record that no longer exists.
        /// </summary>
        void showLM()
        {
            wi.Visibility = Visibility.Hidden;
            mj.Visibility = Visibility.Hidden;
            ms.Visibility = Visibility.Hidden;
            us.Visibility = Visibility.Hidden;
            gr.Visibility = Visibility.Hidden;
            lm.Visibility = Visibility.Visible;
        }


        /// <summary>
        /// Used once an existing item is loaded or saved, because only a saved item has a file that
        /// can be deleted.
        /// </summary>
        void showSaveDelete()
        {
            ((Grid)saveObject.Parent).Visibility = Visibility.Visible;
            ((Grid)deleteObject.Parent).Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Used for new items and mail job copies: nothing is on disk yet, so delete is hidden.
        /// </summary>
        void showSave()
        {
            ((Grid)saveObject.Parent).Visibility = Visibility.Visible;
            ((Grid)deleteObject.Parent).Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Runs when user selects a "head" from the menu tree.  
        /// Overrides the editing section of the window and replaces with selected item from selected section.
        /// </summary>
        /// <param name="sender">control that generated the event</param>
        /// <param name="e">more info on event</param>
        public void treeParent_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Saves whatever editor is open before switching. If required fields are missing
                // it throws RequiredParamsNotSet, and the return below keeps the current editor on
                // screen so the user can finish it.
                checkSave();

                // Every header StackPanel sits directly in a TreeViewItem, so its Parent is the
                // item that was clicked.
                TreeViewItem tvi = (TreeViewItem)((StackPanel)sender).Parent;
                // The Organization child under Login has no x:Name, so an empty name means it was
                // clicked. It is treated the same as Login.
                if (tvi.Name == "loginTvi" | tvi.Name == "")
                {
                    jobButtonsPanel.Visibility = Visibility.Hidden;
                    ((Grid)saveObject.Parent).Visibility = Visibility.Visible;
                    ((Grid)deleteObject.Parent).Visibility = Visibility.Visible;
                    curwin = controls.login;
                }
                else
                {
                    // The add icon stays visible for a category, but save and delete are collapsed
                    // because no item is selected yet.
                    jobButtonsPanel.Visibility = Visibility.Visible;
                    ((Grid)saveObject.Parent).Visibility = Visibility.Collapsed;
                    ((Grid)deleteObject.Parent).Visibility = Visibility.Collapsed;
                    if (tvi.Name == "usersTvi")
                    {
                        curwin = controls.users;

                    }
                    else if (tvi.Name == "groupsTvi")
                    {
                        curwin = controls.groups;

                    }
                    else if (tvi.Name == "mailServerTvi")
                    {
                        curwin = controls.server;
                    }
                    else if (tvi.Name == "integrationTvi")
                    {
                        curwin = controls.url;
                    }
                    else
                    {
                        curwin = controls.job;
                    }
                }
                // Clears the default tip so that the previous section's help text is not restored
                // after the mouse leaves.
                Shared.DefaultTip = "";
                showLM();
            }
            catch (RequiredParamsNotSet)
            {
                return;
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Runs when user selects a new user, or an existing user to edit from the menu tree.
        /// Overrides the editing section of the window and replaces with user associated page.
        /// </summary>
        /// <param name="sender">control that generated the event</param>
        /// <param name="e">more info on event</param>
        public void user_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A null sender means "new user", coming from the popup or the add icon. Otherwise the
            // sender's Uid is the user's index in Shared.savedUsers.
            try
            {
                checkSave();

                lm.Visibility = Visibility.Hidden;
                mj.Visibility = Visibility.Hidden;
                ms.Visibility = Visibility.Hidden;
                wi.Visibility = Visibility.Hidden;
                gr.Visibility = Visibility.Hidden;
                if (sender == null)
                {
                    //new user
                    us.show(new Action(mainSave), null);
                    showSave();
                }
                else
                {
                    //existing user
                    int i = Convert.ToInt32(((StackPanel)sender).Uid);
                    us.show(new Action(mainSave), Shared.savedUsers[i]);
                    showSaveDelete();
                }
                curwin = controls.users;
                jobButtonsPanel.Visibility = Visibility.Visible;
            }
            catch (RequiredParamsNotSet)
            {
                return;
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Runs when user selects a new group, or an existing group to edit from the menu tree.
        /// Overrides the editing section of the window and replaces with group associated page.
        /// </summary>
        /// <param name="sender">control that generated the event</param>
        /// <param name="e">more info on event</param>
        public void group_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Same pattern as for users: a null sender means a new group, and otherwise the Uid
            // indexes Shared.savedGroups.
            try
            {
                checkSave();

                lm.Visibility = Visibility.Hidden;
                mj.Visibility = Visibility.Hidden;
                ms.Visibility = Visibility.Hidden;
                wi.Visibility = Visibility.Hidden;
                us.Visibility = Visibility.Hidden;
                if (sender == null)
                {
                    //new group
                    gr.show(new Action(mainSave), null);
                    showSave();
                }
                else
                {
                    //existing group
                    int i = Convert.ToInt32(((StackPanel)sender).Uid);
                    gr.show(new Action(mainSave), Shared.savedGroups[i]);
                    showSaveDelete();
                }
                curwin = controls.groups;
                jobButtonsPanel.Visibility = Visibility.Visible;
            }
            catch (RequiredParamsNotSet)
            {
                return;
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Runs when user selects a new web integration, or an existing web integration to edit from the menu tree.
        /// Overrides the editing section of the window and replaces with web integration associated page.
        /// </summary>
        /// <param name="sender">control that generated the event</param>
        /// <param name="e">more info on event</param>
        public void webintegration_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Same pattern: a null sender means a new integration, and otherwise the Uid indexes
            // Shared.savedIntegrations.
            try
            {
                checkSave();

                lm.Visibility = Visibility.Hidden;
                mj.Visibility = Visibility.Hidden;
                ms.Visibility = Visibility.Hidden;
                us.Visibility = Visibility.Hidden;
                gr.Visibility = Visibility.Hidden;
                if (sender == null)
                {
                    //new Integration
                    wi.show(new Action(mainSave), null);
                    showSave();
                }
                else
                {
                    //existing integration
                    int i = Convert.ToInt32(((StackPanel)sender).Uid);
                    wi.show(new Action(mainSave), Shared.savedIntegrations[i]);
                    showSaveDelete();
                }
                curwin = controls.url;
                jobButtonsPanel.Visibility = Visibility.Visible;
            }
            catch (RequiredParamsNotSet)
            {
                return;
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Runs when user selects a new mail job, or an existing mail job to edit from the menu tree.
        /// Overrides the editing section of the window and replaces with mail job associated page.
        /// </summary>
        /// <param name="sender">control that generated the event</param>
        /// <param name="e">more info on event</param>
        public void mailJob_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Three cases. A null sender is a new job. A sender with a null event comes only from
            // copyMailJobFromPopup and means a copy. A sender with a real event is an edit of an
            // existing job.
            try
            {
                checkSave();

                lm.Visibility = Visibility.Hidden;
                wi.Visibility = Visibility.Hidden;
                ms.Visibility = Visibility.Hidden;
                us.Visibility = Visibility.Hidden;
                gr.Visibility = Visibility.Hidden;
                if (sender == null)
                {
                    //new job
                    mj.show(new Action(mainSave), null, false);
                    showSave();
                }
                else
                {
                    //existing job
                    int i = Convert.ToInt32(((StackPanel)sender).Uid);
                    // A copy opens the source job's data as a new, unsaved job, so only save is
                    // offered.
                    if (e == null)
                    {
                        //its a copy
                        mj.show(new Action(mainSave), Shared.savedMailJobs[i],true);
                        showSave();
                    }
                    else
                    {
                        mj.show(new Action(mainSave), Shared.savedMailJobs[i],false);
                        showSaveDelete();
                    }
                    
                }
                curwin = controls.job;
                jobButtonsPanel.Visibility = Visibility.Visible;
            }
            catch (RequiredParamsNotSet)
            {
                return;
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Runs when user selects a new mail server, or an existing mail server to edit from the menu tree.
        /// Overrides the editing section of the window and replaces with mail server associated page.
        /// </summary>
        /// <param name="sender">control that generated the event</param>
        /// <param name="e">more info on event</param>
        public void mailServer_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Same pattern: a null sender means a new server, and otherwise the Uid indexes
            // Shared.savedServers.
            try
            {
                checkSave();

                lm.Visibility = Visibility.Hidden;
                wi.Visibility = Visibility.Hidden;
                mj.Visibility = Visibility.Hidden;
                us.Visibility = Visibility.Hidden;
                gr.Visibility = Visibility.Hidden;
                if (sender == null)
                {
                    //new server
                    ms.show(new Action(mainSave), null);
                    showSave();
                }
                else
                {
                    //existing server
                    int i = Convert.ToInt32(((StackPanel)sender).Uid);
                    ms.show(new Action(mainSave), Shared.savedServers[i]);
                    showSaveDelete();
                }
                curwin = controls.server;
                jobButtonsPanel.Visibility = Visibility.Visible;
            }
            catch (RequiredParamsNotSet)
            {
                return;
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Runs before each tree menu selection. checks the current control to see if there was anything that needs to be saved. saves if there is.  Raises exception if problem is found.
        /// </summary>
        private void checkSave()
        {
            // Only the first visible editor is saved, checked in this order. At most one should be
            // visible because every switch hides the rest.
            string failMsg = "";
            try
            {
                if (mj.Visibility == Visibility.Visible)
                {
                    failMsg = main.mailJobFailSave;
                    saveMailJob();
                }
                else if (us.Visibility == Visibility.Visible)
                {
                    failMsg = main.userFailSave;
                    saveUser();
                }
                else if (gr.Visibility == Visibility.Visible)
                {
                    failMsg = main.groupFailSave;
                    saveGroup();
                }
                else if (ms.Visibility == Visibility.Visible)
                {
                    failMsg = main.mailServerFailSave;
                    saveMailServer();
                }
                else if (wi.Visibility == Visibility.Visible)
                {
                    failMsg = main.integrationFailSave;
                    saveIntegration();
                }
            }
            catch (RequiredParamsNotSet ex)
            {
                // Rethrown unchanged so callers can tell "required input missing" apart from a
                // real save failure and stay on the editor without an error box.
                throw ex;
            }
            catch (Exception ex)
            {
                // The display text ends with a prompt to check the log file. That prompt is
                // stripped for the log entry itself.
                Logger.writeLog(failMsg.Replace(". Please check log file.", ""), ex.Fullstack(), 0);
                MessageBox.Show(failMsg + ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// saves current mail job.  if its a new item, adds it to the tree menu. 
        /// </summary>
        private void saveMailJob()
        {
            try
            {
                // saveJob returns true when a new job was appended to Shared.savedMailJobs, so
                // Last() is that job. It returns false for an update, and then
                // Shared.lastUpdatedMailJob holds the updated index.
                if (mj.saveJob())
                {
                    MailJob j = Shared.savedMailJobs.Last();
                    //new job needs to be added to the tvi
                    TextBlock jTextBlock = new TextBlock();
                    jTextBlock.Text = j.Name;

                    StackPanel jsp = new StackPanel();
                    jsp.Orientation = Orientation.Horizontal;
                    jsp.MouseLeftButtonUp += new MouseButtonEventHandler(mailJob_MouseLeftButtonUp);
                    jsp.MouseRightButtonUp += new MouseButtonEventHandler(savedJobTvi_MouseRightButtonUp);
                    jsp.Children.Add(jTextBlock);
                    // The tree node's Uid is the job's list index. Selection, copy and delete all
                    // read it back to find the job.
                    jsp.Uid = Shared.savedMailJobs.IndexOf(j).ToString();

                    TreeViewItem stvi = new TreeViewItem();
                    stvi.Header = jsp;
                    mailJobTvi.Items.Add(stvi);
                    stvi.IsSelected = true;
                }
                else
                {
                    //find existing tvi
                    foreach (TreeViewItem item in mailJobTvi.Items)
                    {
                        // Finds the node whose Uid equals the updated index and renames it,
                        // because the job's name may have changed.
                        if (((StackPanel)item.Header).Uid == Shared.lastUpdatedMailJob.ToString())
                        {
                            ((TextBlock)((StackPanel)item.Header).Children[0]).Text = Shared.savedMailJobs[Shared.lastUpdatedMailJob].Name;
                            break;
                        }
                    }
                }
                showSaveDelete();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// saves current user.  if its a new item, adds it to the tree menu. 
        /// </summary>
        private void saveUser()
        {
            try
            {
                // saveUser returns true for a newly appended user. Users are shown by e-mail
                // address, not by name.
                if (us.saveUser())
                {
                    NMUser u = Shared.savedUsers.Last();
                    //new user needs to be added to the tvi
                    TextBlock jTextBlock = new TextBlock();
                    jTextBlock.Text = u.Email;

                    StackPanel jsp = new StackPanel();
                    jsp.Orientation = Orientation.Horizontal;
                    jsp.MouseLeftButtonUp += new MouseButtonEventHandler(user_MouseLeftButtonUp);
                    jsp.MouseRightButtonUp += new MouseButtonEventHandler(savedUserTvi_MouseRightButtonUp);
                    jsp.Children.Add(jTextBlock);
                    jsp.Uid = Shared.savedUsers.IndexOf(u).ToString();

                    TreeViewItem stvi = new TreeViewItem();
                    stvi.Header = jsp;
                    usersTvi.Items.Add(stvi);
                    stvi.IsSelected = true;
                }
                else {

                    //find existing tvi
                    foreach (TreeViewItem item in usersTvi.Items)
                    {
                        // Matches on the index in Shared.lastUpdatedUser and refreshes the shown
                        // e-mail address.
                        if (((StackPanel)item.Header).Uid == Shared.lastUpdatedUser.ToString())
                        {
                            ((TextBlock)((StackPanel)item.Header).Children[0]).Text = Shared.savedUsers[Shared.lastUpdatedUser].Email;
                            break;
                        }
                    }
                }
                showSaveDelete();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// saves current group.  if its a new item, adds it to the tree menu. 
        /// </summary>
        private void saveGroup()
        {
            try
            {
                // Returns true for a newly appended group. Otherwise Shared.lastUpdatedGroup
                // indexes the changed one.
                if (gr.saveGroup())
                {
                    NMGroup g = Shared.savedGroups.Last();

                    //new group needs to be added to the tvi
                    TextBlock gTextBlock = new TextBlock();
                    gTextBlock.Text = g.Name;

                    StackPanel gsp = new StackPanel();
                    gsp.Orientation = Orientation.Horizontal;
                    gsp.MouseLeftButtonUp += new MouseButtonEventHandler(group_MouseLeftButtonUp);
                    gsp.MouseRightButtonUp += new MouseButtonEventHandler(savedGroupTvi_MouseRightButtonUp);
                    gsp.Children.Add(gTextBlock);
                    gsp.Uid = Shared.savedGroups.IndexOf(g).ToString();

                    TreeViewItem stvi = new TreeViewItem();
                    stvi.Header = gsp;
                    groupsTvi.Items.Add(stvi);
                    stvi.IsSelected = true;
                }
                else
                {
                    //find existing tvi
                    foreach (TreeViewItem item in groupsTvi.Items)
                    {
                        // Unlike the other save methods there is no break here, so every node with
                        // a matching Uid is renamed.
                        if (((StackPanel)item.Header).Uid == Shared.lastUpdatedGroup.ToString())
                        {
                            ((TextBlock)((StackPanel)item.Header).Children[0]).Text = Shared.savedGroups[Shared.lastUpdatedGroup].Name;
                        }
                    }
                }
                showSaveDelete();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// saves current mail server.  if its a new item, adds it to the tree menu. 
        /// </summary>
        private void saveMailServer()
        {
            try
            {
                // Returns true for a newly appended server. Otherwise Shared.lastUpdatedMailServer
                // indexes the changed one.
                if (ms.saveServer())
                {
                    MailServer s = Shared.savedServers.Last();
                    //new server needs to be added to the tvi
                    TextBlock sTextBlock = new TextBlock();
                    sTextBlock.Text = s.Name;

                    StackPanel ssp = new StackPanel();
                    ssp.Orientation = Orientation.Horizontal;
                    ssp.MouseLeftButtonUp += new MouseButtonEventHandler(mailServer_MouseLeftButtonUp);
                    ssp.MouseRightButtonUp += new MouseButtonEventHandler(savedServerTvi_MouseRightbuttonUp);
                    ssp.Children.Add(sTextBlock);
                    ssp.Uid = Shared.savedServers.IndexOf(s).ToString();

                    TreeViewItem stvi = new TreeViewItem();
                    stvi.Header = ssp;
                    mailServerTvi.Items.Add(stvi);
                    stvi.IsSelected = true;
                }
                else
                {
                    //find existing tvi
                    foreach (TreeViewItem item in mailServerTvi.Items)
                    {
                        if (((StackPanel)item.Header).Uid == Shared.lastUpdatedMailServer.ToString())
                        {
                            ((TextBlock)((StackPanel)item.Header).Children[0]).Text = Shared.savedServers[Shared.lastUpdatedMailServer].Name;
                            break;
                        }
                    }
                }
                showSaveDelete();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// saves current web integration.  if its a new item, adds it to the tree menu. 
        /// </summary>
        private void saveIntegration()
        {
            try
            {
                // Returns true for a newly appended integration. Otherwise
                // Shared.lastUpdatedIntegration indexes the changed one.
                if (wi.saveUrl())
                {
                    NamedIntegration i = Shared.savedIntegrations.Last();
                    //new integration needs to be added to the tvi
                    TextBlock iTextBlock = new TextBlock();
                    iTextBlock.Text = i.Name;

                    StackPanel isp = new StackPanel();
                    isp.Orientation = Orientation.Horizontal;
                    isp.MouseLeftButtonUp += new MouseButtonEventHandler(webintegration_MouseLeftButtonUp);
                    isp.MouseRightButtonUp += new MouseButtonEventHandler(savedIntegrationTvi_MouseRightButtonUp);
                    isp.Children.Add(iTextBlock);
                    isp.Uid = Shared.savedIntegrations.IndexOf(i).ToString();

                    TreeViewItem stvi = new TreeViewItem();
                    stvi.Header = isp;
                    integrationTvi.Items.Add(stvi);
                    stvi.IsSelected = true;
                }
                else {

                    //find existing tvi
                    foreach (TreeViewItem item in integrationTvi.Items)
                    {
                        if (((StackPanel)item.Header).Uid == Shared.lastUpdatedIntegration.ToString())
                        {
                            ((TextBlock)((StackPanel)item.Header).Children[0]).Text = Shared.savedIntegrations[Shared.lastUpdatedIntegration].Name;
                            break;
                        }
                    }
                }
                showSaveDelete();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Runs when user selects "delete" option on a web integration tree item. verifies delete. deletes the saved file, clears tree, then recreates tree based on what is still existing.
        /// </summary>
        /// <param name="sender">tree item that had "delete" selected</param>
        /// <param name="e">more data about event.</param>
        private void deleteIntegration(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (MessageBox.Show(main.wantDeleteIntegration, "", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    // The sender is either the popup Border or the Border built in
                    // deleteObject_MouseDown. Both carry the list index as their Uid.
                    int i = Convert.ToInt32(((Border)sender).Uid);
                    // The file path is store folder + organization name + type folder + ID +
                    // ".xml". The file is deleted before the list entry is removed, so the ID is
                    // still available to build the path.
                    System.IO.File.Delete(commonData + logPaths.appStoreFolder + Shared.organizationName + logPaths.integrationFolder + Shared.savedIntegrations[i].ID.ToString() + ".xml");
                    Shared.savedIntegrations.RemoveAt(i);
                    //redo menu
                    integrationTvi.Items.Clear();
                    for (int k = 0; k < Shared.savedIntegrations.Count; k++)
                    {
                        NamedIntegration savedIntegration = Shared.savedIntegrations[k];

                        TextBlock jTextBlock = new TextBlock();
                        jTextBlock.Text = savedIntegration.Name;

                        StackPanel jsp = new StackPanel();
                        jsp.Orientation = Orientation.Horizontal;
                        jsp.MouseLeftButtonUp += new MouseButtonEventHandler(webintegration_MouseLeftButtonUp);
                        jsp.MouseRightButtonUp += new MouseButtonEventHandler(savedIntegrationTvi_MouseRightButtonUp);
                        jsp.Children.Add(jTextBlock);
                        jsp.Uid = k.ToString();

                        TreeViewItem stvi = new TreeViewItem();
                        stvi.Header = jsp;
                        integrationTvi.Items.Add(stvi);
                    }
                    // The deleted item's editor may still be open, so the view returns to the
                    // login manager and save and delete are hidden.
                    showLM();
                    ((Grid)saveObject.Parent).Visibility = Visibility.Collapsed;
                    ((Grid)deleteObject.Parent).Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                Logger.writeLog(main.failDeleteIntegrationLog, ex.Fullstack(), 0);
                MessageBox.Show(main.failDeleteIntegrationDisp + ex.Message);
            }
        }

        /// <summary>
        /// Runs when user selects "delete" option on a mail server tree item. verifies delete. deletes the saved file, clears tree, then recreates tree based on what is still existing.
        /// </summary>
        /// <param name="sender">tree item that had "delete" selected</param>
        /// <param name="e">more data about event.</param>
        private void deleteServer(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (MessageBox.Show(main.wantDeleteServer, "", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    // The Uid is the server's index in Shared.savedServers.
                    int i = Convert.ToInt32(((Border)sender).Uid);
                    System.IO.File.Delete(commonData + logPaths.appStoreFolder + Shared.organizationName + logPaths.mailServerFolder + Shared.savedServers[i].ID.ToString() + ".xml");
                    Shared.savedServers.RemoveAt(i);
                    //redo menu
                    mailServerTvi.Items.Clear();
                    // Rebuilt from scratch so that node Uids match the shifted list indices.
                    for (int k = 0; k < Shared.savedServers.Count; k++)
                    {
                        MailServer savedServer = Shared.savedServers[k];

                        TextBlock jTextBlock = new TextBlock();
                        jTextBlock.Text = savedServer.Name;

                        StackPanel jsp = new StackPanel();
                        jsp.Orientation = Orientation.Horizontal;
                        jsp.MouseLeftButtonUp += new MouseButtonEventHandler(mailServer_MouseLeftButtonUp);
                        jsp.MouseRightButtonUp += new MouseButtonEventHandler(savedServerTvi_MouseRightbuttonUp);
                        jsp.Children.Add(jTextBlock);
                        jsp.Uid = k.ToString();

                        TreeViewItem stvi = new TreeViewItem();
                        stvi.Header = jsp;
                        mailServerTvi.Items.Add(stvi);
                    }
                    showLM();
                    ((Grid)saveObject.Parent).Visibility = Visibility.Collapsed;
                    ((Grid)deleteObject.Parent).Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                Logger.writeLog(main.failDeleteServerLog, ex.Fullstack(), 0);
                MessageBox.Show(main.failDeleteServerDisp + ex.Message);
            }
        }

        /// <summary>
        /// Runs when user selects "delete" option on a mail job tree item. verifies delete. deletes the saved file, clears tree, then recreates tree based on what is still existing.
        /// </summary>
        /// <param name="sender">can be either the popup text block or a border holding the job's uid.  depends on if it was a right click from tree item, or the delete icon in area header.</param>
        /// <param name="e">more data about event.</param>
        private void deleteJob(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (MessageBox.Show(main.wantDeleteJob, "", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    // The sender is a TextBlock when the job is deleted from the right-click popup
                    // (delete is its first TextBlock), and a Border when it comes from the top-bar
                    // delete icon.
                    int i=-1;
                    if (sender is TextBlock)
                    {
                        i = Convert.ToInt32(((TextBlock)sender).Uid);
                    }
                    else {
                        i = Convert.ToInt32(((Border)sender).Uid);
                    }
                    
                    System.IO.File.Delete(commonData + logPaths.appStoreFolder + Shared.organizationName + logPaths.mailjobfolder + Shared.savedMailJobs[i].ID.ToString() + ".xml");
                    Shared.savedMailJobs.RemoveAt(i);     
                    //redo menu
                    mailJobTvi.Items.Clear();
                    // Rebuilt from scratch so that node Uids match the shifted list indices.
                    for (int k = 0; k < Shared.savedMailJobs.Count; k++)
                    {
                        MailJob savedJob = Shared.savedMailJobs[k];

                        TextBlock jTextBlock = new TextBlock();
                        jTextBlock.Text = savedJob.Name;

                        StackPanel jsp = new StackPanel();
                        jsp.Orientation = Orientation.Horizontal;
                        jsp.MouseLeftButtonUp += new MouseButtonEventHandler(mailJob_MouseLeftButtonUp);
                        jsp.MouseRightButtonUp += new MouseButtonEventHandler(savedJobTvi_MouseRightButtonUp);
                        jsp.Children.Add(jTextBlock);
                        jsp.Uid = k.ToString();

                        TreeViewItem stvi = new TreeViewItem();
                        stvi.Header = jsp;
                        mailJobTvi.Items.Add(stvi);
                    }
                    showLM();
                    ((Grid)saveObject.Parent).Visibility = Visibility.Collapsed;
                    ((Grid)deleteObject.Parent).Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                Logger.writeLog(main.failDeleteMailJobLog, ex.Fullstack(), 0);
                MessageBox.Show(main.failDeleteMailJobDisp + ex.Message);
            }
            
        }

        /// <summary>
        /// Runs when user selects "delete" option on a user tree item. verifies delete. deletes the saved file, clears tree, then recreates tree based on what is still existing.
        /// </summary>
        /// <param name="sender">tree item that had "delete" selected</param>
        /// <param name="e">more data about event.</param>
        private void deleteUser(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (MessageBox.Show(main.wantDeleteUser, "", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    // The Uid is the user's index in Shared.savedUsers.
                    int i = Convert.ToInt32(((Border)sender).Uid);
                    System.IO.File.Delete(commonData + logPaths.appStoreFolder + Shared.organizationName + logPaths.userFolder + Shared.savedUsers[i].ID.ToString() + ".xml");
                    Shared.savedUsers.RemoveAt(i);
                    //redo menu
                    usersTvi.Items.Clear();
                    // Rebuilt from scratch so that node Uids match the shifted list indices.
                    for (int k = 0; k < Shared.savedUsers.Count; k++)
                    {
                        NMUser savedUser = Shared.savedUsers[k];

                        TextBlock jTextBlock = new TextBlock();
                        jTextBlock.Text = savedUser.Email;

                        StackPanel jsp = new StackPanel();
                        jsp.Orientation = Orientation.Horizontal;
                        jsp.MouseLeftButtonUp += new MouseButtonEventHandler(user_MouseLeftButtonUp);
                        jsp.MouseRightButtonUp += new MouseButtonEventHandler(savedUserTvi_MouseRightButtonUp);
                        jsp.Children.Add(jTextBlock);
                        jsp.Uid = k.ToString();

                        TreeViewItem stvi = new TreeViewItem();
                        stvi.Header = jsp;
                        usersTvi.Items.Add(stvi);
                    }
                    showLM();
                    ((Grid)saveObject.Parent).Visibility = Visibility.Collapsed;
                    ((Grid)deleteObject.Parent).Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                Logger.writeLog(main.failDeleteUserLog, ex.Fullstack(), 0);
                MessageBox.Show(main.failDeleteUserDisp + ex.Message);
            }
        }

        /// <summary>
        /// Runs when user selects "delete" option on a group tree item. verifies delete. deletes the saved file, clears tree, then recreates tree based on what is still existing.
        /// </summary>
        /// <param name="sender">tree item that had "delete" selected</param>
        /// <param name="e">more data about event.</param>
        private void deleteGroup(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (MessageBox.Show(main.wantDeleteGroup, "", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    // The Uid is the group's index in Shared.savedGroups.
                    int i = Convert.ToInt32(((Border)sender).Uid);
                    System.IO.File.Delete(commonData + logPaths.appStoreFolder + Shared.organizationName + logPaths.groupFolder + Shared.savedGroups[i].ID.ToString() + ".xml");
                    Shared.savedGroups.RemoveAt(i);
                    //redo menu
                    groupsTvi.Items.Clear();
                    // Rebuilt from scratch so that node Uids match the shifted list indices.
                    for (int i2 = 0; i2 < Shared.savedGroups.Count; i2++)
                    {
                        NMGroup savedGroup = Shared.savedGroups[i2];

                        TextBlock jTextBlock = new TextBlock();
                        jTextBlock.Text = savedGroup.Name;

                        StackPanel jsp = new StackPanel();
                        jsp.Orientation = Orientation.Horizontal;
                        jsp.MouseLeftButtonUp += new MouseButtonEventHandler(group_MouseLeftButtonUp);
                        jsp.MouseRightButtonUp += new MouseButtonEventHandler(savedGroupTvi_MouseRightButtonUp);
                        jsp.Children.Add(jTextBlock);
                        jsp.Uid = i2.ToString();

                        TreeViewItem stvi = new TreeViewItem();
                        stvi.Header = jsp;
                        groupsTvi.Items.Add(stvi);
                    }
                    showLM();
                    ((Grid)saveObject.Parent).Visibility = Visibility.Collapsed;
                    ((Grid)deleteObject.Parent).Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                Logger.writeLog(main.failDeleteGroupLog, ex.Fullstack(), 0);
                MessageBox.Show(main.failDeleteGroupDisp + ex.Message);
            }
        }



        // the following sections are for right-clicked tree options

        #region userTVI
        /// <summary>
        /// Runs when user right-clicks the "users" tree item.
        /// Shows a popup box with "new user" option which when selected will launch the new user page in the editor.
        /// </summary>
        /// <param name="sender">users tviElement that was clicked</param>
        /// <param name="e">more info about the event</param>
        private void userTvi_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The popup copies the header's Uid. For a category header that Uid is empty, which
            // the "new" actions do not use.
            createPopup(main.newUser, sender).MouseDown += new MouseButtonEventHandler(newUserFromPopup);
        }

        /// <summary>
        /// Runs when user left-clicks the "new user" popup that appeared on "users" right-click.
        /// Starts the same process as "new user" button does on the menu editing page.
        /// </summary>
        /// <param name="sender">popup text block that user left-clicked on</param>
        /// <param name="e">more info about event</param>
        private void newUserFromPopup(object sender, MouseButtonEventArgs e)
        {
            // Null sender and null event select the "new user" path.
            user_MouseLeftButtonUp(null, null);
        }

        /// <summary>
        /// Runs when user right-clicks a saved user tree node
        /// Shows a popup box with "delete user" option which when selected will attempt to delete the user from the system.
        /// </summary>
        /// <param name="sender">user tviElement that was clicked</param>
        /// <param name="e">more info about the event</param>
        public void savedUserTvi_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The popup Border carries the clicked user's Uid, and deleteUser reads it as the
            // index.
            createPopup(main.deleteUser, sender).MouseDown += new MouseButtonEventHandler(deleteUser);
        }
        #endregion

        #region groupTVI
        /// <summary>
        /// Runs when user right-clicks the "groups" tree item.
        /// Shows a popup box with "new group" option which when selected will launch the new group page in the editor.
        /// </summary>
        /// <param name="sender">groups tviElement that was clicked</param>
        /// <param name="e">more info about the event</param>
        private void groupTvi_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            createPopup(main.newGroup, sender).MouseDown += new MouseButtonEventHandler(newGroupFromPopup);
        }

        /// <summary>
        /// Runs when user left-clicks the "new group" popup that appeared on "group" right-click.
        /// Starts the same process as "new group" button does on the menu editing page.
        /// </summary>
        /// <param name="sender">popup text block that user left-clicked on</param>
        /// <param name="e">more info about event</param>
        private void newGroupFromPopup(object sender, MouseButtonEventArgs e)
        {
            // Null sender and null event select the "new group" path.
            group_MouseLeftButtonUp(null, null);
        }

        /// <summary>
        /// Runs when user right-clicks a saved group tree node
        /// Shows a popup box with "delete group" option which when selected will attempt to delete the group from the system.
        /// </summary>
        /// <param name="sender">group tviElement that was clicked</param>
        /// <param name="e">more info about the event</param>
        public void savedGroupTvi_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            createPopup(main.deleteGroup, sender).MouseDown += new MouseButtonEventHandler(deleteGroup);
        }
        #endregion

        #region mailserverTVI
        /// <summary>
        /// Runs when user right-clicks the "mail servers" tree item.
        /// Shows a popup box with "new mail server" option which when selected will launch the new mail server page in the editor.
        /// </summary>
        /// <param name="sender">mail server tviElement that was clicked</param>
        /// <param name="e">more info about the event</param>
        private void mailServerTvi_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            createPopup(main.newServer, sender).MouseDown += new MouseButtonEventHandler(newServerFromPopup);
        }

        /// <summary>
        /// Runs when user left-clicks the "new mail server" popup that appeared on "mail servers" right-click.
        /// Starts the same process as "new mail server" button does on the menu editing page.
        /// </summary>
        /// <param name="sender">popup text block that user left-clicked on</param>
        /// <param name="e">more info about event</param>
        private void newServerFromPopup(object sender, MouseButtonEventArgs e)
        {
            // Null sender and null event select the "new mail server" path.
            mailServer_MouseLeftButtonUp(null, null);
        }

        /// <summary>
        /// Runs when user right-clicks a saved mail server tree node
        /// Shows a popup box with "delete mail server" option which when selected will attempt to delete the mail server from the system.
        /// </summary>
        /// <param name="sender">mail server tviElement that was clicked</param>
        /// <param name="e">more info about the event</param>
        public void savedServerTvi_MouseRightbuttonUp(object sender, MouseButtonEventArgs e)
        {
            createPopup(main.deleteMailServer, sender).MouseDown += new MouseButtonEventHandler(deleteServer);
        }
        #endregion

        #region webintegrationTVI
        /// <summary>
        /// Runs when user right-clicks the "web integrations" tree item.
        /// Shows a popup box with "new web integration" option which when selected will launch the new web integration page in the editor.
        /// </summary>
        /// <param name="sender">web integration tviElement that was clicked</param>
        /// <param name="e">more info about the event</param>
        private void webIntegrationTvi_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            createPopup(main.newIntegration, sender).MouseDown += new MouseButtonEventHandler(newIntegrationFromPopup);
        }

        /// <summary>
        /// Runs when user left-clicks the "new web integration" popup that appeared on "web integrations" right-click.
        /// Starts the same process as "new web integration" button does on the menu editing page.
        /// </summary>
        /// <param name="sender">popup text block that user left-clicked on</param>
        /// <param name="e">more info about event</param>
        private void newIntegrationFromPopup(object sender, MouseButtonEventArgs e)
        {
            // Null sender and null event select the "new web integration" path.
            webintegration_MouseLeftButtonUp(null, null);
        }

        /// <summary>
        /// Runs when user right-clicks a saved web integration tree node
        /// Shows a popup box with "delete web integration" option which when selected will attempt to delete the web integration from the system.
        /// </summary>
        /// <param name="sender">web integration tviElement that was clicked</param>
        /// <param name="e">more info about the event</param>
        public void savedIntegrationTvi_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            createPopup(main.deleteIntegration, sender).MouseDown += new MouseButtonEventHandler(deleteIntegration);
        }
        #endregion

        #region mailjobTVI
        /// <summary>
        /// Runs when user right-clicks the "mail jobs" tree item.
        /// Shows a popup box with "new mail job" option which when selected will launch the new mail job page in the editor.
        /// </summary>
        /// <param name="sender">mail job tviElement that was clicked</param>
        /// <param name="e">more info about the event</param>
        private void mailJobTvi_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            createPopup(main.newMailJob, sender).MouseDown += new MouseButtonEventHandler(newMailJobFromPopup);
        }

        /// <summary>
        /// Runs when user left-clicks the "new mail job" popup that appeared on "mail jobs" right-click.
        /// Starts the same process as "new mail job" button does on the menu editing page.
        /// </summary>
        /// <param name="sender">popup text block that user left-clicked on</param>
        /// <param name="e">more info about event</param>
        private void newMailJobFromPopup(object sender, MouseButtonEventArgs e)
        {
            // Null sender and null event select the "new mail job" path.
            mailJob_MouseLeftButtonUp(null, null);
        }

        /// <summary>
        /// Runs when user left-clicks the "copy" popup that appeared on "saved job" right-click.
        /// </summary>
        /// <param name="sender">popup text block that user left-clicked on</param>
        /// <param name="e">more info about event</param>
        private void copyMailJobFromPopup(object sender, MouseButtonEventArgs e) {
            // A throwaway StackPanel carries the job index, and the null event tells
            // mailJob_MouseLeftButtonUp to open it as a copy.
            mailJob_MouseLeftButtonUp(new StackPanel() { Uid = ((TextBlock)sender).Uid },null);
        }

        /// <summary>
        /// Runs when user right-clicks a saved mail job tree node
        /// Shows a popup box with "delete mail job" and "copy saved mail job" options.
        /// "copy" option opens a new saved mail job screen with the data filled in
        /// "delete" option will attempt to delete the mail job from the system.
        /// </summary>
        /// <param name="sender">mail job tviElement that was clicked</param>
        /// <param name="e">more info about the event</param>
        public void savedJobTvi_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Children[0] is the delete text and Children[2] is the copy text, because Children[1]
            // is the one-pixel separator Border.
            Border b=createMultiOptionPopup(new string[] { main.deleteMailJob, main.copyMailJob }, sender);
            ((TextBlock)((StackPanel)b.Child).Children[0]).MouseDown += new MouseButtonEventHandler(deleteJob);
            ((TextBlock)((StackPanel)b.Child).Children[2]).MouseDown += new MouseButtonEventHandler(copyMailJobFromPopup);
        }
        #endregion

        /// <summary>
        /// creates a two-option popup for where a right-click occured
        /// </summary>
        /// <param name="text">text that the block will show</param>
        /// <param name="sender">the object that was right-clicked</param>
        /// <returns>the border element that the nested textblock is within</returns>
        private Border createMultiOptionPopup(string[] text, object sender)
        {
            // The position is taken relative to menuGrid because the popup is placed inside it.
            Point mp = Mouse.GetPosition(menuGrid);
            TextBlock tb = new TextBlock();
            tb.Style = (Style)FindResource("rclickBlock");
            tb.Text = text[0];
            tb.Margin = new Thickness(10, 4, 10, 1);
            // Each option carries the node's Uid so its handler can find the item without the
            // Border.
            tb.Uid = ((StackPanel)sender).Uid;

            Border b = new Border();
            b.Background = Brushes.White;
            // A one-pixel white bar between the two options.
            b.Height = 1;

            TextBlock tb2 = new TextBlock();
            tb2.Style = (Style)FindResource("rclickBlock");
            tb2.Text = text[1];
            tb2.Margin = new Thickness(10, 1, 10, 4);
            tb2.Uid = ((StackPanel)sender).Uid;

            StackPanel sp1 = new StackPanel()
            {
                Children = { tb, b, tb2 }
            };

            Border cbtn = new Border();
            // The popup is placed in row 1, below the 35-pixel title row, so 35 is subtracted from
            // the grid-relative Y. Moving it 5 pixels left and up puts the pointer inside the
            // popup, so it stays until the mouse leaves. For example, a click at (100,200) in
            // menuGrid puts the popup at margin (95,165) in row 1.
            cbtn.Margin = new Thickness(mp.X - 5, mp.Y - 35, 0, 0);
            cbtn.HorizontalAlignment = HorizontalAlignment.Left;
            cbtn.VerticalAlignment = VerticalAlignment.Top;
            cbtn.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#404040"));
            Grid.SetRow(cbtn, 1);
            // Leaving the popup removes it. This is the only way it is closed, including after an
            // option is clicked.
            cbtn.MouseLeave += mouseoff;
            cbtn.Child = sp1;
            cbtn.Uid = ((StackPanel)sender).Uid;
            menuGrid.Children.Add(cbtn);
            return cbtn;

        }

        /// <summary>
        /// creates a single option popup for where a right-click occured
        /// </summary>
        /// <param name="text">text that the block will show</param>
        /// <param name="sender">the object that was right-clicked</param>
        /// <returns>the border element that the nested textblock is within</returns>
        private Border createPopup(string text, object sender)
        {
            Point mp = Mouse.GetPosition(menuGrid);
            TextBlock tb = new TextBlock();
            tb.Style = (Style)FindResource("rclickBlock");
            tb.Text = text;

            Border cbtn = new Border();
            cbtn.Padding = new Thickness(10, 4, 10, 4);
            // The same placement as the two-option popup: the title row height is taken off and
            // the popup sits under the pointer.
            cbtn.Margin = new Thickness(mp.X - 5, mp.Y - 35, 0, 0);
            cbtn.HorizontalAlignment = HorizontalAlignment.Left;
            cbtn.VerticalAlignment = VerticalAlignment.Top;
            cbtn.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#404040"));
            Grid.SetRow(cbtn, 1);
            cbtn.MouseLeave += mouseoff;
            cbtn.Child = tb;
            cbtn.Uid = ((StackPanel)sender).Uid;
            menuGrid.Children.Add(cbtn);
            return cbtn;

        }
        /// <summary>
        /// runs when popup mouse leaves box.  removes it from the UI
        /// </summary>
        /// <param name="sender">the box that the mouse left</param>
        /// <param name="e">more info on event</param>
        private void mouseoff(object sender, MouseEventArgs e)
        {
            Border b = (Border)sender;
            menuGrid.Children.Remove(b);
        }

        /// <summary>
        /// runs the save during 'new' process.  combines the mouse down used for save function in normal editor with the rest of the 'new process'
        /// </summary>
        private void mainSave()
        {
            // Editors call this after their own "new" flow. Null arguments are fine because
            // saveObject_MouseDown uses neither of them.
            saveObject_MouseDown(null, null);
        }

        /// <summary>
        /// runs when user clicks the save mouse down on the top-bar.  runs the save depending on the control that is seen.
        /// </summary>
        /// <param name="sender">the mouse down arrow that was clicked</param>
        /// <param name="e">more info about the event.</param>
        private void saveObject_MouseDown(object sender, MouseButtonEventArgs e)
        {
            string succ = "";
            string fail = "";
            // A new item has no delete icon until it is stored.
            bool isNew = ((Grid)deleteObject.Parent).Visibility != Visibility.Visible;
            Shared.saveIncomplete = false;
            try
            {
                // The branch follows curwin, not which editor is visible. Any value not listed,
                // including login, saves a mail job.
                if (curwin == controls.users)
                {
                    succ = main.userSaveSuccessful;
                    fail = main.userFailSave;
                    saveUser();
                }
                else if (curwin == controls.groups)
                {
                    succ = main.groupSaveSuccessful;
                    fail = main.groupFailSave;
                    saveGroup();
                }
                else if (curwin == controls.server)
                {
                    succ = main.mailServerSaveSuccessful;
                    fail = main.mailServerFailSave;
                    saveMailServer();
                }
                else if (curwin == controls.url)
                {
                    succ = main.integrationSaveSuccessful;
                    fail = main.integrationFailSave;
                    saveIntegration();
                }
                else
                {
                    succ = main.mailJobSaveSuccessful;
                    fail = main.mailJobFailSave;
                    saveMailJob();
                }
                // Shown only when the save call stored the item.
                if (Shared.saveIncomplete)
                {
                    if (isNew)
                        showSave();
                    return;
                }
                MessageBox.Show(succ);
            }
            catch (RequiredParamsNotSet)
            {

            }
            catch (Exception ex)
            {
                Logger.writeLog(fail.Replace(". Please check log file.", ""), ex.Fullstack(), 0);
                MessageBox.Show(fail + ex.Message);
            }
        }

        /// <summary>
        /// runs when user clicks the new mouse down on the top-bar.  runs the new defaults depending on the control that is seen in the editor.
        /// </summary>
        /// <param name="sender">the mouse down arrow that was clicked</param>
        /// <param name="e">more info about the event.</param>
        private void addObject_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Reuses the same "new item" path as the right-click popups by passing null sender and
            // event.
            if (curwin == controls.users)
            {
                user_MouseLeftButtonUp(null, null);

            }
            else if (curwin == controls.groups)
            {
                group_MouseLeftButtonUp(null, null);

            }
            else if (curwin == controls.server)
            {
                mailServer_MouseLeftButtonUp(null, null);
            }
            else if (curwin == controls.url)
            {
                webintegration_MouseLeftButtonUp(null, null);
            }
            else
            {
                mailJob_MouseLeftButtonUp(null, null);

            }
        }

        /// <summary>
        /// Runs when user clicks the delete mouse down on the top-bar.  Uses the currently selected tree element to determine what to delete, then runs handler as if user had right-clicked on the tree item.
        /// </summary>
        /// <param name="sender">Delete icon that user clicked.</param>
        /// <param name="e">more info about event</param>
        private void deleteObject_MouseDown(object sender, MouseButtonEventArgs e)
        {
            //use this for: edit user, group, mail server, web integration, mail job
            string uid = ((StackPanel)((TreeViewItem)menuTree.SelectedItem).Header).Uid;
            // A category header has an empty Uid. In that case the last child of the selected
            // branch is used, which is the most recently added item, for example the copy that was
            // just saved.
            if (uid == "")
            {
                //clicked on 'copy' tview item head
                TreeViewItem t = (TreeViewItem)menuTree.SelectedItem;
                uid = ((StackPanel)((TreeViewItem)t.Items[t.Items.Count - 1]).Header).Uid;
            }
            // Wrapped in a Border because the delete handlers read the index from a Border's Uid.
            Border b = new Border() { Uid = uid };

            if (curwin == controls.users)
            {                
                deleteUser(b, null);
            }
            else if (curwin == controls.groups)
            {
                deleteGroup(b, null);
            }
            else if (curwin == controls.server)
            {
                deleteServer(b, null);
            }
            else if (curwin == controls.url)
            {
                deleteIntegration(b, null);
            }
            else
            {
                deleteJob(b, null);

            }
        }

        /// <summary>
        /// run when user mouse enters the button at the top right of the main UI.
        /// sets "hoverblock" textblock above the UI icons to display what the icon activates.
        /// </summary>
        /// <param name="sender">the button element in the UI that the mouse entered.</param>
        /// <param name="e">more info on the event</param>
        private void jobControlButton_MouseEnter(object sender, MouseEventArgs e)
        {
            //use this for: edit user, group, mail server, web integration, mail job
            string kind = "";
            // Builds the item kind appended to the hover text. It follows curwin the same way the
            // save and add handlers do.
            if (curwin == controls.users)
            {
                kind = " user";
            }
            else if (curwin == controls.groups)
            {
                kind = " group";
            }
            else if (curwin == controls.server)
            {
                kind = " mail server";
            }
            else if (curwin == controls.url)
            {
                kind = " web integration";
            }
            else
            {
                kind = " mail job";
            }
            ((Grid)sender).Background = Brushes.LightGray;
            // The icon's container Grid has Uid "save", "add" or "delete" in XAML, and that value
            // picks the hover text.
            if (((Grid)sender).Uid == "save")
            {
                buttonHoverBlock.Text = main.savecur + kind;
            }
            else if (((Grid)sender).Uid == "add")
            {
                buttonHoverBlock.Text = main.addnew + kind;
            }
            else {
                buttonHoverBlock.Text = main.deletecur + kind;
            }
        }

        /// <summary>
        /// run when user mouse leaves the button at the top right of the main UI.
        /// removes "hoverblock" textblock from above the UI icons.
        /// </summary>
        /// <param name="sender">the button element in the UI that the mouse left.</param>
        /// <param name="e">more info on the event</param>
        private void jobControlButton_MouseLeave(object sender, MouseEventArgs e)
        {
            //use this for: edit user, group, mail server, web integration, mail job
            ((Grid)sender).Background = Brushes.Transparent;
            buttonHoverBlock.Text = "";
        }
        /// <summary>
        /// run when user mouse enters the service button at the top right of the main UI.
        /// highlights the button background.
        /// </summary>
        /// <param name="sender">the button element in the UI that the mouse entered.</param>
        /// <param name="e">more info on the event</param>
        private void serviceControlButton_MouseEnter(object sender, MouseEventArgs e)
        {
            //use this for service control button
            ((Grid)sender).Background = Brushes.LightGray;
        }

        /// <summary>
        /// run when user mouse left the service button at the top right of the main UI.
        /// clears the button background highlight.
        /// </summary>
        /// <param name="sender">the button element in the UI that the mouse left.</param>
        /// <param name="e">more info on the event</param>
        private void serviceControlButton_MouseLeave(object sender, MouseEventArgs e)
        {
            ((Grid)sender).Background = Brushes.Transparent;
        }

        /// <summary>
        /// Thread that runs on program start and waits for 250ms for the service control menu to re-enable itself.  Needed because when service is handled on the thread they cant act as controls anymore.
        /// </summary>
        private void enableServiceButtons()
        {
            // Reattaches the three service icon handlers that the service handlers detached. The
            // 250 ms pause lets the icon changes show first.
            try
            {
                Thread.Sleep(250);

                // On the UI thread, which owns the icons; each handler is removed first so that
                // it is attached once however often this runs.
                Dispatcher.Invoke(() =>
                {
                    runService.MouseDown -= runService_MouseDown;
                    runService.MouseDown += runService_MouseDown;

                    stopService.MouseDown -= stopService_MouseDown;
                    stopService.MouseDown += stopService_MouseDown;

                    startService.MouseDown -= startService_MouseDown;
                    startService.MouseDown += startService_MouseDown;
                });
            }
            catch { }
        }

        /// <summary>
        /// Waits while the service is start pending; throws if it ends in any state but running.
        /// </summary>
        private void waitForStartResult()
        {
            sc.Refresh();
            while (sc.Status == ServiceControllerStatus.StartPending)
            {
                Thread.Sleep(250);
                sc.Refresh();
            }
            if (sc.Status != ServiceControllerStatus.Running)
                throw new InvalidOperationException(main.failStartService);
        }

        /// <summary>
        /// Handles the icons after there was an error controlling the service
        /// </summary>
        private void handleServiceControlError()
        {
            
            // Runs through the dispatcher so it can be called from the catch blocks of the service
            // handlers.
            this.Dispatcher.Invoke(() =>
            {
                try
                {
                    // All three icons are reset to their "No" images first, and then only the one
                    // that matches the current status is turned on.
                    runService.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/ServiceOnNo.png", UriKind.Relative));
                    startService.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/ServiceStartingNo.png", UriKind.Relative));
                    stopService.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/ServiceOffNo.png", UriKind.Relative));
                    // A failed operation may still have left the service Running. Any other status
                    // is shown as stopped.
                    if (sc.Status == ServiceControllerStatus.Running)
                    {
                        runService.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/ServiceOnYes.png", UriKind.Relative));
                        servStatusLabel.Text = main.running;
                        servStatusLabel.Refresh();
                    }
                    else
                    {
                        stopService.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/ServiceOffYes.png", UriKind.Relative));
                        servStatusLabel.Text = main.stopped;
                        servStatusLabel.Refresh();
                    }
                }
                catch { }
            });
        }

        /// <summary>
        /// Runs when user clicks the "Stop Service" button.
        /// Attempts to stop the service and handles the icon UI for what is currently happening.
        /// </summary>
        /// <param name="sender">Stop Service icon element</param>
        /// <param name="e">more data about the event</param>
        private void stopService_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Does nothing unless the service is Running. The handlers are still reattached at
                // the end in every case.
                sc.Refresh();
                if (sc.Status == ServiceControllerStatus.Running)
                {
                    runService.MouseDown -= runService_MouseDown;
                    stopService.MouseDown -= stopService_MouseDown;
                    startService.MouseDown -= startService_MouseDown;
                    this.Dispatcher.Invoke(() =>
                    {
                        runService.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/ServiceOnNo.png", UriKind.Relative));
                        runService.Refresh();
                        startService.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/ServiceStartingYes.png", UriKind.Relative));
                        startService.Refresh();
                    });

                    sc.Stop();
                    // Blocks without a timeout until the service reports Stopped.
                    sc.WaitForStatus(ServiceControllerStatus.Stopped);

                    this.Dispatcher.Invoke(() =>
                    {
                        startService.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/ServiceStartingNo.png", UriKind.Relative));
                        stopService.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/ServiceOffYes.png", UriKind.Relative));

                        servStatusLabel.Text = main.stopped;
                        servStatusLabel.Refresh();
                    });
                }
            }
            catch (System.InvalidOperationException iox)
            {
                Logger.writeLog(main.failStopService, iox.Fullstack(), 0);
                handleServiceControlError();
            }
            new Thread(new ThreadStart(enableServiceButtons)).Start();
        }

        /// <summary>
        /// Runs when user clicks the "restart service" button
        /// Attempts to stop the service (if it wasnt already) then restart it, handling the icon UI for what is currently happening.
        /// </summary>
        /// <param name="sender">Start Service icon element</param>
        /// <param name="e">more data about the event</param>
        private void startService_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Restart acts only from Stopped or Running. Pending or paused states are left
                // alone, and the handlers are still reattached at the end.
                sc.Refresh();
                if (sc.Status == ServiceControllerStatus.Stopped || sc.Status == ServiceControllerStatus.Running)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                    runService.MouseDown -= runService_MouseDown;
                        stopService.MouseDown -= stopService_MouseDown;
                        startService.MouseDown -= startService_MouseDown;
                        runService.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/ServiceOnNo.png", UriKind.Relative));
                        runService.Refresh();
                        stopService.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/ServiceOffNo.png", UriKind.Relative));
                        stopService.Refresh();

                        startService.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/ServiceStartingYes.png", UriKind.Relative));
                        startService.Refresh();

                        servStatusLabel.Text = main.starting;
                        servStatusLabel.Refresh();
                    });
                    // A running service is stopped and waited on first, because Start on a running
                    // service throws InvalidOperationException.
                    if (sc.Status == ServiceControllerStatus.Running)
                    {
                        sc.Stop();
                        sc.WaitForStatus(ServiceControllerStatus.Stopped);
                    }
                    sc.Start();
                    waitForStartResult();
                    this.Dispatcher.Invoke(() =>
                    {
                        startService.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/ServiceStartingNo.png", UriKind.Relative));
                        runService.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/ServiceOnYes.png", UriKind.Relative));

                        servStatusLabel.Text = main.running;
                        servStatusLabel.Refresh();
                    });
                }
            }
            catch (System.InvalidOperationException iox)
            {
                Logger.writeLog(main.failStartService, iox.Fullstack(), 0);
                handleServiceControlError();
            }
            new Thread(new ThreadStart(enableServiceButtons)).Start();
        }

        /// <summary>
        /// Runs when user clicks the "start service" button
        /// Attempts to start the service, handling the icon UI for what is currently happening.
        /// </summary>
        /// <param name="sender">Start Service icon element</param>
        /// <param name="e">more data about the event</param>
        private void runService_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Does nothing unless the service is Stopped. The handlers are still reattached at
                // the end in every case.
                sc.Refresh();
                if (sc.Status == ServiceControllerStatus.Stopped)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        runService.MouseDown -= runService_MouseDown;
                        stopService.MouseDown -= stopService_MouseDown;
                        startService.MouseDown -= startService_MouseDown;
                        stopService.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/ServiceOffNo.png", UriKind.Relative));
                        stopService.Refresh();
                        startService.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/ServiceStartingYes.png", UriKind.Relative));
                        startService.Refresh();

                        servStatusLabel.Text = main.starting;
                        servStatusLabel.Refresh();
                    });

                    sc.Start();
                    // Blocks until the service is no longer start pending.
                    waitForStartResult();

                    this.Dispatcher.Invoke(() =>
                    {
                        startService.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/ServiceStartingNo.png", UriKind.Relative));
                        runService.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/ServiceOnYes.png", UriKind.Relative));

                        servStatusLabel.Text = main.running;
                        servStatusLabel.Refresh();
                    });
                }
            }
            catch (System.InvalidOperationException iox)
            {
                Logger.writeLog(main.failRunService, iox.Fullstack(), 0);
                handleServiceControlError();
            }
            new Thread(new ThreadStart(enableServiceButtons)).Start();
        }
    }
}
