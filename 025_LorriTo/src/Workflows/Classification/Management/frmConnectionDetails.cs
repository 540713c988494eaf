/*
 * Shows one connection's settings in editable controls and writes them back only when Save is
 * clicked. The constructor fills the controls from the connection and seeds the isValidated flag
 * from it. Test login updates that flag, ShowValidated displays it, and Save copies it back to the
 * connection. Test login works through the shared agent: it copies the proxy controls onto the
 * agent's proxy before connecting, so those proxy settings stay on the agent whichever button
 * later closes the dialog.
 */
using LorriTo.Accomplice;
using LorriTo.Workflows.Classification.Models;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LorriTo.Workflows.Classification.Management
{
    /// <summary>
    /// Edits one connection in place. Save writes the controls into the connection it was given
    /// and closes with DialogResult.OK; Test login signs in with the values as typed.
    /// </summary>
    public partial class frmConnectionDetails : Form
    {
        /// <summary>
        /// Last known login result: it starts as the connection's stored flag, is replaced by each
        /// Test login, and is what Save writes back.
        /// </summary>
        private bool isValidated;

        public frmConnectionDetails(IAgent agent, Connection connection)
        {
            InitializeComponent();
            Agent = agent;
            Connection = connection;

            // A connection from "+ Add" has only an id and a name. The proxy and both passwords
            // are created here, because the login and the settings hash read them.
            if (connection.Proxy is null) connection.Proxy = new ConnectionProxy();
            if (connection.Password is null) connection.Password = new SecurityString(string.Empty.ConvertToSecureString());
            if (connection.Proxy.Password is null) connection.Proxy.Password = new SecurityString(string.Empty.ConvertToSecureString());

            tbName.Text = connection.Name;
            tbUri.Text = connection.Uri;
            tbUserName.Text = connection.UserName;
            tbPassword.Text = connection.Password.GetDecryptedValue();
            tbDomain.Text = connection.Domain;
            tbOrganization.Text = connection.Organization;
            cbProxyEnabled.Checked = connection.Proxy.IsEnabled;
            cbUseDefaultProxy.Checked = connection.Proxy.UseDefaultProxy;
            cbUseDefaultCredentials.Checked = connection.Proxy.UseDefaultCredentials;
            tbProxyUri.Text = connection.Proxy.ProxyUri;
            tbProxyUserName.Text = connection.Proxy.UserName;
            tbProxyPassword.Text = connection.Proxy.Password.GetDecryptedValue();
            tbProxyDomain.Text = connection.Proxy.Domain;
            // The flag is set before ShowValidated so the label matches the stored state when the
            // dialog opens.
            isValidated = connection.IsValidated;
            ShowValidated();
        }

        private IAgent Agent { get; }

        public Connection Connection { get; }

        private void ShowValidated()
        {
            // Shows a green "True" or a red "False"; every change of isValidated is followed by a
            // call here.
            lblValidated.ForeColor = isValidated ? Color.YellowGreen : Color.Red;
            lblValidated.Text = isValidated ? "True" : "False";
        }

        private async void btnTestLogin_Click(object sender, EventArgs e)
        {
            // The button stays disabled until the finally block, so a second click cannot start an
            // overlapping login while this async void handler is awaiting.
            btnTestLogin.Enabled = false;
            Cursor = Cursors.WaitCursor;
            try
            {
                Agent.Proxy.IsEnabled = cbProxyEnabled.Checked;
                Agent.Proxy.UseDefaultProxy = cbUseDefaultProxy.Checked;
                Agent.Proxy.UseDefaultCredentials = cbUseDefaultCredentials.Checked;
                // Blank or whitespace text gives no proxy address (null); any other text must
                // parse as an absolute URI, otherwise the Uri constructor throws and the catch
                // below reports it.
                Agent.Proxy.ProxyUri = string.IsNullOrWhiteSpace(tbProxyUri.Text) ? null : new Uri(tbProxyUri.Text);
                Agent.Proxy.Credentials = new Accomplice.Security.ProxyCredential(tbProxyUserName.Text, tbProxyPassword.Text, tbProxyDomain.Text);

                // An empty or malformed server URL also throws here and ends in the catch, leaving
                // the connection marked not validated.
                var result = await Agent.ConnectAsync(new Accomplice.Security.ServiceHost(new Uri(tbUri.Text), "docuware-connector"),
                    new Accomplice.Security.Credential(tbUserName.Text, tbPassword.Text, Accomplice.Security.AuthenticationType.DocuWare));
                isValidated = result.IsAuthenticated;
                ShowValidated();
                // A rejected login is not an exception: the flag is already false, and the
                // service's ResultText is shown.
                if (!result.IsAuthenticated)
                {
                    MessageBox.Show(this, result.ResultText, "Login failed");
                }
            }
            catch (Exception ex)
            {
                // Any exception, from URI parsing or from the connect call, counts as a failed
                // login.
                isValidated = false;
                ShowValidated();
                MessageBox.Show(this, ex.Message, "Login failed");
            }
            finally
            {
                Cursor = Cursors.Default;
                btnTestLogin.Enabled = true;
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            Connection.Name = tbName.Text;
            Connection.Uri = tbUri.Text;
            Connection.UserName = tbUserName.Text;
            // Both passwords are stored as new SecurityString instances built from the typed text.
            // The proxy address is kept as raw text here, whereas Test login parses it.
            Connection.Password = new SecurityString(tbPassword.Text.ConvertToSecureString());
            Connection.Domain = tbDomain.Text;
            Connection.Organization = tbOrganization.Text;
            Connection.Proxy.IsEnabled = cbProxyEnabled.Checked;
            Connection.Proxy.UseDefaultProxy = cbUseDefaultProxy.Checked;
            Connection.Proxy.UseDefaultCredentials = cbUseDefaultCredentials.Checked;
            Connection.Proxy.ProxyUri = tbProxyUri.Text;
            Connection.Proxy.UserName = tbProxyUserName.Text;
            Connection.Proxy.Password = new SecurityString(tbProxyPassword.Text.ConvertToSecureString());
            Connection.Proxy.Domain = tbProxyDomain.Text;
            Connection.IsValidated = isValidated;
            // The caller can read DialogResult.OK to learn that Connection was changed.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Connection keeps its earlier values.
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
