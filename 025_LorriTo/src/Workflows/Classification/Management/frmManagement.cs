/*
 * Edits classification settings (connections and classification tasks) kept as an XML file under
 * the common application data folder, and shows and controls a Windows service. Load reads the
 * file or starts from an empty ClassificationSettings, records a hash of it, fills both button
 * lists and starts a background thread that polls the service. Selecting a list button embeds a
 * borderless editor form in a panel. When that editor closes with OK, its result replaces the
 * button's item and caption. The Add and Remove grids change Settings and the lists together, Save
 * writes the XML, and closing compares hashes to offer saving.
 */
using LorriTo.Accomplice;
using LorriTo.Workflows.Classification.Models;
using MinoZa.DevNet.Utils.UI.Listviews;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;
using CGLibs.Serialization.Convertor;

namespace LorriTo.Workflows.Classification.Management
{
    public partial class frmManagement : Form
    {
        /// <summary>
        /// Connection whose editor is currently embedded. It is set on selection, cleared when that
        /// editor closes, and read by Remove to know what to delete.
        /// </summary>
        private Connection CurrentConnection;
		/// <summary>
		/// Task whose editor is currently embedded. It has the same lifecycle as CurrentConnection
		/// and is read by the task Remove button.
		/// </summary>
		private ClassificationTask CurrentTask;
        /// <summary>
        /// Hash of Settings as last loaded or saved, compared in FormClosing to detect unsaved
        /// edits. It stays null if Load fails before hashing, and then no save prompt is shown.
        /// </summary>
        private string originalhash;
        public frmManagement(IAgent agent)
        {
            // Settings gets an empty instance here, so it is never null even if Load later throws
            // before reading the file.
            InitializeComponent();
            this.Agent = agent;
            this.Settings = new ClassificationSettings();
            SettingsPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) +
                @"\DwAddons\Classification";

        }

        private IAgent Agent { get; set; }
        private ClassificationSettings Settings { get; set; }
        private string SettingsPath { get; set; }

