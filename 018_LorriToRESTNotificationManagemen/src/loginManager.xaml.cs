/*
 * Connects to a DocuWare server, either with a DocuWare user name and password or with the Windows
 * login, and stores the connection in Shared.dwconn. On success it settles the organization, saves
 * the credentials and options into Shared.appdata, and serializes them. It then reloads that
 * organization's saved integrations, mail jobs, mail servers, users and groups from XML files into
 * the Shared lists and into tree views on the owning NotificationManagement window. setAppData
 * fills the form from saved data and, when "remember login" is set, connects at once. Form values
 * live in the bound org, un, pw and host properties, and all other state is shared through the
 * static Shared class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http;
using System.Threading;
using System.Windows;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;
using System.Reflection;
using DocuWare.Platform.ServerClient;
using LorriTo.REST.NM.Models;
using LorriTo.REST.NM.Models.App;
using LorriTo.REST.NM.Resources;
using UI = LorriTo.REST.NM.Resources.UI;
using System.Globalization;
using LorriTo.REST.NM.DWMethods;
using CGLibs.Serialization.Convertor;
using KCLibs.DocuWare.Api;
using CGLibs.Serialization.Xml;
using LorriTo.REST.NotificationManagement;

namespace LorriTo.REST.NotificationManagement
{
    /// <summary>
    /// Interaction logic for loginManager.xaml
    /// </summary>
    public partial class loginManager : UserControl
    {
        /// <summary>
        /// Owning window. The get* methods fill its tree view items and wire them to its mouse
        /// handlers, and a successful connect shows its menuTree.
        /// </summary>
        NotificationManagement nm;

        /// <summary>
        /// Form values that connectButton_Click reads. pw is always copied from pwTextbox.Password
        /// before use, not taken from a binding.
        /// </summary>
        public string org { get; set; }
        public string un { get; set; }
        public string pw { get; set; }
        public string host { get; set; }

        /// <summary>
        /// DataContext is set to the control itself so the XAML bindings resolve to org, un, pw and
        /// host. host starts with a default server address, which setAppData may replace.
        /// </summary>
        public loginManager(NotificationManagement in_nm)
        {
            nm = in_nm;
            InitializeComponent();
            
            DataContext = this;
            host = "http://localhost/DocuWare/Platform";
            // CultureInfo.CurrentUICulture is this thread's UI culture, so the net effect is that
            // the formatting culture of the UI thread now matches its UI culture.
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentUICulture = CultureInfo.CurrentUICulture;
        }

        #region ToolTip Handling

        /// <summary>
        /// Each MouseEnter handler in this region puts one resource tip into the shared tip area,
        /// and controls_MouseLeave clears it.
        /// </summary>
        private void winloginCheckbox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(UI.tips.windowsLoginTip);
        }

        private void dwloginCheckbox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(UI.tips.docuWareLoginTip);
        }

        private void hostTextbox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(UI.tips.hostTip);
        }

        private void orgComboBox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(UI.tips.organizationNameTip);
        }

        private void unTextbox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(UI.tips.dwUsernameTip);
        }

        private void pwTextbox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(UI.tips.dwPasswordTip);
        }

        private void connectButton_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(UI.tips.connectButtonTip);
        }

        /// <summary>
        /// One shared MouseLeave handler for every control that sets a tip.
        /// </summary>
        private void controls_MouseLeave(object sender, MouseEventArgs e)
        {
            Shared.clearTip();
        }

        #endregion

        #region UI Events

        /// <summary>
        /// Switches to the login tab by swapping the selected style and visibility with the status
        /// tab. It does nothing if the login panel is already visible.
        /// </summary>
        public void loginButton_Click(object sender, RoutedEventArgs e)
        {
            if (loginPanel.Visibility != Visibility.Visible)
            {
                loginButton.Style = (Style)FindResource("selectedBase");
                statusButton.Style = (Style)FindResource("buttonBase");
                loginPanel.Visibility = Visibility.Visible;
                statusPanel.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Mirror of loginButton_Click for the status tab. connectButton_Click calls it with null
        /// arguments, which is harmless because they are not read.
        /// </summary>
        private void statusButton_Click(object sender, RoutedEventArgs e)
        {
            if (statusPanel.Visibility != Visibility.Visible)
            {
                loginButton.Style = (Style)FindResource("buttonBase");
                statusButton.Style = (Style)FindResource("selectedBase");
                loginPanel.Visibility = Visibility.Hidden;
                statusPanel.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// The two login checkboxes act as a pair of radio buttons. Checking one clears the other,
        /// and clearing the only checked one checks it again, so exactly one stays checked. The
        /// IsLoaded guard skips events raised while the XAML is still being set up.
        /// </summary>
        private void dwloginCheckbox_CheckChanged(object sender, RoutedEventArgs e)
        {
            if (IsLoaded)
            {
                if ((bool)dwloginCheckbox.IsChecked) 
                {
                    try
                    {
                        // Clearing the Windows box raises its handler. That handler finds the
                        // DocuWare box checked and does nothing, so the two handlers do not loop.
                        winloginCheckbox.IsChecked = false;
                        unTextbox.IsEnabled = true;
                        pwTextbox.IsEnabled = true;
                    }
                    catch
                    {

                    }
                }
                else if ((bool)winloginCheckbox.IsChecked == false)
                {
                    // Re-checking the box raises this handler again, which then takes the first
                    // branch and enables the credential boxes.
                    dwloginCheckbox.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Windows login needs no user name or password, so the credential boxes are disabled while
        /// it is chosen.
        /// </summary>
        private void winloginCheckbox_CheckChanged(object sender, RoutedEventArgs e)
        {
            if (IsLoaded)
            {
                if ((bool)winloginCheckbox.IsChecked)
                {
                    dwloginCheckbox.IsChecked = false;
                    unTextbox.IsEnabled = false;
                    pwTextbox.IsEnabled = false;
                }
                else if ((bool)dwloginCheckbox.IsChecked == false)
                {
                    winloginCheckbox.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Return in the host box either moves on to the organization box (DocuWare login still
        /// needs more input) or, with Windows login, copies the typed host and connects straight
        /// away.
        /// </summary>
        private void hostTextbox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if ((bool)dwloginCheckbox.IsChecked)
                {
                    orgComboBox.Focus();
                }
                else
                {
                    host = hostTextbox.Text;
                    connectButton_Click(sender, e);
                }
            }
        }

        /// <summary>
        /// Return in the organization box moves to the user name box with the caret placed at the
        /// end of any existing text.
        /// </summary>
        private void orgCheckbox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                unTextbox.Focus();
                unTextbox.Select(unTextbox.Text.Length, 0);
            }
        }

        private void unTextbox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                pwTextbox.Focus();
                pwTextbox.SelectAll();
            }
        }

        /// <summary>
        /// A PasswordBox's Password cannot be data-bound, so it is read here. Raising the Click
        /// event runs connectButton_Click just as a real click would.
        /// </summary>
        private void pwTextbox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                pw = pwTextbox.Password;
                connectButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
        }

        #endregion

        /// <summary>
        /// Fills the form from Shared.appdata. The combo box items are appended from the saved
        /// organization list.
        /// </summary>
        public void setAppData()
        {
            foreach (string org in Shared.appdata.organizations)
            {
                orgComboBox.Items.Add(org);
            }

            if (Shared.appdata.creds != null)
            {
                // host and org are restored for both login kinds. The user name is restored only
                // for DocuWare login, and the password only when the user also chose to remember
                // the login.
                host = Shared.appdata.creds.host();
                org = Shared.appdata.creds.org();

                if (Shared.appdata.dwlogin)
                {
                    un = Shared.appdata.creds.un();

                    if (Shared.appdata.rememberLogin)
                    {
                        pwTextbox.Password = Shared.appdata.creds.pw();
                    }                    
                }
                else
                {
                    // Checking this box runs winloginCheckbox_CheckChanged once the control is
                    // loaded, which clears the DocuWare box and disables the credential boxes.
                    winloginCheckbox.IsChecked = true;
                }
            }

            // The boxes bind to these properties, which raise no change notice: bind again to
            // show the default host or the saved values.
            DataContext = null;
            DataContext = this;
            rememberLoginCheckbox.IsChecked = Shared.appdata.rememberLogin;
            if (Shared.appdata.rememberLogin)
            {
                // With "remember login" on, the saved values are used to connect without any user
                // action.
                connectButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
        }

        #region Connection and Saved Item Fetch Member Functions
        
        /// <summary>
        /// Validates input for the chosen login kind, connects, settles the organization, saves the
        /// credentials, loads the saved objects and fills the status panel. Any exception along
        /// this path is caught below. The button is disabled for the whole attempt, and finally
        /// re-enables it on every path.
        /// </summary>
        private void connectButton_Click(object sender, RoutedEventArgs e)
        {            
            try
            {
                connectButton.Refresh();
                connectButton.IsEnabled = false;
                bool connected = false;

                // Windows login requires only a host. un and pw are still passed along, but the
                // last argument selects Windows login.
                if ((bool)winloginCheckbox.IsChecked)
                {
                    if (host == "" || host == null)
                    {
                        statusLabel.Text = UI.login.enterServer;
                    }
                    else
                    {
                        statusLabel.Text = UI.login.connecting;
                        statusLabel.Refresh();
                        // org may still be empty at this point. It is resolved against the
                        // server's organization list after the connection succeeds.
                        Shared.dwconn = DWMethods.connectToDocuWare(pw, un, host, org, true);
                        connected = true;
                    }
                }
                else
                {
                    // The password box is re-read here because clicking the button never passes
                    // through pwTextbox_KeyDown.
                    pw = pwTextbox.Password;
                    if (pw == "" || pw == null || un == "" || un == null || host == "" || host == null)
                    {
                        statusLabel.Text = UI.login.finishEnterCreds;
                    }
                    else
                    {
                        statusLabel.Text = UI.login.connecting;
                        statusLabel.Refresh();
                        Shared.dwconn = DWMethods.connectToDocuWare(pw, un, host, org, false);
                        connected = true;
                    }
                }

                // The rest runs only when this click made a connection. Incomplete input only sets a
                // message above.
                if (connected && Shared.dwconn != null)
                {
                    // Every later request on this shared HttpClient carries a no-cache header.
                    Shared.dwconn.HttpClient.DefaultRequestHeaders.CacheControl = new CacheControlHeaderValue() { NoCache = true };

                    // With no organization entered, the first organization the server returns is
                    // used.
                    if (String.IsNullOrEmpty(org))
                    {
                        org = Shared.dwconn.Organizations[0].Name;
                    }

                    // Cleared so the fallback check below can tell that no name matched. If
                    // several organizations share the name, the last one wins.
                    Shared.organizationName = null;
                    foreach (Organization o in Shared.dwconn.Organizations)
                    {
                        if (o.Name == org)
                        {
                            Shared.organizationId = o.Id;
                            Shared.organizationName = o.Name;
                        }
                        // Organizations new to the saved list are added, so setAppData offers them
                        // in the combo box the next time the program starts.
                        if (!Shared.appdata.organizations.Contains(o.Name))
                        {
                            Shared.appdata.organizations.Add(o.Name);
                        }
                    }

                    // When no name matched, the name and ID fall back to the first organization.
                    if (String.IsNullOrWhiteSpace(Shared.organizationName))
                    {
                        Shared.organizationName = Shared.dwconn.Organizations[0].Name;
                        Shared.organizationId = Shared.dwconn.Organizations[0].Id;
                    }

                    // Options and credentials are stored only after a successful connection. The
                    // saved org is the resolved name, not the raw text that was typed.
                    Shared.appdata.rememberLogin = (bool)rememberLoginCheckbox.IsChecked;
                    Shared.appdata.dwlogin = (bool)dwloginCheckbox.IsChecked;

                    if ((bool)dwloginCheckbox.IsChecked)
                    {
                        Shared.appdata.creds = new Credentials(un, Shared.organizationName, host, pw);
                    }
                    else
                    {
                        Shared.appdata.creds = new Credentials(host, Shared.organizationName, true);
                    }                    
                    // Saved once before loading, and again after getSavedObjects, because loading
                    // can raise the next-ID counters held in Shared.appdata.
                    Shared.serializeAppData();
                    
                    getSavedObjects();
                    Shared.serializeAppData();
                    setDisplay();
                    // The greeting names the DocuWare user or, for Windows login, the current
                    // Windows account.
                    statusLabel.Text = UI.login.welcome + (Shared.appdata.dwlogin ? un : Environment.UserName) + UI.login.from + Shared.organizationName;
                    statusButton_Click(null, null);
                    nm.menuTree.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {                
                // Reached for failures in connecting, in loading saved objects (the load methods
                // rethrow) and in setDisplay. The full stack goes to the log, and only the message
                // is shown.
                Logger.writeLog(UI.login.failToConnectLog, ex.Fullstack());
                statusLabel.Text = UI.login.failToConnectDisp + ex.Message;
            }
            finally
            {
                connectButton.IsEnabled = true;
            }
        }

        /// <summary>
        /// Fills the status panel. The local host is the connection's base address and hides the
        /// host property inside this method.
        /// </summary>
        private void setDisplay()
        {
            Uri host = Shared.dwconn.HttpClient.BaseAddress;
            unBlock.Text = Shared.appdata.dwlogin ? Shared.appdata.creds.un() : Environment.UserName;            
            orgBlock.Text = Shared.appdata.creds.org();
            hostBlock.Text = host.Host;
            portBlock.Text = host.Port.ToString();
            dwversionBlock.Text = Shared.dwconn.ServiceDescription.Version;
            FileVersionInfo ver = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            nmversionBlock.Text = ver.FileVersion;
            networkBlock.Text = host.Host;

            // The DNS lookup of the server name supplies the first address found for display. The
            // address is left unchanged when the lookup returns none.
            IPHostEntry ph = Dns.GetHostEntry(host.Host);
            if (ph != null)
            {
                if (ph.AddressList.Length != 0)
                {
                    ipBlock.Text = Dns.GetHostEntry(host.Host)?.AddressList[0]?.ToString();
                }
            }
            osBlock.Text = Environment.OSVersion.VersionString;
            // A WMI query of Win32_Processor shows the name of the first processor returned.
            hardwareBlock.Text = (string)new ManagementObjectSearcher("select * from Win32_Processor").Get().Cast<ManagementObject>().First()["Name"];
        }       

        /// <summary>
        /// Replaces all five Shared lists with empty ones, so a reconnect does not keep items from
        /// an earlier organization. It then loads each kind of object in turn. Every load method
        /// handles bad files one at a time and rethrows any other error to connectButton_Click.
        /// </summary>
        private void getSavedObjects()
        {
            try
            {
                Shared.savedMailJobs = new List<MailJob>();
                Shared.savedIntegrations = new List<NamedIntegration>();
                Shared.savedServers = new List<MailServer>();
                Shared.savedUsers = new List<NMUser>();
                Shared.savedGroups = new List<NMGroup>();

                // Paths are built by plain concatenation. The only separators are the slash added
                // here and whatever the logPaths values contain, and the organization name sits
                // between them.
                String commonData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/";
                String deletedFolder = commonData + logPaths.appStoreFolder + Shared.organizationName + logPaths.deletedFolder;
                // Unreadable files from every kind of object are moved into this one folder under
                // the organization.
                if (!Directory.Exists(deletedFolder))
                {
                    Directory.CreateDirectory(deletedFolder);
                }
                getIntegrations(commonData, deletedFolder);
                getMailJobs(commonData, deletedFolder);
                getMailServers(commonData, deletedFolder);
                getUsers(commonData, deletedFolder);
                getGroups(commonData, deletedFolder);
                
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Loads every *.xml file in the organization's integrations folder into
        /// Shared.savedIntegrations, then rebuilds nm.integrationTvi with one item per loaded
        /// integration.
        /// </summary>
        private void getIntegrations(String commonData, String deletedFolder)
        {

            try
            {
                nm.integrationTvi.Items.Clear();
                String path = commonData + logPaths.appStoreFolder + Shared.organizationName + logPaths.integrationFolder;
                if (Directory.Exists(path))
                {
                    //get all the integration files in the integrations folder
                    DirectoryInfo di = new DirectoryInfo(path);
                    if (di.GetFiles("*.xml").Any())
                    {

                        foreach (FileInfo fi in di.GetFiles("*.xml"))
                        {
                            try
                            {
                                //serialize into an integration and add to the integration list.
                                NamedIntegration ni = Translate.FromXmlFile<NamedIntegration>(path + fi.Name);

                                // Keeps the next-ID counter above every ID read. For example, with
                                // the counter at 5 and files with IDs 3 and 7, the ID 3 changes
                                // nothing and the ID 7 sets the counter to 8.
                                if (ni.ID >= Shared.appdata.integrationID)
                                {
                                    Shared.appdata.integrationID = ni.ID + 1;
                                }

                                Shared.savedIntegrations.Add(ni);
                            }
                            catch (Exception ex)
                            {
                                // A file that fails to load is moved aside under a kind prefix, so
                                // names from different folders do not collide, and the user is
                                // told. If a file with the target name already exists, File.Move
                                // throws, and the outer catch rethrows that error.
                                File.Move(path + fi.Name, deletedFolder + "integration" + fi.Name);
                                Logger.writeLog(UI.login.failGetIntegrationLog, ex.Fullstack());
                                MessageBox.Show(String.Format(UI.login.failGetIntegrationDisp, fi.Name.Replace(".xml", ""), ex.Message));
                            }
                        }
                    }
                }
                else
                {
                    // A missing folder is created, leaving the list empty.
                    Directory.CreateDirectory(path);
                }

                //add the integrations to the saved tree view.
                for (Int32 i = 0; i < Shared.savedIntegrations.Count; i++)
                {

                    NamedIntegration int1 = Shared.savedIntegrations[i];
                    TextBlock blk = new TextBlock();
                    blk.Text = int1.Name;
                    StackPanel sp = new StackPanel();
                    sp.Orientation = Orientation.Horizontal;
                    sp.MouseLeftButtonUp += new MouseButtonEventHandler(nm.webintegration_MouseLeftButtonUp);
                    sp.MouseRightButtonUp += new MouseButtonEventHandler(nm.savedIntegrationTvi_MouseRightButtonUp);
                    sp.Children.Add(blk);
                    // Uid holds the item's index in Shared.savedIntegrations, which matches the
                    // order items were added to the tree.
                    sp.Uid = i.ToString();

                    TreeViewItem tvi = new TreeViewItem();
                    tvi.Header = sp;
                    nm.integrationTvi.Items.Add(tvi);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }        
        
        /// <summary>
        /// Loads saved mail jobs as getIntegrations does. It also brings each job of the current
        /// organization up to date with the current login before listing it.
        /// </summary>
        private void getMailJobs(String commonData, String deletedFolder)
        {

            try
            {
                nm.mailJobTvi.Items.Clear();
                String path = commonData + logPaths.appStoreFolder + Shared.organizationName + logPaths.mailjobfolder;
                if (Directory.Exists(path))
                {
                    //get all the mailjob files in the mailjobs folder
                    DirectoryInfo di = new DirectoryInfo(path);
                    if (di.GetFiles("*.xml").Any())
                    {

                        foreach (FileInfo fi in di.GetFiles("*.xml"))
                        {
                            try
                            {
                                //serialize into a mailjob and add to the mailjob list.
                                MailJob mj = Translate.FromXmlFile<MailJob>(path + fi.Name);
                                // Shared.appdata.creds has already been set by connectButton_Click
                                // at this point. A job is rewritten when its user, password or
                                // host differs, or when its login kind differs: IsWinLogin equal
                                // to dwlogin means a mismatch. For example, a job saved with
                                // Windows login (true) opened under DocuWare login (dwlogin true)
                                // is rewritten with IsWinLogin false.
                                if (mj.Creds.org() == Shared.organizationName)
                                {
                                    if (mj.Creds.un() != Shared.appdata.creds.un() || mj.Creds.pw() != Shared.appdata.creds.pw() || mj.Creds.host() != Shared.appdata.creds.host() || mj.IsWinLogin == Shared.appdata.dwlogin)
                                    {
                                        mj.Creds = Shared.appdata.creds;
                                        mj.IsWinLogin = !Shared.appdata.dwlogin;
                                        // The job file is overwritten in place with the updated
                                        // credentials before the job is added to the list.
                                        Translate.ToXmlFile(mj, path + fi.Name, true);
                                    }
                                }

                                // Same next-ID rule as for integrations, applied to mailJobID.
                                if (mj.ID >= Shared.appdata.mailJobID)
                                {
                                    Shared.appdata.mailJobID = mj.ID + 1;
                                }

                                Shared.savedMailJobs.Add(mj);
                            }
                            catch (Exception ex)
                            {
                                // The "mailjob" prefix keeps moved job files apart from other
                                // kinds in the shared folder.
                                File.Move(path + fi.Name, deletedFolder + "mailjob" + fi.Name);
                                Logger.writeLog(UI.login.failGetMailJobLog, ex.Fullstack());
                                MessageBox.Show(String.Format(UI.login.failGetMailJobDisp, fi.Name.Replace(".xml", ""), ex.Message));
                            }
                        }
                    }
                }
                else
                {
                    Directory.CreateDirectory(path);                    
                }

                //add the mail jobs to the saved tree view.
                for (Int32 i = 0; i < Shared.savedMailJobs.Count; i++)
                {

                    MailJob mj = Shared.savedMailJobs[i];
                    TextBlock blk = new TextBlock();
                    blk.Text = mj.Name;
                    StackPanel sp = new StackPanel();
                    sp.Orientation = Orientation.Horizontal;
                    sp.MouseLeftButtonUp += new MouseButtonEventHandler(nm.mailJob_MouseLeftButtonUp);
                    sp.MouseRightButtonUp += new MouseButtonEventHandler(nm.savedJobTvi_MouseRightButtonUp);
                    sp.Children.Add(blk);
                    // Uid carries the index into Shared.savedMailJobs.
                    sp.Uid = i.ToString();

                    TreeViewItem tvi = new TreeViewItem();
                    tvi.Header = sp;                    
                    nm.mailJobTvi.Items.Add(tvi);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Loads saved mail servers into Shared.savedServers and nm.mailServerTvi, following the
        /// same file, ID and move-aside rules as getIntegrations.
        /// </summary>
        private void getMailServers(String commonData, String deletedFolder)
        {

            try
            {
                nm.mailServerTvi.Items.Clear();
                String path = commonData + logPaths.appStoreFolder + Shared.organizationName + logPaths.mailServerFolder;
                if (Directory.Exists(path))
                {
                    //get all the mail server files in the mail servers folder
                    DirectoryInfo di = new DirectoryInfo(path);
                    if (di.GetFiles("*.xml").Any())
                    {

                        foreach (FileInfo fi in di.GetFiles("*.xml"))
                        {
                            try
                            {
                                MailServer ms = Translate.FromXmlFile<MailServer>(path + fi.Name);

                                // The counter ends one above the highest server ID read, or keeps
                                // its value if it is already higher.
                                if (ms.ID >= Shared.appdata.mailServerID)
                                {
                                    Shared.appdata.mailServerID = ms.ID + 1;
                                }

                                Shared.savedServers.Add(ms);
                            }
                            catch (Exception ex)
                            {
                                // A failed server file is moved to the shared folder with a
                                // "server" prefix, and the user is told.
                                File.Move(path + fi.Name, deletedFolder + "server" + fi.Name);
                                Logger.writeLog(UI.login.failGetServerLog, ex.Fullstack());
                                MessageBox.Show(String.Format(UI.login.failGetServerDisp, fi.Name.Replace(".xml", ""), ex.Message));
                            }
                        }
                    }
                }
                else
                {
                    Directory.CreateDirectory(path);                    
                }

                //add the Email servers to the saved tree view.
                for (Int32 i = 0; i < Shared.savedServers.Count; i++)
                {

                    MailServer ms = Shared.savedServers[i];
                    TextBlock blk = new TextBlock();
                    blk.Text = ms.Name;
                    StackPanel sp = new StackPanel();
                    sp.Orientation = Orientation.Horizontal;
                    sp.MouseLeftButtonUp += new MouseButtonEventHandler(nm.mailServer_MouseLeftButtonUp);
                    sp.MouseRightButtonUp += new MouseButtonEventHandler(nm.savedServerTvi_MouseRightbuttonUp);
                    sp.Children.Add(blk);
                    // Uid carries the index into Shared.savedServers.
                    sp.Uid = i.ToString();

                    TreeViewItem tvi = new TreeViewItem();
                    tvi.Header = sp;
                    nm.mailServerTvi.Items.Add(tvi);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Loads saved users into Shared.savedUsers and nm.usersTvi with the same rules. Each tree
        /// item shows the user's Email rather than a name.
        /// </summary>
        private void getUsers(String commonData, String deletedFolder)
        {

            try
            {
                nm.usersTvi.Items.Clear();
                String path = commonData + logPaths.appStoreFolder + Shared.organizationName + logPaths.userFolder;
                if (Directory.Exists(path))
                {
                    //get all the user files in the users folder
                    DirectoryInfo di = new DirectoryInfo(path);
                    if (di.GetFiles("*.xml").Any())
                    {

                        foreach (FileInfo fi in di.GetFiles("*.xml"))
                        {
                            try
                            {
                                NMUser nmu = Translate.FromXmlFile<NMUser>(path + fi.Name);

                                // Same next-ID rule, applied to userID.
                                if (nmu.ID >= Shared.appdata.userID)
                                {
                                    Shared.appdata.userID = nmu.ID + 1;
                                }

                                Shared.savedUsers.Add(nmu);
                            }
                            catch (Exception ex)
                            {
                                // A failed user file is moved aside with a "user" prefix.
                                File.Move(path + fi.Name, deletedFolder + "user" + fi.Name);
                                Logger.writeLog(UI.login.failGetUserLog, ex.Fullstack());
                                MessageBox.Show(String.Format(UI.login.failGetUserDisp, fi.Name.Replace(".xml", ""), ex.Message));
                            }
                        }
                    }
                }
                else
                {
                    Directory.CreateDirectory(path);                    
                }

                //add the users to the saved tree view.
                for (Int32 i = 0; i < Shared.savedUsers.Count; i++)
                {

                    NMUser nmu = Shared.savedUsers[i];
                    TextBlock blk = new TextBlock();
                    blk.Text = nmu.Email;
                    StackPanel sp = new StackPanel();
                    sp.Orientation = Orientation.Horizontal;
                    sp.MouseLeftButtonUp += new MouseButtonEventHandler(nm.user_MouseLeftButtonUp);
                    sp.MouseRightButtonUp += new MouseButtonEventHandler(nm.savedUserTvi_MouseRightButtonUp);
                    sp.Children.Add(blk);
                    // Uid carries the index into Shared.savedUsers.
                    sp.Uid = i.ToString();

                    TreeViewItem tvi = new TreeViewItem();
                    tvi.Header = sp;
                    nm.usersTvi.Items.Add(tvi);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Loads saved groups into Shared.savedGroups and nm.groupsTvi with the same rules. This is
        /// the last load, so its folder is created last when missing.
        /// </summary>
        private void getGroups(String commonData, String deletedFolder)
        {

            try
            {
                nm.groupsTvi.Items.Clear();
                String path = commonData + logPaths.appStoreFolder + Shared.organizationName + logPaths.groupFolder;
                if (Directory.Exists(path))
                {
                    //get all the group files in the groups folder
                    DirectoryInfo di = new DirectoryInfo(path);
                    if (di.GetFiles("*.xml").Any())
                    {

                        foreach (FileInfo fi in di.GetFiles("*.xml"))
                        {
                            try
                            {
                                //serialize into a group and add to the group list.
                                NMGroup nmg = Translate.FromXmlFile<NMGroup>(path + fi.Name);

                                // Same next-ID rule, applied to groupID.
                                if (nmg.ID >= Shared.appdata.groupID)
                                {
                                    Shared.appdata.groupID = nmg.ID + 1;
                                }

                                Shared.savedGroups.Add(nmg);
                            }
                            catch (Exception ex)
                            {
                                // A failed group file is moved aside with a "group" prefix.
                                File.Move(path + fi.Name, deletedFolder + "group" + fi.Name);
                                Logger.writeLog(UI.login.failGetGroupLog, ex.Fullstack());
                                MessageBox.Show(String.Format(UI.login.failGetGroupDisp, fi.Name.Replace(".xml", ""), ex.Message));
                            }
                        }
                    }
                }
                else
                {
                    Directory.CreateDirectory(path);                    
                }
                
                // One tree item per loaded group, showing its name. Uid carries the index into
                // Shared.savedGroups.
                for (Int32 i = 0; i < Shared.savedGroups.Count; i++)
                {

                    NMGroup nmg = Shared.savedGroups[i];
                    TextBlock blk = new TextBlock();
                    blk.Text = nmg.Name;
                    StackPanel sp = new StackPanel();
                    sp.Orientation = Orientation.Horizontal;
                    sp.MouseLeftButtonUp += new MouseButtonEventHandler(nm.group_MouseLeftButtonUp);
                    sp.MouseRightButtonUp += new MouseButtonEventHandler(nm.savedGroupTvi_MouseRightButtonUp);
                    sp.Children.Add(blk);
                    sp.Uid = i.ToString();

                    TreeViewItem tvi = new TreeViewItem();
                    tvi.Header = sp;
                    nm.groupsTvi.Items.Add(tvi);
                }
                
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion
    }
        
}
