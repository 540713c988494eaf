/*
 * Login view that checks the entered server, organization and login, connects, and on success
 * saves the login and the organization names in Shared.appdata before showing the menu tree. The
 * constructor fills the fields from that saved data and, if remember login is set, raises the
 * connect button's Click at once. Two check boxes choose between Windows login and user-name
 * login; each handler switches the other box off, and the user fields are enabled only for
 * user-name login. Return moves focus through host, organization, user and password, and then
 * connects.
 */
using LorriTo.REST.DocuWareMethods;
using LorriTo.REST.Stapler.Resources;
using LoggerProject;
using DocuWare.Platform.ServerClient;
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace LorriTo.REST.Stapler
{
    /// <summary>
    /// Login view of the stapler window: connects to the server, keeps the login in the
    /// application data and loads the organization's staple jobs.
    /// </summary>
    public partial class loginManager : UserControl
    {
        public loginManager()
        {
            InitializeComponent();
            setAppData();
        }

        /// <summary>
        /// Each hover handler shows one help text from the tips resources, and leaving any of these
        /// controls clears it.
        /// </summary>
        private void winloginCheckbox_MouseEnter(object sender, MouseEventArgs e) => Shared.setTip(tips.windowsLoginTip);
        private void dwloginCheckbox_MouseEnter(object sender, MouseEventArgs e) => Shared.setTip(tips.docuWareLoginTip);
        private void hostTextbox_MouseEnter(object sender, MouseEventArgs e) => Shared.setTip(tips.hostTip);
        private void orgComboBox_MouseEnter(object sender, MouseEventArgs e) => Shared.setTip(tips.organizationNameTip);
        private void unTextbox_MouseEnter(object sender, MouseEventArgs e) => Shared.setTip(tips.dwUsernameTip);
        private void pwTextbox_MouseEnter(object sender, MouseEventArgs e) => Shared.setTip(tips.dwPasswordTip);
        private void connectButton_MouseEnter(object sender, MouseEventArgs e) => Shared.setTip(tips.connectButtonTip);
        private void controls_MouseLeave(object sender, MouseEventArgs e) => Shared.clearTip();

        /// <summary>
        /// The two login boxes work as a pair: one of them is always checked.
        /// </summary>
        private void dwloginCheckbox_CheckChanged(object sender, RoutedEventArgs e)
        {
            // While the control isn't loaded, checking this box leaves the Windows box and the
            // field states alone, so setup by InitializeComponent or setAppData doesn't override
            // them.
            if (dwloginCheckbox.IsChecked.GetValueOrDefault())
            {
                if (IsLoaded)
                {
                    winloginCheckbox.IsChecked = false;
                    orgComboBox.IsEnabled = unTextbox.IsEnabled = pwTextbox.IsEnabled = true;
                }
            }
            else if (winloginCheckbox.IsChecked == false)
                dwloginCheckbox.IsChecked = true;
        }

        private void winloginCheckbox_CheckChanged(object sender, RoutedEventArgs e)
        {
            // Only the host is needed for Windows login, because connectButton_Click requires user
            // and password only without it.
            if (winloginCheckbox.IsChecked.GetValueOrDefault())
            {
                dwloginCheckbox.IsChecked = false;
                orgComboBox.IsEnabled = unTextbox.IsEnabled = pwTextbox.IsEnabled = false;
            }
            else if (dwloginCheckbox.IsChecked == false)
                winloginCheckbox.IsChecked = true;
        }

        private void hostTextbox_KeyDown(object sender, KeyEventArgs e)
        {
            // With user-name login, Return goes on to the organization box; with Windows login, it
            // connects at once by calling the click handler.
            if (e.Key != Key.Return) return;
            if (dwloginCheckbox.IsChecked.GetValueOrDefault()) orgComboBox.Focus();
            else connectButton_Click(sender, e);
        }

        private void orgComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return) unTextbox.Focus();
        }

        private void unTextbox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return) pwTextbox.Focus();
        }

        private void pwTextbox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return) connectButton.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
        }

        /// <summary>
        /// Fills the fields from the saved login; with "remember login" it connects at once.
        /// </summary>
        public void setAppData()
        {
            // The box offers every organization name saved by earlier connects;
            // connectButton_Click adds new ones to this list.
            foreach (string org in Shared.appdata.organizations)
                orgComboBox.Items.Add(org);
            if (Shared.appdata.creds != null)
            {
                hostTextbox.Text = Shared.appdata.creds.host;
                orgComboBox.Text = Shared.appdata.creds.org;
                // A saved Windows login checks the Windows box instead, and its handler unchecks
                // the other box and disables the user fields.
                if (Shared.appdata.IsDWLogin)
                {
                    unTextbox.Text = Shared.appdata.creds.un;
                    // The saved password is put back only with remember login.
                    if (Shared.appdata.rememberLogin)
                        pwTextbox.Password = Shared.appdata.creds.pw;
                }
                else
                    winloginCheckbox.IsChecked = true;
            }
            rememberLoginCheckbox.IsChecked = Shared.appdata.rememberLogin;
            // This connect runs inside the constructor, before the control is shown; a failure is
            // reported in statusLabel like any other.
            if (Shared.appdata.rememberLogin)
                connectButton.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
        }

        private void connectButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The finally block enables the button again, also after the early returns for
                // missing input.
                connectButton.IsEnabled = false;
                bool winLogin = winloginCheckbox.IsChecked.GetValueOrDefault();
                if (string.IsNullOrEmpty(hostTextbox.Text))
                {
                    statusLabel.Text = login.enterServer;
                    return;
                }
                if (!winLogin && (string.IsNullOrEmpty(pwTextbox.Password) || string.IsNullOrEmpty(unTextbox.Text)))
                {
                    statusLabel.Text = login.finishEnterCreds;
                    return;
                }
                statusLabel.Text = login.connecting;
                // The status text is refreshed before the connect call, which blocks the UI thread
                // until it returns or throws.
                statusLabel.Refresh();
                Shared.dwconn = DWMethods.connectToDocuWare(pwTextbox.Password, unTextbox.Text, hostTextbox.Text, orgComboBox.Text, winLogin);

                // An empty organization box takes the first organization of the connection.
                Organization org = Shared.dwconn.Organizations.FirstOrDefault(o => o.Name == orgComboBox.Text) ?? Shared.dwconn.Organizations.First();
                // New organization names are appended without duplicates. If the connection has no
                // organizations, First above has already thrown into the catch, and the saved
                // login is left unchanged.
                foreach (Organization o in Shared.dwconn.Organizations)
                    if (!Shared.appdata.organizations.Contains(o.Name)) Shared.appdata.organizations.Add(o.Name);
                Shared.organizationId = org.Id;
                Shared.organizationName = org.Name;

                Shared.appdata.rememberLogin = rememberLoginCheckbox.IsChecked.Value;
                Shared.appdata.IsDWLogin = !winLogin;
                // With Windows login the credential is built from host and organization only.
                Shared.appdata.creds = winLogin
                    ? new Credentials.Credential(hostTextbox.Text, org.Name, true)
                    : new Credentials.Credential(unTextbox.Text, org.Name, hostTextbox.Text, pwTextbox.Password);
                // The login is saved before the stored objects are loaded and the menu tree is
                // shown, so it is kept even if those later steps throw.
                Shared.serializeAppData();
                Shared.deserializeStoredObjects();
                statusLabel.Text = login.welcome;
                Shared.showMenuTree();
            }
            catch (Exception ex)
            {
                // The user sees the failure text plus the exception message, while the full
                // exception goes to the log. Nothing is logged if there is no STAPLER log writer.
                statusLabel.Text = login.failToConnectDisp + ex.Message;
                LogFactory.GetLogWriter("STAPLER")?.Log(TraceEventType.Verbose, $"{login.failToConnectLog}\n{ex}", true);
            }
            finally
            {
                connectButton.IsEnabled = true;
            }
        }
    }
}
