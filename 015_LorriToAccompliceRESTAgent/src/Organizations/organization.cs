/*
 * Adapts a DocuWare platform organization to the Accomplice IOrganization contract. It reads
 * identity and address details straight from the wrapped object and fetches file cabinets and
 * baskets over REST. Callers must run LoadSelf or LoadSelfAsync first: loading refreshes the
 * wrapped organization from its self relation and sets IsLoaded. Until then every cabinet and
 * basket query returns an empty list or null without contacting the server. Cabinets and baskets
 * come from the same file-cabinets relation and are told apart only by IsBasket. Each synchronous
 * method blocks on its async twin, and each async method turns failures into AgentException.
 */
namespace LorriTo.Accomplice.RESTAgent.Organizations
{
    using rest = DocuWare.Platform.ServerClient;
    using accomp = LorriTo.Accomplice.Organizations;
    using DocuWare.Services.Http;
    using LorriTo.Accomplice.Organizations.FileCabinets;
    using LorriTo.Accomplice.Organizations.Baskets;
    using LorriTo.Accomplice.RESTAgent.Organizations.FileCabinets;
    using LorriTo.Accomplice.customs;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using DocuWare.Platform.ServerClient;
    using agent = LorriTo.Accomplice.RESTAgent;
    using Baskets;

    /// <summary>
    /// Holds the wrapped organization in _dworg, which each successful load replaces, and passes
    /// Agent unchanged to every filecabinet and basket it creates.
    /// </summary>
    class organization : TraceableBase, accomp.IOrganization, ILoadable
    {
        private rest.Organization _dworg;
        private agent.IRestConnected Agent;

        public organization(rest.Organization dworg, agent.IRestConnected agent)
        {
            TraceInformation("Instantiating organization object");
            this.Agent = agent;
            this._dworg = dworg;
        }

        #region IOrganization Members

        /// <summary>
        /// Returns an empty string rather than null when no organization is wrapped, as Name does.
        /// </summary>
        public string Id
        {
            get
            {
                return this._dworg == null ? "" : this._dworg.Id;
            }
        }

        public string Name
        {
            get
            {
                return this._dworg == null ? "" : this._dworg.Name;
            }
        }

        public List<ICabinet> GetFileCabinets()
        {
            TraceInformation("Calling synchronous GetFileCabinets()");
            // Runs the async version on a pool thread and blocks on Result, so any failure reaches
            // the caller wrapped in an AggregateException rather than as the AgentException
            // itself.
            return Task.Run(async () =>
            {
                return await this.GetFileCabinetsAsync();
            }).Result;
        }

