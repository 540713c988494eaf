/*
 * Wraps one authenticated agent session and caches what it reads from the server. Connect tears
 * down any earlier agent, builds a new resolver, registers and resolves an IAgent, and connects it
 * with a host and credential built from the stored CredentialV2. It then caches the signed-in
 * user's organization. The getters refuse to run unless the agent exists and reports itself
 * connected, and they load the organization if it is not yet cached. GetFileCabinet also keeps
 * loaded cabinets in a per-connection list keyed by Id. Callers construct with credentials, call
 * Connect before any getter, and call Disconnect to dispose the agent and resolver.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DocuWare.Platform.ServerClient;
using LorriTo.Accomplice.Organizations;
using LorriTo.Accomplice.Organizations.FileCabinets;
using LorriTo.Accomplice.customs;
using LorriTo.Accomplice.Security;

namespace LorriTo.Accomplice.RESTAgent.Connectivity
{
    public class DWConnection
    {
        #region "Internal Resources"
        IOrganization CachedOrganization { get; set; }
        AgentResolver resolver { get; set; }
        IAgent Agent { get; set; }
        /// <summary>
        /// Guards only the add to CachedCabinets in GetFileCabinet.
        /// </summary>
        object Locker { get; set; } = new object();
        List<ICabinet> CachedCabinets { get; set; } = new List<ICabinet>();
        #endregion

        public DWConnection()
        {
            // Each instance gets a fresh GUID, so two connections with the same credentials still
            // have distinct ids.
            this.ConnectionId = Guid.NewGuid().ToString();
            // Default name, passed to ServiceHost in Connect.
            this.Name = "Connection";
        }

        public DWConnection(CredentialV2 creds) : this()
        {
            // Connect reads host, org, un, pw, authtype and domain from this, so Connect needs an
            // instance built through this constructor.
            this.Credentials = creds;  
        }

        public string ConnectionId { get; private set; }

        public string Name { get; set; }

        public CredentialV2 Credentials { get; private set; }

        public bool IsConnected { get; private set; }
 
        public IOrganization GetOrganization()
        {
            if (Agent == null || !Agent.IsConnected)
                throw new AgentException($"Agent is not initialized or connected");


            try
            {
                // Loads the organization only when Connect did not cache one or the cache was
                // cleared.
                if (CachedOrganization == null)
                {
                    CachedOrganization = Agent.GetOrganization(Agent.CurrentUser.Organization);
                    if (CachedOrganization != null && !CachedOrganization.IsLoaded)
                    {
                        CachedOrganization.LoadSelf();
                    }
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }

            return CachedOrganization;
        }

        public List<ICabinet> GetFileCabinets()
        {
            if (Agent == null || !Agent.IsConnected)
                throw new AgentException($"Agent is not initialized or connected");


            try
            {
                if (CachedOrganization == null)
                {
                    CachedOrganization = Agent.GetOrganization(Agent.CurrentUser.Organization);
                    if (CachedOrganization != null && !CachedOrganization.IsLoaded)
                    {
                        CachedOrganization.LoadSelf();
                    }
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }

            return CachedOrganization.GetFileCabinets();
        }

        public ICabinet GetFileCabinet(string cabinetid)
        {
            if (Agent == null || !Agent.IsConnected)
                throw new AgentException($"Agent is not initialized or connected");


            try
            {
                if (CachedOrganization == null)
                {
                    CachedOrganization = Agent.GetOrganization(Agent.CurrentUser.Organization);
                    if (CachedOrganization != null && !CachedOrganization.IsLoaded)
                    {
                        CachedOrganization.LoadSelf();
                    }
                }

                if (CachedCabinets == null)
                {
                    CachedCabinets = new List<ICabinet>();
                }

                // Cache miss: fetch and load the cabinet once. A second call with the same id is
                // answered from the list without contacting the server. If the server returns
                // null, nothing is added and the method returns null.
                if (CachedCabinets.Count(m => m.Id == cabinetid) <= 0)
                {
                    var _cab = CachedOrganization.GetFileCabinet(cabinetid);
                    if (_cab != null)
                    {
                        _cab.LoadSelf();

                        lock (Locker)
                        {
                            CachedCabinets.Add(_cab);
                        }

                    }
                }
                
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return CachedCabinets.FirstOrDefault(m => m.Id == cabinetid);
        }

        public void Connect()
        {
            try
            {
                // Disposes any previous agent and resolver first, so calling Connect again
                // replaces the session instead of leaving the old one open.
                this.Disconnect();

                // Cleared so a new session never serves organization or cabinets cached by the
                // previous one.
                CachedOrganization = null;

                if (CachedCabinets == null)
                {
                    CachedCabinets = new List<ICabinet>();
                }

                CachedCabinets.Clear();

                resolver = new AgentResolver();

                UnityConfig.RegisterAgent(this.resolver.Container);

                Agent = resolver.Resolve<IAgent>();

                if (Agent == null)
                    throw new AgentException($"Agent service was not initialized");

                var host = new ServiceHost(new System.Uri(Credentials.host), this.Name) { Organization = Credentials.org };

                var cred = new Credential(Credentials.un, Credentials.pw, Credentials.authtype, Credentials.domain);

                // The proxy is switched off before Connect.
                Agent.Proxy.IsEnabled = false;

                var authresults = Agent.Connect(host, cred);


                if (!authresults.IsAuthenticated)
                    throw new AgentException(authresults.ResultText);

                // CurrentUser must be present because the organization lookup below reads
                // CurrentUser.Organization.
                if (!Agent.IsConnected || Agent.CurrentUser == null)
                    throw new AgentException($"Agent failed to be authenticated");

                CachedOrganization = Agent.GetOrganization(Agent.CurrentUser.Organization);
                if (CachedOrganization != null && !CachedOrganization.IsLoaded)
                {
                    CachedOrganization.LoadSelf();
                }


                IsConnected = true;
            }
            catch (Exception ex)
            {
                // Any failure in the sequence leaves the connection marked disconnected before
                // rethrowing.
                IsConnected = false;
                throw ex;
            }
        }

        public void Disconnect()
        {
            try
            {
                if (Agent != null)
                {
                    Agent.Disconnect();
                    Agent.Dispose();
                }

                if (resolver != null && !resolver.IsDisposed)
                {
                    resolver.Dispose();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs even if Disconnect or Dispose throws, so IsConnected is false after every
                // call.
                IsConnected = false;
            }


        }
    }
}
