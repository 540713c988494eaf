/*
 * WPF login panel that connects to DocuWare either with the current Windows account or with a
 * username and password, and then shows details of the connection. The constructor fills the
 * fields from the saved settings in Shared.appdata. When remembered login is on, it starts a
 * connection straight away. connectButton_Click checks the fields, stores the connection in
 * Shared.dwconn and picks the organization into Shared.organizationId and organizationName. It
 * then saves the settings, fills the status panel through setDisplay, switches to the status tab
 * and shows Shared.menuTree. Mouse-enter handlers put help text in the shared tip area, and
 * controls_MouseLeave clears it.
 */
using LorriTo.REST.RC.Resources;
using LorriTo.REST.RC.Models.Connectivity;
using LorriTo.REST.RC.Models.Logging;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using DocuWare.Platform.ServerClient;
using System.Linq;
using System.Net;
using System.Diagnostics;
using System.Reflection;
using System.Management;

namespace LorriTo.REST.RemoteCapture
{
    /// <summary>
    /// Interaction logic for loginManager.xaml
    /// </summary>
    public partial class loginManager : UserControl
    {
        public loginManager()
        {
            InitializeComponent();
            // Makes the control itself the binding source, so XAML bindings without an explicit
            // source resolve against its members.
            DataContext = this;
            // Has to follow InitializeComponent because it writes to the named controls. It can
            // also start a connection before the control is shown.
            setAppData();
        }

        private void winloginCheckbox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(tips.windowsLoginTip);
        }

