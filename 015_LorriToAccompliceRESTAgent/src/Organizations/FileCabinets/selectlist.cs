/*
 * Wraps a paged select-list result from the DocuWare platform client: the first block's values are
 * filtered into Value at construction, and each GetNextAsync call follows the next-relation link
 * to fetch one further block. The first call pages from the original result, and later calls page
 * from the most recently fetched block kept in dwcurrent, so calls must run one after another on
 * one instance. Blank and whitespace entries are dropped from every block. GetNext is a blocking
 * wrapper over the async method.
 */
using DocuWare.Platform.ServerClient;
using LorriTo.Accomplice.Organizations.FileCabinets;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace LorriTo.Accomplice.RESTAgent.Organizations.FileCabinets
    {
    internal class selectlist : TraceableBase, ISelectList
        {
        private SelectListResult dwselectlist = null;
        private SelectListResult dwcurrent = null;

        private IRestConnected Agent = null;

        public selectlist(SelectListResult result, IRestConnected agent)
            {
            this.dwselectlist = result;
            this.Agent = agent;
            // A null result gives an empty list instead of null; for example, values ["A", " ",
            // "B"] become ["A", "B"].
            this.Value = (this.dwselectlist != null ? this.dwselectlist.Value.Where(s => !string.IsNullOrWhiteSpace(s)).ToList() : new List<string>());
            }
        public List<string> Value { get; private set; }
        public List<string> GetNext()
            {
            // Blocks the calling thread until the async fetch completes; running it on the thread
            // pool keeps the awaited continuation off the caller's context.
            return Task.Run(
                async () =>
                    {
                    return await this.GetNextAsync();
                    }).Result;
            }
        public async Task<List<string>> GetNextAsync()
            {
            try
                {
                return await Task.Run(
                    async () =>
                        {
                        // Once a block has been fetched, paging continues from it; when its link
                        // is blank the list is exhausted and null comes back, with no fall back to
                        // the original result.
                        if(this.dwcurrent != null)
                            {
                            if(!string.IsNullOrWhiteSpace(this.dwcurrent.NextRelationLink))
                                {
                                this.TraceInformation(string.Format("GetNextAsync() - Posting for next resultblock...{0}",this.dwcurrent.NextRelationLink));
                                var response = await this.dwcurrent.GetSelectListResultFromNextRelationAsync();
                                if(response.IsSuccessStatusCode)
                                    {
                                    var content = response.Content;
                                    if(content != null)
                                        {
                                        this.dwcurrent = content;
                                        return this.dwcurrent.Value.Where(s => !string.IsNullOrWhiteSpace(s)).ToList();
                                        }
                                    }
                                else
                                    {
                                    // This exception is caught below, traced and turned into an
                                    // empty list, so callers never see it.
                                    throw new AgentException(string.Format("Unable to retrieve selective select list. statuscode: [{0}]",response.StatusCode.ToString()));
                                    }
                                }
                            }
                        else
                            {
                            if((this.dwselectlist != null)
                                &&(!string.IsNullOrWhiteSpace(this.dwselectlist.NextRelationLink)))
                                {
                                this.TraceInformation(string.Format("GetNextAsync() - Posting for next resultblock...{0}",this.dwselectlist.NextRelationLink));
                                var response = await this.dwselectlist.GetSelectListResultFromNextRelationAsync();
                                if(response.IsSuccessStatusCode)
                                    {
                                    var content = response.Content;
                                    if(content != null)
                                        {
                                        this.dwcurrent = content;
                                        return this.dwcurrent.Value.Where(s => !string.IsNullOrWhiteSpace(s)).ToList();
                                        }
                                    }
                                else
                                    {
                                    throw new AgentException(string.Format("Unable to retrieve selective select list. statuscode: [{0}]",response.StatusCode.ToString()));
                                    }
                                }
                            }
                        // Null means no further block: either no link, or a successful response
                        // without content.
                        return null;
                        });
                }
            catch(AggregateException ex)
                {
                this.TraceException(ex.UnWrap());
                }
            catch(Exception e0)
                {
                this.TraceException(e0);
                }
            // Reached only after a traced exception; an empty list here, unlike null, signals
            // failure, though a block holding only blank values also yields an empty list.
            return new List<string>();
            }

        }
    }