        private void frmManagement_Load(object sender, EventArgs e)
        {
            try
            {
                // The same path is rebuilt in Save. The directory is created now so a later Save
                // can write even when no file exists yet.
                var file = new FileInfo(SettingsPath + @"\Classification.settings");
                if (!file.Directory.Exists) file.Directory.Create();
                // With no file present, the form edits a fresh settings object, and the first Save
                // creates the file.
                if(file.Exists)
                    this.Settings = file.FullName.FromXmlFile<ClassificationSettings>();
                else
                    this.Settings = new ClassificationSettings();

                // Hashed after loading but before any edit, so any later change to Settings makes
                // the hashes differ at close.
                originalhash = SettingsHash.Create(this.Settings);
                foreach (var conn in Settings.Connections)
                {
                    // The button key is the ConnectionId. The editor's OK handler later matches
                    // buttons by this key, case-insensitively.
                    menuListConnections.Add(conn.Name,conn.ConnectionId,conn);
                }
                foreach (var task in Settings.Tasks)
                {
                    menuListClassificationTasks.Add(task.Name, task.Id, task);
                }
                // A background thread does not keep the process alive after the form closes. It
                // loops for the life of the process, at the lowest priority, so polling does not
                // compete with the UI.
                new Thread(ServiceControllerMonitor)
                {
                    IsBackground = true,
                    Priority = ThreadPriority.Lowest,
                    
                }.Start();

            }
            catch (Exception ex)
            {
                // On failure Settings keeps whatever was assigned last, either the constructor's
                // empty instance or the loaded one.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// First puts the panel into the "Elevation Required" state with the UAC shield visible. It
        /// then polls every 100 ms. Only a poll that gets a valid service handle pushes a status,
        /// so if no poll succeeds the panel stays in that first state.
        /// </summary>
        private void ServiceControllerMonitor()
        {
            try
            {
                // The controls belong to the UI thread, so this thread must marshal through
                // Invoke.
                this.Invoke(new Action(() =>
                {
                    lblServiceState.ImageIndex = 0;
                    lblServiceControl.ImageIndex = 0;
                    lblServiceControl.Enabled = false;
                    lblServiceHeading.Text = "Elevation Required";
                    lblUac.Visible = true;
                }));

            }
            catch (Exception e)
            {
            }
            while (true)
            {
                try
                {
                    // Reading ServiceHandle can throw when the service cannot be opened. The catch
                    // below swallows that so the loop keeps polling.
                    if (!serviceController1.ServiceHandle.IsInvalid)
                    {
                        serviceController1.Refresh();
                        SetServiceState(serviceController1.Status);
                    }
                }
                catch (Exception e)
                {

                }
                // 100 ms gives about ten status refreshes per second.
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Maps a service status to the two icons. imageList1 holds NotAvailable=0, Stopped=1,
        /// Intermediate=2 and Running=3; imageList2 holds Start=0 and Stop=1.
        /// </summary>
        private void SetServiceState(ServiceControllerStatus status)
        {
            if (this.InvokeRequired)
            {
                // Called from the monitor thread, it re-enters itself on the UI thread with the
                // same status and returns.
                this.Invoke(new Action<ServiceControllerStatus>(SetServiceState),new object[]{status});
                return;
            }

            // Any status that arrives means the service could be queried, so the elevation prompt
            // is withdrawn and the control is enabled.
            lblServiceControl.Enabled = true;
            lblServiceHeading.Text = "service controller";
            lblUac.Visible = false;
            switch (status)
            {

                // Every pending state shows the intermediate icon and offers Stop.
                case ServiceControllerStatus.StartPending:
                case ServiceControllerStatus.StopPending: 
                case ServiceControllerStatus.ContinuePending:
                case ServiceControllerStatus.PausePending:
                    lblServiceState.ImageIndex = 2;
                    lblServiceControl.ImageIndex = 1;
                    break;

                // Paused shows the not-available icon and offers Start.
                case ServiceControllerStatus.Paused:
                    lblServiceState.ImageIndex = 0;
                    lblServiceControl.ImageIndex = 0;
                    break;
                case ServiceControllerStatus.Stopped:
                    lblServiceState.ImageIndex = 1;
                    lblServiceControl.ImageIndex = 0;
                    break;
                case ServiceControllerStatus.Running:
                    lblServiceState.ImageIndex = 3;
                    lblServiceControl.ImageIndex = 1;
                    break;
            }
        }


        /// <summary>
        /// The action follows the image SetServiceState last chose: index 0 (start image) starts
        /// the service and index 1 (stop image) stops it. WaitForStatus blocks the UI thread for up
        /// to 30 seconds. On timeout it throws, and the message is shown below.
        /// </summary>
        private void lblServiceControl_Click(object sender, EventArgs e)
        {

            try
            {
                switch (lblServiceControl.ImageIndex)
                {
                    case 0:
                        // Refreshes the cached status before acting on it.
                        serviceController1.Refresh();
                        serviceController1.Start();
                        serviceController1.WaitForStatus(ServiceControllerStatus.Running,
                            TimeSpan.FromSeconds(30));
                        break;
                    case 1:
                        serviceController1.Refresh();
                        serviceController1.Stop();
                        serviceController1.WaitForStatus(ServiceControllerStatus.Stopped,
                            TimeSpan.FromSeconds(30));
                        break;
                }

            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Replaces the embedded connection editor whenever a connection button becomes selected.
        /// Deselection events do nothing here.
        /// </summary>
        private void menuListButtons1_ListButtonChanged(object sender, SelectedListButtonChanged e)
        {

            if (e.SelectedItem.IsSelected)
            {
                lblState.Text = $@"Selected: [{e.SelectedItem.Caption}]";
                pnlConnectionContainer.Controls.Clear();
                var frm = new frmConnectionDetails(Agent, e.SelectedItem.Item);
                CurrentConnection = e.SelectedItem.Item;
                // Where and Select are lazy, so ToList is what actually runs the lambda and sets
                // IsEnabled.
                menuGridAddRemoveConnections.Buttons.Where(m => m.Key == "- Remove")
                    .Select(m =>
                    {
                        m.IsEnabled = true;
                        return m;
                    }).ToList();
                // A Form must stop being top-level before it can be added to a panel's Controls.
                frm.TopLevel = false;
                frm.Dock = DockStyle.Fill;
                frm.Visible = true;
                frm.FormBorderStyle = FormBorderStyle.None;
                frm.Text = e.SelectedItem.Caption;
                // When the embedded editor closes, Remove is disabled again and CurrentConnection
                // is cleared. On OK, the edited connection is written back to the button whose key
                // matches its ConnectionId.
                frm.FormClosing += (csender, ce) =>
                {
                    CurrentConnection = null;
                    menuGridAddRemoveConnections.Buttons.Where(m => m.Key == "- Remove")
                        .Select(m =>
                        {
                            m.IsEnabled = false;
                            return m;
                        }).ToList();
                    if (csender is frmConnectionDetails f)
                    {

                        if (f.DialogResult == DialogResult.OK)
                        {

                            var conn = f.Connection;


                            foreach (var button in menuListConnections.Buttons)
                            {
                                if (button.Key.Equals(conn.ConnectionId, StringComparison.OrdinalIgnoreCase))
                                {
                                    // A blank name would leave an empty caption, so a GUID string
                                    // is used instead.
                                    if (string.IsNullOrWhiteSpace(conn.Name)) conn.Name = Guid.NewGuid().ToString();
                                    button.Item = conn;
                                    button.Caption = conn.Name;
                                    // Invalidate forces a repaint so the new caption appears.
                                    menuListConnections.Invalidate();
                                }


                            }
                        }

                        lblState.Text = $@"Selected: [None]";
                    }
                };
                pnlConnectionContainer.Controls.Add(frm);
            }

            e.Cancel = true;
        }

        /// <summary>
        /// Handles the connection Add and Remove buttons, choosing the branch by whether the
        /// caption contains "Add" or "Remove".
        /// </summary>
        private void menuGridButtons1_ListButtonChanged(object sender, SelectedListButtonChanged e)
        {
            if (e.SelectedItem.IsSelected)
            {
                if (e.SelectedItem.Caption.Contains("Add"))
                {
                    // The using block disposes the dialog after its values have been read.
                    using (var frm = new frmAddConnection())
                    {
                        if (frm.ShowDialog() == DialogResult.OK)
                        {
                            var conn = new Connection
                            {
                                ConnectionId = frm.ConnectionId,
                                Name = frm.ConnectionName
                            };
                            // The connection goes into Settings as well as the list, so the
                            // close-time hash sees the addition. Select is given the ConnectionId
                            // used as the button key.
                            this.Settings.Connections.Add(conn);
                            menuListConnections.Add(new MenuListButton(frm.ConnectionName, frm.ConnectionId)
                            {
                                Item = conn
                            });
                            menuListConnections.Select(conn.ConnectionId);
                        }
                    }
                }

                if (e.SelectedItem.Caption.Contains("Remove"))
                {
                    // Removal needs an open editor, because only then is CurrentConnection set.
                    if (CurrentConnection != null)
                        if (MessageBox.Show(this, $@"Are you sure you want to delete connection {CurrentConnection.Name}?",
                                "Confirm", MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {

                            this.Settings.Connections.Remove(this.CurrentConnection);
                            // The button is located by reference equality between its Item and
                            // CurrentConnection.
                            menuListConnections.Remove(
                                menuListConnections.Buttons.FirstOrDefault(m => m.Item == CurrentConnection));
                            pnlConnectionContainer.Controls.Clear();
                        }
                }
            }

            e.Cancel = true;
		}

        /// <summary>
        /// Works like the connection handler, but the task editor also receives the whole Settings
        /// object.
        /// </summary>
        private void menuListClassificationTasks_ListButtonChanged(object sender, SelectedListButtonChanged e)
        {
            if (e.SelectedItem.IsSelected)
            {
                pnlClassificationTaskEditorContainer.Controls.Clear();
                var frm = new frmClassificationTasks(Agent, this.Settings, e.SelectedItem.Item);
                CurrentTask = e.SelectedItem.Item;
                menuGridAddRemoveClassificationTasks.Buttons.Where(m => m.Key == "- Remove")
                    .Select(m =>
                    {
                        m.IsEnabled = true;
                        return m;
                    }).ToList();
                frm.TopLevel = false;
                frm.Dock = DockStyle.Fill;
                frm.Visible = true;
                frm.FormBorderStyle = FormBorderStyle.None;
                frm.Text = e.SelectedItem.Caption;
                frm.FormClosing += (csender, ce) =>
                {
                    menuGridAddRemoveClassificationTasks.Buttons.Where(m => m.Key == "- Remove")
                        .Select(m =>
                        {
                            m.IsEnabled = false;
                            return m;
                        }).ToList();
                    CurrentTask = null;
                    // Only an OK result copies the edited task back into its button.
                    if (csender is frmClassificationTasks f && f.DialogResult == DialogResult.OK)
                    {

                        var task = f.Task;

                        foreach (var button in menuListClassificationTasks.Buttons)
                        {
                            // Matches on task Id, which was used as the button key both at load
                            // and at Add.
                            if (button.Key.Equals(task.Id, StringComparison.OrdinalIgnoreCase))
                            {
                                if (string.IsNullOrWhiteSpace(task.Name)) task.Name = Guid.NewGuid().ToString();
                                button.Item = task;
                                button.Caption = task.Name;
                                menuListClassificationTasks.Invalidate();
                            }
                        }
                    }
                };
                pnlClassificationTaskEditorContainer.Controls.Add(frm);
            }

            e.Cancel = true;

        }

        /// <summary>
        /// Adding a task reuses the frmAddConnection dialog: its ConnectionId and ConnectionName
        /// become the task's Id and Name.
        /// </summary>
        private void menuGridAddRemoveClassificationTasks_ListButtonChanged(object sender, SelectedListButtonChanged e)
        {
            if (e.SelectedItem.IsSelected)
            {
                if (e.SelectedItem.Caption.Contains("Add"))
                {
                    using (var frm = new frmAddConnection())
                    {
                        if (frm.ShowDialog() == DialogResult.OK)
                        {
                            var task  = new ClassificationTask()
                            {
                                Id = frm.ConnectionId,
                                Name = frm.ConnectionName
                            };

                            // Added to Settings first, so the change counts as unsaved until Save.
                            this.Settings.Tasks.Add(task);

							menuListClassificationTasks.Add(new MenuListButton(frm.ConnectionName, frm.ConnectionId)
                            {
                                Item = task
                            });
                            menuListClassificationTasks.Select(frm.ConnectionId);
                        }
                    }
				}

				if (e.SelectedItem.Caption.Contains("Remove"))
				{
					// As with connections, deletion needs a task editor to be open.
					if (CurrentTask != null)
						if (MessageBox.Show(this, $@"Are you sure you want to delete task {CurrentTask.Name}?",
			"Confirm", MessageBoxButtons.YesNo) == DialogResult.Yes)
						{
							this.Settings.Tasks.Remove(this.CurrentTask);
							menuListClassificationTasks.Remove(
								menuListClassificationTasks.Buttons.FirstOrDefault(m => m.Item == CurrentTask));
							pnlClassificationTaskEditorContainer.Controls.Clear();
						}
				}
            }

			e.Cancel = true;
		}

        /// <summary>
        /// Writes the settings as XML and re-bases the hash. The hash is only updated after a
        /// successful write, so a failed write leaves the changes flagged as unsaved.
        /// </summary>
        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var file = new FileInfo(SettingsPath + @"\Classification.settings");
                if (!file.Directory.Exists) file.Directory.Create();
                this.Settings.ToXmlFile(file.FullName);
                originalhash = SettingsHash.Create(this.Settings);
			}
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// This handler never cancels the close. Answering No discards the changes, and Yes saves
        /// through the same path as the menu item.
        /// </summary>
        private void frmManagement_FormClosing(object sender, FormClosingEventArgs e)
        {
            var currentHash = SettingsHash.Create(this.Settings);
            if (this.originalhash != null && !this.originalhash.Equals(currentHash))
            {
                if (MessageBox.Show(this, "You have unsaved changes. Do you want to save them now?", "Confirm",
                        MessageBoxButtons.YesNo) == DialogResult.Yes) saveToolStripMenuItem_Click(sender, e);
            }
        }

        /// <summary>
        /// Relaunches the executing assembly with the "uac" argument and the "runas" verb, then
        /// exits this instance. Application.Exit raises FormClosing, so unsaved changes are offered
        /// for saving first.
        /// </summary>
        private void lblUac_Click(object sender, EventArgs e)
        {
            try
            {
                // The "uac" argument marks an already elevated launch, and its presence stops a
                // further relaunch.
                if (!Environment.CommandLine.Contains("uac"))
                    try
                    {
                        // Restart program and run as admin


                        var startInfo = new ProcessStartInfo(System.Reflection.Assembly.GetExecutingAssembly().Location, "uac")
                        {
                            Verb = "runas",
                        };

                        var process = new Process();
                        process.StartInfo = startInfo;

                        process.Start();
                        Application.Exit();
                    }
                    catch (Exception)
                    {
                        // The user refused the elevation.
                        // Do nothing.
                    }
            }
            catch
            {
            }

        }
    }
}
