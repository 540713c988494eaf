/*
 * Holds serializable application state; the constructor starts it with an empty organization list,
 * StapleObjectID 1, no credentials, IsDWLogin on and rememberLogin off.
 */
using System;
using System.Collections.Generic;

namespace ApplicationData
{
    [Serializable]
    public class AppData
    {
        public AppData()
        {
            organizations = new List<string>();
            StapleObjectID = 1;
            creds = null;
            IsDWLogin = true;
            rememberLogin = false;
        }
        public List<string> organizations { get; set; }
        public int StapleObjectID { get; set; }
        /// <summary>
        /// Starts null, so callers must check it before use.
        /// </summary>
        public Credentials.Credential creds { get; set; }

        public bool IsDWLogin { get; set; }
        public bool rememberLogin { get; set; }
    }
}