        /// <summary>
        /// Task.Run moves the request and the list building off the caller's context, and the outer
        /// catch blocks shape whatever escapes it.
        /// </summary>
        public async Task<List<ICabinet>> GetFileCabinetsAsync()
        {
            try
            {
                return await Task.Run(async () =>
                {
                    TraceInformation("Calling asynchronous GetFileCabinetsAsync()");
                    List<ICabinet> cabs = new List<ICabinet>();
                    TraceInformation("Checking if loaded: " + IsLoaded);
                    // This stays false until a successful LoadSelf, so before that the method
                    // returns an empty list and sends no request.
                    if (IsLoaded)
                    {
                        TraceInformation("Calling DocuWare.Organization.GetFileCabinetsFromFilecabinetsRelationAsync() at " + _dworg.FilecabinetsRelationLink);
                        DeserializedHttpResponse<rest.FileCabinets> result =
                            await _dworg.GetFileCabinetsFromFilecabinetsRelationAsync();
                        TraceInformation("Result: " + result.StatusCode);
                        
                        // An empty list can therefore mean either a successful reply with no
                        // cabinets or an organization that was never loaded; a failed status
                        // always throws.
                        if (result.IsSuccessStatusCode)
                        {
                            TraceInformation("Filtering out baskets");
                            // The relation returns baskets and cabinets together; this keeps
                            // entries with IsBasket false, and GetBasketsAsync keeps the rest of
                            // the same response.
                            IEnumerable<rest.FileCabinet> ds =
                                from m in result.Content.FileCabinet where !m.IsBasket select m;
                            TraceInformation("Found " + ds.Count() + " cabinets");
                            foreach (FileCabinet m in ds)
                            {
                                TraceInformation("Adding cabinet " + m.Name + " {" + m.Id + "} to list");
                                cabs.Add(new filecabinet(m, this.Agent));
                            }
                        }
                        else if (result.Exception != null)
                        {
                            // The transport exception becomes an AgentException here; the catch
                            // below then wraps it again with the same message.
                            throw new AgentException(result.Exception.Message);
                        }
                        else
                        {
                            throw new AgentException("Unable to retrieve file cabinets. statuscode: [" + result.StatusCode + "]");
                        }
                    }

                    TraceInformation("Returning list of cabinets");
                    return cabs;
                });
            }
            catch (AggregateException ae)
            {
                // Rethrows the exception produced by ae.UnWrap() in place of the aggregate, so
                // async callers do not see the wrapper.
                throw ae.UnWrap();
            }
            catch (Exception e)
            {
                TraceException(e);
                // Any other failure, including an AgentException thrown inside, is traced and
                // rethrown as a new AgentException that carries only its message, so the original
                // type and stack are not passed on.
                throw new AgentException(e.Message);
            }
        }

        public ICabinet GetFileCabinet(string id)
        {
            TraceInformation("Calling GetFileCabinet(string)");
            // Blocks on Result like GetFileCabinets; the result is null when nothing matched.
            return Task.Run(async () =>
            {
                return await this.GetFileCabinetAsync(id);
            }).Result;
        }

        public async Task<ICabinet> GetFileCabinetAsync(string id)
        {
            try
            {
                return await Task.Run(async () =>
                {
                    TraceInformation("Calling GetFileCabinetAsync(string)");
                    // Stays null when the organization is not loaded, when no cabinet has this id,
                    // or when the request failed without an attached exception, since this method
                    // has no status-code throw.
                    ICabinet cabinet = null;

                    TraceInformation("Check if loaded: " + IsLoaded);
                    if (IsLoaded)
                    {
                        TraceInformation("Calling DocuWare.Organization.GetFileCabinetsFromFilecabinetRelationAsync() at " + _dworg.FilecabinetsRelationLink);
                        DeserializedHttpResponse<rest.FileCabinets> result =
                        await _dworg.GetFileCabinetsFromFilecabinetsRelationAsync();
                        TraceInformation("Result: " + result.StatusCode);

                        if (result.IsSuccessStatusCode)
                        {
                            TraceInformation("Filtering out baskets and retrieving cabinet with id " + id);
                            // The full list is fetched on each call and searched for the first
                            // non-basket entry whose Id equals id by ordinal string comparison; a
                            // basket with the same id is never returned.
                            FileCabinet cab = result.Content.FileCabinet.FirstOrDefault(m => !m.IsBasket && m.Id == id);
                            TraceInformation("Check if found: " + (cab != null));
                            if (cab != null)
                            {
                                TraceInformation("Assigning cabinet: " + cab.Name + " {" + cab.Id + "}");
                                // The match is wrapped with the shared Agent, like every cabinet
                                // in the list method.
                                cabinet = new filecabinet(cab, this.Agent);
                            }
                        }
                        else if (result.Exception != null)
                        {
                            throw new AgentException(result.Exception.Message);
                        }
                    }

                    TraceInformation("Returning cabinet");
                    return cabinet;
                });
            }
            catch (AggregateException ae)
            {
                throw ae.UnWrap();
            }
            catch (Exception e)
            {
                TraceException(e);
                throw new AgentException(e.Message);
            }
        }

        public List<IBasket> GetBaskets()
        {
            TraceInformation("Calling GetBaskets()");

            // Blocks on Result like the cabinet methods, so failures arrive inside an
            // AggregateException.
            return Task.Run(async () =>
            {
                return await this.GetBasketsAsync();
            }).Result;
        }

