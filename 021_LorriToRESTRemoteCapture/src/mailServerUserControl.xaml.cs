/*
 * Edits one MailServer's settings. The constructor either starts a new server, loads one from its
 * XML file, or loads a copy reset to unsaved. The MailServer is the DataContext, so form fields
 * bind to it, while the password box is copied by hand in both directions. SaveObject validates
 * the required fields and gives an unsaved server the next ID from Shared.appdata.mailServerID. It
 * then registers or updates the server through Shared and writes it to XML. The remaining handlers
 * show tips on hover, keep numeric boxes to digits, and send a test email.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using LorriTo.REST.RemoteCapture.Properties;
using LorriTo.REST.RC.Models.Mail;
using LorriTo.REST.RC.Models.App;
using CGLibs.Serialization.Convertor;
using LorriTo.REST.RC.Models.Logging;
using LorriTo.REST.RC.Resources;

namespace LorriTo.REST.RemoteCapture
{
    public partial class mailServerUserControl : UserControl, ISaveable
    {
        /// <summary>
        /// Mirrors the MailServer's ID; -1 means the server has not been saved yet.
        /// </summary>
        public int ObjectID { get; set; }
        /// <summary>
        /// Tree item whose Items are refreshed after a successful save.
        /// </summary>
        TreeViewItem updateTvi;

        public mailServerUserControl(TreeViewItem in_updateTvi, StoredObject objectLoc = null, bool isCopy = false)
        {
            try
            {
                InitializeComponent();
                updateTvi = in_updateTvi;
                MailServer ms = null;
                if (objectLoc == null)
                {
                    // The name uses the current counter, but the counter only advances in
                    // SaveObject. Until then the server keeps ID -1.
                    ms = new MailServer() { Name = "MailServer" + Shared.appdata.mailServerID };
                    ObjectID = -1;
                }
                else
                {
                    ms = Translate.FromXmlFile<MailServer>(objectLoc.Path);
                    if (isCopy)
                    {
                        ms.Name = "MailServer" + Shared.appdata.mailServerID;
                        // A copy keeps every setting, including the password, but gets ID -1 and a
                        // fresh name. Saving it therefore creates a new server instead of
                        // overwriting the source.
                        ms.ID =ObjectID = -1;
                    }
                    else
                    {
                        ObjectID = ms.ID;
                    }
                    // The password is set directly on the PasswordBox rather than bound;
                    // SaveObject and testButton_Click copy it back.
                    passwordTextbox.Password = ms.Creds.pw;
                }
                objectName.Name = ms.Name;
                this.DataContext = ms;
            }
            catch (Exception e)
            {
                Logger.writeLog(LorriTo.REST.RC.Resources.mailServerUC.failInitMSWinLog, e);
                MessageBox.Show(LorriTo.REST.RC.Resources.mailServerUC.failInitMSWinDisp + e.Message);
            }
        }

        private void objectName_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(LorriTo.REST.RC.Resources.tips.mailServerName);
        }

        private void smtpServerBox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(LorriTo.REST.RC.Resources.tips.smtpServerTip);
        }

        private void smtpPortBox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(LorriTo.REST.RC.Resources.tips.smtpPortTip);
        }

        private void senderAddr_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(LorriTo.REST.RC.Resources.tips.senderAddressTip);
        }

        private void recipientAddr_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(LorriTo.REST.RC.Resources.tips.recipientAddressTip);
        }

        private void timeoutBox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(LorriTo.REST.RC.Resources.tips.timeoutTip);
        }

        private void enableSSLCheckBox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(LorriTo.REST.RC.Resources.tips.enableSSLTip);
        }

        private void useAuthCheckBox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(LorriTo.REST.RC.Resources.tips.useAuthTip);
        }

        private void usernameTextbox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(LorriTo.REST.RC.Resources.tips.smtpUsernameTip);
        }

        private void passwordTextbox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(LorriTo.REST.RC.Resources.tips.smtpPasswordTip);
        }

        private void deliveryType_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(LorriTo.REST.RC.Resources.tips.deliveryTip);
        }

        private void recipientCombobox_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(LorriTo.REST.RC.Resources.tips.recipientTip);
        }

        private void testButton_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(LorriTo.REST.RC.Resources.tips.testButtonMailServerTip);
        }

        /// <summary>
        /// Shared MouseLeave handler for all hinted controls.
        /// </summary>
        private void controls_MouseLeave(object sender, MouseEventArgs e)
        {
            Shared.clearTip();
        }

        /// <summary>
        /// Checks fields in order and throws RequiredParamsNotSet naming the first empty one, so it
        /// never returns false. Username and password are required only when authentication is
        /// checked.
        /// </summary>
        private bool CheckValidity()
        {
            //make sure everything is filled
            if (string.IsNullOrWhiteSpace(smtpServerBox.Text))
                throw new RequiredParamsNotSet(LorriTo.REST.RemoteCapture.Properties.Resources.smtpServer);
            if (string.IsNullOrWhiteSpace(smtpPortBox.Text))
                throw new RequiredParamsNotSet(LorriTo.REST.RemoteCapture.Properties.Resources.smtpPort);
            if (string.IsNullOrWhiteSpace(senderAddr.Text))
                throw new RequiredParamsNotSet(LorriTo.REST.RemoteCapture.Properties.Resources.senderEmail);
            if (string.IsNullOrWhiteSpace(recipientAddr.Text))
                throw new RequiredParamsNotSet(LorriTo.REST.RemoteCapture.Properties.Resources.recipientEmail);            
            if (useAuthCheckBox.IsChecked.Value)
            {
                if (string.IsNullOrWhiteSpace(usernameTextbox.Text))
                    throw new RequiredParamsNotSet(LorriTo.REST.RemoteCapture.Properties.Resources.domainUN);
                if (string.IsNullOrWhiteSpace(passwordTextbox.Password))
                    throw new RequiredParamsNotSet(LorriTo.REST.RemoteCapture.Properties.Resources.pw);
            }            

            return true;  //returns true if successful
        }

        public void SaveObject()
        {
            try
            {
                // Validation runs first, so nothing is numbered or written when a required field
                // is empty.
                CheckValidity();
                var ob = (MailServer)this.DataContext;
                ob.Name = objectName.Name;
                ob.Creds.pw = passwordTextbox.Password;

                string filePath = null;
                if (ob.ID == -1) //new 
                {
                    // Post-increment: with the counter at 4, the server gets ID 4 and the counter
                    // becomes 5. App data is serialized at once so that ID is not handed out
                    // again.
                    ObjectID = ob.ID = Shared.appdata.mailServerID++;
                    Shared.serializeAppData();
                    // addMailServer and updateMailServer return the path that the XML is then
                    // written to.
                    filePath = Shared.addMailServer(ob);
                }
                else
                    filePath = Shared.updateMailServer(ob);

                Translate.ToXmlFile<MailServer>(ob, filePath);
            }
            catch (RequiredParamsNotSet e)
            {
                // The exception is rethrown only when Shared.showParamNotSetMessage returns true.
                if (Shared.showParamNotSetMessage(e.Message))
                    throw e;
            }
            catch(Exception e)
            {
                Logger.writeLog(LorriTo.REST.RC.Resources.mailServerUC.failSaveObjectLog, FullStackExceptions.FullStack(e));
                MessageBox.Show(LorriTo.REST.RC.Resources.mailServerUC.failSaveObjectDisp + e.Message);
                throw e;
            }
        }

        /// <summary>
        /// Exceptions from SaveObject are swallowed here, since SaveObject has already shown its
        /// own messages. The refresh and success message run only when SaveObject returns without
        /// throwing.
        /// </summary>
        private void saveButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveObject();                
                updateTvi.Items.Refresh();
                MessageBox.Show(LorriTo.REST.RC.Resources.mailServerUC.objectSaveSuccessful);
            }
            catch { }
        }

        /// <summary>
        /// The handler is detached while it edits Text so its own change does not re-enter it. Every
        /// character that is not a digit (typed or pasted) is removed, or else the character before
        /// the caret. For example, "80a" with the caret at 3 becomes "80" with the caret at 2.
        /// </summary>
        private void numericTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            int num;
            TextBox tb = (TextBox)sender;
            // Int32.TryParse accepts a leading sign and surrounding white space, so "-12" is kept.
            // Spaces are handled by the check further down.
            bool success = Int32.TryParse(tb.Text, out num);
            if (!success)
            {
                if (tb.Text.Length > 1)
                {
                    tb.TextChanged -= new TextChangedEventHandler(numericTextBox_TextChanged);
                    int cursorPos = tb.SelectionStart - 1;
                    string digits = new string(tb.Text.Where(char.IsDigit).ToArray());
                    // When no character was non-digit, the text failed only by exceeding the Int32
                    // range. For example, "99999999999" loses the digit before the caret.
                    tb.Text = digits.Length < tb.Text.Length ? digits : tb.Text.Remove(tb.SelectionStart - 1, 1);
                    // cursorPos is clamped because removing several characters can leave the text
                    // shorter than the old caret position.
                    tb.Select(Math.Min(cursorPos, tb.Text.Length), 0);
                    tb.TextChanged += new TextChangedEventHandler(numericTextBox_TextChanged);
                }
                else
                {
                    // A single invalid character is cleared outright.
                    tb.Text = "";
                    tb.Select(0, 0);
                }               
            }     
            // Handles spaces that passed TryParse, such as "80 ", which becomes "80" with the
            // caret moved one place left.
            if (tb.Text.Contains(" "))
            {
                tb.TextChanged -= new TextChangedEventHandler(numericTextBox_TextChanged);
                int cursorPos = tb.SelectionStart - 1;
                tb.Text = tb.Text.Replace(" ", "");
                tb.Select(cursorPos, 0);
                tb.TextChanged += new TextChangedEventHandler(numericTextBox_TextChanged);
            }
        }

        private void testButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                status.Text = LorriTo.REST.RC.Resources.mailServerUC.sendingMail;
                status.Refresh();
                // The typed password is copied into the bound object so the test uses it even
                // before saving. That also changes the in-memory MailServer.
                var ob = (MailServer)this.DataContext;
                ob.Creds.pw = passwordTextbox.Password;
                // sendEmail is called synchronously in this handler. A failure lands in the catch,
                // which logs it and shows the message both in status and in a dialog.
                ob.sendEmail(LorriTo.REST.RemoteCapture.Properties.Resources.DefaultResponse);
                status.Text = LorriTo.REST.RC.Resources.mailServerUC.sendSuccessful;
                status.Refresh();
            }
            catch (Exception ex)
            {
                Logger.writeLog(LorriTo.REST.RC.Resources.mailServerUC.testMailFailedLog, ex);
                status.Text = LorriTo.REST.RC.Resources.mailServerUC.testMailFailedDisp + ex.Message;
                status.Refresh();
                MessageBox.Show(LorriTo.REST.RC.Resources.mailServerUC.testMailFailedDisp + ex.Message);
            }
        }    
    }
}
