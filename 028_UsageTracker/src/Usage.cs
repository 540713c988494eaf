/*
 * Keeps a trial use count, a demo flag and a last-changed time in a small pipe-separated file
 * under the common application data folder, mirrored in lock-guarded properties. Each constructor
 * loads the file first, and the file is created from the field defaults when it is absent. The
 * non-demo constructor then overwrites it with demo off and -1 uses. Loading rewrites the file
 * when the stored date is over a month old, and any unreadable content becomes one exception.
 */
using System;
using System.IO;
using System.Globalization;

namespace UsageTracker
{
    public class Usage
    {        
        #region private variables
        /// <summary>
        /// Each property has its own lock, so single reads and writes are atomic, but a load or
        /// save touching several properties is not done as one unit.
        /// </summary>
        private object demoLock { get; set; } = new object();
        private object usesLock { get; set; } = new object();
        private object dateLock { get; set; } = new object();
        private object regLock { get; set; } = new object();

        /// <summary>
        /// Defaults written when no file exists yet: demo mode, 500 uses, today at midnight.
        /// </summary>
        private bool isdemo = true;
        private int uses = 500;
        private DateTime lastChanged = DateTime.Today;
        #endregion
        
        public Usage()
        {
            getUsageInfo();
        }
        public Usage(bool isForDemo)
        {
            getUsageInfo(); //if it is for the demo, aka the trial user, then we don't have to update the usage info file since we are not getting any uses back. 
            if (!isForDemo)
            {
                IsDemo = false;
                // -1 is what gets saved for a non-demo install, not a real count.
                UsesLeft = -1;
                setUsageInfo();                
            }
        }

        public bool IsDemo //is the add-on in trial mode?
        {
            get { lock (demoLock) { return isdemo; } }
            set { lock (demoLock) { isdemo = value; } }
        }        

        public int UsesLeft //how many uses are left?
        {
            get { lock (usesLock) { return uses; } }
            set { lock (usesLock) { uses = value; } }
        }

        public DateTime LastChangedDate
        {
            get { lock (dateLock) { return lastChanged; } }
            set { lock (dateLock) { lastChanged = value; } }
        }  

        public void getUsageInfo()
        {
            string appDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\DWAddOns\Tray Import";
            
            if (!Directory.Exists(appDataFolder))
            {
                Directory.CreateDirectory(appDataFolder);
            }

            string usageInfoFile = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\DWAddOns\Tray Import\tisyscore.swsrc";

            // Writing the defaults first means the read below has a file to parse.
            if (!File.Exists(usageInfoFile))
            { setUsageInfo(); }

            if (File.Exists(usageInfoFile))
            {
                try
                {
                    // Expects exactly the order uses|demo flag|date; a missing field throws and is
                    // rewrapped below.
                    string[] usageInfo = File.ReadAllText(usageInfoFile).Split('|');
                    UsesLeft = Convert.ToInt32(usageInfo[0]);
                    IsDemo = Convert.ToBoolean(usageInfo[1]);
                    LastChangedDate = DateTime.ParseExact(usageInfo[2], "dd-MM-yyyy HH:mm", CultureInfo.InvariantCulture);

                    // Only the date moves to the first of the current month; UsesLeft is saved
                    // unchanged.
                    if (LastChangedDate < DateTime.Now.AddMonths(-1))
                    {
                        LastChangedDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                        setUsageInfo();
                    }
                }
                catch (Exception e)
                {
                    // Any read or parse failure, including a wrong date format, surfaces as this
                    // one exception with the original kept as inner.
                    throw new Exception(localize.tamperedError, e);                    
                }
            }
        }

        public void setUsageInfo()
        {
            // Produces e.g. 500|True|<date>; bool formats as True or False, which
            // Convert.ToBoolean reads back.
            var usageInfo = string.Format("{0}|{1}|{2}", UsesLeft, IsDemo, LastChangedDate.ToString("dd-MM-yyyy HH:mm", CultureInfo.InvariantCulture));         
            File.WriteAllText(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\DWAddOns\Tray Import\tisyscore.swsrc", usageInfo);

        }

    }

}
