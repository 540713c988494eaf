/*
 * Names a service endpoint by URI, display name and organization; every constructor chains to the
 * parameterless one, so DisplayName is Default unless the three-argument form or the setter
 * changes it.
 */
using System;

namespace LorriTo.Accomplice.Security
{
    public class ServiceHost
    {
        public ServiceHost()
        {
            DisplayName = "Default";
        }

        public ServiceHost(Uri serviceuri)
            : this()
        {
            this.ServiceUri = serviceuri;
        }

        public ServiceHost(Uri serviceuri, string displayname)
            : this(serviceuri)
        {
            this.DisplayName = displayname;
        }

        public string DisplayName { get; set; }
        public Uri ServiceUri { get; set; }
        public string Organization { get; set; }
    }
}
