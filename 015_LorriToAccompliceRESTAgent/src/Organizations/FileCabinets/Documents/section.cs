/*
 * Wraps a DocuWare section and exposes its metadata, with fallback values when no section is
 * present. Its pages are reached through a pager built over the same section object and agent. Its
 * raw content is read and written through blocking HTTP GET and POST calls on the agent's client
 * against the section's content link. LoadSelfAsync replaces the wrapped section with the server's
 * self version and builds a new pager, so cached pages and the page position of the previous pager
 * are left behind. Content failures surface as AgentException with the original exception as inner
 * cause.
 */
namespace LorriTo.Accomplice.RESTAgent.Organizations.FileCabinets.Documents
    {
    using System;
    using System.IO;
    using System.Net;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Threading.Tasks;

    using DocuWare.Platform.ServerClient;
    using DocuWare.RestClient.RelationshipModel;

    internal class section : TraceableBase, Accomplice.Organizations.FileCabinets.Documents.ISection, customs.ILoadable
        {
        /// <summary>
        /// The pager shares this section object, so its block fetches also change the Pages of the
        /// section held here.
        /// </summary>
        public section(DocuWare.Platform.ServerClient.Section section, IRestConnected agent)
            {
            Section = section;
            Agent = agent;

            Pages = new pager(Section, Agent);
            }

        #region ISection Members

        /// <summary>
        /// Each metadata property reads the wrapped section live, so its value changes after
        /// LoadSelf; without a section they give MinValue, octet-stream, -1 or an empty string.
        /// </summary>
        public DateTime ContentModified => Section == null ? DateTime.MinValue : Section.ContentModified;

        public string ContentType => Section == null ? "application/octet-stream" : Section.ContentType;

        public long FileSize => Section == null ? -1L : Section.FileSize;

        public string Id => Section == null ? "" : Section.Id;

        public string OriginalFileName => Section == null ? "" : Section.OriginalFileName;

        /// <summary>
        /// Replaced by LoadSelfAsync, so a reference read before loading still points at the old
        /// pager.
        /// </summary>
        public Accomplice.Organizations.FileCabinets.Documents.IPager Pages { get; private set; }

        public byte[] GetRawSectionData()
            {
            try
                {
                // Blocks on the GET; any status other than 200 OK, including other success codes,
                // counts as failure.
                var api_response = Agent.ServiceConnection.HttpClient.GetAsync(Section.GetContentLink()).Result;

                if (api_response.StatusCode != HttpStatusCode.OK)
                    {
                    throw new AgentException("Failed to request section - [" + Section.GetContentLink() + " - " +
                                             api_response.StatusCode.ToString());
                    }

                // The buffer is sized from the response, which may differ from the cached FileSize
                // (for example after UpdateRawSectionData); FileSize only stands in when the
                // response gives no length.
                var contents = new byte[api_response.Content.Headers.ContentLength ?? Section.FileSize];

                using (var stream = api_response.Content.ReadAsStreamAsync().Result)
                    {
                    var offset = 0;
                    int read;
                    // Reads until the buffer is full or the stream ends: with a length of 1000 and
                    // reads of 400 then 600, offset reaches 1000 and the loop stops. A shorter
                    // stream leaves the tail bytes zero, and bytes beyond the buffer are not read.
                    while ((offset < contents.Length) &&
                           ((read = stream.Read(contents, offset, contents.Length - offset)) > 0))
                        {
                        offset += read;
                        }
                    }

                return contents;
                }
            catch (Exception e)
                {
                // Every failure, including the status check above, is thrown again with the link
                // and with the original exception as inner cause.
                throw new AgentException("Failed to request document section\n" + Section.GetContentLink(), e);
                }
            }

        public void UpdateRawSectionData(byte[] updatedcontents)
            {
            try
                {
                // The bytes are posted with the section's current content type; a null array fails
                // in the MemoryStream constructor and is wrapped like any other error.
                using (var memory_stream = new MemoryStream(updatedcontents))
                    {
                    var content = new StreamContent(memory_stream);
                    content.Headers.ContentType = new MediaTypeHeaderValue(Section.ContentType);

                    var api_response = Agent.ServiceConnection.HttpClient.PostAsync(Section.GetContentLink(), content)
                                        .Result;

                    // Success does not refresh the wrapped section, so FileSize and
                    // ContentModified keep their old values until LoadSelf runs.
                    if (api_response.StatusCode != HttpStatusCode.OK)
                        {
                        throw new AgentException("Failed to update section - [" + Section.GetContentLink() + " - " + 
                            api_response.StatusCode.ToString() + "]");
                        }
                    }
                }
            catch (Exception e)
                {
                throw new AgentException("Failed to update document section\n" + Section.GetContentLink(), e);
                }
            }

        #endregion

        #region ILoadable Members

        public bool IsLoaded { get; private set; }

        /// <summary>
        /// Blocks until loading finishes; a failure arrives wrapped in an AggregateException from
        /// Wait.
        /// </summary>
        public void LoadSelf() { Task.Run(async () => await LoadSelfAsync()).Wait(); }

        public async Task LoadSelfAsync()
            {
            try
                {
                await Task.Run(async () =>
                                            {
                                            TraceInformation("Loading section from self relation");

                                            var r = await Section.GetSectionFromSelfRelationAsync();

                                            if (r.IsSuccessStatusCode)
                                                {
                                                // loading the self instance replaces the section, so the pager
                                                // is rebuilt with the agent wired in again.
                                                Section = r.Content;
                                                Pages = new pager(Section, Agent);
                                                }
                                            else
                                                {
                                                if (r.Exception != null)
                                                    {
                                                    throw new AgentException(r.Exception.Message);
                                                    }

                                                throw new AgentException("Unable to retrieve section. statuscode: [" + r.StatusCode.ToString() + "]");
                                                }

                                            // Set only after a successful load, since both failure
                                            // branches throw first.
                                            IsLoaded = true;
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

        #endregion

        private DocuWare.Platform.ServerClient.Section Section;
        private IRestConnected Agent;
        }
    }
