/*
 * Holds the program's shared state in static members: UI references for the tip line, menu tree
 * and tray icon, the connection and organization, app settings, and two index lists of
 * StoredObject entries for saved import jobs and mail servers. Files sit under the common
 * application data folder, with resource path pieces joined by plain concatenation and one index
 * folder per organizationName. deserializeObjectLocs loads or creates both indexes, binds them to
 * menu tree entries 2 and 3 and calls SetJobMonitor, so organizationName, menuTree and that
 * delegate must be set first. The add and update methods keep each list and its index file in
 * step.
 */
using CGLibs.Serialization.Convertor;
using DocuWare.Platform.ServerClient;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Forms;
using LorriTo.REST.RC.Models.App;
using LorriTo.REST.RC.Resources;
using System.IO;
using LorriTo.REST.RC.Models.Import;
using LorriTo.REST.RC.Models.Mail;

namespace LorriTo.REST.RemoteCapture
{
    static class Shared
    {
        //path data
        static string commonData = System.Environment.GetFolderPath( System.Environment.SpecialFolder.CommonApplicationData ) + "/";

        public static TextBlock tipsTextblock { get; set; }
        public static AppData appdata { get; set; }
        public static ServiceConnection dwconn { get; set; }
        public static string organizationId { get; set; }
        public static string organizationName { get; set; }
        public static System.Windows.Controls.TreeView menuTree { get; set; }
        public static NotifyIcon notifyIcon { get; set; }
        public static List<StoredObject> savedImportJobs { get; set; } = new List<StoredObject>();
        public static List<StoredObject> savedMailServers { get; set; } = new List<StoredObject>();
        static string _defaultTip = "";
        /// <summary>
        /// The setter pushes the new default to the tip line at once through clearTip, so
        /// tipsTextblock must be assigned before defaultTip is set.
        /// </summary>
        public static string defaultTip { get { return _defaultTip; } set { _defaultTip = value; clearTip(); } }

        public static void deserializeAppData()
        {
            // Replaces appdata with a new object read from the file; serializeAppData writes it
            // back to the same path.
            appdata = Translate.FromXmlFile<AppData>( commonData + LorriTo.REST.RC.Resources.logPaths.appDataFile );
        }

        public static void serializeAppData()
        {
            Translate.ToXmlFile<AppData>( appdata, commonData + LorriTo.REST.RC.Resources.logPaths.appDataFile, true );
        }

        public static void serializeImportJobs()
        {
            // A null organizationName concatenates as an empty string, giving a folder directly
            // under the store folder instead of one per organization.
            string folderPath = commonData + LorriTo.REST.RC.Resources.logPaths.appStoreFolder + organizationName + LorriTo.REST.RC.Resources.logPaths.importJobsFolder;

            Translate.ToXmlFile<List<StoredObject>> ( savedImportJobs, folderPath + LorriTo.REST.RC.Resources.logPaths.ijLocsFile, true );
        }

        public static void serializeMailServers()
        {
            string folderPath = commonData + LorriTo.REST.RC.Resources.logPaths.appStoreFolder + organizationName + LorriTo.REST.RC.Resources.logPaths.mailServersFolder;

            Translate.ToXmlFile<List<StoredObject>>( savedMailServers, folderPath + LorriTo.REST.RC.Resources.logPaths.msLocsFile, true );
        }

        public delegate void SetJobMonitorDelegate();
        /// <summary>
        /// Invoked at the end of deserializeObjectLocs; it must be assigned before then, because
        /// invoking a null delegate throws NullReferenceException.
        /// </summary>
        public static SetJobMonitorDelegate SetJobMonitor;

