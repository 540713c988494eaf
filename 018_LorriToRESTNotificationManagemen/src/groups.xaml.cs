/*
 * A WPF control for editing one group of users. show fills two lists, included and notIncluded,
 * from the shared saved users, split by the group's user IDs, and the add and remove buttons move
 * selected users between them. saveGroup rebuilds the group from the included list through
 * setGroup, gives it a new ID when it is new, writes it as XML and updates the shared group list.
 * When an existing group changes, every saved mail job that refers to it is updated and
 * auto-saved. show must run before the save button is used, because it sets the save callback.
 */
namespace LorriTo.REST.NotificationManagement
{
    using CGLibs.Serialization;
    using Convertor = CGLibs.Serialization.Convertor;
    using KCLibs.DocuWare.Api;
    using LorriTo.REST.NM.Models;
    using LorriTo.REST.NM.Resources;
    using UI = LorriTo.REST.NM.Resources.UI;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public partial class groups : UserControl
    {
        /// <summary>
        /// The group being edited; show replaces it, and setGroup swaps in a new instance on every
        /// save.
        /// </summary>
        private NMGroup bindGroup { set; get; }
        /// <summary>
        /// Callback passed to show and run by the save button; it is null until show has run.
        /// </summary>
        private Action mainSave { set; get; }

        public groups()
        {
            // initialize
            this.bindGroup = new NMGroup();
            this.InitializeComponent();
            // Bindings in the XAML resolve against this control's own properties.
            this.DataContext = this;
            // The control stays hidden until show makes it visible.
            this.Visibility = Visibility.Hidden;
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.CurrentUICulture;
        }

        #region Tool Tip Events
        private void objectName_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(UI.tips.groupName);
        }

        private void objectName_MouseLeave(object sender, MouseEventArgs e)
        {
            Shared.clearTip();
        }
        #endregion

        // Events
        private void add_Click(object sender, RoutedEventArgs e)
        {
            // The loop runs backwards because removing an item from Items also drops it from
            // SelectedItems, which would shift later indices; with three selected, index 2 moves
            // first, then 1, then 0.
            for (int i = notIncluded.SelectedItems.Count - 1; i >= 0; i--)
            {
                included.Items.Add(notIncluded.SelectedItems[i]);
                notIncluded.Items.Remove(notIncluded.SelectedItems[i]);
            }
        }

        private void remove_Click(object sender, RoutedEventArgs e)
        {
            // Mirrors add_Click and walks backwards for the same reason.
            for (int i = included.SelectedItems.Count - 1; i >= 0; i--)
            {
                notIncluded.Items.Add(included.SelectedItems[i]);
                included.Items.Remove(included.SelectedItems[i]);
            }
        }

        public void show(Action in_mainSave, NMGroup in_group = null)
        {
            try
            {
                this.mainSave = in_mainSave;
                this.notIncluded.Items.Clear();
                this.included.Items.Clear();
                // A null group means a new group; its default name uses the current counter
                // without incrementing it, so a counter of 7 gives "Group7".
                if (in_group == null)
                {
                    // create new object
                    this.bindGroup = new NMGroup()
                    {
                        // default group id
                        Name = this.objectName.Name = "Group" + Shared.appdata.groupID.ToString()
                    };

                    // populate not included users from Saved Users
                    foreach (NMUser user in Shared.savedUsers) { this.notIncluded.Items.Add(user); }
                }
                else
                {
                    // set this as the bindGroup
                    this.bindGroup = in_group;
                    this.objectName.Name = this.bindGroup.Name;

                    // populate included and not included
                    foreach (NMUser user in Shared.savedUsers)
                    {
                        // Users are matched by ID. IDs whose user is no longer saved land in
                        // neither list, so the next save drops them.
                        if (this.bindGroup.UserIds.Contains(user.ID)) { this.included.Items.Add(user); }
                        else { this.notIncluded.Items.Add(user); }
                    }
                }
                Shared.DefaultTip = UI.tips.defaultGroupTip;
                this.Visibility = Visibility.Visible;
            }
            catch (Exception e)
            {
                // On failure the error is logged and shown in the status text, and the control's
                // visibility is left unchanged.
                Logger.writeLog(UI.group.failToShowLog, e.Fullstack());
                this.status.Text = UI.group.failToShowDisp + e.Message;
            }
        }

        /// <summary>
        /// Never returns false; an empty included list throws RequiredParamsNotSet, which saveGroup
        /// catches.
        /// </summary>
        private bool checkValidity()
        {
            if (this.included.Items.Count == 0)
            {
                throw new RequiredParamsNotSet("Selected Group(s)");
            }
            return true;
        }

