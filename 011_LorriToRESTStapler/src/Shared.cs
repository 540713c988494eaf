/*
 * Holds the application's static state and its persistence: settings in appdata, the DocuWare
 * connection and organization, and the per-organization index of stored staple objects, all saved
 * as XML under the machine-wide application data folder. deserializeAppData and
 * deserializeStoredObjects load that state. organizationName must be set before any stored-object
 * method runs, because it is part of the store path. savedObjectLocs must be loaded before
 * addStapleObject, updateStapleObject or deleteStapleObject use it. Each change to the index
 * rewrites the whole file and raises UpdateTVI so subscribers can redraw. The remaining members
 * pass UI requests (tips, menu tree, save/add/delete panel) through static events to whatever has
 * subscribed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LoggerProject;
using System.IO;
using System.Windows;
using ApplicationData;
using DocuWare.Platform.ServerClient;
using CGLibs.Serialization.Convertor;

namespace LorriTo.REST.Stapler
{
    public static class Shared
    {
        #region Properties
        /// <summary>
        /// Ends with a separator so resource path segments can be appended directly; the settings
        /// and store paths in this class all start from it.
        /// </summary>
        private static string commonData = $"{Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)}/"; //common folder with all edited preferences
        public static AppData appdata { get; set; }
        #region DocuWare Stuff
        public static ServiceConnection dwconn { get; set; }
        public static string organizationId { get; set; } //connected organization
        public static string organizationName { get; set; } //connected organization
        /// <summary>
        /// Index entries (file path, ID, name, type) for the current organization's stored objects;
        /// it is written back to the index XML file after each change.
        /// </summary>
        public static List<StoredObject> savedObjectLocs { get; set; }
        #endregion

        public static ObjectType CurrentInViewer { get; set; } = ObjectType.None;
        #endregion
        #region Serializing Functions
        /// <summary>
        /// When the settings file is missing, appdata keeps whatever value it already had.
        /// </summary>
        public static void deserializeAppData()
        {
            if (File.Exists(Shared.commonData + Resources.logpaths.appDataFile))
                Shared.appdata = Translate.FromXmlFile<AppData>(Shared.commonData + Resources.logpaths.appDataFile);
        } //deserialize application data settings file into Shared.appdata

        /// <summary>
        /// Creates the target folder first so the first save on a fresh machine does not fail.
        /// </summary>
        public static void serializeAppData()
        {
            FileInfo file = new FileInfo(Shared.commonData + Resources.logpaths.appDataFile);
            if (!file.Directory.Exists) { file.Directory.Create(); }
            Translate.ToXmlFile(Shared.appdata, file.FullName, false);
        } //serialize Shared.appdata to application data settings file

        public static void serializeStoredObjects()
        {
            FileInfo file = new FileInfo($"{Shared.commonData + Resources.logpaths.appStoreFolder}{Shared.organizationName}{Resources.logpaths.StaplerObjectFolder}{Resources.logpaths.soLocsFile}");
            if (!file.Directory.Exists) { file.Directory.Create(); }
            Translate.ToXmlFile(Shared.savedObjectLocs, file.FullName, false);
        }

        /// <summary>
        /// Loads the current organization's index. When no index exists yet, it starts an empty
        /// list and writes it out, so later saves find a file and a non-null list. UpdateTVI
        /// subscribers are notified in both cases.
        /// </summary>
        public static void deserializeStoredObjects()
        {
            string file = $"{commonData}{Resources.logpaths.appStoreFolder}{Shared.organizationName}{Resources.logpaths.StaplerObjectFolder}{Resources.logpaths.soLocsFile}";
            if (File.Exists(file))
                savedObjectLocs = Translate.FromXmlFile<List<StoredObject>>(file);
            else
            {
                savedObjectLocs = new List<StoredObject>();
                FileInfo fileInf = new FileInfo(file);
                if (!fileInf.Directory.Exists) { fileInf.Directory.Create(); }
                Translate.ToXmlFile(savedObjectLocs, file, false);
            }

            UpdateTVI?.Invoke(savedObjectLocs, ObjectType.StapleObject);
        }
        #endregion
        #region StapleObject
        /// <summary>
        /// Adds an index entry for saveObject and returns the path its XML file should use; the
        /// object's own file is not written here. The ID is bumped past any existing file, so the
        /// caller's object may come back with a new ID. Example: with 5.xml and 6.xml present and
        /// ID 5, the loop tries 6, then 7, and returns the path ending in 7.xml.
        /// </summary>
        public static string addStapleObject(LorriTo.REST.Stapler.StapleObject.StapleObj saveObject)
        {
            try
            {
                string storeDirectory = $@"{commonData}{Resources.logpaths.appStoreFolder}{Shared.organizationName}{Resources.logpaths.StaplerObjectFolder}";
                if (!Directory.Exists(storeDirectory)) { Directory.CreateDirectory(storeDirectory); }//if default save object location does not exist, create it
                string filename = $@"{storeDirectory}{saveObject.ID.ToString()}.xml";//set filename 

                while (File.Exists(filename)) //if file already exists, increment id until free name is generated (should be done only when new object is added and without id specified)
                {
                    saveObject.ID = ++saveObject.ID;
                    filename = $@"{storeDirectory}{saveObject.ID.ToString()}.xml";
                }

                StoredObject storedObj = new StoredObject(filename, saveObject.ID, saveObject.Name, ObjectType.StapleObject);
                savedObjectLocs.Add(storedObj);
                FileInfo soLocsFile = new FileInfo(storeDirectory + Resources.logpaths.soLocsFile);
                if (!soLocsFile.Directory.Exists) { soLocsFile.Directory.Create(); }
                // The index sits in the same folder as the object files, at the same path that
                // serializeStoredObjects and deserializeStoredObjects use.
                Translate.ToXmlFile(savedObjectLocs, soLocsFile.FullName, false);
                //update appdata more than current stapleobject id
                if (saveObject.ID >= appdata.StapleObjectID)
                    appdata.StapleObjectID = saveObject.ID + 1;
                // Keeps the next-ID counter above every ID added so far. An ID of 7 with a counter
                // of 5 raises the counter to 8, while an ID of 3 leaves it at 5. The settings file
                // is then saved so the counter survives restarts.
                serializeAppData();
                UpdateTVI?.Invoke(savedObjectLocs, ObjectType.StapleObject);

                return filename;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Finds the entry by ID and, if it exists, only renames it in the index and returns its
        /// existing path. An unknown ID falls through to addStapleObject, which may assign a
        /// different ID. Only the first match changes because the loop returns on it.
        /// </summary>
        public static string updateStapleObject(LorriTo.REST.Stapler.StapleObject.StapleObj saveObject)
        {
            try
            {
                string storage = $"{commonData + Resources.logpaths.appStoreFolder + Shared.organizationName + Resources.logpaths.StaplerObjectFolder}";

                foreach (StoredObject storedObj in savedObjectLocs)
                {
                    if (storedObj.ID == saveObject.ID)
                    {
                        storedObj.Name = saveObject.Name;
                        // Subscribers hear about the rename before the index file is rewritten.
                        UpdateTVI?.Invoke(savedObjectLocs, ObjectType.StapleObject);
                        //store name list
                        FileInfo file = new FileInfo($"{storage}{Resources.logpaths.soLocsFile}");
                        if (!file.Directory.Exists) { file.Directory.Create(); }
                        Translate.ToXmlFile(savedObjectLocs, file.FullName, false);

                        return storedObj.Path;
                    }
                }

                return addStapleObject(saveObject);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Removes the first entry with this ID, deletes its object file if that file exists, and
        /// rewrites the index. An unknown ID changes nothing on disk but still raises UpdateTVI.
        /// </summary>
        public static void deleteStapleObject(int id)
        {
            try
            {
                //remove from logs
                string storage = $"{commonData + Resources.logpaths.appStoreFolder + Shared.organizationName + Resources.logpaths.StaplerObjectFolder}";

                StoredObject storedObj = savedObjectLocs.FirstOrDefault(m => m.ID == id);
                if (storedObj != null)
                {
                    savedObjectLocs.Remove(storedObj);
                    if (File.Exists(storedObj.Path)) { File.Delete(storedObj.Path); }

                    FileInfo file = new FileInfo($"{storage}{Resources.logpaths.soLocsFile}");
                    if (!file.Directory.Exists) { file.Directory.Create(); }
                    Translate.ToXmlFile(savedObjectLocs, file.FullName, false);
                }

                UpdateTVI?.Invoke(savedObjectLocs, ObjectType.StapleObject);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        /// <summary>
        /// Shows the required-parameter prompt with OK and Cancel and returns the button pressed,
        /// so the caller can decide whether to go on.
        /// </summary>
        public static MessageBoxResult showParamNotSetMessage(string paramMessage) =>
            MessageBox.Show(Resources.tips.setRequiredParam + " " + paramMessage, "", MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);

        private static string _defaultTip = "";
        /// <summary>
        /// Setting the default tip immediately sends it to SetTip subscribers through clearTip.
        /// </summary>
        public static string defaultTip
        {
            get { return _defaultTip; }
            set { _defaultTip = value; clearTip(); }
        }
        public delegate void UpdateTipDelegate(string text);
        public static event UpdateTipDelegate SetTip;
        public static void setTip(string text) => SetTip?.Invoke(text);
        /// <summary>
        /// Restores the default tip; a null or empty default is sent as an empty string.
        /// </summary>
        public static void clearTip() => SetTip?.Invoke(string.IsNullOrEmpty(defaultTip) ? "" : defaultTip);

        public delegate void UpdateTVIDelegate(List<StoredObject> objects, ObjectType type);
        /// <summary>
        /// Raised with the whole index and its object type whenever the stored-object list is
        /// loaded or changed.
        /// </summary>
        public static event UpdateTVIDelegate UpdateTVI;
        public delegate void ShowMenuTreeDelegate();
        public static event ShowMenuTreeDelegate ShowMenuTree;
        /// <summary>
        /// Each show method only raises its event; nothing happens if no handler is attached.
        /// </summary>
        public static void showMenuTree() => ShowMenuTree?.Invoke();
        public delegate void ShowSaveAddDeleteDelegate();
        public static event ShowSaveAddDeleteDelegate ShowSaveAddDelete;
        public static void showSaveAddDelete() => ShowSaveAddDelete?.Invoke();
    }
}