        public static void deserializeObjectLocs()
        {
            //deserialize import job locations
            string ijLocs = commonData + LorriTo.REST.RC.Resources.logPaths.appStoreFolder + organizationName + LorriTo.REST.RC.Resources.logPaths.importJobsFolder + LorriTo.REST.RC.Resources.logPaths.ijLocsFile;
            
            // CreateDirectory builds any missing parent folders and does nothing when the folder
            // exists, so the index file can be written below.
            Directory.CreateDirectory( Path.GetDirectoryName( ijLocs ) );
            if (File.Exists( ijLocs ))
            {
                 savedImportJobs = Translate.FromXmlFile<List<StoredObject>>( ijLocs );
            }
            else
            {
                // With no index file yet, the list starts empty and an empty index is written, so
                // the next load takes the File.Exists branch.
                savedImportJobs = new List<StoredObject>();
                Translate.ToXmlFile<List<StoredObject>>( savedImportJobs, ijLocs, true );
            }

            string msLocs = commonData + LorriTo.REST.RC.Resources.logPaths.appStoreFolder + organizationName + LorriTo.REST.RC.Resources.logPaths.mailServersFolder + LorriTo.REST.RC.Resources.logPaths.msLocsFile;

            //deserialize email server locations
            Directory.CreateDirectory( Path.GetDirectoryName( msLocs ) );
            if (File.Exists( msLocs ))
            {
                savedMailServers = Translate.FromXmlFile<List<StoredObject>>( msLocs );
            }
            else
            {
                savedMailServers = new List<StoredObject>();
                Translate.ToXmlFile<List<StoredObject>>( savedMailServers, msLocs, true );
            }

            ((TreeViewItem)menuTree.Items[2]).ItemsSource = savedImportJobs;
            ((TreeViewItem)menuTree.Items[3]).ItemsSource = savedMailServers;

            ((TreeViewItem)menuTree.Items[2]).Items.Refresh();
            ((TreeViewItem)menuTree.Items[3]).Items.Refresh();

            // By this point both lists are the ItemsSource of menu tree entries 2 and 3, which
            // must exist as TreeViewItems or the casts above throw.
            SetJobMonitor();
        }

        /// <summary>
        /// Records a new import job in the index and returns the path where its file belongs; only
        /// the index is written here, not the job itself. No check for an existing ID is made, so
        /// two calls with one ID leave two entries; updateImportJob is the route that checks.
        /// </summary>
        public static string addImportJob( ImportJob saveObject )
        {
            try
            {
                string importJobsFolder = commonData + LorriTo.REST.RC.Resources.logPaths.appStoreFolder + organizationName + LorriTo.REST.RC.Resources.logPaths.importJobsFolder;

                if (!Directory.Exists( importJobsFolder ))
                {
                    Directory.CreateDirectory( importJobsFolder );
                }

                // Example: an ID whose ToString() is 42 gives importJobsFolder + "42.xml".
                string jobPath = importJobsFolder + saveObject.ID.ToString() + ".xml";

                StoredObject so = new StoredObject( jobPath, saveObject.ID, saveObject.Name );

                // The entry joins the in-memory list before the index write, so it stays in the
                // list even if the write throws.
                savedImportJobs.Add( so );

                Translate.ToXmlFile<List<StoredObject>>( savedImportJobs, importJobsFolder + LorriTo.REST.RC.Resources.logPaths.ijLocsFile, true );

                return jobPath;
            }
            catch ( Exception ex )
            {
                throw ex;
            }
        }

        /// <summary>
        /// Looks up the job by ID; on a match it renames the entry, refreshes menu tree entry 2,
        /// rewrites the index and returns the stored path. With no match it falls through to
        /// addImportJob, which runs only after the loop has ended, so the list is not changed while
        /// being enumerated.
        /// </summary>
        public static string updateImportJob( ImportJob saveObject )
        {
            try
            {
                string importJobsFolder = commonData + LorriTo.REST.RC.Resources.logPaths.appStoreFolder + organizationName + LorriTo.REST.RC.Resources.logPaths.importJobsFolder;

                foreach (StoredObject so in savedImportJobs)
                {
                    if (so.ID == saveObject.ID)
                    {
                        // Only the display name changes; the entry keeps its original path and ID.
                        so.Name = saveObject.Name;
                        ((TreeViewItem)menuTree.Items[2]).Items.Refresh();
                        Translate.ToXmlFile<List<StoredObject>>( savedImportJobs, importJobsFolder + LorriTo.REST.RC.Resources.logPaths.ijLocsFile, true );
                        return so.Path;
                    }
                }

                return addImportJob( saveObject );
            }
            catch ( Exception ex )
            {
                throw ex;
            }
        }