        public NMGroup setGroup()
        {
            // Only the ID carries over. The name and user IDs are rebuilt from the controls, with
            // users in included-list order.
            int id = this.bindGroup.ID; // previous ID
            this.bindGroup = new NMGroup()
            {
                ID = id // applying previous ID
            };
            foreach (NMUser item in this.included.Items) // adding users
            {
                this.bindGroup.UserIds.Add(item.ID);
            }
            this.bindGroup.Name = this.objectName.Name;                                // adding name
            return this.bindGroup;
        }

        public bool saveGroup()
        {
            try
            {
                if (this.checkValidity()) { this.setGroup(); }
                else { return false; }

                // An ID of -1 marks a group that has never been saved. It takes the current
                // counter value, then the counter is incremented and persisted: a counter of 7
                // gives ID 7 and leaves 8 for the next group.
                bool createGroup = false;
                // checking for new group
                if (this.bindGroup.ID == -1)
                {
                    // new group
                    this.bindGroup.ID = Shared.appdata.groupID++;
                    Shared.serializeAppData();
                    createGroup = true;
                }

                // The file is named after the group ID, so saving an existing group overwrites its
                // earlier file.
                string groupPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/" + logPaths.appStoreFolder +
                                   Shared.organizationName + logPaths.groupFolder;

                if (!Directory.Exists(groupPath))
                {
                    Directory.CreateDirectory(groupPath);
                }

                // saving the group
                Convertor.Translate.ToXmlFile<NMGroup>(this.bindGroup, groupPath + this.bindGroup.ID.ToString() + ".xml", true);

                // The method returns true only when a group was newly created.
                if (createGroup)
                {
                    Shared.savedGroups.Add(this.bindGroup);
                }
                else
                {
                    // we need to update in group list
                    for (int i = 0; i < Shared.savedGroups.Count; i++)
                    {
                        // lastUpdatedGroup records the index that was replaced; if no ID matches,
                        // the list and that index stay unchanged.
                        if (Shared.savedGroups[i].ID == this.bindGroup.ID)
                        {
                            Shared.savedGroups[i] = this.bindGroup;
                            Shared.lastUpdatedGroup = i;
                            break;
                        }
                    }

                    // Check in all the MailJobs if any one uses these Ids
                    List<string> includedEmail = new List<string>();
                    foreach (NMUser user in this.included.Items)
                        includedEmail.Add(user.Email);
                    // One MailID holding the included users' emails is built here and shared by
                    // every matching field below.
                    MailID m_Id = new MailID(MailID.IDType.Group, this.bindGroup.ID, this.bindGroup.Name, includedEmail);


                    for (int i = 0; i < Shared.savedMailJobs.Count; i++)
                    {
                        bool isChanged = false;
                        // With ?. a null recipient field compares false, so that field is skipped.
                        if (Shared.savedMailJobs[i].MailIds?.Type == MailID.IDType.Group &&
                           Shared.savedMailJobs[i].MailIds?.ID == this.bindGroup.ID)
                        {
                            Shared.savedMailJobs[i].MailIds = m_Id;
                            isChanged = true;
                        }
                        if (Shared.savedMailJobs[i].CCIds?.Type == MailID.IDType.Group &&
                           Shared.savedMailJobs[i].CCIds?.ID == this.bindGroup.ID)
                        {
                            Shared.savedMailJobs[i].CCIds = m_Id;
                            isChanged = true;
                        }
                        if (Shared.savedMailJobs[i].AdminEmail?.Type == MailID.IDType.Group &&
                           Shared.savedMailJobs[i].AdminEmail?.ID == this.bindGroup.ID)
                        {
                            Shared.savedMailJobs[i].AdminEmail = m_Id;
                            isChanged = true;
                        }

                        // Only jobs with at least one replaced field are auto-saved, by their
                        // index.
                        if (isChanged)
                            Shared.autoSaveMailJob(i);
                    }

                }
                return createGroup;
            }
            catch (RequiredParamsNotSet e)
            {
                // If showParamNotSetMessage returns true the exception goes to the caller;
                // otherwise the save is flagged incomplete and false is returned.
                if (Shared.showParamNotSetMessage(e.Message))
                    throw e;
                Shared.saveIncomplete = true;
                return false;
            }
            catch (Exception e)
            {
                Logger.writeLog(UI.group.failToSaveGroupLog, e.Fullstack());
                // Any other failure is logged and rethrown.
                throw e;
            }
        }

        private void saveButton_Click(object sender, RoutedEventArgs e)
        {
            // Saving goes through the callback given to show rather than calling saveGroup here.
            this.mainSave();
        }
    }
}