        public async Task<List<IBasket>> GetBasketsAsync()
        {
            try
            {
                return await Task.Run(async () =>
                {
                    TraceInformation("Calling GetBasketsAsync()");
                    List<IBasket> cabs = new List<IBasket>();

                    TraceInformation("Check if loaded: " + IsLoaded);
                    if (IsLoaded)
                    {
                        TraceInformation("Calling DocuWare.Organizations.GetFileCabinetsFromFilecabinetRelationAsync() at " + _dworg.FilecabinetsRelationLink);
                        DeserializedHttpResponse<rest.FileCabinets> result =
                            await _dworg.GetFileCabinetsFromFilecabinetsRelationAsync();
                        TraceInformation("Result: " + result.StatusCode);

                        if (result.IsSuccessStatusCode)
                        {
                            TraceInformation("Filtering out file cabinets");
                            IEnumerable<rest.FileCabinet> ds =
                                from m in result.Content.FileCabinet where m.IsBasket select m;
                            TraceInformation("Found " + ds.Count()+ " baskets");

                            foreach (FileCabinet m in ds)
                            {
                                TraceInformation("Adding basket: " + m.Name + " {" + m.Id + "} to list");
                                // Baskets are built from the same rest.FileCabinet type as
                                // cabinets, only through the basket wrapper.
                                cabs.Add(new basket(m, this.Agent));
                            }
                        }
                        else if (result.Exception != null)
                        {
                            throw new AgentException(result.Exception.Message);
                        }
                        else
                        {
                            throw new AgentException("Unable to retrieve baskets. statuscode: [" + result.StatusCode + "]");
                        }
                    }

                    TraceInformation("Returning list of baskets");
                    return cabs;
                });
            }
            catch (AggregateException ae)
            {
                throw ae.UnWrap();
            }
            catch (Exception e)
            {
                TraceException(e);
                throw new AgentException(e.Message);
            }
        }

        public IBasket GetBasket(string id)
        {
            TraceInformation("Calling GetBasket(string)");
            return Task.Run(async () =>
            {
                return await this.GetBasketAsync(id);
            }).Result;
        }

        public async Task<IBasket> GetBasketAsync(string id)
        {
            try
            {
                return await Task.Run(async () =>
                {
                    TraceInformation("Calling GetBasketAsync(string)");
                    // Null is returned when the organization is not loaded, when no basket has
                    // this id, or on a failed status that has no attached exception.
                    IBasket basket = null;

                    TraceInformation("Check if loaded: " + IsLoaded);
                    if (IsLoaded)
                    {
                        TraceInformation("Calling DocuWare.Organization.GetFileCabinetsFromFilecabinetRelationAsync() at " + _dworg.FilecabinetsRelationLink);
                        DeserializedHttpResponse<rest.FileCabinets> result =
                            await _dworg.GetFileCabinetsFromFilecabinetsRelationAsync();
                        TraceInformation("Result: " + result.StatusCode);

                        if (result.IsSuccessStatusCode)
                        {
                            TraceInformation("Filtering for basket with id " + id);
                            // An entry that is not a basket is skipped even if its id matches,
                            // because IsBasket must be true.
                            FileCabinet bask = result.Content.FileCabinet.FirstOrDefault(m => m.IsBasket && m.Id == id);
                            TraceInformation("Check if found: " + (bask != null));
                            if (bask != null)
                            {
                                TraceInformation("Assigning basket " + bask.Name + " {" + bask.Id + "}");
                                basket = new basket(bask, this.Agent);
                            }
                        }
                        else if (result.Exception != null)
                        {
                            throw new AgentException(result.Exception.Message);
                        }
                    }

                    TraceInformation("Returning basket");
                    return basket;
                });
            }
            catch (AggregateException ae)
            {
                throw ae.UnWrap();
            }
            catch (Exception e)
            {
                TraceException(e);
                throw new AgentException(e.Message);
            }
        }

