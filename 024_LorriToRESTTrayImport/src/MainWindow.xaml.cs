/*
 * Keeps the tray importer's process-wide state and storage in one static class. Application
 * settings and a per-organization index of saved import jobs are read and written as XML files
 * under the common application data folder, with file and folder names taken from a resource
 * table. Loading the index hands it to the UI through events so the UI can bind and refresh, and
 * adding or renaming a job rewrites the index file. Tips for the user are resource keys, looked up
 * in a second table and pushed out through an event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Media;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.Windows.Threading;
using StoredObjects;
using Microsoft.Win32;
using UsageTracker;

using Forms = System.Windows.Forms;
using CGLibs.Serialization.Convertor;
using KCLibs.Licensing;
using ApplicationData;
using LorriTo.REST.DocuWareMethods;
using DocuWare.Platform.ServerClient;
using LorriTo.REST.TI.ImportJobObject;
using System.Globalization;


namespace LorriTo.REST.TrayImport
{
    public static class Shared
    {
        public delegate void UpdateTipDelegate(string text);
        public delegate void TreeUpdateDelegate();
        public delegate void TreeItemssourceDelegate(List<StoredObject> locations);

        /// <summary>
        /// Listeners get text that has already been looked up in the tips resources; with no
        /// subscriber, the tip calls do nothing.
        /// </summary>
        public static event UpdateTipDelegate SetTip;
        public static event TreeUpdateDelegate ShowTree;
        public static event TreeUpdateDelegate RefreshImportJob;
        public static event TreeItemssourceDelegate SetImportJobSource;

        /// <summary>
        /// Supplies the file and folder names for every storage path; the pieces are joined by
        /// plain concatenation, so any separators must come from these strings.
        /// </summary>
        private static System.Resources.ResourceManager logrm = new System.Resources.ResourceManager("LorriTo.REST.TrayImport.Resources.logpaths", System.Reflection.Assembly.GetExecutingAssembly());
        private static System.Resources.ResourceManager tiprm = new System.Resources.ResourceManager("LorriTo.REST.TrayImport.Resources.tips", System.Reflection.Assembly.GetExecutingAssembly());
        private static CultureInfo culture = CultureInfo.CurrentUICulture;
        private static string commonData = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + "/";

        public static Usage use { get; set; } = new Usage();

        public static AppData appdata { get; set; }

        public static ServiceConnection dwconn { get; set; }

        public static string organizationId { get; set; }

        public static string organizationName { get; set; }

        public static bool restrictForDemo { get; set; }

        /// <summary>
        /// Index of saved jobs for the current organization; the add and update methods use it
        /// without a null check, so it must be loaded first.
        /// </summary>
        public static List<StoredObject> savedImportJobs { get; set; }

        public static void deserializeAppData()
        {
            // When the file is absent, appdata is left as it was.
            if (File.Exists(commonData + logrm.GetString("appDataFile", culture)))
                appdata = Translate.FromXmlFile<AppData>(commonData + logrm.GetString("appDataFile", culture));
        }
        
        public static void serializeAppData()
        {
            FileInfo fi = new FileInfo(commonData + logrm.GetString("appDataFile", culture));

            if (!fi.Directory.Exists)
                fi.Directory.Create();

            Translate.ToXmlFile(appdata, commonData + logrm.GetString("appDataFile", culture), false);
        }

        public static void serializeImportJobs()
        {
            // organizationName is part of the path, so each organization has its own job index,
            // and it must be set before this runs.
            string storeFolder = commonData + logrm.GetString("appStoreFolder", culture) + organizationName + logrm.GetString("importJobsFolder", culture);
            
            FileInfo fi = new FileInfo(storeFolder + logrm.GetString("ijLocsFile", culture));

            if (!fi.Directory.Exists)
                fi.Directory.Create();

            Translate.ToXmlFile(savedImportJobs, storeFolder + logrm.GetString("ijLocsFile", culture), false);
        }

        public static void deserializeObjectLocs()
        {
            string learnsPath = commonData + logrm.GetString("appStoreFolder", culture) + organizationName + logrm.GetString("importJobsFolder", culture) + logrm.GetString("ijLocsFile", culture);

            if (File.Exists(learnsPath))
            {
                savedImportJobs = Translate.FromXmlFile<List<StoredObject>>(learnsPath);
            }
            else
            {
                // On first use an empty index is created and saved, so a list and a file both
                // exist afterwards.
                FileInfo fi = new FileInfo(learnsPath);

                if (!fi.Directory.Exists)
                    fi.Directory.Create();

                savedImportJobs = new List<StoredObject>();

                Translate.ToXmlFile(savedImportJobs, learnsPath, false);
            }
            
            // The list is handed to subscribers before they are asked to refresh, so the refresh
            // sees the new source.
            SetImportJobSource?.Invoke(savedImportJobs);
            RefreshImportJob?.Invoke();
        }
        
        public static string addImportJob(ImportJob saveObject)
        {
            try
            {
                string storeFolder = commonData + logrm.GetString("appStoreFolder", culture) + organizationName + logrm.GetString("importJobsFolder", culture);

                if (!Directory.Exists(storeFolder))
                {
                    Directory.CreateDirectory(storeFolder);
                }

                // The job's file path comes from its ID, for example ID 42 gives storeFolder +
                // "42.xml"; only the index is written here, not the job itself.
                string savePath = storeFolder + saveObject.ID.ToString() + ".xml";

                StoredObject locItem = new StoredObject(savePath, saveObject.ID, saveObject.Name);

                savedImportJobs.Add(locItem);

                Translate.ToXmlFile(savedImportJobs, storeFolder + logrm.GetString("ijLocsFile", culture), false);
                
                return savePath;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static string updateImportJob(ImportJob saveObject)
        {
            try
            {
                string storeFolder = commonData + logrm.GetString("appStoreFolder", culture) + organizationName + logrm.GetString("importJobsFolder", culture);

                // Jobs are matched by ID; the first match is renamed, the index is rewritten, and
                // the path already stored for it is returned.
                foreach (StoredObject locObj in savedImportJobs)
                {
                    if (locObj.ID == saveObject.ID)
                    {
                        locObj.Name = saveObject.Name;
                        RefreshImportJob?.Invoke();

                        Translate.ToXmlFile(savedImportJobs, storeFolder + logrm.GetString("ijLocsFile", culture), false);

                        return locObj.Path;
                    }
                }

                // An ID that is not found falls through to being added as a new entry.
                return addImportJob(saveObject);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static void showParamNotSetMessage(string paramMessage)
        {
            // The resource is a format pattern that takes paramMessage as its first argument.
            MessageBox.Show(string.Format(tiprm.GetString("setRequiredParam"), paramMessage));
        }

        private static string _defaultTip = "";
        
        /// <summary>
        /// Holds a tips resource key; setting it pushes the resolved default to listeners at once.
        /// </summary>
        public static string defaultTip
        {
            get { return _defaultTip; }
            set
            {
                _defaultTip = value;
                clearTip();
            }
        }

        public static void setTip(string text)
        {
            // text is a resource key, not the text that is shown.
            SetTip?.Invoke(tiprm.GetString(text, culture));
        }

        public static void clearTip()
        {
            // An empty default clears the tip to a blank string.
            SetTip?.Invoke(string.IsNullOrEmpty(defaultTip) ? "" : tiprm.GetString(defaultTip, culture));
        }

        public static void showMenuTree()
        {
            ShowTree?.Invoke();
        }
    }

    internal static class ExtensionMethods
    {
        public static void Refresh(this UIElement uiElement)
        {
            // A synchronous Invoke at Render priority returns only after the dispatcher has run
            // the queued work of higher priority, so pending layout and rendering can happen
            // during long work on the UI thread.
            uiElement.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Render, EmptyDelegate);
        }

        private static Action EmptyDelegate = delegate () { };
    }
}