        private void dwloginCheckbox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(tips.docuWareLoginTip);
        }

        private void hostTextbox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(tips.hostTip);
        }

        private void orgComboBox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(LorriTo.REST.RC.Resources.tips.organizationNameTip);
        }

        private void unTextbox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(LorriTo.REST.RC.Resources.tips.dwUsernameTip);
        }

        private void pwTextbox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(LorriTo.REST.RC.Resources.tips.dwPasswordTip);
        }

        private void connectButton_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(LorriTo.REST.RC.Resources.tips.connectButtonTip);
        }

        /// <summary>
        /// One leave handler serves every control, clearing whatever tip the matching enter handler
        /// set.
        /// </summary>
        private void controls_MouseLeave(object sender, MouseEventArgs e)
        {
            Shared.clearTip();
        }

        /// <summary>
        /// Acts as a tab switch: the visibility check makes a second click on the active tab do
        /// nothing. Each tab's style and panel visibility are swapped together.
        /// </summary>
        public void loginButton_Click(object sender, RoutedEventArgs e)
        {
            if (!(loginPanel.Visibility == Visibility.Visible))
            {
                loginButton.Style = (Style)FindResource("selectedBase");
                statusButton.Style = (Style)FindResource("buttonBase");
                loginPanel.Visibility = Visibility.Visible;
                statusPanel.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Uses neither argument, so connectButton_Click can call it with nulls after a successful
        /// login.
        /// </summary>
        private void statusButton_Click(object sender, RoutedEventArgs e)
        {
            if (!(statusPanel.Visibility == Visibility.Visible))
            {
                loginButton.Style = (Style)FindResource("buttonBase");
                statusButton.Style = (Style)FindResource("selectedBase");
                loginPanel.Visibility = Visibility.Hidden;
                statusPanel.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Together with winloginCheckbox_CheckChanged this keeps exactly one login mode checked.
        /// Unchecking this box while the Windows box is also unchecked checks it again at once. The
        /// fields are enabled only after the control has loaded, so a Checked raised during XAML
        /// initialization leaves them as the markup set them.
        /// </summary>
        private void dwloginCheckbox_CheckChanged(object sender, RoutedEventArgs e)
        {
            if (dwloginCheckbox.IsChecked.GetValueOrDefault())
            {
                if (IsLoaded)
                {
                    winloginCheckbox.IsChecked = false;
                    orgComboBox.IsEnabled = true;
                    unTextbox.IsEnabled = true;
                    pwTextbox.IsEnabled = true;
                }
            }
            else if (winloginCheckbox.IsChecked == false)
                dwloginCheckbox.IsChecked = true;
        }

        /// <summary>
        /// Windows login needs only the host, so the organization, username and password fields are
        /// disabled. Unchecking the other box runs its handler, which sees this box checked and
        /// changes nothing.
        /// </summary>
        private void winloginCheckbox_CheckChanged(object sender, RoutedEventArgs e)
        {
            if (winloginCheckbox.IsChecked.GetValueOrDefault())
            {
                dwloginCheckbox.IsChecked = false;
                orgComboBox.IsEnabled = false;
                unTextbox.IsEnabled = false;
                pwTextbox.IsEnabled = false;
            }
            else if (dwloginCheckbox.IsChecked == false)
                winloginCheckbox.IsChecked = true;
        }

        /// <summary>
        /// With Windows login the later fields are disabled, so Return connects at once instead of
        /// moving focus. The key arguments are passed on as the routed arguments.
        /// </summary>
        private void hostTextbox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (dwloginCheckbox.IsChecked.GetValueOrDefault())
                    orgComboBox.Focus();
                else
                    connectButton_Click(sender, e);
            }
        }

        private void orgComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                unTextbox.Focus();
                // Puts the caret after any username already filled in from the saved settings.
                unTextbox.Select(unTextbox.Text.Length, 0);
            }
        }

        private void unTextbox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                pwTextbox.Focus();
                // Selects the stored password so typing replaces it instead of appending to it.
                pwTextbox.SelectAll();
            }
        }

        private void pwTextbox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                connectButton.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
        }

        /// <summary>
        /// Appends the saved organization names without clearing the list first, so each further
        /// call adds them again. The password is restored only when remembered login is on.
        /// </summary>
        public void setAppData()
        {
            foreach (string org in Shared.appdata.organizations)
                orgComboBox.Items.Add(org);
            if (Shared.appdata.creds != null)
            {
                hostTextbox.Text = Shared.appdata.creds.host;
                orgComboBox.Text = Shared.appdata.creds.org;
                if (Shared.appdata.IsDWLogin)
                {
                    unTextbox.Text = Shared.appdata.creds.un;
                    if (Shared.appdata.rememberLogin)
                        pwTextbox.Password = Shared.appdata.creds.pw;
                }
                else
                    winloginCheckbox.IsChecked = true;
            }
            rememberLoginCheckbox.IsChecked = Shared.appdata.rememberLogin;
            if (Shared.appdata.rememberLogin)
                connectButton.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
        }

        /// <summary>
        /// Disables the button while the call runs synchronously on the UI thread. The finally
        /// block enables it again on every path, including the early returns for missing input.
        /// </summary>
        private void connectButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                connectButton.Refresh();
                connectButton.IsEnabled = false;
                // Windows login requires only the host. DocuWare login requires host, username and
                // password, but the organization may be empty.
                if (winloginCheckbox.IsChecked.GetValueOrDefault())
                {
                    if (string.IsNullOrEmpty(hostTextbox.Text))
                    {
                        statusLabel.Text = login.enterServer;
                        return;
                    }
                    else
                    {
                        statusLabel.Text = login.connecting;
                        statusLabel.Refresh();
                        Shared.dwconn = DWConnection.connectToDocuWare(pwTextbox.Password, unTextbox.Text, hostTextbox.Text, orgComboBox.Text, true);
                    }
                }
                else if (string.IsNullOrEmpty(pwTextbox.Password) || string.IsNullOrEmpty(unTextbox.Text) || string.IsNullOrEmpty(hostTextbox.Text))
                {
                    statusLabel.Text = login.finishEnterCreds;
                    return;
                }
                else
                {
                    statusLabel.Text = login.connecting;
                    statusLabel.Refresh();
                    Shared.dwconn = DWConnection.connectToDocuWare(pwTextbox.Password, unTextbox.Text, hostTextbox.Text, orgComboBox.Text, false);
                }
                // When the connect call returns null, none of the following steps run and the
                // status text stays as it was.
                if (Shared.dwconn != null)
                {
                    // An empty organization defaults to the first one the server lists. Indexing
                    // an empty list throws, which the general catch reports.
                    if (string.IsNullOrEmpty(orgComboBox.Text))
                        orgComboBox.Text = Shared.dwconn.Organizations[0].Name;
                    bool orgFound = false;
                    // The loop does not stop at a match: it also adds every new organization name
                    // to the saved list for the combo box. For example, a typed name "Sales" that
                    // the server does not list leaves orgFound false, and the first organization
                    // is used.
                    foreach (Organization org in Shared.dwconn.Organizations)
                    {
                        if (org.Name == orgComboBox.Text)
                        {
                            Shared.organizationId = org.Id;
                            Shared.organizationName = org.Name;
                            orgFound = true;
                        }
                        if (!Shared.appdata.organizations.Contains(org.Name))
                        {
                            Shared.appdata.organizations.Add(org.Name);
                        }
                    }
                    if (!orgFound)
                    {
                        Shared.organizationId = Shared.dwconn.Organizations[0].Id;
                        Shared.organizationName = Shared.dwconn.Organizations[0].Name;
                    }
                    // Stores the chosen mode and remember flag so the next start of setAppData can
                    // restore them.
                    Shared.appdata.rememberLogin = rememberLoginCheckbox.IsChecked.Value;
                    Shared.appdata.IsDWLogin = dwloginCheckbox.IsChecked.Value;
                    if (Shared.appdata.IsDWLogin)
                        Shared.appdata.creds = new RC.Models.Security.Credential(unTextbox.Text, Shared.organizationName, hostTextbox.Text, pwTextbox.Password);
                    else
                        Shared.appdata.creds = new RC.Models.Security.Credential(hostTextbox.Text, Shared.organizationName, true);
                    Shared.serializeAppData();
                    Shared.deserializeObjectLocs();
                    setDisplay();
                    // A Windows login greets the local account name, because no DocuWare username
                    // was entered.
                    statusLabel.Text = string.Format(login.welcome, (Shared.appdata.IsDWLogin ? unTextbox.Text : Environment.UserName), login.from + Shared.organizationName);
                    // Switches to the status tab as if its button had been clicked.
                    statusButton_Click(null, null);
                    Shared.menuTree.Visibility = Visibility.Visible;
                }
            }
            catch(RequiredParamsNotSet) { }
            catch (Exception ex)
            {
                // Shows the exception message to the user and writes the full stack to the log.
                statusLabel.Text = login.failToConnectDisp + ex.Message;
                Logger.writeLog(login.failToConnectLog, FullStackExceptions.FullStack(ex), MessageSource.WIPrimary, 0);
            }
            finally
            {
                connectButton.IsEnabled = true;
            }
        }

        /// <summary>
        /// Reads Shared.dwconn and Shared.appdata.creds, so it is only called after both are set by
        /// a successful login.
        /// </summary>
        private void setDisplay()
        {
            // Host and port come from the HTTP client's base address rather than from the text
            // typed into the host box.
            var uri = Shared.dwconn.HttpClient.BaseAddress;

            // A Windows login stores no username, so a fixed label is shown instead.
            unBlock.Text = Shared.appdata.IsDWLogin ? Shared.appdata.creds.un : "Windows user";
            orgBlock.Text = Shared.appdata.creds.org;
            hostBlock.Text = uri.Host;
            portBlock.Text = uri.Port.ToString();
            dwversionBlock.Text = Shared.dwconn.ServiceDescription.Version;
            FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            wiversionBlock.Text = fileVersionInfo.FileVersion;
            networkBlock.Text = uri.Host;
            // Shows only the first address DNS returns for the host, whichever address family that
            // is.
            ipBlock.Text = Dns.GetHostEntry(uri.Host).AddressList[0].ToString();
            osBlock.Text = Environment.OSVersion.VersionString;

            // Queries WMI for processors and shows the name of the first one only.
            hardwareBlock.Text =  (string)new ManagementObjectSearcher("select * from Win32_Processor").Get().Cast<ManagementObject>().First()["Name"];
        }
    }
}
