/*
 * Static hub for state that the windows share: the DocuWare connection, the organization identity,
 * the loaded AppData, and lists of saved integrations, mail jobs, servers, users and groups, each
 * with a lastUpdated index. AppData is read from and written to one XML file under the common
 * application data folder, and mail jobs are saved one file per job. Helpers drive the tips text
 * block and the prompt for missing required settings. tipsTextblock must be assigned before any
 * tip method or the DefaultTip setter runs.
 */
using DocuWare.Platform.ServerClient;
using System;
using System.Collections.Generic;
using LorriTo.REST.NM.Models;
using CGLibs.Serialization.Convertor;
using System.Windows.Controls;
using System.Windows;
using LorriTo.REST.NM.Resources;
using LorriTo.REST.NM.Resources.UI;
using LorriTo.REST.NM.Models.App;
using KCLibs.DocuWare.Api;

namespace LorriTo.REST.NotificationManagement
{
    public static class Shared
    {
        public static ServiceConnection dwconn { get; set; }
        public static AppData appdata { get; set; }
        public static string organizationId { get; set; }
        public static string organizationName { get; set; }
        public static List<NamedIntegration> savedIntegrations { get; set; }
        public static int lastUpdatedIntegration { get; set; }
        public static List<MailJob> savedMailJobs { get; set; }
        public static int lastUpdatedMailJob { get; set; }
        public static List<MailServer> savedServers { get; set; }
        public static int lastUpdatedMailServer { get; set; }
        public static List<NMUser> savedUsers { get; set; }
        public static int lastUpdatedUser { get; set; }
        public static List<NMGroup> savedGroups { get; set; }
        public static int lastUpdatedGroup { get; set; }
        public static TextBlock tipsTextblock { get; set; }
        /// <summary>
        /// Set by an editor's save when the user chose to leave a required field empty, so nothing
        /// was stored.
        /// </summary>
        public static bool saveIncomplete { get; set; }

        private static string _DefaultTip;
        /// <summary>
        /// Setting a new default refreshes the tips line at once through clearTip.
        /// </summary>
        public static string DefaultTip { get { return _DefaultTip; } set { _DefaultTip = value; clearTip(); } }

        private static string commonData = $"{Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)}/";

        public static AppData deserializeAppData()
        {
            // Also stores the result in appdata, so serializeAppData and other readers see the
            // loaded instance.
            return appdata = Translate.FromXmlFile<AppData>(commonData + logPaths.appDataFile);
        }
        public static void serializeAppData()
        {
            Translate.ToXmlFile<AppData>(appdata, commonData + logPaths.appDataFile, true);
        }

        public static void setTip(string s)
        {
            tipsTextblock.Text = s;
        }

        public static void autoSaveMailJob(int index) //Used when frequently adding to mailjob's list to avoid complications involved with dialog boxes 
        { //like format exceptions
            try
            {
                string orgfolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/" + logPaths.appStoreFolder + organizationName + logPaths.mailjobfolder;
                // Each job gets its own file named by its ID; for example, ID 12 writes 12.xml in
                // the organization's mail job folder.
                Translate.ToXmlFile<MailJob>(savedMailJobs[index], orgfolder + savedMailJobs[index].ID.ToString() + ".xml", true);
            }
            catch (Exception ex)
            {
                // An invalid index or a write error ends up here and is logged instead of thrown.
                Logger.writeLog("ERROR: Failed to perform simple save for mail job", ex.Fullstack());
            }
        }

        public static void clearTip()
        {
            tipsTextblock.Text = "";
            // An empty default leaves the tips line blank.
            if (!String.IsNullOrEmpty(DefaultTip))
            {
                tipsTextblock.Text = DefaultTip;
            }
        }

        public static bool showParamNotSetMessage(string paramMessage)
        {
            // Returns false only when the user cancels the first box and then answers Yes to
            // leaving the configuration incomplete. OK on the first box, or No on the second,
            // returns true.
            if (MessageBox.Show(tips.setRequiredParam + paramMessage, "", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                return true;
            }
            else if (MessageBox.Show(tips.incompleteConfigTip, "", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
            {
                return false;
            }
            else return true;

        }
    }
}
