/*
 * Holds app settings that persist between runs: the organization list, the import job and mail
 * server IDs (both starting at 1), stored credentials and the two login flags.
 */
using System;
using System.Collections.Generic;
using LorriTo.REST.RC.Models.Security;



namespace LorriTo.REST.RC.Models.App
{
    /// <summary>
    /// Persist some app data between runs.
    /// </summary>
    [Serializable]
    public class AppData
    {
        public AppData()
        {
            this.organizations = new List<string>();
            this.importJobID = 1;
            this.mailServerID = 1;
            // Null means no credential is stored, and login is not remembered by default.
            this.creds = null;
            this.IsDWLogin = true;
            this.rememberLogin = false;
        }

        public List<string> organizations { get; set; }
        public Int32 importJobID { get; set; }
        public Int32 mailServerID { get; set; }
        public Credential creds { get; set; }
        public Boolean IsDWLogin { get; set; }
        public Boolean rememberLogin { get; set; }
    }
}
