/*
 * Edits one user record in a panel that stays hidden until show is called. show stores a save
 * callback and fills the text boxes from the given user, or clears them for a new one. The save
 * button only runs that callback, so show must run first. saveUser checks the email and rebuilds
 * bindUser from the boxes, keeping its ID. A user with ID -1 gets a new ID from the shared
 * counter. The user is then written as an XML file under a per-organization folder in common
 * application data. Finally the shared user list and every saved mail job that points to this user
 * are brought up to date.
 */
using LorriTo.REST.NM.Models;
using LorriTo.REST.NM.Models.App;
using LorriTo.REST.NM.Resources.UI;
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using LorriTo.REST.NM.Resources;
using CGLibs.Serialization;
using Convertor = CGLibs.Serialization.Convertor;
using KCLibs.DocuWare.Api;

namespace LorriTo.REST.NotificationManagement
{
    /// <summary>
    /// Interaction logic for users.xaml
    /// </summary>
    public partial class users : UserControl
    {       
        /// <summary>
        /// The record being edited; show and setUser replace it with a new object rather than
        /// changing it in place.
        /// </summary>
        public NMUser bindUser { get; set; }
        /// <summary>
        /// Set by show and run by the save button; it stays null until show has been called.
        /// </summary>
        private System.Action mainSave { get; set; }


        public users()
        {
            bindUser = new NMUser();            
            InitializeComponent();
            this.DataContext = this;
            this.Visibility = Visibility.Hidden;
            // Sets the current thread's formatting culture to the UI culture.
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = CultureInfo.CurrentUICulture;
        }

        public void show(System.Action in_saveUser, NMUser in_user = null)
        {
            try
            {
                mainSave = in_saveUser;
                // Clearing first keeps a previous user's values from showing for a new user.
                emailBox.Text = "";
                companyBox.Text = "";
                contactBox.Text = "";
                telephoneBox.Text = "";
                addr1Box.Text = "";
                addr2Box.Text = "";
                cityBox.Text = "";
                stateBox.Text = "";
                zipBox.Text = "";
                urlBox.Text = "";
                if (in_user == null)
                {
                    // A fresh record; saveUser treats it as new only if its ID is -1.
                    bindUser = new NMUser();
                }
                else
                {
                    bindUser = in_user;
                    emailBox.Text = bindUser.Email;
                    companyBox.Text = bindUser.Company;
                    contactBox.Text = bindUser.Contact;
                    telephoneBox.Text = bindUser.Telephone;
                    addr1Box.Text = bindUser.Address1;
                    addr2Box.Text = bindUser.Address2;
                    cityBox.Text = bindUser.City;
                    stateBox.Text = bindUser.State;
                    zipBox.Text = bindUser.Zip;
                    urlBox.Text = bindUser.Url;
                }
                Shared.DefaultTip = tips.defaultUserTip;
                Visibility = Visibility.Visible;
            }
            catch (Exception e)
            {
                // If the code fails before the next Visibility line, the panel stays hidden and
                // only the status text reports the error.
                Logger.writeLog(user.failToShowLog, e.Fullstack());
                status.Text = user.failToShowDisp + e.Message;
            }
        }

        private bool checkValidity()
        {
            // Email is the only required field; an empty box throws, and saveUser catches it.
            // Whitespace still passes.
            if (emailBox.Text == "")
            {
                throw new RequiredParamsNotSet("Email");
            }
            // Never returns false; failure is signalled only by the exception.
            return true;
        }

        public void setUser()
        {
            // Only the ID is kept from the old object. The instance passed to show stays unchanged
            // until saveUser replaces its entry in Shared.savedUsers.
            int id = bindUser.ID;
            bindUser = new NMUser();
            bindUser.ID = id;
            bindUser.Email = emailBox.Text;
            bindUser.Company = companyBox.Text;
            bindUser.Contact = contactBox.Text;
            bindUser.Telephone = telephoneBox.Text;
            bindUser.Address1 = addr1Box.Text;
            bindUser.Address2 = addr2Box.Text;
            bindUser.City = cityBox.Text;
            bindUser.State = stateBox.Text;
            bindUser.Zip = zipBox.Text;
            bindUser.Url = urlBox.Text;
        }

