/*
 * Editor panel for one SMTP mail server. show fills the form from a MailServer or starts a new
 * one. saveServer checks the form, copies it into a fresh MailServer and writes that as XML under
 * the common application data folder. The test button sends a message with the same settings.
 * State is shared through Shared: saved users feed the recipient list, the server ID counter is
 * advanced and persisted, and saved servers and mail jobs are updated in place. checkValidity runs
 * before setServer, which relies on it because it converts the port text with no check of its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;

using LorriTo.REST.NM.Models;
using LorriTo.REST.NM.Resources;
using UI = LorriTo.REST.NM.Resources.UI;
using LorriTo.REST.NotificationManagement.Properties;
using KCLibs.DocuWare.Api;
using CGLibs.Serialization;
using Convertor = CGLibs.Serialization.Convertor;

namespace LorriTo.REST.NotificationManagement
{
    /// <summary>
    /// Interaction logic for mailServer.xaml
    /// </summary>
    public partial class mailServer : UserControl
    {
        #region mailserver properties

        /// <summary>
        /// The server being edited; show replaces it with the one passed in, and setServer swaps it
        /// for a new object built from the form.
        /// </summary>
        MailServer bindServer { get; set; }
        
        /// <summary>
        /// Callback handed in by show and run by the save button, so saving is driven by the owner
        /// rather than by this panel.
        /// </summary>
        Action mainSave { get; set; }

        #endregion

        #region ctor 

        /// <summary>
        /// Starts with an empty MailServer and binds to itself. It stays hidden until show is
        /// called.
        /// </summary>
        public mailServer()
        {
            this.bindServer = new MailServer();
            InitializeComponent();
            DataContext = this;
            
            this.Visibility = Visibility.Hidden;
            // The chained assignment sets the thread's CurrentCulture and then its
            // CurrentUICulture to CultureInfo.CurrentUICulture, so both follow the UI culture.
            System.Threading.Thread.CurrentThread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CurrentUICulture;
        
        }
        #endregion

        #region tips

        /// <summary>
        /// Each MouseEnter handler pushes one resource string into the shared tip area, and
        /// controls_MouseLeave clears it again.
        /// </summary>
        private void objectName_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(UI.tips.mailServerName);
        }

        private void smtpServerBox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(UI.tips.smtpServerTip);
        }

        private void smtpPortBox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(UI.tips.smtpPortTip);
        }

        private void senderAddr_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(UI.tips.senderAddressTip);
        }

        private void enableSSLCheckBox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(UI.tips.enableSSLTip);
        }

        private void useAuthCheckBox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(UI.tips.useAuthTip);
        }

        private void usernameTextbox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(UI.tips.smtpUsernameTip);
        }

        private void passwordTextbox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(UI.tips.smtpPasswordTip);
        }

        private void networkCheckbox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(UI.tips.networkDeliveryTip);
        }

        private void iisCheckbox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(UI.tips.iisDeliveryTip);
        }

        private void directoryCheckbox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(UI.tips.directoryDeliveryTip);
        }

        private void recipientCombobox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(UI.tips.recipientTip);
        }

        private void testButton_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(UI.tips.testButtonMailServerTip);
        }
 

        private void controls_MouseLeave(object sender, MouseEventArgs e)
        {
            Shared.clearTip();
        }

        #endregion

        #region ui functions

        /// <summary>
        /// Run before the panel is used. The form is reset first so nothing from a previous server
        /// remains. With no server, a new one is named from the ID counter's current value, which
        /// is the ID saveServer assigns next if the counter is unchanged. Any exception is logged
        /// and shown in the status line, and the panel is then left in its previous visibility.
        /// </summary>
        public void show(Action in_mainSave, MailServer in_server = null)
        {
            try
            {
                mainSave = in_mainSave;
                
                //load list of target email recipients for test messages
                recipientCombobox.Items.Clear();
                // Only the email of each saved user is listed. The combobox text later becomes the
                // test recipient.
                foreach(NMUser u in Shared.savedUsers)
                    recipientCombobox.Items.Add(u.Email);

                //clear the screen to start
                smtpServerBox.Text = "";
                smtpPortBox.Text = "";
                senderAddr.Text = "";
                enableSSLCheckBox.IsChecked = false;
                sendAsyncCheckBox.IsChecked = false;
                useAuthCheckBox.IsChecked = false;
                usernameTextbox.Text = "";
                passwordTextbox.Password = "";
                networkCheckbox.IsChecked = true;
                directoryTextbox.Text = "";
                recipientCombobox.SelectedIndex = -1;

                //handle null null reference on a graceful way (create new mail server)
                if (in_server == null)
                {
                    bindServer = new MailServer();
                    bindServer.Name = objectName.Name = "MailServer" + Shared.appdata.mailServerID;
                }
                else
                {
                    bindServer = in_server;
                    objectName.Name = bindServer.Name;
                    smtpServerBox.Text = bindServer.Server;
                    smtpPortBox.Text = bindServer.Port.ToString();
                    senderAddr.Text = bindServer.SenderEmail;
                    enableSSLCheckBox.IsChecked = bindServer.UseSSL ? true : false;
                    sendAsyncCheckBox.IsChecked = bindServer.SendAsync ? true : false;
                    if (bindServer.UseAuth)
                    {
                        useAuthCheckBox.IsChecked = true;
                        // Credentials are loaded only when UseAuth is set, so un and pw are not
                        // called on servers without authentication.
                        usernameTextbox.Text = bindServer.Creds.un();
                        passwordTextbox.Password = bindServer.Creds.pw();
                    }
                    else
                    {
                        useAuthCheckBox.IsChecked = false;
                    }
                    // Network and IIS boxes are set straight from the delivery method. The
                    // directory box and path are filled only for a specified pickup directory.
                    networkCheckbox.IsChecked = bindServer.DeliveryMethod == System.Net.Mail.SmtpDeliveryMethod.Network;
                    iisCheckbox.IsChecked = bindServer.DeliveryMethod == System.Net.Mail.SmtpDeliveryMethod.PickupDirectoryFromIis;

                    if (bindServer.DeliveryMethod == System.Net.Mail.SmtpDeliveryMethod.SpecifiedPickupDirectory)
                    {
                        directoryCheckbox.IsChecked = true;
                        directoryTextbox.Text = bindServer.DeliveryDirectory;
                    }
                }
                Shared.DefaultTip = UI.tips.defaultMailServerTip;
                Visibility = Visibility.Visible;
            }
            catch(Exception ex)
            {
                Logger.writeLog(UI.server.failToShowLog, ex.Fullstack(), 0);
                status.Text = UI.server.failToShowDisp + ex.Message;
            }
        }        

        #endregion

        #region save logic

        /// <summary>
        /// Throws RequiredParamsNotSet naming the first empty required field instead of returning
        /// false, so callers handle failure in their catch blocks. User name and password are
        /// required only when authentication is checked.
        /// </summary>
        private bool checkValidity()
        {
            if (smtpServerBox.Text == "")
                throw new RequiredParamsNotSet("SMTP Server");

            if (smtpPortBox.Text == "")
                throw new RequiredParamsNotSet("SMTP Port");

            if (senderAddr.Text == "")
                throw new RequiredParamsNotSet("Sender");

            if (useAuthCheckBox.IsChecked == true)
            {
                if (usernameTextbox.Text == "")
                    throw new RequiredParamsNotSet("UserName");

                if (passwordTextbox.Password == "")
                    throw new RequiredParamsNotSet("Password");
            }

            return true;

        }

        /// <summary>
        /// Builds a new MailServer rather than editing the current one, keeping only the ID, so an
        /// ID of -1 still marks a server that has not been stored. Delivery is chosen in order
        /// network, then IIS, and otherwise the pickup directory, whose path is copied only in that
        /// last case.
        /// </summary>
        public void setServer()
        {

            //store id in case of update
            int id = bindServer.ID;

            //set new server values
            bindServer = new MailServer();
            bindServer.ID = id;
            bindServer.Name = objectName.Name;
            bindServer.Server = smtpServerBox.Text;
            // Convert.ToInt32 throws on non-numeric text; the port handler and checkValidity keep
            // this box to digits and non-empty.
            bindServer.Port = Convert.ToInt32(smtpPortBox.Text);
            bindServer.SenderEmail = senderAddr.Text;

            bindServer.UseSSL = enableSSLCheckBox.IsChecked == true;
            bindServer.SendAsync = sendAsyncCheckBox.IsChecked == true;

            //credentials
            if (useAuthCheckBox.IsChecked == true)
            {
                bindServer.UseAuth = true;
                bindServer.Creds = new LorriTo.REST.NM.Models.App.Credentials(usernameTextbox.Text, passwordTextbox.Password);
            }   

            //deliveryMethod
            if (networkCheckbox.IsChecked == true)
                bindServer.DeliveryMethod = System.Net.Mail.SmtpDeliveryMethod.Network;
            else if (iisCheckbox.IsChecked == true)
                bindServer.DeliveryMethod = System.Net.Mail.SmtpDeliveryMethod.PickupDirectoryFromIis;
            else //directory
            {
                bindServer.DeliveryMethod = System.Net.Mail.SmtpDeliveryMethod.SpecifiedPickupDirectory;
                bindServer.DeliveryDirectory = directoryTextbox.Text;
            }
        }

        /// <summary>
        /// Returns true only when a new server was created. An update returns false, as does a save
        /// stopped by a missing field once saveIncomplete is set. Other exceptions are logged and
        /// rethrown.
        /// </summary>
        public bool saveServer()
        {
            try
            {
                if (checkValidity())
                    setServer();
                else
                    return false;      

                bool created = false;
                //set id and save id // increment server id

                if (bindServer.ID == -1)
                {
                    // Post-increment: with a counter of 5 the server gets ID 5 and the counter
                    // becomes 6. App data is serialized at once so the counter is stored before
                    // the file is written.
                    bindServer.ID = Shared.appdata.mailServerID++; //container server id
                    Shared.serializeAppData();
                    created = true;
                }

                //save server to container 
                string containerDirectory = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/" + logPaths.appStoreFolder + Shared.organizationName + logPaths.mailServerFolder; //container of all servers
                
                if (!Directory.Exists(containerDirectory))
                    Directory.CreateDirectory(containerDirectory);

                // The file name is the ID plus ".xml" appended to the container path, for example
                // ID 5 gives "...5.xml". An update overwrites the same file.
                Convertor.Translate.ToXmlFile<MailServer>(bindServer, containerDirectory + bindServer.ID + ".xml", true);
                
                if(created)
                    Shared.savedServers.Add(bindServer);
                else
                {       
                    //update servers and mailjobs
                    for (int i = 0; i < Shared.savedServers.Count; i++)
                    {
                        if (Shared.savedServers[i].ID == bindServer.ID)
                        {
                            Shared.savedServers[i] = bindServer;
                            Shared.lastUpdatedMailServer = i;
                            break;
                        }
                    }

                    for (int i = 0; i < Shared.savedMailJobs.Count; i++)
                    {
                        if (Shared.savedMailJobs[i].Server?.ID == bindServer.ID)
                        {
                            Shared.savedMailJobs[i].Server = bindServer;
                            Shared.autoSaveMailJob(i);
                        }
                    }
                }
                return created;
            }
            catch(RequiredParamsNotSet ex)
            {
                // If showParamNotSetMessage returns true, the exception goes up to the caller.
                // Otherwise the save is marked incomplete and reported as not created.
                if (Shared.showParamNotSetMessage(ex.Message))
                    throw ex;
                Shared.saveIncomplete = true;
                return false;
            }
            catch (Exception ex)
            {
                Logger.writeLog(UI.server.failToSaveServerLog, ex.Fullstack(), 0);
                throw ex;
            }
        }

        #endregion

        #region UI buttons (save, delete, test)

        private void saveButton_Click(object sender, RoutedEventArgs e)
        {
            mainSave();
        }

        /// <summary>
        /// Delivery checkboxes trigger variety of UI changes, should be the only ones checked at a time;
        /// </summary>
        private void checkboxes_MutualExclusion(object sender, RoutedEventArgs e)
        {
            CheckBox s = sender as CheckBox;
            StackPanel sp = s.Parent as StackPanel;

            for (int i = 0; i < sp.Children.Count; i++)
            {
                CheckBox c = sp.Children[i] as CheckBox;

                if (s != c)
                    c.IsChecked = false;
            }
        }

        /// <summary>
        /// When no checkbox in the panel is left checked, the sender is checked again, so one
        /// delivery option stays selected.
        /// </summary>
        private void checkboxes_KeepOneChecked(object sender, RoutedEventArgs e)
        {
            CheckBox s = sender as CheckBox;
            StackPanel sp = s.Parent as StackPanel;

            //is at least one checked
            bool atLeastOne = false;
            for (int i = 0; i < sp.Children.Count; i++)
                if ((sp.Children[i] as CheckBox).IsChecked == true)
                {
                    atLeastOne = true;
                    break;
                }

            if (!atLeastOne)
                s.IsChecked = true;
        }

        /// <summary>
        /// Int32.TryParse accepts leading and trailing spaces, so " 25" passes the first check and
        /// the spaces are stripped by the second block.
        /// </summary>
        private void smtpPortBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            //remove invalid chars
            int temp;
            if(!Int32.TryParse(smtpPortBox.Text, out temp))
            {
                // Removes every character that is not a digit (typed or pasted), or else the
                // character before the caret, taken to be the one just typed. The handler is
                // detached so the edit does not re-enter it. Example: "25a" with the caret at 3
                // becomes "25" with the caret at 2.
                if(smtpPortBox.Text.Length > 1) //only remove the last character if invalid
                {
                    smtpPortBox.TextChanged -= new System.Windows.Controls.TextChangedEventHandler(this.smtpPortBox_TextChanged);
                    int i = smtpPortBox.SelectionStart - 1;
                    string digits = new string(smtpPortBox.Text.Where(char.IsDigit).ToArray());
                    smtpPortBox.Text = digits.Length < smtpPortBox.Text.Length ? digits : smtpPortBox.Text.Remove(smtpPortBox.SelectionStart - 1, 1);
                    smtpPortBox.Select(Math.Min(i, smtpPortBox.Text.Length), 0);
                    smtpPortBox.TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.smtpPortBox_TextChanged);
                }
                else //clear the screen (starting over on error subsequent error to clean stop part of cycle resetting the text again)
                {
                    // Covers a single bad character or empty text: the box is emptied and the
                    // caret moved to the start.
                    smtpPortBox.Text = "";
                    smtpPortBox.Select(0,0);
                }
            }

            //remove spaces
            if(smtpPortBox.Text.Contains(" "))
            {
                smtpPortBox.TextChanged -= new System.Windows.Controls.TextChangedEventHandler(this.smtpPortBox_TextChanged);
                // Example: "25 " with the caret at 3 becomes "25" with the caret at 2. The handler
                // is detached so the edit does not re-enter it.
                int i = smtpPortBox.SelectionStart - 1;
                smtpPortBox.Text = smtpPortBox.Text.Replace(" ", "");
                smtpPortBox.Select(i, 0);
                smtpPortBox.TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.smtpPortBox_TextChanged);
            }
            
        }

        /// <summary>
        /// Applies the form to bindServer through setServer without writing anything to disk, then
        /// sends a test message to the chosen recipient. A missing field is reported through
        /// Shared.showParamNotSetMessage, and any other error is logged and shown in a message box.
        /// </summary>
        private void testButton_Click(object sender, RoutedEventArgs e)
        {
            System.Net.Mail.SmtpClient client = null;
            try
            {
                if (checkValidity())
                    setServer();
                else
                    return;

                if (recipientCombobox.Text == "")
                    throw new RequiredParamsNotSet("Recipient");

                status.Text = UI.server.sendingMail;
                // Called before sending, because the synchronous path blocks the UI thread until
                // the server answers.
                status.Refresh();

                System.Net.Mail.MailMessage message = new System.Net.Mail.MailMessage(bindServer.SenderEmail, recipientCombobox.Text, "Test email from LorriTo Notification Management", Properties.Resources.DefaultResponse);
                message.IsBodyHtml = true;

                //create client
                client = new System.Net.Mail.SmtpClient(bindServer.Server, bindServer.Port);
                client.EnableSsl = bindServer.UseSSL;
                // Default credentials are used only when authentication is off. Otherwise a
                // NetworkCredential is built from the stored user name and password.
                client.UseDefaultCredentials = !bindServer.UseAuth;
                client.Credentials = bindServer.UseAuth ? new System.Net.NetworkCredential(bindServer.Creds.un(), bindServer.Creds.pw()) : null;
                client.DeliveryMethod = bindServer.DeliveryMethod;
                // Taken from the text box rather than bindServer. SmtpClient reads it only for a
                // specified pickup directory.
                client.PickupDirectoryLocation = directoryTextbox.Text;

                if (bindServer.SendAsync)
                {
                    client.SendCompleted += sendComplete;
                    // The message is passed as the user token. The client is disposed in
                    // sendComplete, not in finally.
                    client.SendAsync(message, message);
                }
                else
                {
                    client.Send(message);
                    status.Text = "";
                    MessageBox.Show(UI.server.sentSuccessfully);
                }
            }
            catch(RequiredParamsNotSet ex)
            {
                Shared.showParamNotSetMessage(ex.Message);
            }
            catch(Exception ex)
            {
                status.Text = "";
                Logger.writeLog(UI.server.mailFailedLog, ex.Fullstack(), 0);
                MessageBox.Show(UI.server.mailFailedDisp + ex.Message);
            }
            finally
            {
                //if not sending asynchronously, dispose of client after send because we are finished with it now
                if (!bindServer.SendAsync && client != null)
                    client.Dispose();
            }
        }

        /// <summary>
        /// Runs when an asynchronous test send ends. It clears the status line, reports failure,
        /// cancellation or success, and then disposes the SmtpClient that raised the event.
        /// </summary>
        void sendComplete(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                status.Text = "";
                Logger.writeLog(UI.server.mailFailedLog, e.Error.Fullstack(), 0);
                MessageBox.Show(UI.server.mailFailedDisp);
            }
            else if (e.Cancelled)
            {
                status.Text = "";
                Logger.writeLog(UI.server.mailCancelledLog, e.Error.Fullstack(), 0);
                MessageBox.Show(string.Format(UI.server.mailCancelledDisp, e.Error.Message));
            }
            else
            {
                status.Text = "";
                MessageBox.Show(UI.server.sentSuccessfully);
            }
            ((System.Net.Mail.SmtpClient)sender).Dispose();
        }
        #endregion
    }
}
