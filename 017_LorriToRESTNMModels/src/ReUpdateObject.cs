/*
 * Carries one pending field update for a document: credentials, login mode, document id, a GUID
 * string, the field name and value, and the time it was created. Each instance gets a fresh GUID
 * string as its ID, which only the class itself can change.
 */
using System;
using LorriTo.REST.NM.Models.App;

namespace LorriTo.REST.NM.Models
{
    /// <summary>
    /// Receipt Updater
    /// </summary>
    public class ReUpdateObject
    {
        public ReUpdateObject()
        {
            ID = Guid.NewGuid().ToString();
            Creds = new Credentials();
            IsWinLogin = false;
            Docid = -1;
            FCGuid = "";
            UpdateField = "";
            UpdateValue = "";
            StartDateTime = DateTime.Now;
        }

        public Credentials Creds { get; set; }
        public string ID { get; private set; }
        public bool IsWinLogin { get; set; }
        public int Docid { get; set; }
        public string FCGuid { get; set; }
        public string UpdateField { get; set; }
        public string UpdateValue { get; set; }
        public DateTime StartDateTime { get; set; }
        public bool IsExpired()
        {
            // Compares against local time, and exactly 24 hours does not count as expired. For
            // example, an update started 25 hours ago returns true, and one started 23 hours ago
            // returns false.
            if ((DateTime.Now - StartDateTime).TotalHours > 24)
            {
                return true;
            }
            return false;
        }
    }
}