        /// <summary>
        /// Same steps as addImportJob for mail servers: the path is the mail servers folder plus
        /// the ID and ".xml", and only the index file is written.
        /// </summary>
        public static string addMailServer( MailServer saveObject )
        {
            try
            {
                string mailServersFolder = commonData + LorriTo.REST.RC.Resources.logPaths.appStoreFolder + organizationName + LorriTo.REST.RC.Resources.logPaths.mailServersFolder;

                if (!Directory.Exists( mailServersFolder ))
                {
                    Directory.CreateDirectory( mailServersFolder );
                }

                string jobPath = mailServersFolder + saveObject.ID.ToString() + ".xml";

                StoredObject so = new StoredObject( jobPath, saveObject.ID, saveObject.Name );

                savedMailServers.Add( so );

                Translate.ToXmlFile<List<StoredObject>>( savedMailServers, mailServersFolder + LorriTo.REST.RC.Resources.logPaths.msLocsFile, true );

                return jobPath;
            }
            catch ( Exception ex )
            {
                throw ex;
            }
        }

        /// <summary>
        /// Renames a known mail server as updateImportJob does for jobs, then loads every import
        /// job file listed in savedImportJobs and, where its Server has the same ID, replaces that
        /// server and saves the job; jobs with no server are skipped. An unknown ID falls through
        /// to addMailServer without touching any job.
        /// </summary>
        public static string updateMailServer( MailServer saveObject )
        {
            try
            {
                string mailServersFolder = commonData + LorriTo.REST.RC.Resources.logPaths.appStoreFolder + organizationName + LorriTo.REST.RC.Resources.logPaths.mailServersFolder;

                foreach (StoredObject so in savedMailServers)
                {
                    if (so.ID == saveObject.ID)
                    {
                        so.Name = saveObject.Name;
                        ((TreeViewItem)menuTree.Items[3]).Items.Refresh();
                        Translate.ToXmlFile<List<StoredObject>>( savedMailServers, mailServersFolder + LorriTo.REST.RC.Resources.logPaths.msLocsFile, true );

                        foreach (StoredObject iso in savedImportJobs)
                        {
                            ImportJob job = Translate.FromXmlFile<ImportJob>( iso.Path );
                            if (job.Server != null)
                            {
                                if (job.Server.ID == saveObject.ID)
                                {
                                    // The whole server object is replaced, not only its name, so
                                    // the job file carries every current setting of the server.
                                    job.Server = saveObject;
                                    Translate.ToXmlFile<ImportJob>( job, 
                                        iso.Path, true );
                                }
                            }
                        }

                        return so.Path;
                    }
                }
                
                return addMailServer( saveObject );
            }
            catch ( Exception ex )
            {
                throw ex;
            }
        }

        public static void setTip(string s)
        {
            tipsTextblock.Text = s;
        }

        /// <summary>
        /// Shows defaultTip when it has text; a null or empty default leaves the tip line blank.
        /// </summary>
        public static void clearTip()
        {
            if (!String.IsNullOrEmpty( defaultTip ))
            {
                tipsTextblock.Text = defaultTip;
            }
            else
            {
                tipsTextblock.Text = "";
            }
        }

        /// <summary>
        /// OK returns true; Cancel opens a second warning, where Yes returns false and No returns
        /// true. So false comes only from Cancel followed by Yes.
        /// </summary>
        public static bool showParamNotSetMessage(string paramMessage)
        {
            if (System.Windows.MessageBox.Show( LorriTo.REST.RC.Resources.tips.setRequiredParam+paramMessage, "", System.Windows.MessageBoxButton.OKCancel ) == System.Windows.MessageBoxResult.OK)
            {
                return true;
            }
            else
            {
                if(System.Windows.MessageBox.Show( LorriTo.REST.RC.Resources.tips.incompleteJobDelete, "", System.Windows.MessageBoxButton.YesNo,System.Windows.MessageBoxImage.Warning) == System.Windows.MessageBoxResult.Yes)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Requests cancellation on each saved job's cancelSource, skipping null entries and
        /// sources, then hides and disposes the tray icon. Hiding before Dispose takes the icon out
        /// of the tray, and each icon step has its own try so one failure does not skip the others.
        /// </summary>
        public static void disposeObjects()
        {
            savedImportJobs?.ForEach( so => so?.cancelSource?.Cancel( true ) );
            
            try { if (notifyIcon != null) { notifyIcon.Visible = false; } } catch { }
            try { notifyIcon?.Dispose(); } catch { }
            try { notifyIcon = null; } catch { }
        }
    }
}
