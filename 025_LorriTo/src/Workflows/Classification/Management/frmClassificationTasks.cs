/*
 * Edits one classification task: the user picks a saved connection, the agent logs in, and then
 * the organization, file cabinet, cabinet fields and dialogs are loaded into cascading combo boxes
 * whose choices are written back into the task. Control runs from Load to Onconnect (a background
 * task), then to OnAuthenticated on the UI thread; selecting an organization runs
 * OnOrganizationSelectionMade, which calls OnCabinetChanged to rebuild the field lists that the
 * Indexing and Classifications tabs reselect from the task when entered. visualTabs1_Selecting
 * gates every tab but Connection on the task's connection being the live one. IsTabApplyRequired
 * is the shared dirty flag: nearly every handler sets it, only a completed Apply clears it, and
 * lblClose refuses to close while it is set. IsBusy disables the form and shows a Busy overlay
 * around long operations.
 */
using MinoZa.DevNet.Utils.UI;
using LorriTo.Accomplice.customs;
using LorriTo.Accomplice.Organizations;
using LorriTo.Accomplice.Organizations.FileCabinets;
using LorriTo.Accomplice.Organizations.FileCabinets.Dialogs;
using LorriTo.Accomplice.Organizations.FileCabinets.Metadata;
using LorriTo.Workflows.Classification.Management.Lists;
using LorriTo.Workflows.Classification.Models;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace LorriTo.Workflows.Classification.Management
{
    public class frmClassificationTasks : Form
    {
        /// <summary>
        /// Set once the Indexing tab has loaded the task's completion updates into its controls.
        /// Apply reads the radio buttons and text boxes back only when this is true, so a task
        /// whose Indexing tab was never opened keeps its stored modes and values instead of taking
        /// the designer defaults, where "None" is checked.
        /// </summary>
        private bool IsTabIndexingInitialized = false;
        /// <summary>
        /// Starts true, so a freshly opened form cannot be closed through lblClose until Apply has
        /// run once without an exception. The Cancel button ignores it.
        /// </summary>
        private bool IsTabApplyRequired { get; set; } = true;

        /// <summary>
        /// Used for a new task: the form starts from a blank ClassificationTask. The agent and
        /// settings passed here serve every connect, lookup and the test window.
        /// </summary>
        public frmClassificationTasks(Accomplice.IAgent agent, ClassificationSettings settings)
        {
            this.InitializeComponent();
            this.Agent = agent;
            this.Settings = settings;
            this.Task = new ClassificationTask();
        }

        /// <summary>
        /// Used to edit an existing task: the chained constructor builds the form and the blank
        /// task first, then the blank task is replaced. Apply and the immediate writes in the
        /// Search handlers change this same object.
        /// </summary>
        public frmClassificationTasks(Accomplice.IAgent agent, ClassificationSettings settings, ClassificationTask task) : this(agent, settings)
        {
            this.Task = task;
        }



        /// <summary>
        /// The same agent is handed to frmClassificationTest, so both forms share one login.
        /// </summary>
        private Accomplice.IAgent Agent { get; set; }

        private ClassificationSettings Settings { get; set; }

        /// <summary>
        /// Public so the caller can read the edited task once the form closes with DialogResult.OK.
        /// </summary>
        public ClassificationTask Task { get; set; }

        /// <summary>
        /// The connection the agent last logged in with. Onconnect and visualTabs1_Selecting
        /// compare its ConnectionId with Task.ConnectionId to decide whether a new login is needed.
        /// </summary>
        private Connection Current { get; set; }


        /// <summary>
        /// The overlay shown while busy; a new one is created on each switch to busy.
        /// </summary>
        private Busy _busy;

        /// <summary>
        /// Write-only switch. True disables the form, disposes any earlier overlay and shows a new
        /// Busy owned by this form; false disposes the overlay and gives focus back to the form.
        /// The two branches do the same work; the first marshals it with Invoke because Onconnect
        /// sets this from a thread-pool task.
        /// </summary>
        private bool IsBusy
        {
            set
            {
                if (InvokeRequired)
                {
                    Invoke(
                        new System.Action(() =>
                        {
                            Enabled = !value;
                            if (value)
                            {
                                if (_busy != null)
                                {
                                    if (_busy.Visible)
                                    {
                                        _busy.Hide();
                                    }
                                    _busy.Dispose();
                                }
                                _busy = new Busy();
                                _busy.Show(this);
                            }
                            else
                            {
                                if (_busy != null)
                                {
                                    if (_busy.Visible)
                                    {
                                        _busy.Hide();
                                    }
                                    _busy.Dispose();
                                }
                                Focus();
                            }
                        })
                    );
                }
                else
                {
                    Enabled = !value;
                    if (value)
                    {
                        if (_busy != null)
                        {
                            if (_busy.Visible)
                            {
                                _busy.Hide();
                            }
                            _busy.Dispose();
                        }
                        _busy = new Busy();
                        _busy.Show(this);
                    }
                    else
                    {
                        if (_busy != null)
                        {
                            if (_busy.Visible)
                            {
                                _busy.Hide();
                            }
                            _busy.Dispose();
                        }
                        Focus();
                    }
                }
            }
        }


        #region connection stuff

        /// <summary>
        /// Fills the connection list and restores the task's saved connection and schedule. A
        /// placeholder string goes in at index 0, so every real connection sits at index 1 or
        /// above; cmbConnections_SelectedIndexChanged and Apply rely on that with their
        /// "SelectedIndex &gt; 0" checks.
        /// </summary>
        private void frmClassificationTasks_Load(object sender, EventArgs e)
        {
            try
            {
                this.cmbConnections.Items.Add("choose connection...");
                cmbConnections.SelectedIndex = 0;

                // The items are the settings' own Connection objects, so marking one validated
                // later changes the object held in Settings.
                foreach (Connection value in this.Settings.Connections)
                {
                    cmbConnections.Items.Add(value);
                }

                if (Task is object)
                {
                    // The index starts at -1 and is raised before each check, so it equals the
                    // current item's position: the placeholder is 0 and the second saved
                    // connection is 2.
                    int index = -1;
                    foreach (var item in cmbConnections.Items)
                    {
                        index += 1;
                        if (item.GetType() == typeof(Connection))
                        {
                            var item1 = item as Connection;
                            if (item1 is object && item1.ConnectionId == this.Task.ConnectionId)
                            {
                                cmbConnections.SelectedIndex = index;
                                // Only a connection already marked validated logs in automatically
                                // on load; otherwise the user presses Connect, or switching tabs
                                // starts the login.
                                if (item1.IsValidated)
                                {
                                    lblConnectionValidated.ForeColor = Color.YellowGreen;
                                    lblConnectionValidated.Text = "True";
                                    Onconnect(item1);
                                }
                            }

                        }
                    }

                    // A task without a schedule leaves the scheduler control at its defaults,
                    // which Apply will then store.
                    if (Task.Schedule is object)
                    {
                        schedulerControl1.SetSchedule(Task.Schedule);
                    }

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Logs the agent in with the given connection on a thread-pool task so the form stays
        /// responsive. When Current already matches this connection and the agent reports it is
        /// connected, the task returns at once; the finally still clears the busy state.
        /// </summary>
        private void Onconnect(Connection connection)
        {
            System.Threading.Tasks.Task.Run(async () =>
            {
                IsBusy = true;
                try
                {
                    if (this.Current is object && this.Current.ConnectionId == connection.ConnectionId && Agent.IsConnected)
                    {
                        return; //already connected
                    }

                    // A connection without proxy settings leaves the agent's proxy as it was. When
                    // ProxyUri is blank here the agent keeps its earlier proxy URI, whereas
                    // btnConnect_Click sets it to null.
                    if (connection.Proxy is object)
                    {
                        Agent.Proxy.IsEnabled = connection.Proxy.IsEnabled;
                        Agent.Proxy.UseDefaultProxy = connection.Proxy.UseDefaultProxy;
                        Agent.Proxy.UseDefaultCredentials = connection.Proxy.UseDefaultCredentials;
                        if (!string.IsNullOrWhiteSpace(connection.Proxy.ProxyUri))
                        {
                            Agent.Proxy.ProxyUri = new Uri(connection.Proxy.ProxyUri);
                        }
                        // Passwords are stored encrypted and decrypted only at the moment they are
                        // handed to the agent.
                        Agent.Proxy.Credentials = new Accomplice.Security.ProxyCredential(connection.Proxy.UserName, connection.Proxy.Password.GetDecryptedValue(), connection.Proxy.Domain);
                    }

                    // The service host is built from the connection's URI; an unparseable URI
                    // throws here and is shown by the catch below.
                    Accomplice.Security.AuthenticatedEventArgs args =
                        await Agent.ConnectAsync(
                            new Accomplice.Security.ServiceHost(new Uri(connection.Uri), "docuware-connector")
                            , new Accomplice.Security.Credential(connection.UserName, connection.Password.GetDecryptedValue(), Accomplice.Security.AuthenticationType.DocuWare)
                            );

                    // Current is set before OnAuthenticated runs, so the tab gate sees a matching
                    // connection as soon as the organizations start loading.
                    if (args.IsAuthenticated)
                    {
                        this.Current = connection;

                        // OnAuthenticated sets combo box data sources, so it runs on the UI
                        // thread.
                        this.Invoke(new Action(this.OnAuthenticated));
                    }
                    else
                    {
                        // On a refused login the service's result text is shown and Current keeps
                        // its previous value.
                        MessageBox.Show(args.ResultText);
                    }

                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    // Runs on every path, including the early return, so the form is enabled
                    // again.
                    IsBusy = false;
                }
            });
        }

        /// <summary>
        /// Fills the organization combo after a successful login. When the task has no
        /// OrganizationId, "1" is used for the lookup. The list is reselected to that organization,
        /// or to its first entry. That selection fires cmbOrganizations_SelectedIndexChanged, which
        /// loads the cabinets and restores the saved cabinet.
        /// </summary>
        private async void OnAuthenticated()
        {
            this.cmbOrganizations.DataSource = null;
            var org = await Agent.GetOrganizationAsync(string.IsNullOrWhiteSpace(Task.OrganizationId) ? "1" : Task.OrganizationId);
            // The message appears only when the task had its own organization ID; a miss on the
            // default "1" is silent and the first organization is used.
            if (org is null && !string.IsNullOrWhiteSpace(Task.OrganizationId))
            {
                MessageBox.Show("Error accessing assigned organization... Attempting to acquire next organization.");
            }

            var orgs = await Agent.GetOrganizationsAsync();

            if (orgs is object)
            {
                // The list is bound without a selection, so only the selection below loads the
                // cabinets; two loads at once would fill the field lists twice.
                this.cmbOrganizations.SelectedIndexChanged -= this.cmbOrganizations_SelectedIndexChanged;
                this.cmbOrganizations.DataSource = orgs;
                this.cmbOrganizations.SelectedIndex = -1;
                this.cmbOrganizations.SelectedIndexChanged += this.cmbOrganizations_SelectedIndexChanged;
            }
            // With no organizations the list stays without a selection, so no cabinets or fields
            // are loaded.
            if (orgs.Count > 0)
            {

                // The organization fetched above is chosen, or the first one when it was not
                // found. OnOrganizationSelectionMade stores the selected one in the task.
                this.cmbOrganizations.SelectedItem = orgs.FirstOrDefault(o => o.Id == org?.Id) ?? orgs[0];
            }
            else
            {
                this.cmbOrganizations.SelectedItem = null;
            }

            // A login counts as a change that needs Apply.
            IsTabApplyRequired = true;
        }

        #endregion connection stuff



        /// <summary>
        /// Gates tab switches. The Connection tab is always reachable; any other tab needs
        /// Task.ConnectionId set and the agent connected with that connection. If the agent is not
        /// yet connected, the login is started for the matching saved connection and the switch is
        /// cancelled, so the user selects the tab again once it finishes. Entering Indexing or
        /// Classifications reloads the task's stored values into that tab's controls.
        /// </summary>
        private void visualTabs1_Selecting(object sender, TabControlCancelEventArgs e)
        {
            try
            {
                // Only the Selecting action is checked, and the Connection tab is matched by name
                // without regard to case.
                if (e.Action == TabControlAction.Selecting && e.TabPage.Name.Equals("tabConnection", StringComparison.OrdinalIgnoreCase) == false)
                {
                    if (Task is null || string.IsNullOrWhiteSpace(Task.ConnectionId))
                    {
                        SetError("A connection must be assigned prior to editing...");
                        e.Cancel = true;
                        return;
                    }

                    if (this.Current is null || Current.ConnectionId != Task.ConnectionId || Agent.IsConnected == false)
                    {
                        // The login runs in the background; the cancel below keeps the user on the
                        // current tab until it completes.
                        this.Onconnect(Settings.Connections.Where(m => m.ConnectionId == Task.ConnectionId).FirstOrDefault());
                        SetError("Connection is initializing...");
                        e.Cancel = true;
                        return;
                    }

                    // The Indexing field lists come from the selected cabinet, so without one the
                    // user is sent to the Search tab instead.
                    if (e.TabPage.Name.Equals("tabIndexing", StringComparison.OrdinalIgnoreCase))
                    {
                        if (this.cmbCabinets.SelectedItem is null)
                        {
                            MessageBox.Show("You must setup file cabinet from search tab");
                            visualTabsTask.SelectTab("tabSearch");
                            return;
                        }
                        // Fields are matched by DbName because the combo items are rebuilt by
                        // OnCabinetChanged and are not the same objects as those stored in the
                        // task. The loop does not stop at a match, so with duplicate DbNames the
                        // last one is selected.
                        if (this.Task.CompletionUpdateOne is object)
                        {
                            if (Task.CompletionUpdateOne.Field is object)
                            {
                                foreach (var item in cmbUpdateOneFields.Items)
                                {
                                    var item1 = item as CabinetField;
                                    if (item1 is object && item1.DbName == this.Task.CompletionUpdateOne.Field.DbName)
                                    {
                                        cmbUpdateOneFields.SelectedItem = item1;
                                    }
                                }
                            }
                            // UpdateMode.None has no case. The designer default keeps the "None"
                            // radio buttons checked, which already matches that mode.
                            switch (Task.CompletionUpdateOne.Mode)
                            {
                                case UpdateMode.OnFailure:
                                    tbOneFailure.Text = Task.CompletionUpdateOne.FailureValue;
                                    rbOneFailure.Checked = true;
                                    break;
                                case UpdateMode.OnSuccess:
                                    tbOneSuccess.Text = Task.CompletionUpdateOne.SuccessValue;
                                    rbOneSuccess.Checked = true;
                                    break;
                                case UpdateMode.OnSuccessOrFailure:
                                    tbOneFailure.Text = Task.CompletionUpdateOne.FailureValue;
                                    tbOneSuccess.Text = Task.CompletionUpdateOne.SuccessValue;
                                    rbOneSuccessOrFailure.Checked = true;
                                    break;
                            }
                        }
                        // Same reselection for the second completion update, with its own
                        // controls.
                        if (this.Task.CompletionUpdateTwo is object)
                        {
                            if (Task.CompletionUpdateTwo.Field is object)
                            {
                                foreach (var item in cmbUpdateTwoFields.Items)
                                {
                                    var item1 = item as CabinetField;
                                    if (item1 is object && item1.DbName == this.Task.CompletionUpdateTwo.Field.DbName)
                                    {
                                        cmbUpdateTwoFields.SelectedItem = item1;
                                    }
                                }
                            }
                            switch (Task.CompletionUpdateTwo.Mode)
                            {
                                case UpdateMode.OnFailure:
                                    tbTwoFailure.Text = Task.CompletionUpdateTwo.FailureValue;
                                    rbTwoFailure.Checked = true;
                                    break;
                                case UpdateMode.OnSuccess:
                                    tbTwoSuccess.Text = Task.CompletionUpdateTwo.SuccessValue;
                                    rbTwoSuccess.Checked = true;
                                    break;
                                case UpdateMode.OnSuccessOrFailure:
                                    tbTwoFailure.Text = Task.CompletionUpdateTwo.FailureValue;
                                    tbTwoSuccess.Text = Task.CompletionUpdateTwo.SuccessValue;
                                    rbTwoSuccessOrFailure.Checked = true;
                                    break;
                            }
                        }

                        // From here on Apply trusts the Indexing controls to reflect the task.
                        IsTabIndexingInitialized = true;

                    }

                    // Reselects the classification and memo fields by DbName and loads the ordered
                    // rule list. Because the task's values are read back on every entry, edits on
                    // this tab that were not applied are replaced when the tab is entered again.
                    if (e.TabPage.Name.Equals("tabClassifications", StringComparison.OrdinalIgnoreCase))
                    {
                        if (this.Task.ClassificationField is object)
                        {
                            foreach (var item in cmbClassificationField.Items)
                            {
                                var item1 = item as CabinetField;
                                if (item1 is object && item1.DbName == this.Task.ClassificationField.DbName)
                                {
                                    cmbClassificationField.SelectedItem = item1;
                                }
                            }
                        }

                        if (this.Task.FullTextMemoField is object)
                        {
                            foreach (var item in cmbFullTextMemoField.Items)
                            {
                                var item1 = item as CabinetField;
                                if (item1 is object && item1.DbName == this.Task.FullTextMemoField.DbName)
                                {
                                    cmbFullTextMemoField.SelectedItem = item1;
                                }
                            }
                        }

                        if (this.Task.Classifications is object)
                        {
                            // The grid receives the task's list as stored, in the order it has.
                            classificationListGrid1.SetOrderedList(Task.Classifications);
                        }

                        cbUseMemoForFullText.Checked = Task.IsFullTextSourceMemoField;
                        cbTextShotThenMemo.Checked = Task.IsTextShotFirstAlways;

                    }



                }
            }
            catch (Exception ex)
            {

                // Any failure while reloading a tab is shown and keeps the user on the current
                // tab.
                MessageBox.Show(ex.Message);
                e.Cancel = true;
            }

            // Runs after every attempt, including cancelled ones, so even switching tabs marks the
            // form as needing Apply.
            IsTabApplyRequired = true;
        }




        /// <summary>
        /// Shows a message in the header label for about five seconds. Calls from other threads are
        /// re-posted to the UI thread; a background task then waits 5000 ms and clears the label
        /// through Invoke.
        /// </summary>
        private void SetError(string message)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new System.Action<string>(SetError), message);
                return;
            }
            lblError.Text = message;

            System.Threading.Tasks.Task.Run(() =>
            {
                System.Threading.Tasks.Task.Delay(5000).GetAwaiter().GetResult();
                this.Invoke(new System.Action(() => { lblError.Text = ""; }));
            });
        }

        /// <summary>
        /// Logs in with the connection chosen in the combo, on the UI thread with await. Unlike
        /// Onconnect it always logs in again even when already connected, and on success it marks
        /// the connection validated and loads organizations directly, since it already runs on the
        /// UI thread.
        /// </summary>
        private async void btnConnect_Click(object sender, EventArgs e)
        {
            IsBusy = true;
            try
            {
                Connection connection = cmbConnections.SelectedItem as Connection;

                // Index 0 is the placeholder string, which the "as" cast turns into null, so it
                // lands here as well.
                if (connection is null)
                {
                    SetError("Please select a connection");
                    return;
                }

                // As in Onconnect, a connection without a proxy leaves the agent's proxy as it was.
                if (connection.Proxy is object)
                {
                    Agent.Proxy.IsEnabled = connection.Proxy.IsEnabled;
                    Agent.Proxy.UseDefaultProxy = connection.Proxy.UseDefaultProxy;
                    Agent.Proxy.UseDefaultCredentials = connection.Proxy.UseDefaultCredentials;
                    Agent.Proxy.ProxyUri = string.IsNullOrWhiteSpace(connection.Proxy.ProxyUri) ? null : new Uri(connection.Proxy.ProxyUri);
                    Agent.Proxy.Credentials = new Accomplice.Security.ProxyCredential(connection.Proxy.UserName, connection.Proxy.Password.GetDecryptedValue(), connection.Proxy.Domain);
                }

                var result =
                    await Agent.ConnectAsync(new Accomplice.Security.ServiceHost(new Uri(connection.Uri), "docuware-connector"),
                        new Accomplice.Security.Credential(connection.UserName, connection.Password.GetDecryptedValue(), Accomplice.Security.AuthenticationType.DocuWare));

                if (result.IsAuthenticated)
                {
                    lblConnectionValidated.ForeColor = Color.YellowGreen;
                    lblConnectionValidated.Text = "True";
                    // Set on the settings' own Connection object, which Load checks to decide
                    // whether to log in automatically next time.
                    connection.IsValidated = true;
                    this.Current = connection;
                    // The Search tab's organizations come from here once connected.
                    this.OnAuthenticated();
                }
                else
                {
                    // A refused login turns the label red and shows the service text through
                    // SetError instead of a message box.
                    lblConnectionValidated.ForeColor = Color.Red;
                    lblConnectionValidated.Text = "False";
                    SetError(result.ResultText);
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                IsBusy = false;
            }

            // Reached after the finally, including the placeholder case that returned early.
            IsTabApplyRequired = true;
        }


        /// <summary>
        /// Copies control state into Task in this order: connection, completion updates (only if
        /// the Indexing tab was loaded), schedule, classification and memo fields, the two flags
        /// and the rule list. A missing update field throws, the message is shown, and
        /// IsTabApplyRequired stays true; values copied before the throw remain in the task.
        /// </summary>
        private void btnApplyClassificationTask_Click(object sender, EventArgs e)
        {
            try
            {
                // Only a real connection at index 1 or above replaces the stored ConnectionId; the
                // placeholder keeps the old one.
                if (cmbConnections.SelectedIndex > 0)
                {
                    var connection = cmbConnections.SelectedItem as Connection;
                    if (connection is object)
                    {
                        Task.ConnectionId = connection.ConnectionId;
                    }
                }

                // Both completion updates are created if missing so the mode and value assignments
                // below, and later readers, never meet a null.
                if (this.Task.CompletionUpdateOne is null)
                {
                    this.Task.CompletionUpdateOne = new CompletionUpdate();
                }
                if (this.Task.CompletionUpdateTwo is null)
                {
                    this.Task.CompletionUpdateTwo = new CompletionUpdate();
                }

                if (IsTabIndexingInitialized)
                {
                    // The four radio buttons of each group share one panel, so only one is checked
                    // and only its assignment takes effect.
                    if (rbOneNone.Checked)
                    {
                        Task.CompletionUpdateOne.Mode = UpdateMode.None;
                    }

                    if (rbOneFailure.Checked)
                    {
                        Task.CompletionUpdateOne.Mode = UpdateMode.OnFailure;
                    }

                    if (rbOneSuccess.Checked)
                    {
                        Task.CompletionUpdateOne.Mode = UpdateMode.OnSuccess;
                    }

                    if (rbOneSuccessOrFailure.Checked)
                    {
                        Task.CompletionUpdateOne.Mode = UpdateMode.OnSuccessOrFailure;
                    }

                    if (rbTwoNone.Checked)
                    {
                        Task.CompletionUpdateTwo.Mode = UpdateMode.None;
                    }

                    if (rbTwoFailure.Checked)
                    {
                        Task.CompletionUpdateTwo.Mode = UpdateMode.OnFailure;
                    }

                    if (rbTwoSuccess.Checked)
                    {
                        Task.CompletionUpdateTwo.Mode = UpdateMode.OnSuccess;
                    }

                    if (rbTwoSuccessOrFailure.Checked)
                    {
                        Task.CompletionUpdateTwo.Mode = UpdateMode.OnSuccessOrFailure;
                    }

                    // Any mode other than None needs a target field; the throw stops Apply here
                    // with the message shown to the user.
                    if (Task.CompletionUpdateOne.Mode != UpdateMode.None)
                    {
                        if (cmbUpdateOneFields.SelectedIndex < 0)
                        {
                            throw new Exception("Please choose a field for index update field one");
                        }
                        // If the selection is not a CabinetField, the stored field is kept.
                        var item = cmbUpdateOneFields.SelectedItem as CabinetField;
                        if (item is object)
                        {
                            Task.CompletionUpdateOne.Field = item;
                        }
                    }

                    if (Task.CompletionUpdateTwo.Mode != UpdateMode.None)
                    {
                        if (cmbUpdateTwoFields.SelectedIndex < 0)
                        {
                            throw new Exception("Please choose a field for index update field two");
                        }
                        var item = cmbUpdateTwoFields.SelectedItem as CabinetField;
                        if (item is object)
                        {
                            Task.CompletionUpdateTwo.Field = item;
                        }
                    }

                    // Only the values for the chosen mode are copied. The other value keeps what
                    // the task had, so switching from OnSuccessOrFailure to OnFailure leaves the old SuccessValue
                    // stored.
                    switch (Task.CompletionUpdateOne.Mode)
                    {
                        case UpdateMode.OnFailure:
                            Task.CompletionUpdateOne.FailureValue = tbOneFailure.Text;
                            break;
                        case UpdateMode.OnSuccess:
                            Task.CompletionUpdateOne.SuccessValue = tbOneSuccess.Text;
                            break;
                        case UpdateMode.OnSuccessOrFailure:
                            Task.CompletionUpdateOne.FailureValue = tbOneFailure.Text;
                            Task.CompletionUpdateOne.SuccessValue = tbOneSuccess.Text;
                            break;
                    }

                    switch (Task.CompletionUpdateTwo.Mode)
                    {
                        case UpdateMode.OnFailure:
                            Task.CompletionUpdateTwo.FailureValue = tbTwoFailure.Text;
                            break;
                        case UpdateMode.OnSuccess:
                            Task.CompletionUpdateTwo.SuccessValue = tbTwoSuccess.Text;
                            break;
                        case UpdateMode.OnSuccessOrFailure:
                            Task.CompletionUpdateTwo.FailureValue = tbTwoFailure.Text;
                            Task.CompletionUpdateTwo.SuccessValue = tbTwoSuccess.Text;
                            break;
                    }

                }

                // The schedule is always taken from the control, even when the Schedule tab was
                // never opened; Load seeded the control with the task's schedule when one existed.
                Task.Schedule = schedulerControl1.CurrentSchedule;

                // Field combos overwrite the task only when something is selected; an empty
                // selection keeps the stored field.
                if (this.cmbClassificationField.SelectedIndex >= 0)
                {
                    CabinetField field = this.cmbClassificationField.SelectedItem as CabinetField;
                    if (field is object)
                    {
                        this.Task.ClassificationField = field;
                    }
                }

                if (this.cmbFullTextMemoField.SelectedIndex >= 0)
                {
                    CabinetField field = cmbFullTextMemoField.SelectedItem as CabinetField;
                    if (field is object)
                    {
                        this.Task.FullTextMemoField = field;
                    }
                }

                // The two check boxes are always written, even when the Classifications tab was
                // never entered and so still shows their designer defaults.
                Task.IsFullTextSourceMemoField = cbUseMemoForFullText.Checked;
                Task.IsTextShotFirstAlways = cbTextShotThenMemo.Checked;
                // An empty grid leaves the task's existing rule list untouched.
                if (classificationListGrid1.HasEntries)
                {
                    this.Task.Classifications = classificationListGrid1.GetOrderedList();
                }

                // Reached only when nothing above threw, so lblClose will now allow closing.
                IsTabApplyRequired = false;
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

        /// <summary>
        /// Closes with DialogResult.Cancel regardless of the dirty flag. Changes already written
        /// into Task, such as the organization, cabinet or dialog IDs set by the Search handlers,
        /// remain in the object.
        /// </summary>
        private void btnCancelClassificationTask_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }


        /// <summary>
        /// Only updates the "Validated" label from the chosen connection's IsValidated flag; it
        /// never logs in. The placeholder at index 0 always shows a red "False".
        /// </summary>
        private void cmbConnections_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (cmbConnections.SelectedIndex > 0)
                {
                    if ((cmbConnections.SelectedItem as Connection).IsValidated)
                    {
                        lblConnectionValidated.ForeColor = Color.YellowGreen;
                        lblConnectionValidated.Text = "True";
                    }
                    else
                    {
                        lblConnectionValidated.ForeColor = Color.Red;
                        lblConnectionValidated.Text = "False";
                    }
                }
                else
                {
                    lblConnectionValidated.ForeColor = Color.Red;
                    lblConnectionValidated.Text = "False";
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        #region search stuff
        /// <summary>
        /// OnAuthenticated detaches this handler while binding the list, so it fires only for the
        /// selection made afterwards or by the user.
        /// </summary>
        private void cmbOrganizations_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.OnOrganizationSelectionMade();
        }

        /// <summary>
        /// Loads the selected organization if needed, stores its Id in the task at once, and
        /// refills the cabinet list as a placeholder followed by the organization's cabinets. The
        /// task's cabinet is then reselected by Id and, because setting SelectedItem in code does
        /// not raise SelectionChangeCommitted, OnCabinetChanged is called directly. Exceptions here
        /// are caught without a message.
        /// </summary>
        private async void OnOrganizationSelectionMade()
        {
            IsBusy = true;
            try
            {
                if (cmbOrganizations.SelectedItem is object)
                {
                    cmbCabinets.Items.Clear();
                    var organization = cmbOrganizations.SelectedItem as IOrganization;
                    if (organization is object)
                    {
                        if (organization.IsLoaded == false)
                        {
                            await organization.LoadSelfAsync();
                        }

                        // Written immediately, not at Apply.
                        this.Task.OrganizationId = organization.Id;

                        var cabs = await organization.GetFileCabinetsAsync();

                        if (cabs is object)
                        {
                            cmbCabinets.Items.Add("select file cabinet...");
                            cmbCabinets.SelectedIndex = 0;
                            foreach (var item in cabs)
                            {
                                cmbCabinets.Items.Add(item);
                            }


                            // If the stored cabinet is not in this organization, the placeholder
                            // is selected and the field lists stay empty.
                            if (this.Task.Cabinet is object)
                            {
                                this.cmbCabinets.SelectedItem =
                                    cabs.Where(m => m.Id == this.Task.Cabinet.Id).FirstOrDefault();
                                if (cmbCabinets.SelectedItem is object)
                                {
                                    this.OnCabinetChanged();
                                }
                                else
                                {
                                    cmbCabinets.SelectedIndex = 0;
                                }
                            }

                        }
                    }
                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }

            IsTabApplyRequired = true;
        }


        /// <summary>
        /// Cabinet work is wired to SelectionChangeCommitted, which is raised only for selections
        /// the user makes, so code that sets SelectedItem does not trigger it.
        /// </summary>
        private void cmbCabinets_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
        private void cmbCabinets_SelectionChangeCommitted(object sender, EventArgs e)
        {
            OnCabinetChanged();
        }
        /// <summary>
        /// Rebuilds everything that depends on the cabinet. It first clears the dialog lists, label
        /// colors and all four field combos, so a failed load leaves them empty rather than showing
        /// the previous cabinet. It then loads the cabinet if needed, writes it into Task.Cabinet,
        /// refills the field lists, and binds the search and result dialogs, reselecting the task's
        /// stored dialog IDs.
        /// </summary>
        private async void OnCabinetChanged()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(OnCabinetChanged));
                return;
            }
            IsBusy = true;
            try
            {
                this.lblCabs.BackColor = System.Drawing.Color.Transparent;
                this.cmbSearchDialogs.DataSource = null;
                this.cmbResultDialogs.DataSource = null;
                this.lblSearchDialogs.BackColor = System.Drawing.Color.Transparent;

                this.lblResultDialogs.BackColor = System.Drawing.Color.Transparent;

                // The same CabinetField object is added to every list, so a selection in one list
                // holds the same instance as the others.
                cmbUpdateOneFields.Items.Clear();
                cmbUpdateTwoFields.Items.Clear();
                cmbClassificationField.Items.Clear();
                cmbFullTextMemoField.Items.Clear();
                if (cmbCabinets.SelectedItem is object)
                {
                    var cab = cmbCabinets.SelectedItem as ICabinet;
                    if (cab is object)
                    {
                        if (cab.IsLoaded == false)
                        {
                            await cab.LoadSelfAsync();
                        }

                        this.Task.Cabinet = cab.ConvertToFileCabinet();

                        // Only fields with local scope that are not dynamic are offered, and memo
                        // fields also go to the full-text memo list. For example, a text field A,
                        // a memo field B and a dynamic field C put A and B in the three main
                        // lists, B in the memo list, and C nowhere.
                        foreach (var item in cab.Fields.Where(m => m.Scope == FieldScope.Local && !(m.FieldType == FieldType.Dynamic)))
                        {
                            var item1 = item.ConvertToCabinetField();
                            this.cmbUpdateOneFields.Items.Add(item1);
                            this.cmbUpdateTwoFields.Items.Add(item1);
                            this.cmbClassificationField.Items.Add(item1);
                            if (item.FieldType == FieldType.Memo)
                            {
                                this.cmbFullTextMemoField.Items.Add(item1);
                            }

                        }

                        // The cabinet's Color string is used as a known color name to tint the
                        // cabinet label.
                        var clr = System.Drawing.Color.FromName(cab.Color);

                        this.lblCabs.BackColor = clr;

                        var dialogs_search = await cab.GetSearchDialogsAsync();
                        this.cmbSearchDialogs.DataSource = dialogs_search;
                        // Binding a data source selects the first item, so the selection is
                        // cleared; without a stored ID no dialog is preselected.
                        this.cmbSearchDialogs.SelectedItem = null;
                        if (!string.IsNullOrWhiteSpace(Task.SearchDialogId))
                        {
                            this.cmbSearchDialogs.SelectedItem = dialogs_search.Where(m => m.Id == Task.SearchDialogId).FirstOrDefault();
                            var item = cmbSearchDialogs.SelectedItem as IDialog;
                            if (item is object)
                            {
                                this.lblSearchDialogs.BackColor = System.Drawing.Color.FromName(item.Color);
                            }
                        }

                        // Same binding and reselection for result dialogs, against
                        // Task.ResultDialogId.
                        var dialogs_result = await cab.GetResultDialogsAsync();
                        this.cmbResultDialogs.DataSource = dialogs_result;
                        cmbResultDialogs.SelectedItem = null;
                        if (!string.IsNullOrWhiteSpace(Task.ResultDialogId))
                        {
                            this.cmbResultDialogs.SelectedItem = dialogs_result.Where(m => m.Id == Task.ResultDialogId).FirstOrDefault();
                            var item = cmbResultDialogs.SelectedItem as IDialog;
                            if (item is object)
                            {
                                this.lblResultDialogs.BackColor = System.Drawing.Color.FromName(item.Color);
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                IsBusy = false;
            }

            IsTabApplyRequired = true;
        }


        /// <summary>
        /// Stores the chosen search dialog ID in the task immediately and tints its label with the
        /// dialog's color; errors are ignored.
        /// </summary>
        private void cmbSearchDialogs_SelectionChangeCommitted(object sender, EventArgs e)
        {
            try
            {
                if (cmbSearchDialogs.SelectedItem is object)
                {
                    var item = cmbSearchDialogs.SelectedItem as IDialog;
                    if (item is object)
                    {
                        lblSearchDialogs.BackColor = System.Drawing.Color.FromName(item.Color);
                        this.Task.SearchDialogId = item.Id;
                    }
                }
            }
            catch (System.Exception)
            {
            }

            IsTabApplyRequired = true;
        }

        private void cmbSearchDialogs_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Same as the search dialog handler, for Task.ResultDialogId.
        /// </summary>
        private void cmbResultDialogs_SelectionChangeCommitted(object sender, EventArgs e)
        {
            try
            {
                if (cmbResultDialogs.SelectedItem is object)
                {
                    var item = cmbResultDialogs.SelectedItem as IDialog;
                    if (item is object)
                    {
                        lblResultDialogs.BackColor = Color.FromName(item.Color);
                        this.Task.ResultDialogId = item.Id;
                    }
                }
            }
            catch (System.Exception)
            {
            }

            IsTabApplyRequired = true;
        }

        private void cmbResultDialogs_SelectedIndexChanged(object sender, EventArgs e)
        {

        }


        /// <summary>
        /// Opens the query editor for the selected search dialog, seeded with the task's existing
        /// query when there is one. On OK the expression is stored in the task, and if the editor
        /// ran a search, the results are shown in the grid using the selected result dialog, or the
        /// first in the list, to shape the columns.
        /// </summary>
        private async void btnManageQuery_Click(object sender, EventArgs e)
        {
            try
            {
                dataGridView1.DataSource = null;
                if (cmbSearchDialogs.SelectedItem is object)
                {
                    var dialog = cmbSearchDialogs.SelectedItem as IDialog;
                    if (dialog is object)
                    {
                        if (dialog.IsLoaded == false)
                        {
                            await dialog.LoadSelfAsync();
                        }

                        SearchDialog sd;

                        if (Task.QueryExpression is object)
                        {
                            sd = new SearchDialog(dialog, Task.QueryExpression);
                        }
                        else
                        {
                            sd = new SearchDialog(dialog);
                        }

                        if (sd.ShowDialog() == DialogResult.OK)
                        {
                            this.Task.QueryExpression = sd.Expression;
                            if (sd.ResultIfSearch is object)
                            {
                                IDialog result;
                                if (cmbResultDialogs.SelectedItem is object)
                                {
                                    result = cmbResultDialogs.SelectedItem as IDialog;
                                }
                                else
                                {
                                    result = cmbResultDialogs.Items[0] as IDialog;
                                }

                                var dt = await sd.ResultIfSearch.ToDataTableAsync(result);
                                // At most one further page is fetched and merged, so the preview
                                // shows up to two pages of hits.
                                if (sd.ResultIfSearch.Count.HasMore)
                                {
                                    var next = await sd.ResultIfSearch.GetNextAsync();
                                    if (next is object)
                                    {
                                        var dt1 = await next.ToDataTableAsync(result);
                                        dt.Merge(dt1);
                                    }
                                }
                                dt.Columns["DWDOCID"].ColumnMapping = MappingType.Element;
                                this.dataGridView1.DataSource = dt;
                                foreach (DataGridViewColumn col in this.dataGridView1.Columns)
                                {
                                    // The generated column's header text is still the data
                                    // column's name at this point, so it is used to look up that
                                    // column's caption.
                                    col.HeaderText = dt.Columns[col.HeaderText].Caption;
                                }

                            }
                        }


                    }
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // Clears the busy state when the query work ends.
                IsBusy = false;
            }

            IsTabApplyRequired = true;
        }

        #endregion search stuff

        /// <summary>
        /// Closes the test window if it is open so it does not outlive this editor.
        /// </summary>
        private void frmClassificationTasks_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.test is object && this.test.IsDisposed == false && this.test.Visible)
            {
                this.test.Close();
            }
        }

        /// <summary>
        /// The form has no border, so this label serves as its close button. It refuses while
        /// changes are unapplied; otherwise it closes with DialogResult.OK for the caller.
        /// </summary>
        private void lblClose_Click(object sender, EventArgs e)
        {
            if (this.IsTabApplyRequired)
            {
                MessageBox.Show("Please apply your settings before closing or choose cancel");
                return;
            }
            else
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// Shared CheckedChanged handler for the four first-update radio buttons. It fires for the
        /// button being unchecked as well, so each branch acts only for the checked one: None hides
        /// the value panel, Success and Failure each show one value box, and Success-or-Failure
        /// shows both.
        /// </summary>
        private void rbOneNone_CheckedChanged(object sender, EventArgs e)
        {
            var item = sender as RadioButton;
            if (item == rbOneNone && item.Checked)
            {
                pnlOneValues.Visible = false;
            }
            if (item == rbOneSuccess && item.Checked)
            {
                pnlOneValues.Visible = true;
                pnlOneFailureValue.Visible = false;
                pnlOneSuccessValue.Visible = true;
            }
            if (item == rbOneFailure && item.Checked)
            {
                pnlOneValues.Visible = true;
                pnlOneFailureValue.Visible = true;
                pnlOneSuccessValue.Visible = false;
            }
            if (item == rbOneSuccessOrFailure && item.Checked)
            {
                pnlOneValues.Visible = true;
                pnlOneFailureValue.Visible = true;
                pnlOneSuccessValue.Visible = true;
                // Both value panels are docked to the top, so changing the z-order here changes
                // which of them is placed first.
                pnlOneFailureValue.BringToFront();
            }
        }

        /// <summary>
        /// Same visibility rules for the second update's radio buttons and panels.
        /// </summary>
        private void rbTwoNone_CheckedChanged(object sender, EventArgs e)
        {
            var item = sender as RadioButton;
            if (item == rbTwoNone && item.Checked)
            {
                pnlTwoValues.Visible = false;

            }
            if (item == rbTwoSuccess && item.Checked)
            {
                pnlTwoValues.Visible = true;
                pnlTwoFailureValue.Visible = false;
                pnlTwoSuccessValue.Visible = true;
            }
            if (item == rbTwoFailure && item.Checked)
            {
                pnlTwoValues.Visible = true;
                pnlTwoFailureValue.Visible = true;
                pnlTwoSuccessValue.Visible = false;
            }
            if (item == rbTwoSuccessOrFailure && item.Checked)
            {
                pnlTwoValues.Visible = true;
                pnlTwoFailureValue.Visible = true;
                pnlTwoSuccessValue.Visible = true;
                pnlTwoFailureValue.BringToFront();
            }
        }

        /// <summary>
        /// One test window is kept and reused until it is disposed.
        /// </summary>
        private frmClassificationTest test;

        /// <summary>
        /// Shows the test window without blocking, with the same Settings, Task and Agent, so
        /// changes it makes to Task.Classifications land in this form's task. Exceptions here are
        /// ignored.
        /// </summary>
        private void btnRunTest_Click(object sender, EventArgs e)
        {
            try
            {
                if (test is null || test.IsDisposed == true)
                {
                    test = new frmClassificationTest(Settings, Task, Agent);
                }
                test.FormClosing += (cs, ce) =>
                {
                    // A new task has no rule list until a rule is applied or added in the test.
                    if (Task.Classifications?.Count > classificationListGrid1.Count)
                    {
                        // The grid is reloaded sorted by PassPriority only when the task now holds
                        // more rules than the grid shows; for example, 3 rules in the task against
                        // 2 in the grid triggers a reload.
                        classificationListGrid1.SetOrderedList(Task.Classifications.OrderBy(c => c.PassPriority).ToList());
                    }
                };

                test.Show();
                // A minimized window is restored before it is brought to the front.
                if (test.WindowState == FormWindowState.Minimized)
                {
                    test.WindowState = FormWindowState.Normal;
                }
                test.BringToFront();
            }
            catch (Exception)
            {
            }
        }

        #region designer

        /// <summary>
        /// InitializeComponent never creates this container, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Left-aligned tab strip whose Selecting event runs visualTabs1_Selecting; all five pages
        /// are added to its TabPagesLocked collection.
        /// </summary>
        private MinoZa.DevNet.Utils.UI.Tabs.VisualTabs visualTabsTask;
        private System.Windows.Forms.TabPage tabSearch;
        private System.Windows.Forms.TabPage tabSchedule;
        private System.Windows.Forms.TabPage tabClassifications;
        private System.Windows.Forms.TabPage tabIndexing;
        private System.Windows.Forms.TabPage tabConnection;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblError;
        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.Label lblConnectionValidated;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Holds the placeholder string at index 0 followed by Connection objects shown by Name.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbConnections;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnCancelClassificationTask;
        private System.Windows.Forms.Button btnApplyClassificationTask;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.Button btnManageQuery;
        private System.Windows.Forms.ComboBox cmbResultDialogs;
        private System.Windows.Forms.Label lblResultDialogs;
        private System.Windows.Forms.ComboBox cmbSearchDialogs;
        private System.Windows.Forms.Label lblSearchDialogs;
        private System.Windows.Forms.ComboBox cmbCabinets;
        private System.Windows.Forms.Label lblCabs;
        private System.Windows.Forms.ComboBox cmbOrganizations;
        private System.Windows.Forms.Label label11;
        /// <summary>
        /// Seeded from Task.Schedule in Load and read back into the task by Apply.
        /// </summary>
        private SchedulerControl schedulerControl1;
        private System.Windows.Forms.Label lblClose;
        private System.Windows.Forms.Label label3;
        /// <summary>
        /// The field combos show DisplayName and have DbName as their ValueMember; code matches
        /// stored fields by DbName.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbClassificationField;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel pnlAISelection;
        private System.Windows.Forms.Button btnTrainAI;
        /// <summary>
        /// rbMatch starts checked; rbAI and btnTrainAI are disabled and hidden in the designer, and
        /// no code in this form reads them.
        /// </summary>
        private System.Windows.Forms.RadioButton rbMatch;
        private System.Windows.Forms.RadioButton rbAI;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Panel pnlUpdateFieldTwo;
        private System.Windows.Forms.Panel pnlTwoValues;
        private System.Windows.Forms.Panel pnlTwoFailureValue;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox tbTwoFailure;
        private System.Windows.Forms.Panel pnlTwoSuccessValue;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox tbTwoSuccess;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.RadioButton rbTwoSuccessOrFailure;
        private System.Windows.Forms.RadioButton rbTwoFailure;
        private System.Windows.Forms.RadioButton rbTwoSuccess;
        private System.Windows.Forms.RadioButton rbTwoNone;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ComboBox cmbUpdateTwoFields;
        private System.Windows.Forms.Panel pnlUpdateFieldOne;
        private System.Windows.Forms.Panel pnlOneValues;
        private System.Windows.Forms.Panel pnlOneFailureValue;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbOneFailure;
        private System.Windows.Forms.Panel pnlOneSuccessValue;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tbOneSuccess;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.RadioButton rbOneSuccessOrFailure;
        private System.Windows.Forms.RadioButton rbOneFailure;
        private System.Windows.Forms.RadioButton rbOneSuccess;
        private System.Windows.Forms.RadioButton rbOneNone;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cmbUpdateOneFields;
        private System.Windows.Forms.Button btnRunTest;
        private System.Windows.Forms.ComboBox cmbFullTextMemoField;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.CheckBox cbUseMemoForFullText;
        private System.Windows.Forms.CheckBox cbTextShotThenMemo;
        /// <summary>
        /// Edits the ordered rule list; loaded from Task.Classifications and read back by Apply
        /// only when it has entries.
        /// </summary>
        private LorriTo.Workflows.Classification.Management.Lists.ClassificationListGrid classificationListGrid1;

        /// <summary>
        /// Disposes the components container when there is one, then the form itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the borderless form: a top bar with the error and close labels, a bottom bar with
        /// Run Test, Apply and Cancel, and the five tabs. It wires Load, FormClosing, tab
        /// Selecting, button clicks and the combo events; cabinets and dialogs are wired to
        /// SelectionChangeCommitted, while organizations use SelectedIndexChanged. Both value
        /// panels start hidden with the "None" radio buttons checked, which matches
        /// UpdateMode.None.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.visualTabsTask = new MinoZa.DevNet.Utils.UI.Tabs.VisualTabs();
            this.tabConnection = new System.Windows.Forms.TabPage();
            this.btnConnect = new System.Windows.Forms.Button();
            this.lblConnectionValidated = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbConnections = new System.Windows.Forms.ComboBox();
            this.tabSearch = new System.Windows.Forms.TabPage();
            this.cmbResultDialogs = new System.Windows.Forms.ComboBox();
            this.lblResultDialogs = new System.Windows.Forms.Label();
            this.cmbSearchDialogs = new System.Windows.Forms.ComboBox();
            this.lblSearchDialogs = new System.Windows.Forms.Label();
            this.cmbCabinets = new System.Windows.Forms.ComboBox();
            this.lblCabs = new System.Windows.Forms.Label();
            this.cmbOrganizations = new System.Windows.Forms.ComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.btnManageQuery = new System.Windows.Forms.Button();
            this.tabIndexing = new System.Windows.Forms.TabPage();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label10 = new System.Windows.Forms.Label();
            this.pnlUpdateFieldTwo = new System.Windows.Forms.Panel();
            this.pnlTwoValues = new System.Windows.Forms.Panel();
            this.pnlTwoFailureValue = new System.Windows.Forms.Panel();
            this.label7 = new System.Windows.Forms.Label();
            this.tbTwoFailure = new System.Windows.Forms.TextBox();
            this.pnlTwoSuccessValue = new System.Windows.Forms.Panel();
            this.label8 = new System.Windows.Forms.Label();
            this.tbTwoSuccess = new System.Windows.Forms.TextBox();
            this.panel9 = new System.Windows.Forms.Panel();
            this.rbTwoSuccessOrFailure = new System.Windows.Forms.RadioButton();
            this.rbTwoFailure = new System.Windows.Forms.RadioButton();
            this.rbTwoSuccess = new System.Windows.Forms.RadioButton();
            this.rbTwoNone = new System.Windows.Forms.RadioButton();
            this.label9 = new System.Windows.Forms.Label();
            this.cmbUpdateTwoFields = new System.Windows.Forms.ComboBox();
            this.pnlUpdateFieldOne = new System.Windows.Forms.Panel();
            this.pnlOneValues = new System.Windows.Forms.Panel();
            this.pnlOneFailureValue = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.tbOneFailure = new System.Windows.Forms.TextBox();
            this.pnlOneSuccessValue = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.tbOneSuccess = new System.Windows.Forms.TextBox();
            this.panel5 = new System.Windows.Forms.Panel();
            this.rbOneSuccessOrFailure = new System.Windows.Forms.RadioButton();
            this.rbOneFailure = new System.Windows.Forms.RadioButton();
            this.rbOneSuccess = new System.Windows.Forms.RadioButton();
            this.rbOneNone = new System.Windows.Forms.RadioButton();
            this.label6 = new System.Windows.Forms.Label();
            this.cmbUpdateOneFields = new System.Windows.Forms.ComboBox();
            this.tabClassifications = new System.Windows.Forms.TabPage();
            this.panel4 = new System.Windows.Forms.Panel();
            this.cbTextShotThenMemo = new System.Windows.Forms.CheckBox();
            this.cbUseMemoForFullText = new System.Windows.Forms.CheckBox();
            this.cmbFullTextMemoField = new System.Windows.Forms.ComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.pnlAISelection = new System.Windows.Forms.Panel();
            this.btnTrainAI = new System.Windows.Forms.Button();
            this.rbMatch = new System.Windows.Forms.RadioButton();
            this.rbAI = new System.Windows.Forms.RadioButton();
            this.cmbClassificationField = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tabSchedule = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblClose = new System.Windows.Forms.Label();
            this.lblError = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnRunTest = new System.Windows.Forms.Button();
            this.btnCancelClassificationTask = new System.Windows.Forms.Button();
            this.btnApplyClassificationTask = new System.Windows.Forms.Button();
            this.classificationListGrid1 = new LorriTo.Workflows.Classification.Management.Lists.ClassificationListGrid();
            this.schedulerControl1 = new SchedulerControl();
            this.visualTabsTask.SuspendLayout();
            this.tabConnection.SuspendLayout();
            this.tabSearch.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.tabIndexing.SuspendLayout();
            this.panel3.SuspendLayout();
            this.pnlUpdateFieldTwo.SuspendLayout();
            this.pnlTwoValues.SuspendLayout();
            this.pnlTwoFailureValue.SuspendLayout();
            this.pnlTwoSuccessValue.SuspendLayout();
            this.panel9.SuspendLayout();
            this.pnlUpdateFieldOne.SuspendLayout();
            this.pnlOneValues.SuspendLayout();
            this.pnlOneFailureValue.SuspendLayout();
            this.pnlOneSuccessValue.SuspendLayout();
            this.panel5.SuspendLayout();
            this.tabClassifications.SuspendLayout();
            this.panel4.SuspendLayout();
            this.pnlAISelection.SuspendLayout();
            this.tabSchedule.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // visualTabsTask
            // 
            this.visualTabsTask.Alignment = System.Windows.Forms.TabAlignment.Left;
            this.visualTabsTask.Background = System.Drawing.Color.FromArgb(64, 64, 64);
            this.visualTabsTask.Controls.Add(this.tabConnection);
            this.visualTabsTask.Controls.Add(this.tabSearch);
            this.visualTabsTask.Controls.Add(this.tabIndexing);
            this.visualTabsTask.Controls.Add(this.tabClassifications);
            this.visualTabsTask.Controls.Add(this.tabSchedule);
            this.visualTabsTask.Cursor = System.Windows.Forms.Cursors.Default;
            this.visualTabsTask.DisabledTabBackground = System.Drawing.SystemColors.InactiveCaption;
            this.visualTabsTask.DisabledTabForeground = System.Drawing.SystemColors.InactiveCaptionText;
            this.visualTabsTask.Dock = System.Windows.Forms.DockStyle.Fill;
            this.visualTabsTask.Location = new System.Drawing.Point(0, 0);
            this.visualTabsTask.Name = "visualTabsTask";
            this.visualTabsTask.Padding = new System.Drawing.Point(20, 2);
            this.visualTabsTask.SelectedIndex = 0;
            this.visualTabsTask.SelectedTabBackground = System.Drawing.Color.SteelBlue;
            this.visualTabsTask.SelectedTabForeground = System.Drawing.Color.White;
            this.visualTabsTask.Size = new System.Drawing.Size(732, 607);
            this.visualTabsTask.TabBackground = System.Drawing.Color.FromArgb(54, 54, 54);
            this.visualTabsTask.TabForeground = System.Drawing.Color.WhiteSmoke;
            this.visualTabsTask.TabIndex = 0;
            this.visualTabsTask.TabPagesLocked.Add(this.tabConnection);
            this.visualTabsTask.TabPagesLocked.Add(this.tabSearch);
            this.visualTabsTask.TabPagesLocked.Add(this.tabIndexing);
            this.visualTabsTask.TabPagesLocked.Add(this.tabSchedule);
            this.visualTabsTask.TabPagesLocked.Add(this.tabClassifications);
            this.visualTabsTask.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.visualTabs1_Selecting);
            // 
            // tabConnection
            // 
            this.tabConnection.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.tabConnection.Controls.Add(this.btnConnect);
            this.tabConnection.Controls.Add(this.lblConnectionValidated);
            this.tabConnection.Controls.Add(this.label2);
            this.tabConnection.Controls.Add(this.label1);
            this.tabConnection.Controls.Add(this.cmbConnections);
            this.tabConnection.Location = new System.Drawing.Point(25, 4);
            this.tabConnection.Name = "tabConnection";
            this.tabConnection.Size = new System.Drawing.Size(703, 599);
            this.tabConnection.TabIndex = 4;
            this.tabConnection.Text = "Connection";
            // 
            // btnConnect
            // 
            this.btnConnect.BackColor = System.Drawing.Color.DodgerBlue;
            this.btnConnect.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnConnect.FlatAppearance.BorderSize = 0;
            this.btnConnect.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.btnConnect.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Silver;
            this.btnConnect.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnConnect.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnConnect.Location = new System.Drawing.Point(53, 149);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(230, 23);
            this.btnConnect.TabIndex = 4;
            this.btnConnect.Text = "Connect";
            this.btnConnect.UseVisualStyleBackColor = false;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // lblConnectionValidated
            // 
            this.lblConnectionValidated.AutoSize = true;
            this.lblConnectionValidated.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblConnectionValidated.ForeColor = System.Drawing.Color.Red;
            this.lblConnectionValidated.Location = new System.Drawing.Point(135, 109);
            this.lblConnectionValidated.Name = "lblConnectionValidated";
            this.lblConnectionValidated.Size = new System.Drawing.Size(42, 15);
            this.lblConnectionValidated.TabIndex = 3;
            this.lblConnectionValidated.Text = "False";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(50, 109);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(58, 15);
            this.label2.TabIndex = 2;
            this.label2.Text = "Validated";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(50, 75);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(69, 15);
            this.label1.TabIndex = 1;
            this.label1.Text = "Connection";
            // 
            // cmbConnections
            // 
            this.cmbConnections.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbConnections.DisplayMember = "Name";
            this.cmbConnections.FormattingEnabled = true;
            this.cmbConnections.Location = new System.Drawing.Point(138, 72);
            this.cmbConnections.Name = "cmbConnections";
            this.cmbConnections.Size = new System.Drawing.Size(447, 23);
            this.cmbConnections.TabIndex = 0;
            this.cmbConnections.SelectedIndexChanged += new System.EventHandler(this.cmbConnections_SelectedIndexChanged);
            // 
            // tabSearch
            // 
            this.tabSearch.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.tabSearch.Controls.Add(this.cmbResultDialogs);
            this.tabSearch.Controls.Add(this.lblResultDialogs);
            this.tabSearch.Controls.Add(this.cmbSearchDialogs);
            this.tabSearch.Controls.Add(this.lblSearchDialogs);
            this.tabSearch.Controls.Add(this.cmbCabinets);
            this.tabSearch.Controls.Add(this.lblCabs);
            this.tabSearch.Controls.Add(this.cmbOrganizations);
            this.tabSearch.Controls.Add(this.label11);
            this.tabSearch.Controls.Add(this.dataGridView1);
            this.tabSearch.Controls.Add(this.btnManageQuery);
            this.tabSearch.Location = new System.Drawing.Point(25, 4);
            this.tabSearch.Name = "tabSearch";
            this.tabSearch.Padding = new System.Windows.Forms.Padding(3);
            this.tabSearch.Size = new System.Drawing.Size(703, 599);
            this.tabSearch.TabIndex = 0;
            this.tabSearch.Text = "Search";
            // 
            // cmbResultDialogs
            // 
            this.cmbResultDialogs.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbResultDialogs.FormattingEnabled = true;
            this.cmbResultDialogs.Location = new System.Drawing.Point(487, 126);
            this.cmbResultDialogs.Name = "cmbResultDialogs";
            this.cmbResultDialogs.Size = new System.Drawing.Size(208, 23);
            this.cmbResultDialogs.TabIndex = 37;
            this.cmbResultDialogs.SelectedIndexChanged += new System.EventHandler(this.cmbResultDialogs_SelectedIndexChanged);
            this.cmbResultDialogs.SelectionChangeCommitted += new System.EventHandler(this.cmbResultDialogs_SelectionChangeCommitted);
            // 
            // lblResultDialogs
            // 
            this.lblResultDialogs.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblResultDialogs.Location = new System.Drawing.Point(391, 124);
            this.lblResultDialogs.Name = "lblResultDialogs";
            this.lblResultDialogs.Size = new System.Drawing.Size(90, 24);
            this.lblResultDialogs.TabIndex = 36;
            this.lblResultDialogs.Text = "Result dialog";
            this.lblResultDialogs.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbSearchDialogs
            // 
            this.cmbSearchDialogs.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbSearchDialogs.FormattingEnabled = true;
            this.cmbSearchDialogs.Location = new System.Drawing.Point(487, 94);
            this.cmbSearchDialogs.Name = "cmbSearchDialogs";
            this.cmbSearchDialogs.Size = new System.Drawing.Size(208, 23);
            this.cmbSearchDialogs.TabIndex = 35;
            this.cmbSearchDialogs.SelectedIndexChanged += new System.EventHandler(this.cmbSearchDialogs_SelectedIndexChanged);
            this.cmbSearchDialogs.SelectionChangeCommitted += new System.EventHandler(this.cmbSearchDialogs_SelectionChangeCommitted);
            // 
            // lblSearchDialogs
            // 
            this.lblSearchDialogs.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSearchDialogs.Location = new System.Drawing.Point(391, 93);
            this.lblSearchDialogs.Name = "lblSearchDialogs";
            this.lblSearchDialogs.Size = new System.Drawing.Size(90, 24);
            this.lblSearchDialogs.TabIndex = 34;
            this.lblSearchDialogs.Text = "Search dialog";
            this.lblSearchDialogs.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbCabinets
            // 
            this.cmbCabinets.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbCabinets.DisplayMember = "Name";
            this.cmbCabinets.FormattingEnabled = true;
            this.cmbCabinets.Location = new System.Drawing.Point(487, 63);
            this.cmbCabinets.Name = "cmbCabinets";
            this.cmbCabinets.Size = new System.Drawing.Size(208, 23);
            this.cmbCabinets.TabIndex = 33;
            this.cmbCabinets.SelectedIndexChanged += new System.EventHandler(this.cmbCabinets_SelectedIndexChanged);
            this.cmbCabinets.SelectionChangeCommitted += new System.EventHandler(this.cmbCabinets_SelectionChangeCommitted);
            // 
            // lblCabs
            // 
            this.lblCabs.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCabs.Location = new System.Drawing.Point(391, 61);
            this.lblCabs.Name = "lblCabs";
            this.lblCabs.Size = new System.Drawing.Size(90, 24);
            this.lblCabs.TabIndex = 32;
            this.lblCabs.Text = "File cabinet";
            this.lblCabs.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbOrganizations
            // 
            this.cmbOrganizations.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbOrganizations.FormattingEnabled = true;
            this.cmbOrganizations.Location = new System.Drawing.Point(487, 31);
            this.cmbOrganizations.Name = "cmbOrganizations";
            this.cmbOrganizations.Size = new System.Drawing.Size(208, 23);
            this.cmbOrganizations.TabIndex = 31;
            this.cmbOrganizations.SelectedIndexChanged += new System.EventHandler(this.cmbOrganizations_SelectedIndexChanged);
            // 
            // label11
            // 
            this.label11.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label11.Location = new System.Drawing.Point(391, 29);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(90, 24);
            this.label11.TabIndex = 30;
            this.label11.Text = "Organization";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView1.BackgroundColor = System.Drawing.Color.FromArgb(54, 54, 54);
            this.dataGridView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.WhiteSmoke;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView1.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView1.GridColor = System.Drawing.Color.White;
            this.dataGridView1.Location = new System.Drawing.Point(6, 198);
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.DodgerBlue;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.White;
            this.dataGridView1.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new System.Drawing.Size(689, 357);
            this.dataGridView1.TabIndex = 26;
            // 
            // btnManageQuery
            // 
            this.btnManageQuery.BackColor = System.Drawing.Color.DodgerBlue;
            this.btnManageQuery.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnManageQuery.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnManageQuery.FlatAppearance.BorderSize = 0;
            this.btnManageQuery.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.btnManageQuery.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Silver;
            this.btnManageQuery.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnManageQuery.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnManageQuery.Image = global::LorriTo.Workflows.Classification.Management.Properties.Resources.Intervention_32;
            this.btnManageQuery.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnManageQuery.Location = new System.Drawing.Point(6, 152);
            this.btnManageQuery.Margin = new System.Windows.Forms.Padding(0);
            this.btnManageQuery.Name = "btnManageQuery";
            this.btnManageQuery.Size = new System.Drawing.Size(144, 40);
            this.btnManageQuery.TabIndex = 8;
            this.btnManageQuery.Text = "Manage query";
            this.btnManageQuery.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnManageQuery.UseVisualStyleBackColor = false;
            this.btnManageQuery.Click += new System.EventHandler(this.btnManageQuery_Click);
            // 
            // tabIndexing
            // 
            this.tabIndexing.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.tabIndexing.Controls.Add(this.panel3);
            this.tabIndexing.Location = new System.Drawing.Point(25, 4);
            this.tabIndexing.Name = "tabIndexing";
            this.tabIndexing.Size = new System.Drawing.Size(703, 599);
            this.tabIndexing.TabIndex = 3;
            this.tabIndexing.Text = "Indexing";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.label10);
            this.panel3.Controls.Add(this.pnlUpdateFieldTwo);
            this.panel3.Controls.Add(this.pnlUpdateFieldOne);
            this.panel3.Location = new System.Drawing.Point(14, 43);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(558, 448);
            this.panel3.TabIndex = 14;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(15, 15);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(329, 15);
            this.label10.TabIndex = 16;
            this.label10.Text = "Setup up to 2 fields to update (cannot be classification field)";
            // 
            // pnlUpdateFieldTwo
            // 
            this.pnlUpdateFieldTwo.AutoSize = true;
            this.pnlUpdateFieldTwo.Controls.Add(this.pnlTwoValues);
            this.pnlUpdateFieldTwo.Controls.Add(this.panel9);
            this.pnlUpdateFieldTwo.Controls.Add(this.label9);
            this.pnlUpdateFieldTwo.Controls.Add(this.cmbUpdateTwoFields);
            this.pnlUpdateFieldTwo.Location = new System.Drawing.Point(14, 241);
            this.pnlUpdateFieldTwo.Name = "pnlUpdateFieldTwo";
            this.pnlUpdateFieldTwo.Size = new System.Drawing.Size(525, 185);
            this.pnlUpdateFieldTwo.TabIndex = 15;
            // 
            // pnlTwoValues
            // 
            this.pnlTwoValues.Controls.Add(this.pnlTwoFailureValue);
            this.pnlTwoValues.Controls.Add(this.pnlTwoSuccessValue);
            this.pnlTwoValues.Location = new System.Drawing.Point(7, 84);
            this.pnlTwoValues.Name = "pnlTwoValues";
            this.pnlTwoValues.Size = new System.Drawing.Size(380, 77);
            this.pnlTwoValues.TabIndex = 10;
            this.pnlTwoValues.Visible = false;
            // 
            // pnlTwoFailureValue
            // 
            this.pnlTwoFailureValue.Controls.Add(this.label7);
            this.pnlTwoFailureValue.Controls.Add(this.tbTwoFailure);
            this.pnlTwoFailureValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTwoFailureValue.Location = new System.Drawing.Point(0, 33);
            this.pnlTwoFailureValue.Name = "pnlTwoFailureValue";
            this.pnlTwoFailureValue.Size = new System.Drawing.Size(380, 33);
            this.pnlTwoFailureValue.TabIndex = 11;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label7.Location = new System.Drawing.Point(14, 9);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(77, 15);
            this.label7.TabIndex = 8;
            this.label7.Text = "Failure value";
            // 
            // tbTwoFailure
            // 
            this.tbTwoFailure.Location = new System.Drawing.Point(163, 6);
            this.tbTwoFailure.Name = "tbTwoFailure";
            this.tbTwoFailure.Size = new System.Drawing.Size(208, 21);
            this.tbTwoFailure.TabIndex = 9;
            // 
            // pnlTwoSuccessValue
            // 
            this.pnlTwoSuccessValue.Controls.Add(this.label8);
            this.pnlTwoSuccessValue.Controls.Add(this.tbTwoSuccess);
            this.pnlTwoSuccessValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTwoSuccessValue.Location = new System.Drawing.Point(0, 0);
            this.pnlTwoSuccessValue.Name = "pnlTwoSuccessValue";
            this.pnlTwoSuccessValue.Size = new System.Drawing.Size(380, 33);
            this.pnlTwoSuccessValue.TabIndex = 11;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label8.Location = new System.Drawing.Point(14, 9);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(85, 15);
            this.label8.TabIndex = 6;
            this.label8.Text = "Success value";
            // 
            // tbTwoSuccess
            // 
            this.tbTwoSuccess.Location = new System.Drawing.Point(163, 6);
            this.tbTwoSuccess.Name = "tbTwoSuccess";
            this.tbTwoSuccess.Size = new System.Drawing.Size(208, 21);
            this.tbTwoSuccess.TabIndex = 7;
            // 
            // panel9
            // 
            this.panel9.Controls.Add(this.rbTwoSuccessOrFailure);
            this.panel9.Controls.Add(this.rbTwoFailure);
            this.panel9.Controls.Add(this.rbTwoSuccess);
            this.panel9.Controls.Add(this.rbTwoNone);
            this.panel9.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.panel9.ForeColor = System.Drawing.Color.White;
            this.panel9.Location = new System.Drawing.Point(17, 13);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(424, 28);
            this.panel9.TabIndex = 2;
            // 
            // rbTwoSuccessOrFailure
            // 
            this.rbTwoSuccessOrFailure.AutoSize = true;
            this.rbTwoSuccessOrFailure.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rbTwoSuccessOrFailure.Location = new System.Drawing.Point(225, 6);
            this.rbTwoSuccessOrFailure.Name = "rbTwoSuccessOrFailure";
            this.rbTwoSuccessOrFailure.Size = new System.Drawing.Size(124, 17);
            this.rbTwoSuccessOrFailure.TabIndex = 3;
            this.rbTwoSuccessOrFailure.Text = "On Success or Failure";
            this.rbTwoSuccessOrFailure.UseVisualStyleBackColor = true;
            this.rbTwoSuccessOrFailure.CheckedChanged += new System.EventHandler(this.rbTwoNone_CheckedChanged);
            // 
            // rbTwoFailure
            // 
            this.rbTwoFailure.AutoSize = true;
            this.rbTwoFailure.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rbTwoFailure.Location = new System.Drawing.Point(146, 6);
            this.rbTwoFailure.Name = "rbTwoFailure";
            this.rbTwoFailure.Size = new System.Drawing.Size(73, 17);
            this.rbTwoFailure.TabIndex = 2;
            this.rbTwoFailure.Text = "On Failure";
            this.rbTwoFailure.UseVisualStyleBackColor = true;
            this.rbTwoFailure.CheckedChanged += new System.EventHandler(this.rbTwoNone_CheckedChanged);
            // 
            // rbTwoSuccess
            // 
            this.rbTwoSuccess.AutoSize = true;
            this.rbTwoSuccess.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rbTwoSuccess.Location = new System.Drawing.Point(63, 6);
            this.rbTwoSuccess.Name = "rbTwoSuccess";
            this.rbTwoSuccess.Size = new System.Drawing.Size(77, 17);
            this.rbTwoSuccess.TabIndex = 1;
            this.rbTwoSuccess.Text = "On Success";
            this.rbTwoSuccess.UseVisualStyleBackColor = true;
            this.rbTwoSuccess.CheckedChanged += new System.EventHandler(this.rbTwoNone_CheckedChanged);
            // 
            // rbTwoNone
            // 
            this.rbTwoNone.AutoSize = true;
            this.rbTwoNone.Checked = true;
            this.rbTwoNone.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rbTwoNone.Location = new System.Drawing.Point(7, 6);
            this.rbTwoNone.Name = "rbTwoNone";
            this.rbTwoNone.Size = new System.Drawing.Size(50, 17);
            this.rbTwoNone.TabIndex = 0;
            this.rbTwoNone.TabStop = true;
            this.rbTwoNone.Text = "None";
            this.rbTwoNone.UseVisualStyleBackColor = true;
            this.rbTwoNone.CheckedChanged += new System.EventHandler(this.rbTwoNone_CheckedChanged);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label9.Location = new System.Drawing.Point(21, 60);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(121, 15);
            this.label9.TabIndex = 4;
            this.label9.Text = "Select field to update";
            // 
            // cmbUpdateTwoFields
            // 
            this.cmbUpdateTwoFields.DisplayMember = "DisplayName";
            this.cmbUpdateTwoFields.FormattingEnabled = true;
            this.cmbUpdateTwoFields.Location = new System.Drawing.Point(170, 57);
            this.cmbUpdateTwoFields.Name = "cmbUpdateTwoFields";
            this.cmbUpdateTwoFields.Size = new System.Drawing.Size(208, 23);
            this.cmbUpdateTwoFields.TabIndex = 5;
            this.cmbUpdateTwoFields.ValueMember = "DbName";
            // 
            // pnlUpdateFieldOne
            // 
            this.pnlUpdateFieldOne.AutoSize = true;
            this.pnlUpdateFieldOne.Controls.Add(this.pnlOneValues);
            this.pnlUpdateFieldOne.Controls.Add(this.panel5);
            this.pnlUpdateFieldOne.Controls.Add(this.label6);
            this.pnlUpdateFieldOne.Controls.Add(this.cmbUpdateOneFields);
            this.pnlUpdateFieldOne.Location = new System.Drawing.Point(14, 43);
            this.pnlUpdateFieldOne.Name = "pnlUpdateFieldOne";
            this.pnlUpdateFieldOne.Size = new System.Drawing.Size(525, 185);
            this.pnlUpdateFieldOne.TabIndex = 14;
            // 
            // pnlOneValues
            // 
            this.pnlOneValues.Controls.Add(this.pnlOneFailureValue);
            this.pnlOneValues.Controls.Add(this.pnlOneSuccessValue);
            this.pnlOneValues.Location = new System.Drawing.Point(7, 84);
            this.pnlOneValues.Name = "pnlOneValues";
            this.pnlOneValues.Size = new System.Drawing.Size(380, 77);
            this.pnlOneValues.TabIndex = 10;
            this.pnlOneValues.Visible = false;
            // 
            // pnlOneFailureValue
            // 
            this.pnlOneFailureValue.Controls.Add(this.label4);
            this.pnlOneFailureValue.Controls.Add(this.tbOneFailure);
            this.pnlOneFailureValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlOneFailureValue.Location = new System.Drawing.Point(0, 33);
            this.pnlOneFailureValue.Name = "pnlOneFailureValue";
            this.pnlOneFailureValue.Size = new System.Drawing.Size(380, 33);
            this.pnlOneFailureValue.TabIndex = 11;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label4.Location = new System.Drawing.Point(14, 9);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(77, 15);
            this.label4.TabIndex = 8;
            this.label4.Text = "Failure value";
            // 
            // tbOneFailure
            // 
            this.tbOneFailure.Location = new System.Drawing.Point(163, 6);
            this.tbOneFailure.Name = "tbOneFailure";
            this.tbOneFailure.Size = new System.Drawing.Size(208, 21);
            this.tbOneFailure.TabIndex = 9;
            // 
            // pnlOneSuccessValue
            // 
            this.pnlOneSuccessValue.Controls.Add(this.label5);
            this.pnlOneSuccessValue.Controls.Add(this.tbOneSuccess);
            this.pnlOneSuccessValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlOneSuccessValue.Location = new System.Drawing.Point(0, 0);
            this.pnlOneSuccessValue.Name = "pnlOneSuccessValue";
            this.pnlOneSuccessValue.Size = new System.Drawing.Size(380, 33);
            this.pnlOneSuccessValue.TabIndex = 11;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label5.Location = new System.Drawing.Point(14, 9);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(85, 15);
            this.label5.TabIndex = 6;
            this.label5.Text = "Success value";
            // 
            // tbOneSuccess
            // 
            this.tbOneSuccess.Location = new System.Drawing.Point(163, 6);
            this.tbOneSuccess.Name = "tbOneSuccess";
            this.tbOneSuccess.Size = new System.Drawing.Size(208, 21);
            this.tbOneSuccess.TabIndex = 7;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.rbOneSuccessOrFailure);
            this.panel5.Controls.Add(this.rbOneFailure);
            this.panel5.Controls.Add(this.rbOneSuccess);
            this.panel5.Controls.Add(this.rbOneNone);
            this.panel5.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.panel5.ForeColor = System.Drawing.Color.White;
            this.panel5.Location = new System.Drawing.Point(17, 13);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(424, 28);
            this.panel5.TabIndex = 2;
            // 
            // rbOneSuccessOrFailure
            // 
            this.rbOneSuccessOrFailure.AutoSize = true;
            this.rbOneSuccessOrFailure.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rbOneSuccessOrFailure.Location = new System.Drawing.Point(225, 6);
            this.rbOneSuccessOrFailure.Name = "rbOneSuccessOrFailure";
            this.rbOneSuccessOrFailure.Size = new System.Drawing.Size(124, 17);
            this.rbOneSuccessOrFailure.TabIndex = 3;
            this.rbOneSuccessOrFailure.Text = "On Success or Failure";
            this.rbOneSuccessOrFailure.UseVisualStyleBackColor = true;
            this.rbOneSuccessOrFailure.CheckedChanged += new System.EventHandler(this.rbOneNone_CheckedChanged);
            // 
            // rbOneFailure
            // 
            this.rbOneFailure.AutoSize = true;
            this.rbOneFailure.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rbOneFailure.Location = new System.Drawing.Point(146, 6);
            this.rbOneFailure.Name = "rbOneFailure";
            this.rbOneFailure.Size = new System.Drawing.Size(73, 17);
            this.rbOneFailure.TabIndex = 2;
            this.rbOneFailure.Text = "On Failure";
            this.rbOneFailure.UseVisualStyleBackColor = true;
            this.rbOneFailure.CheckedChanged += new System.EventHandler(this.rbOneNone_CheckedChanged);
            // 
            // rbOneSuccess
            // 
            this.rbOneSuccess.AutoSize = true;
            this.rbOneSuccess.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rbOneSuccess.Location = new System.Drawing.Point(63, 6);
            this.rbOneSuccess.Name = "rbOneSuccess";
            this.rbOneSuccess.Size = new System.Drawing.Size(77, 17);
            this.rbOneSuccess.TabIndex = 1;
            this.rbOneSuccess.Text = "On Success";
            this.rbOneSuccess.UseVisualStyleBackColor = true;
            this.rbOneSuccess.CheckedChanged += new System.EventHandler(this.rbOneNone_CheckedChanged);
            // 
            // rbOneNone
            // 
            this.rbOneNone.AutoSize = true;
            this.rbOneNone.Checked = true;
            this.rbOneNone.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rbOneNone.Location = new System.Drawing.Point(7, 6);
            this.rbOneNone.Name = "rbOneNone";
            this.rbOneNone.Size = new System.Drawing.Size(50, 17);
            this.rbOneNone.TabIndex = 0;
            this.rbOneNone.TabStop = true;
            this.rbOneNone.Text = "None";
            this.rbOneNone.UseVisualStyleBackColor = true;
            this.rbOneNone.CheckedChanged += new System.EventHandler(this.rbOneNone_CheckedChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label6.Location = new System.Drawing.Point(21, 60);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(121, 15);
            this.label6.TabIndex = 4;
            this.label6.Text = "Select field to update";
            // 
            // cmbUpdateOneFields
            // 
            this.cmbUpdateOneFields.DisplayMember = "DisplayName";
            this.cmbUpdateOneFields.FormattingEnabled = true;
            this.cmbUpdateOneFields.Location = new System.Drawing.Point(170, 57);
            this.cmbUpdateOneFields.Name = "cmbUpdateOneFields";
            this.cmbUpdateOneFields.Size = new System.Drawing.Size(208, 23);
            this.cmbUpdateOneFields.TabIndex = 5;
            this.cmbUpdateOneFields.ValueMember = "DbName";
            // 
            // tabClassifications
            // 
            this.tabClassifications.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.tabClassifications.Controls.Add(this.panel4);
            this.tabClassifications.Location = new System.Drawing.Point(25, 4);
            this.tabClassifications.Name = "tabClassifications";
            this.tabClassifications.Size = new System.Drawing.Size(703, 599);
            this.tabClassifications.TabIndex = 2;
            this.tabClassifications.Text = "Classifications";
            // 
            // panel4
            // 
            this.panel4.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.panel4.Controls.Add(this.classificationListGrid1);
            this.panel4.Controls.Add(this.cbTextShotThenMemo);
            this.panel4.Controls.Add(this.cbUseMemoForFullText);
            this.panel4.Controls.Add(this.cmbFullTextMemoField);
            this.panel4.Controls.Add(this.label12);
            this.panel4.Controls.Add(this.pnlAISelection);
            this.panel4.Controls.Add(this.cmbClassificationField);
            this.panel4.Controls.Add(this.label3);
            this.panel4.Location = new System.Drawing.Point(21, 77);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(662, 477);
            this.panel4.TabIndex = 8;
            // 
            // cbTextShotThenMemo
            // 
            this.cbTextShotThenMemo.AutoSize = true;
            this.cbTextShotThenMemo.Location = new System.Drawing.Point(371, 82);
            this.cbTextShotThenMemo.Name = "cbTextShotThenMemo";
            this.cbTextShotThenMemo.Size = new System.Drawing.Size(153, 19);
            this.cbTextShotThenMemo.TabIndex = 14;
            this.cbTextShotThenMemo.Text = "Always use textshot first";
            this.cbTextShotThenMemo.UseVisualStyleBackColor = true;
            // 
            // cbUseMemoForFullText
            // 
            this.cbUseMemoForFullText.AutoSize = true;
            this.cbUseMemoForFullText.Location = new System.Drawing.Point(372, 107);
            this.cbUseMemoForFullText.Name = "cbUseMemoForFullText";
            this.cbUseMemoForFullText.Size = new System.Drawing.Size(182, 19);
            this.cbUseMemoForFullText.TabIndex = 13;
            this.cbUseMemoForFullText.Text = "Fulltext source is memo field";
            this.cbUseMemoForFullText.UseVisualStyleBackColor = true;
            // 
            // cmbFullTextMemoField
            // 
            this.cmbFullTextMemoField.DisplayMember = "DisplayName";
            this.cmbFullTextMemoField.FormattingEnabled = true;
            this.cmbFullTextMemoField.Location = new System.Drawing.Point(157, 102);
            this.cmbFullTextMemoField.Name = "cmbFullTextMemoField";
            this.cmbFullTextMemoField.Size = new System.Drawing.Size(208, 23);
            this.cmbFullTextMemoField.TabIndex = 12;
            this.cmbFullTextMemoField.ValueMember = "DbName";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label12.Location = new System.Drawing.Point(13, 105);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(115, 15);
            this.label12.TabIndex = 11;
            this.label12.Text = "Fulltext Memo Field";
            // 
            // pnlAISelection
            // 
            this.pnlAISelection.Controls.Add(this.btnTrainAI);
            this.pnlAISelection.Controls.Add(this.rbMatch);
            this.pnlAISelection.Controls.Add(this.rbAI);
            this.pnlAISelection.Location = new System.Drawing.Point(5, 5);
            this.pnlAISelection.Name = "pnlAISelection";
            this.pnlAISelection.Size = new System.Drawing.Size(616, 45);
            this.pnlAISelection.TabIndex = 9;
            // 
            // btnTrainAI
            // 
            this.btnTrainAI.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTrainAI.BackColor = System.Drawing.Color.DodgerBlue;
            this.btnTrainAI.Enabled = false;
            this.btnTrainAI.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnTrainAI.FlatAppearance.BorderSize = 0;
            this.btnTrainAI.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.btnTrainAI.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Silver;
            this.btnTrainAI.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTrainAI.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTrainAI.Location = new System.Drawing.Point(503, 5);
            this.btnTrainAI.Name = "btnTrainAI";
            this.btnTrainAI.Size = new System.Drawing.Size(110, 36);
            this.btnTrainAI.TabIndex = 10;
            this.btnTrainAI.Text = "AI Training";
            this.btnTrainAI.UseVisualStyleBackColor = false;
            this.btnTrainAI.Visible = false;
            // 
            // rbMatch
            // 
            this.rbMatch.AutoSize = true;
            this.rbMatch.Checked = true;
            this.rbMatch.Location = new System.Drawing.Point(11, 13);
            this.rbMatch.Name = "rbMatch";
            this.rbMatch.Size = new System.Drawing.Size(146, 19);
            this.rbMatch.TabIndex = 1;
            this.rbMatch.TabStop = true;
            this.rbMatch.Text = "Search term matching";
            this.rbMatch.UseVisualStyleBackColor = true;
            // 
            // rbAI
            // 
            this.rbAI.AutoSize = true;
            this.rbAI.Enabled = false;
            this.rbAI.Location = new System.Drawing.Point(163, 13);
            this.rbAI.Name = "rbAI";
            this.rbAI.Size = new System.Drawing.Size(89, 19);
            this.rbAI.TabIndex = 0;
            this.rbAI.Text = "AI matching";
            this.rbAI.UseVisualStyleBackColor = true;
            this.rbAI.Visible = false;
            // 
            // cmbClassificationField
            // 
            this.cmbClassificationField.DisplayMember = "DisplayName";
            this.cmbClassificationField.FormattingEnabled = true;
            this.cmbClassificationField.Location = new System.Drawing.Point(157, 73);
            this.cmbClassificationField.Name = "cmbClassificationField";
            this.cmbClassificationField.Size = new System.Drawing.Size(208, 23);
            this.cmbClassificationField.TabIndex = 7;
            this.cmbClassificationField.ValueMember = "DbName";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(13, 76);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(105, 15);
            this.label3.TabIndex = 6;
            this.label3.Text = "Classification field";
            // 
            // tabSchedule
            // 
            this.tabSchedule.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.tabSchedule.Controls.Add(this.schedulerControl1);
            this.tabSchedule.Location = new System.Drawing.Point(25, 4);
            this.tabSchedule.Name = "tabSchedule";
            this.tabSchedule.Padding = new System.Windows.Forms.Padding(3);
            this.tabSchedule.Size = new System.Drawing.Size(703, 599);
            this.tabSchedule.TabIndex = 1;
            this.tabSchedule.Text = "Schedule";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblClose);
            this.panel1.Controls.Add(this.lblError);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(732, 29);
            this.panel1.TabIndex = 1;
            // 
            // lblClose
            // 
            this.lblClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblClose.Image = global::LorriTo.Workflows.Classification.Management.Properties.Resources.close_light;
            this.lblClose.Location = new System.Drawing.Point(700, 3);
            this.lblClose.Name = "lblClose";
            this.lblClose.Size = new System.Drawing.Size(30, 23);
            this.lblClose.TabIndex = 1;
            this.lblClose.Click += new System.EventHandler(this.lblClose_Click);
            // 
            // lblError
            // 
            this.lblError.AutoSize = true;
            this.lblError.ForeColor = System.Drawing.Color.IndianRed;
            this.lblError.Location = new System.Drawing.Point(6, 6);
            this.lblError.Name = "lblError";
            this.lblError.Size = new System.Drawing.Size(0, 15);
            this.lblError.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnRunTest);
            this.panel2.Controls.Add(this.btnCancelClassificationTask);
            this.panel2.Controls.Add(this.btnApplyClassificationTask);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 564);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(732, 43);
            this.panel2.TabIndex = 2;
            // 
            // btnRunTest
            // 
            this.btnRunTest.BackColor = System.Drawing.Color.DodgerBlue;
            this.btnRunTest.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnRunTest.FlatAppearance.BorderSize = 0;
            this.btnRunTest.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.btnRunTest.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Silver;
            this.btnRunTest.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRunTest.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnRunTest.Location = new System.Drawing.Point(9, 8);
            this.btnRunTest.Name = "btnRunTest";
            this.btnRunTest.Size = new System.Drawing.Size(155, 28);
            this.btnRunTest.TabIndex = 7;
            this.btnRunTest.Text = "Run Test Evaluations";
            this.btnRunTest.UseVisualStyleBackColor = false;
            this.btnRunTest.Click += new System.EventHandler(this.btnRunTest_Click);
            // 
            // btnCancelClassificationTask
            // 
            this.btnCancelClassificationTask.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancelClassificationTask.BackColor = System.Drawing.Color.DodgerBlue;
            this.btnCancelClassificationTask.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnCancelClassificationTask.FlatAppearance.BorderSize = 0;
            this.btnCancelClassificationTask.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.btnCancelClassificationTask.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Silver;
            this.btnCancelClassificationTask.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancelClassificationTask.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancelClassificationTask.Location = new System.Drawing.Point(603, 8);
            this.btnCancelClassificationTask.Name = "btnCancelClassificationTask";
            this.btnCancelClassificationTask.Size = new System.Drawing.Size(117, 28);
            this.btnCancelClassificationTask.TabIndex = 6;
            this.btnCancelClassificationTask.Text = "Cancel";
            this.btnCancelClassificationTask.UseVisualStyleBackColor = false;
            this.btnCancelClassificationTask.Click += new System.EventHandler(this.btnCancelClassificationTask_Click);
            // 
            // btnApplyClassificationTask
            // 
            this.btnApplyClassificationTask.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnApplyClassificationTask.BackColor = System.Drawing.Color.DodgerBlue;
            this.btnApplyClassificationTask.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnApplyClassificationTask.FlatAppearance.BorderSize = 0;
            this.btnApplyClassificationTask.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.btnApplyClassificationTask.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Silver;
            this.btnApplyClassificationTask.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnApplyClassificationTask.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnApplyClassificationTask.Location = new System.Drawing.Point(516, 8);
            this.btnApplyClassificationTask.Name = "btnApplyClassificationTask";
            this.btnApplyClassificationTask.Size = new System.Drawing.Size(81, 28);
            this.btnApplyClassificationTask.TabIndex = 5;
            this.btnApplyClassificationTask.Text = "Apply";
            this.btnApplyClassificationTask.UseVisualStyleBackColor = false;
            this.btnApplyClassificationTask.Click += new System.EventHandler(this.btnApplyClassificationTask_Click);
            // 
            // classificationListGrid1
            // 
            this.classificationListGrid1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.classificationListGrid1.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.classificationListGrid1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.classificationListGrid1.ForeColor = System.Drawing.Color.White;
            this.classificationListGrid1.Location = new System.Drawing.Point(5, 145);
            this.classificationListGrid1.Margin = new System.Windows.Forms.Padding(4);
            this.classificationListGrid1.Name = "classificationListGrid1";
            this.classificationListGrid1.Size = new System.Drawing.Size(654, 329);
            this.classificationListGrid1.TabIndex = 15;
            // 
            // schedulerControl1
            // 
            this.schedulerControl1.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.schedulerControl1.Font = new System.Drawing.Font("Calibri", 9F);
            this.schedulerControl1.ForeColor = System.Drawing.Color.White;
            this.schedulerControl1.Location = new System.Drawing.Point(6, 31);
            this.schedulerControl1.Name = "schedulerControl1";
            this.schedulerControl1.Size = new System.Drawing.Size(592, 311);
            this.schedulerControl1.TabIndex = 0;
            // 
            // frmClassificationTasks
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.ClientSize = new System.Drawing.Size(732, 607);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.visualTabsTask);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmClassificationTasks";
            this.Text = "Classification Tasks";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmClassificationTasks_FormClosing);
            this.Load += new System.EventHandler(this.frmClassificationTasks_Load);
            this.visualTabsTask.ResumeLayout(false);
            this.tabConnection.ResumeLayout(false);
            this.tabConnection.PerformLayout();
            this.tabSearch.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.tabIndexing.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.pnlUpdateFieldTwo.ResumeLayout(false);
            this.pnlUpdateFieldTwo.PerformLayout();
            this.pnlTwoValues.ResumeLayout(false);
            this.pnlTwoFailureValue.ResumeLayout(false);
            this.pnlTwoFailureValue.PerformLayout();
            this.pnlTwoSuccessValue.ResumeLayout(false);
            this.pnlTwoSuccessValue.PerformLayout();
            this.panel9.ResumeLayout(false);
            this.panel9.PerformLayout();
            this.pnlUpdateFieldOne.ResumeLayout(false);
            this.pnlUpdateFieldOne.PerformLayout();
            this.pnlOneValues.ResumeLayout(false);
            this.pnlOneFailureValue.ResumeLayout(false);
            this.pnlOneFailureValue.PerformLayout();
            this.pnlOneSuccessValue.ResumeLayout(false);
            this.pnlOneSuccessValue.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.tabClassifications.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.pnlAISelection.ResumeLayout(false);
            this.pnlAISelection.PerformLayout();
            this.tabSchedule.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion designer
    }
}
