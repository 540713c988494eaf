/*
 * Serves the pages of one DocuWare section one at a time or all at once, fetching page blocks from
 * the server on demand and caching them. Each single-page method follows the block link of the
 * current Section.Pages and stores the returned block back into Section.Pages. It then adds every
 * page whose PageNum is not yet cached to the shared pages list, wrapped together with the agent.
 * Lookups match the zero-based PageNum, while CurrentPage holds the one-based number of the page
 * last returned, and GetNextPage advances from it. Each async method has a blocking twin that runs
 * it on the thread pool and waits for the result.
 */
using DocuWare.Platform.ServerClient;
using LorriTo.Accomplice.Organizations.FileCabinets.Documents;

namespace LorriTo.Accomplice.RESTAgent.Organizations.FileCabinets.Documents
    {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    /// <summary>
    /// Implements IPager and announces changes through INotifyPropertyChanged, but CurrentPage is
    /// the only property that raises the event.
    /// </summary>
    internal class pager : TraceableBase, IPager, System.ComponentModel.INotifyPropertyChanged
        {
        /// <summary>
        /// Starts with an empty cache and CurrentPage 0, meaning no page has been returned yet; no
        /// handler can be attached at this point, so this assignment raises no event.
        /// </summary>
        public pager(Section section, IRestConnected agent)
            {
            Section = section;
            Agent = agent;

            CurrentPage = 0;
            }

        /// <summary>
        /// Comes straight from the section's PageCount, not from the cached list, so it can exceed
        /// pages.Count until blocks are loaded; without a section it reports 0.
        /// </summary>
        public int TotalPages => Section == null ? 0 : Section.PageCount;

        public int CurrentPage
            {
            get => _curpage;

            // Only the pager's own lookups set this, and always to the returned page's PageNum +
            // 1.
            private set
                {
                _curpage = value;

                // Every assignment notifies, even when the value is unchanged; with no subscribers
                // the event delegate is null and nothing is raised.
                if (PropertyChanged != null)
                    {
                    // Each subscribed handler is invoked in turn with this pager as sender; if one
                    // throws, the handlers after it are not called.
                    foreach (var h in PropertyChanged.GetInvocationList())
                        {
                        ((System.ComponentModel.PropertyChangedEventHandler) h)(this, 
                            new System.ComponentModel.PropertyChangedEventArgs(nameof(CurrentPage)));
                        }
                    }
                }
            }

        /// <summary>
        /// Blocks the caller until GetPageAsync finishes; because it waits through Result, a
        /// failure reaches the caller wrapped in an AggregateException rather than as the
        /// AgentException itself.
        /// </summary>
        public IPage GetPage(int pagenumber)
            {
            var r = Task.Run(async () => await GetPageAsync(pagenumber)).Result;

            return r;
            }

        /// <inheritdoc />
        public async Task<IPage> GetPageAsync(int pagenumber)
            {
            try
                {
                // The body runs on the thread pool; pagenumber is one-based and is compared with
                // pagenumber - 1 against PageNum, so page 1 is PageNum 0.
                return await Task.Run(async () =>
                                                    {
                                                    // Requests past the end are clamped to the last
                                                    // page: with TotalPages 5, a request for 8 becomes 5
                                                    // and looks up PageNum 4. Numbers of 0 or below are
                                                    // not clamped, find no page, and lead to null.
                                                    if (pagenumber > TotalPages)
                                                        {
                                                        pagenumber = TotalPages;
                                                        }

                                                    TraceInformation("Loading page from relation");

                                                    // Each pass either fetches the next block, when the
                                                    // cache is empty or incomplete, or reads from the
                                                    // cache; it repeats while fewer pages are cached
                                                    // than the requested number, so a page beyond the
                                                    // first block is reached by fetching block after
                                                    // block.
                                                    do
                                                        {
                                                        // A fetch is needed when the current block holds no
                                                        // pages or the cache has fewer entries than the
                                                        // section reports.
                                                        if ((Section.Pages.Page.Count < 1) || (pages.Count < Section.PageCount))
                                                            {
                                                            var r = await Section.Pages.GetPagesFromNextBlockRelationAsync();

                                                            if (r.IsSuccessStatusCode)
                                                                {

                                                                // The returned block replaces Section.Pages, so the
                                                                // next fetch starts from this block's next-block
                                                                // link.
                                                                Section.Pages = r.Content;

                                                                foreach (var p in Section.Pages.Page)
                                                                    {
                                                                    // Pages are deduplicated by PageNum, so a block that
                                                                    // repeats already cached pages adds nothing and the
                                                                    // earlier page objects are kept.
                                                                    if (pages.Count(m => m.PageNum == p.PageNum) < 1)
                                                                        {
                                                                        pages.Add(new page(p, Agent));
                                                                        }
                                                                    }

                                                                // A found page ends the call at once; if the
                                                                // requested page is not in this block yet, the loop
                                                                // condition decides whether to fetch another.
                                                                var thepage = pages.FirstOrDefault(m => m.PageNum == (pagenumber - 1));
                                                                if (thepage != null)
                                                                    {
                                                                    CurrentPage = thepage.PageNum + 1;

                                                                    return thepage;
                                                                    }
                                                                }
                                                            else
                                                                {
                                                                // A failed response stops the search; this
                                                                // AgentException is caught below and thrown again as
                                                                // a new AgentException with the same message.
                                                                throw new AgentException("Unable to retrieve page. statuscode: [" + 
                                                                                         r.StatusCode.ToString() + 
                                                                                         "]");
                                                                }
                                                            }
                                                        else
                                                            {
                                                            // When the cache already covers the section, the
                                                            // page comes from it without any request; a miss
                                                            // here ends the loop, because pages.Count is then at
                                                            // least the clamped pagenumber.
                                                            var finalpage = pages.FirstOrDefault(m => m.PageNum == (pagenumber - 1));
                                                            if (finalpage != null)
                                                                {
                                                                CurrentPage = finalpage.PageNum + 1;

                                                                return finalpage;
                                                                }
                                                            }
                                                        }
                                                    while (pages.Count < pagenumber);

                                                    // Reached when the loop ends without a match, as for
                                                    // a number below 1 or a page absent from every
                                                    // fetched block.
                                                    return null;
                                                    });
                }
            catch (AggregateException e)
                {
                // Exceptions escaping the awaited task are passed to UnWrap, and whatever it
                // returns is thrown.
                throw e.UnWrap();
                }
            catch (Exception e)
                {
                // Any other failure is traced, then thrown again as an AgentException that carries
                // only the message, so the original type and stack trace are not passed on.
                this.TraceException(e);
                throw new AgentException(e.Message);
                }
            }

        /// <summary>
        /// Blocking twin of GetFirstPageAsync; failures arrive wrapped in an AggregateException
        /// from Result.
        /// </summary>
        public IPage GetFirstPage()
            {
            var r = Task.Run(async () => await GetFirstPageAsync()).Result;

            return r;
            }

        public async Task<IPage> GetFirstPageAsync()
            {
            try
                {
                return
                    await Task.Run(async () =>
                                                        {
                                                        // Uses the same fetch-or-cache rule as GetPageAsync,
                                                        // but fetches at most one block and looks only for
                                                        // PageNum 0; if that block lacks it, the method
                                                        // returns null instead of fetching further.
                                                        TraceInformation("Loading first page from relation");
                                                        // if we need to update our page list, reload the Section.Pages
                                                        if ((Section.Pages.Page.Count < 1)
                                                            || (pages.Count < Section.PageCount))
                                                            {
                                                            var r = await Section.Pages.GetPagesFromNextBlockRelationAsync();

                                                            if (r.IsSuccessStatusCode)
                                                                {
                                                                Section.Pages = r.Content;

                                                                // append Pages to be sure
                                                                foreach (var p in Section.Pages.Page)
                                                                    {
                                                                    if (pages.Count(m => m.PageNum == p.PageNum) < 1)
                                                                        pages.Add(new page(p, Agent));
                                                                    }

                                                                // return page 0
                                                                var thepage = pages.FirstOrDefault(m => m.PageNum == 0);
                                                                if (thepage != null)
                                                                    {
                                                                    // CurrentPage becomes 1, so a following GetNextPage
                                                                    // looks up PageNum 1, the second page.
                                                                    CurrentPage = thepage.PageNum + 1;
                                                                    return thepage;
                                                                    }
                                                                }
                                                            else
                                                                {
                                                                throw new AgentException("Unable to retrieve page. statuscode: [" + r.StatusCode.ToString() + "]");
                                                                }
                                                            }
                                                        else
                                                            {
                                                            var thepage = pages.FirstOrDefault(m => m.PageNum == 0);
                                                            if (thepage != null)
                                                                {
                                                                CurrentPage = thepage.PageNum + 1;

                                                                return thepage;
                                                                }
                                                            }

                                                        // Null when neither the fetched block nor the cache
                                                        // holds PageNum 0.
                                                        return null;
                                                        });
                }
            catch (AggregateException e)
                {
                throw e.UnWrap();
                }
            catch (Exception e)
                {
                this.TraceException(e);
                throw new AgentException(e.Message);
                }
            }

        /// <summary>
        /// Blocking twin of GetNextPageAsync; failures arrive wrapped in an AggregateException from
        /// Result.
        /// </summary>
        public IPage GetNextPage()
            {
            var r = Task.Run(async () => await GetNextPageAsync()).Result;

            return r;
            }

        public async Task<IPage> GetNextPageAsync()
            {
            try
                {
                return
                    await Task.Run(async () =>
                                                        {
                                                        // Once CurrentPage reaches the section's PageCount
                                                        // nothing is fetched and null is returned, which
                                                        // marks the end of the section. Before any page has
                                                        // been returned CurrentPage is 0, so the first call
                                                        // yields PageNum 0.
                                                        if (CurrentPage < Section.PageCount)
                                                            {
                                                            TraceInformation("Loading first page from relation");
                                                            // if we need to update our page list, reload the Section.Pages
                                                            if ((Section.Pages.Page.Count < 1)
                                                                || (pages.Count < Section.PageCount))
                                                                {
                                                                var r = await Section.Pages.GetPagesFromNextBlockRelationAsync();

                                                                if (r.IsSuccessStatusCode)
                                                                    {
                                                                    Section.Pages = r.Content;

                                                                    // append Pages to be sure
                                                                    foreach (var p in Section.Pages.Page)
                                                                        {
                                                                        if (pages.Count(m => m.PageNum == p.PageNum)
                                                                            < 1)
                                                                            {
                                                                            pages.Add(new page(p, Agent));
                                                                            }
                                                                        }

                                                                    // Because CurrentPage is one-based and PageNum
                                                                    // zero-based, looking up PageNum == CurrentPage
                                                                    // finds the page after the last one returned: after
                                                                    // page 3 (PageNum 2) it looks for PageNum 3, then
                                                                    // sets CurrentPage to 4.
                                                                    var thepage = pages.FirstOrDefault(m => m.PageNum == CurrentPage);

                                                                    if (thepage != null)
                                                                        {
                                                                        CurrentPage = thepage.PageNum + 1;
                                                                        return thepage;
                                                                        }
                                                                    }
                                                                else
                                                                    {
                                                                    // An exception recorded on the response takes
                                                                    // precedence over the status code for the message.
                                                                    if (r.Exception != null)
                                                                        {
                                                                        throw new AgentException(r.Exception.Message);
                                                                        }

                                                                    throw new AgentException("Unable to retrieve page. statuscode: [" + r.StatusCode.ToString() + "]");
                                                                    }
                                                                }
                                                            else
                                                                {
                                                                var thepage = pages.FirstOrDefault(m => m.PageNum == CurrentPage);
                                                                if (thepage != null)
                                                                    {
                                                                    CurrentPage = thepage.PageNum + 1;

                                                                    return thepage;
                                                                    }
                                                                }
                                                            }

                                                        // Null also when the next PageNum is absent from the
                                                        // single fetched block, since this method does not
                                                        // fetch again; CurrentPage then stays as it was.
                                                        return null;
                                                        });
                }
            catch (AggregateException e)
                {
                throw e.UnWrap();
                }
            catch (Exception e)
                {
                this.TraceException(e);
                throw new AgentException(e.Message);
                }
            }

        public List<IPage> GetAllPages()
            {
            var r = Task.Run(async () => await GetAllPagesAsync()).Result;

            return r;
            }

        public async Task<List<IPage>> GetAllPagesAsync()
            {
            // Fetches blocks until all of the section's pages are held, then rebuilds the cache
            // from them; CurrentPage is left untouched.
            return await Task.Run(async () =>
                                                {
                                                var page_count = 0;

                                                // Nothing is fetched for an empty section or for a
                                                // cache that already holds PageCount pages; the
                                                // existing list is then returned as it is.
                                                if ((Section.PageCount > 0) && (pages.Count < Section.PageCount))
                                                    {
                                                    // Fetching walks a local block reference, so each
                                                    // request follows the block just received, while
                                                    // Section.Pages keeps its own object and only has
                                                    // its Page list extended.
                                                    var dwpages = Section.Pages;

                                                    try
                                                        {
                                                        while (page_count < Section.PageCount)
                                                            {
                                                            var r = await dwpages.GetPagesFromNextBlockRelationAsync();

                                                            if (r.IsSuccessStatusCode)
                                                                {
                                                                dwpages = r.Content;
                                                                // Union drops entries that its equality check treats
                                                                // as duplicates, and page_count is the merged count,
                                                                // so the loop stops once the merged list reaches
                                                                // PageCount.
                                                                Section.Pages.Page =
                                                                    Section.Pages.Page.Union(dwpages.Page).ToList();

                                                                page_count = Section.Pages.Page.Count;
                                                                }
                                                            else if (r.Exception != null)
                                                                {
                                                                throw new AgentException(r.Exception.Message);
                                                                }
                                                            else
                                                                {
                                                                throw new AgentException("Unable to retrieve page. statuscode: [" + r.StatusCode.ToString() + "]");
                                                                }
                                                            }

                                                        // The cache is replaced with fresh page wrappers in
                                                        // Section.Pages.Page order, discarding objects
                                                        // handed out earlier; this happens only after every
                                                        // block has arrived.
                                                        pages = new List<IPage>();
                                                        foreach (var p in Section.Pages.Page)
                                                            {
                                                            pages.Add(new page(p, Agent));
                                                            }
                                                        }
                                                    catch (Exception e)
                                                        {
                                                        // A failure while fetching is traced and not
                                                        // rethrown; the cache then stays as it was before
                                                        // this call, since it is replaced only after the
                                                        // loop.
                                                        this.TraceException(e);
                                                        }
                                                    }

                                                // The caller receives the cache list itself, not a
                                                // copy.
                                                return pages;
                                                });
            }

        /// <summary>
        /// Cache of wrapped pages, filled by every fetch path and rebuilt as a whole by
        /// GetAllPagesAsync.
        /// </summary>
        private List<IPage> pages = new List<IPage>();
        /// <summary>
        /// Its Pages property is reassigned by the single-page fetches, and its Page list by
        /// GetAllPagesAsync.
        /// </summary>
        private DocuWare.Platform.ServerClient.Section Section;
        private IRestConnected Agent;
        /// <summary>
        /// Backing field for CurrentPage: the one-based number of the last returned page, or 0
        /// before any.
        /// </summary>
        private int _curpage;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        }
    }
