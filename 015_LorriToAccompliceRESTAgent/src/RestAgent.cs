/*
 * Wraps a DocuWare Platform ServerClient connection behind the agent interfaces. ConnectAsync
 * first tears down any earlier session. It then builds an HttpClientHandler with a fresh cookie
 * container and an optional proxy, opens a ServiceConnection for the chosen authentication type,
 * and loads the first organization's user into an authenticateduser. The connection, handler,
 * cookies, ServiceDescription, UserInfo and CurrentUser are state that DisconnectAsync resets, so
 * Connect must come before the organization calls, and GetOrganizationsAsync throws while
 * IsConnected is false. Each synchronous method blocks on its async counterpart through Task.Run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using DocuWare.Platform.ServerClient;
using LorriTo.Accomplice;
using LorriTo.Accomplice.manage.Schema;
using LorriTo.Accomplice.managestorage;
using LorriTo.Accomplice.Organizations;
using LorriTo.Accomplice.RESTAgent.Documents;
using LorriTo.Accomplice.RESTAgent.Organizations;
using LorriTo.Accomplice.RESTAgent.managestorage;
using LorriTo.Accomplice.RESTAgent.Security;
using LorriTo.Accomplice.Security;
using LorriTo.Accomplice.trace;

namespace LorriTo.Accomplice.RESTAgent
{
    internal class RestAgent : TraceableBase, IAgent, IDisposable, IRestConnected
    {
        /// <summary>
        /// A new container is created on every connect and handed to the handler, so cookies set
        /// during login are sent with later requests on that connection; it is dropped on
        /// disconnect.
        /// </summary>
        private CookieContainer cookies;
        /// <summary>
        /// Owned by this agent: built in ConnectAsync and disposed in DisconnectAsync.
        /// </summary>
        private HttpClientHandler handler;
        private WebProxy httpproxy;

        public RestAgent()
        {
            Proxy = new proxy();
        }

        public string BaseUriWithPort
        {
            get
            {
                if (ServiceConnection != null && ServiceConnection.HttpClient != null)
                {
                    var u = this.ServiceConnection.HttpClient.BaseAddress;
                    return string.Format("{0}://{1}:{2}{3}", u.Scheme, u.Host, u.Port.ToString(), u.AbsolutePath);
                }
                return string.Empty;
            }
        }
        public string BaseUriWithoutPort
        {
            get
            {
                if (ServiceConnection != null && ServiceConnection.HttpClient != null)
                {
                    var u = this.ServiceConnection.HttpClient.BaseAddress;
                    return string.Format("{0}://{1}{2}", u.Scheme, u.Host, u.AbsolutePath);
                }
                return string.Empty;
            }
        }

        public ServiceDescription ServiceDescription { get; set; }
        public ServiceConnection ServiceConnection { get; set; }
        public UserInfo UserInfo { get; set; }

        /// <summary>
        /// Created in the constructor with the proxy class defaults (enabled, default credentials),
        /// so unless changed, ConnectAsync takes the proxy branch.
        /// </summary>
        public IProxy Proxy { get; private set; }

        /// <summary>
        /// Set true only as the last step of a successful connect and false on disconnect.
        /// </summary>
        public bool IsConnected { get; private set; }
        public AuthenticatedEventArgs Connect(ServiceHost service, Credential credentials)
        {
            // Blocking on Result means failures surface wrapped in an AggregateException.
            return Task.Run(async () => await ConnectAsync(service, credentials)).Result;
        }

        public async Task<AuthenticatedEventArgs> ConnectAsync(ServiceHost service, Credential credentials)
        {
            try
            {
                return await Task.Run(async () =>
                {
                    // Disconnecting first disposes any previous handler and HttpClient before they
                    // are replaced, and leaves IsConnected false until this connect succeeds.
                    await DisconnectAsync();
                    cookies = new CookieContainer();
                    if (Proxy.IsEnabled)
                    {
                        // The proxy credentials come from Proxy.Credentials, which yields the
                        // process default credentials while UseDefaultCredentials is true.
                        handler = new HttpClientHandler()
                        {
                            Proxy = new WebProxy(Proxy.ProxyUri, false)
                            {
                                UseDefaultCredentials = Proxy.UseDefaultCredentials,
                                Credentials = Proxy.Credentials.Credentials
                            },
                            UseProxy = true,
                            CookieContainer = cookies,
                            UseCookies = true
                        };

                    }
                    else
                    {
                        handler = new HttpClientHandler()
                        {
                            UseProxy = false,
                            CookieContainer = cookies,
                            UseCookies = true
                        };
                    }

                    // NTLM signs in as the current Windows identity through DefaultCredentials;
                    // the username and password in credentials are not used. In every branch a
                    // blank organization is passed as null.
                    if (credentials.AuthenticationType == AuthenticationType.Ntlm)
                    {
                        ServiceConnection =
                            await ServiceConnection.CreateWithWindowsAuthenticationAsync(service.ServiceUri,
                                CredentialCache.DefaultCredentials,
                                !string.IsNullOrWhiteSpace(service.Organization) ? service.Organization : null,
                                DWProductTypes.Client | DWProductTypes.Server, handler);
                        if (ServiceConnection == null)
                        {
                            throw new AgentException("Unable to connect");
                        }
                    }
                    else if (credentials.AuthenticationType == AuthenticationType.ActiveDirectory)
                    {
                        // Active Directory builds a NetworkCredential from the supplied username,
                        // password and domain.
                        ServiceConnection =
                        await ServiceConnection.CreateWithWindowsAuthenticationAsync(service.ServiceUri,
                            new NetworkCredential(credentials.Username, credentials.Password.GetSecuredPassword(),
                                credentials.Domain),
                            !string.IsNullOrWhiteSpace(service.Organization) ? service.Organization : null,
                            DWProductTypes.Client | DWProductTypes.Server, handler);
                        if (ServiceConnection == null)
                        {
                            throw new AgentException("Unable to connect");
                        }
                    }
                    else if (credentials.AuthenticationType == AuthenticationType.DocuWare)
                    {
                        // DocuWare authentication sends the username and password directly.
                        this.ServiceConnection = await ServiceConnection.CreateAsync(
                               service.ServiceUri,
                               credentials.Username,
                               credentials.Password.GetSecuredPassword(),
                               !string.IsNullOrWhiteSpace(service.Organization) ? service.Organization : null,
                               DWProductTypes.Client | DWProductTypes.Server,
                               handler);
                        if (ServiceConnection == null)
                        {
                            throw new AgentException("Unable to connect");
                        }
                    }

                    // If the authentication type matches none of the three branches,
                    // ServiceConnection is still null from the disconnect, so this line throws and
                    // the catch below turns that into an AgentException.
                    this.ServiceDescription = ServiceConnection.ServiceDescription;
                    // Only the first organization is used to load the user.
                    var org = ServiceConnection.Organizations.FirstOrDefault();
                    if (org == null)
                    {
                        throw new AgentException("No organizations provided");
                    }
                    this.UserInfo = await org.GetUserInfoFromUserInfoRelationAsync();
                    var user = UserInfo;
                    // The User object is replaced by the result of its self relation;
                    // authenticateduser reads its profile fields from that replacement.
                    user.User = await UserInfo.User.GetUserFromSelfRelationAsync();
                    // authenticateduser copies ServiceDescription, ServiceConnection and UserInfo
                    // from this agent, so all three must be assigned before this line.
                    this.CurrentUser = new authenticateduser(credentials, this);

                    // Set only after every step has succeeded, so a failure anywhere above leaves
                    // the agent disconnected.
                    IsConnected = true;
                    return new AuthenticatedEventArgs()
                    {
                        AuthenticatedAs = this.CurrentUser,
                        IsAuthenticated = true,
                        ResultText = "Logged into DocuWare"
                    };
                });
            }
            catch (AggregateException ex)
            {
                throw ex.UnWrap();
            }
            catch (Exception ex)
            {
                TraceException(ex);
                // Only the message is kept in the AgentException; the stack trace survives only in
                // the trace output.
                throw new AgentException(ex.Message);
            }
        }

        public List<AuthenticationType> GetAuthenticationTypesForDropDown()
        {
            return AuthenticationType.OptionsForDropdown();
        }


        public IAuthenticatedUser CurrentUser { get; private set; }

        public void Disconnect()
        {
            // Blocks until the async disconnect completes.
            Task.Run(async () => await DisconnectAsync()).Wait();
        }

        public async Task DisconnectAsync()
        {
            try
            {
                await Task.Run(async () =>
                {

                    if (ServiceConnection != null)
                    {
                        // The server-side disconnect runs before the HttpClient is disposed,
                        // because it still needs the client.
                        await ServiceConnection.DisconnectAsync();
                        ServiceConnection.HttpClient.TryDispose();
                    }
                    ServiceConnection = null;
                    ServiceDescription = null;
                    if (handler != null)
                    {
                        handler.TryDispose();
                    }
                    handler = null;
                    cookies = null;
                    IsConnected = false;
                    CurrentUser = null;
                });
            }
            catch (AggregateException ex)
            {
                throw ex.UnWrap();
            }
            catch (Exception ex)
            {
                // Exceptions other than AggregateException are traced and not rethrown, so the
                // disconnect itself does not fail the caller; fields not yet reset by then keep
                // their values.
                TraceException(ex);
            }
        }


        public List<IOrganization> GetOrganizations()
        {
            // Blocks on the async call, so failures arrive wrapped in an AggregateException.
            return Task.Run(async () => await GetOrganizationsAsync()).Result;
        }

        /// <summary>
        /// Returns the list of organizations
        /// </summary>
        /// <returns>List of organizations</returns>
        public async Task<List<IOrganization>> GetOrganizationsAsync()
        {
            try
            {
                return await Task.Run(async () =>
                {
                    List<IOrganization> _orgs = new List<IOrganization>();
                    if (IsConnected && ServiceConnection != null)
                    {
                        var rawOrgs = ServiceConnection.Organizations;
                        foreach (var item in rawOrgs)
                        {
                            // Each organization is wrapped and loaded one after another, so the
                            // total time grows with the number of organizations.
                            organization neworg = new organization(item, this);
                            await neworg.LoadSelfAsync();
                            _orgs.Add(neworg);
                        }
                    }
                    else
                    {
                        throw new AgentException("Unable to get organizations. Check connection");
                    }
                    return _orgs;
                });

            }
            catch (AggregateException ex)
            {
                throw ex.UnWrap();
            }
            catch (Exception ex)
            {
                TraceException(ex);
                throw new AgentException(ex.Message);
            }
        }
        /// <summary>
        /// Blocks on GetOrganizationAsync, which yields null instead of throwing for most failures.
        /// </summary>
        public IOrganization GetOrganization(string id)
        {
            return Task.Run(async () => await GetOrganizationAsync(id)).Result;
        }

        public async Task<IOrganization> GetOrganizationAsync(string id)
        {
            try
            {
                return await Task.Run(async () =>
                {
                    if (!this.IsConnected || this.ServiceConnection == null)
                        throw new AgentException("Unable to get organizations. Check connection");

                    var orgs = this.ServiceConnection.Organizations;
                    // The id is matched with string equality, which is ordinal and case-sensitive.
                    var gotOrg = orgs.FirstOrDefault(m => m.Id == id);
                    if (gotOrg == null)
                        throw new AgentException("No organization found for requested id");

                    // Fetches the full organization through its self relation; a non-success
                    // status code is raised as an AgentException.
                    var newOrg = await gotOrg.GetOrganizationFromSelfRelationAsync();
                    if (!newOrg.IsSuccessStatusCode)
                    {
                        throw new AgentException(
                            $"Unable to retrieve organization. statuscode: [{newOrg.StatusCode}]");
                    }
                    return new organization(newOrg.Content, this);
                });
            }
            catch (AggregateException ex)
            {
                throw ex.UnWrap();
            }
            catch (Exception ex)
            {
                // Being disconnected, an unknown id or a failed status lands here: it is traced,
                // and null is returned instead of an exception.
                TraceException(ex);
            }
            return null;
        }

        public string Title { get; private set; }

        public string Description { get; private set; }

        public string Manufacturer { get; private set; }

        public string Version { get; private set; }



        public void RegisterType<TFrom, TTo>()
        {
            // Like Resolve, no type is registered.
        }

        /// <summary>
        /// No types are mapped, so this always returns default(T): null for reference types, zero
        /// values for value types.
        /// </summary>
        public T Resolve<T>()
        {
            return default(T);
        }

        /// <summary>
        /// Blocks until the disconnect finishes, so its exceptions reach the caller.
        /// </summary>
        public void Dispose()
        {
            Disconnect();
        }
    }
}
