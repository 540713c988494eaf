/*
 * Wraps a DocuWare Platform Page so callers can read its number, fetch its thumbnail or a
 * low-quality page image with or without annotations, and reload it from its self relation. Each
 * blocking method runs its async twin on the thread pool and waits on it. Every async method
 * traces failures and reports them as AgentException. A successful reload replaces the wrapped
 * Page, so later image requests use the refreshed relations.
 */
using DocuWare.Platform.ServerClient;
using LorriTo.Accomplice.customs;
using LorriTo.Accomplice.Organizations.FileCabinets.Documents;
using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;

namespace LorriTo.Accomplice.RESTAgent.Organizations.FileCabinets.Documents
{
    internal class page : TraceableBase, IPage,ILoadable
    {
        Page Page;
        IRestConnected Agent;
        public page(Page page, IRestConnected agent)
        {
            Page = page;
            Agent = agent;
        }
        public int PageNum
        {
            get
            {
                // -1 marks a wrapper that holds no Page.
                if (Page == null) return -1;
                return Page.PageNum;
            }
        }

        /// <summary>
        /// Uses .Result, so failures arrive wrapped in an AggregateException.
        /// </summary>
        public Image GetThumbNail()
        {
            return Task.Run(async () =>
            {
                return await GetThumbNailAsync();
            }).Result;
        }
        public async Task<Image> GetThumbNailAsync()
        {
            try
            {
                return await Task<Image>.Run(async () =>
                {
                    // A null Page fails with an AgentException rather than a
                    // NullReferenceException, and a failed response prefers its own exception
                    // message over the bare status code.
                    if (Page != null)
                    {
                        var p = await Page.GetStreamFromThumbnailRelationAsync();
                        if (p.IsSuccessStatusCode) return Image.FromStream(p.Content);
                        if (p.Exception != null) throw new AgentException(p.Exception.Message);
                        throw new AgentException(p.StatusCode.ToString());
                    }
                    throw new AgentException("Page not loaded");
                });
            }
            catch (AggregateException ag)
            {
                // Unlike the document wrapper, an AggregateException here is traced and rewrapped
                // as an AgentException carrying the unwrapped exception's message.
                TraceException(ag.UnWrap());
                throw new AgentException(ag.UnWrap().Message);
            }
            catch (Exception ex)
            {
                TraceException(ex);
                throw new AgentException(ex.Message);
            }
        }
        public Image GetPageAsImage(bool withannotations = true)
        {
            return Task.Run(async () =>
            {
                return await GetPageAsImageAsync(withannotations);
            }).Result;
        }
        public async Task<Image> GetPageAsImageAsync(bool withannotations = true)
        {
            try
            {
                return await Task<Image>.Run(async () =>
                {
                    if (Page != null)
                    {
                        // withannotations chooses between the two low-quality image relations; the
                        // default of true includes annotations.
                        var p = await (withannotations ? Page.GetStreamFromLowQualityImageWithAnnotationRelationAsync() : Page.GetStreamFromLowQualityImageRelationAsync());
                        if (p.IsSuccessStatusCode) return Image.FromStream(p.Content);
                        if (p.Exception != null) throw new AgentException(p.Exception.Message);
                        throw new AgentException(p.StatusCode.ToString());
                    }
                    throw new AgentException("Page not loaded");
                });
            }
            catch (AggregateException ag)
            {
                TraceException(ag.UnWrap());
                throw new AgentException(ag.UnWrap().Message);
            }
            catch (Exception ex)
            {
                TraceException(ex);
                throw new AgentException(ex.Message);
            }
        }

        #region ILoadable
        /// <summary>
        /// Set only by a successful LoadSelfAsync, never by the constructor.
        /// </summary>
        public bool IsLoaded { get; private set; }
        public void LoadSelf()
        {
            Task.Run(async () =>
            {
                await LoadSelfAsync();
            }).Wait();
        }
        public async Task LoadSelfAsync()
        {
            try
            {
                await Task.Run(async () =>
                {
                    TraceInformation("Loading page from self relation");
                    // Page is not null-checked here, so on an empty wrapper this ends in a traced
                    // AgentException with the NullReferenceException message; on a failed status
                    // the old Page and IsLoaded stay as they were.
                    var v = await Page.GetPageFromSelfRelationAsync();
                    if (v.IsSuccessStatusCode) Page = v.Content;
                    else
                    {
                        if (v.Exception != null) throw new AgentException(v.Exception.Message);
                        throw new AgentException("Unable to retrieve page. statuscode: [" + v.StatusCode.ToString() + "]");
                    }
                    IsLoaded = true;
                });
            }
            catch (AggregateException agex)
            {
                throw agex.UnWrap();
            }
            catch (Exception ex)
            {
                TraceException(ex);
                throw new AgentException(ex.Message);
            }
        }
        #endregion
    }
}