        public List<string> AddressLines
        {
            get
            {
                // With no organization or no AdditionalInfo, a fresh empty list is returned, so
                // callers need not check for null in those two cases.
                return this._dworg == null || this._dworg.AdditionalInfo == null
                    ? new List<string>()
                    : this._dworg.AdditionalInfo.AddressLines;
            }
        }

        /// <summary>
        /// This and the remaining AdditionalInfo strings fall back to an empty string in the same
        /// two cases as AddressLines.
        /// </summary>
        public string Administrator
        {
            get
            {
                return this._dworg == null || this._dworg.AdditionalInfo == null
                    ? ""
                    : this._dworg.AdditionalInfo.Administrator;
            }
        }

        public List<string> CompanyNames
        {
            get
            {
                return this._dworg == null || this._dworg.AdditionalInfo == null
                    ? new List<string>()
                    : this._dworg.AdditionalInfo.CompanyNames;
            }
        }

        public string EMail
        {
            get
            {
                return this._dworg == null || this._dworg.AdditionalInfo == null
                    ? ""
                    : this._dworg.AdditionalInfo.EMail;
            }
        }

        public string OrganizationType
        {
            get
            {
                return this._dworg == null || this._dworg.AdditionalInfo == null
                    ? ""
                    : this._dworg.AdditionalInfo.OrganizationType;
            }
        }

        public string RuntimeVersion
        {
            get
            {
                return this._dworg == null || this._dworg.AdditionalInfo == null
                    ? ""
                    : this._dworg.AdditionalInfo.RuntimeVersion;
            }
        }

        public string SystemNumber
        {
            get
            {
                return this._dworg == null || this._dworg.AdditionalInfo == null
                    ? ""
                    : this._dworg.AdditionalInfo.SystemNumber;
            }
        }
        #endregion

        #region ILoadable Members

        /// <summary>
        /// Only a successful LoadSelfAsync sets this, and nothing resets it; every cabinet and
        /// basket query in this class checks it first.
        /// </summary>
        public bool IsLoaded { get; private set; }

        public void LoadSelf()
        {
            // Blocks with Wait, so a failed load reaches a synchronous caller as an
            // AggregateException around the AgentException.
            Task.Run(async () =>
            {
                await this.LoadSelfAsync();
            }).Wait();
        }

        public async Task LoadSelfAsync()
        {
            try
            {
                await Task.Run(async () =>
                {
                    // The reload follows the self relation of the organization already held, so a
                    // wrapped organization is required here.
                    TraceInformation("Loading organization from self relation at " + _dworg.SelfRelationLink);
                    DeserializedHttpResponse<rest.Organization> result =
                    await _dworg.GetOrganizationFromSelfRelationAsync();
                    TraceInformation("Result: " + result.StatusCode);

                    if (result.IsSuccessStatusCode)
                    {
                        // The reloaded organization replaces the one passed to the constructor, so
                        // Id, Name and the AdditionalInfo properties then reflect the server's
                        // reply.
                        this._dworg = result.Content;
                    }
                    else
                    {
                        if (result.Exception != null)
                        {
                            throw new AgentException(result.Exception.Message);
                        }
                        else
                        {
                            throw new AgentException("Unable to retrieve organization. statuscode: [" + result.StatusCode + "]");
                        }
                    }

                    // Reached only after a successful reply; each failure path throws first,
                    // leaving IsLoaded unchanged and the earlier organization in place.
                    IsLoaded = true;
                });
            }
            catch (AggregateException ae)
            {
                throw ae.UnWrap();
            }
            catch (Exception e)
            {
                TraceException(e);
                throw new AgentException(e.Message);
            }
        }
        #endregion

        public override string ToString()
        {
            // Returns a fixed marker instead of a name when nothing is wrapped.
            return this._dworg == null ? "[null:IOrganization]" : this._dworg.Name;
        }
    }
}
