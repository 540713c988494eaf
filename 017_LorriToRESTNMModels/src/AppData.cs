/*
 * Holds serializable application state: a list of organization strings, six integer IDs for mail
 * jobs, integrations, mail servers, users, groups and events that each start at 1, saved
 * credentials, and two login flags.
 */
using System.Collections.Generic;

namespace LorriTo.REST.NM.Models
{
    namespace App
    {
        [System.Serializable]
        public class AppData
        {
            public AppData()
            {
                organizations = new List<string>();
                mailJobID = 1;
                integrationID = 1;
                mailServerID = 1;
                userID = 1;
                groupID = 1;
                eventID = 1;
                // creds starts null, so a Credentials must be assigned before it is read, and
                // rememberLogin is not set here, so it keeps the bool default of false.
                creds = null;
                dwlogin = true;
            }

            public List<string> organizations { get; set; }
            public int mailJobID { get; set; }
            public int integrationID { get; set; }
            public int mailServerID { get; set; }
            public int userID { get; set; }
            public int groupID { get; set; }
            public int eventID { get; set; }
            public Credentials creds { get; set; }
            public bool dwlogin { get; set; }
            public bool rememberLogin { get; set; }
        }
    }
}