        public bool saveUser()
        {
            try
            {
                if (checkValidity())
                {
                    setUser();
                }
                else
                {
                    return false;
                }

                bool saveNewUser = false;
                // Post-increment: if the counter is 7, this user gets 7 and the counter becomes 8.
                // The counter is saved before the user file is written.
                if (bindUser.ID == -1)
                {
                    bindUser.ID = Shared.appdata.userID++;
                    Shared.serializeAppData();
                    saveNewUser = true;
                }
                // The parts are joined directly, and the file name is appended below with no
                // separator added.
                string userStorePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/" + logPaths.appStoreFolder + Shared.organizationName + logPaths.userFolder;
                if (!Directory.Exists(userStorePath))
                {
                    Directory.CreateDirectory(userStorePath);
                }
                // The file is named by the ID; for example, ID 12 is written as "12.xml".
                Convertor.Translate.ToXmlFile<NMUser>(bindUser, (userStorePath + bindUser.ID.ToString()) + ".xml", true);
                if (saveNewUser)
                {
                    Shared.savedUsers.Add(bindUser);
                }
                else
                {
                    // Replaces the entry with the same ID and records its index in
                    // lastUpdatedUser; if no entry matches, the list is left unchanged.
                    for(int i = 0; i < Shared.savedUsers.Count; i++)
                    {
                        if(Shared.savedUsers[i].ID == bindUser.ID)
                        {
                            Shared.savedUsers[i] = bindUser;
                            Shared.lastUpdatedUser = i;
                            break;
                        }
                    }
                    // The recipient, CC and admin entries that point to this user are each rebuilt
                    // with the current email, so an email change reaches the mail jobs. A job is
                    // auto-saved once if any of the three entries changed.
                    for (int i = 0; i < Shared.savedMailJobs.Count; i++)
                    {
                        bool saveCurrent = false;
                        // With ?. a null entry gives a null Type, which never equals User, so that
                        // entry is skipped.
                        if(Shared.savedMailJobs[i].MailIds?.Type == LorriTo.REST.NM.Models.MailID.IDType.User && Shared.savedMailJobs[i].MailIds?.ID == bindUser.ID)
                        {
                            Shared.savedMailJobs[i].MailIds = new MailID(MailID.IDType.User, bindUser.ID, bindUser.Email, new System.Collections.Generic.List<string> { bindUser.Email });
                            saveCurrent = true;
                        }
                        if(Shared.savedMailJobs[i].CCIds?.Type == LorriTo.REST.NM.Models.MailID.IDType.User && Shared.savedMailJobs[i].CCIds?.ID == bindUser.ID)
                        {
                            Shared.savedMailJobs[i].CCIds = new MailID(MailID.IDType.User, bindUser.ID, bindUser.Email, new System.Collections.Generic.List<string> { bindUser.Email });
                            saveCurrent = true;
                        }
                        if(Shared.savedMailJobs[i].AdminEmail?.Type == LorriTo.REST.NM.Models.MailID.IDType.User && Shared.savedMailJobs[i].AdminEmail?.ID == bindUser.ID)
                        {
                            Shared.savedMailJobs[i].AdminEmail = new MailID(MailID.IDType.User, bindUser.ID, bindUser.Email, new System.Collections.Generic.List<string> { bindUser.Email });
                            saveCurrent = true;
                        }
                        if(saveCurrent == true)
                        {
                            Shared.autoSaveMailJob(i);
                        }
                    }
                }
                // True only for a new user; an updated user returns false, just as an incomplete
                // save does.
                return saveNewUser;
            }
            catch(RequiredParamsNotSet e)
            {
                // If showParamNotSetMessage returns true, the error goes on to the caller;
                // otherwise the save is flagged incomplete and false is returned.
                if(Shared.showParamNotSetMessage(e.Message))
                {
                    throw e;
                }
                Shared.saveIncomplete = true;
                return false;
            }
            catch (Exception e)
            {
                // Any other error is logged with its full stack and then thrown again.
                Logger.writeLog(user.failToSaveUserLog, e.Fullstack());
                throw e;
            }
        }        

        private void saveButton_Click(object sender, RoutedEventArgs e)
        {
            // Throws a NullReferenceException if show was never called.
            mainSave();
        }
    }
}
