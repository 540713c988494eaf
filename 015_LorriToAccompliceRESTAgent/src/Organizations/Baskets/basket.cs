/*
 * Adapts a server file cabinet record describing a basket to the IBasket interface. Scalar getters
 * forward to the wrapped record and return an empty string or false while it is null.
 * LoadSelfAsync refreshes the wrapped record by following its self relation and sets IsLoaded only
 * when that succeeds. LoadSelf offers the same load as a blocking call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DocuWare.Platform.ServerClient;
using LorriTo.Accomplice.Organizations;
using LorriTo.Accomplice.Organizations.Baskets;
using LorriTo.Accomplice.Organizations.FileCabinets.Documents;
using LorriTo.Accomplice.Organizations.FileCabinets.Metadata;
using LorriTo.Accomplice.customs;

namespace LorriTo.Accomplice.RESTAgent.Organizations.Baskets
{
    internal class basket : TraceableBase, IBasket, ILoadable
    {
        
        #region "Internal module variables"
        /// <summary>
        /// The wrapped record; LoadSelfAsync replaces it with the refreshed content from the
        /// server.
        /// </summary>
        FileCabinet _dwcab;
        IRestConnected Agent;
        #endregion

        /// <summary>
        /// The record may be null; the getters and ToString then return their empty defaults.
        /// </summary>
        public basket(FileCabinet basket, IRestConnected agent)
        {
            this._dwcab = basket;
            this.Agent = agent;
        }

        public string Id
        {
            get {
                if (_dwcab == null) return "";
                return _dwcab.Id;
            }
        }

        public string Name
        {
            get
            {
                if (_dwcab == null) return "";
                return _dwcab.Name;
            }
        }

        public string AssignedCabinetId
        {
            get
            {
                if (_dwcab == null) return "";
                return _dwcab.AssignedCabinetId;
            }
        }

        public string Color
        {
            get
            {
                if (_dwcab == null) return "";
                return _dwcab.Color;
            }
        }

        public bool Default
        {
            get
            {
                if (_dwcab == null) return false;
                return _dwcab.Default;
            }
        }

        public List<ICabinetField> Fields
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public bool Usable
        {
            get
            {
                if (_dwcab == null) return false;
                return _dwcab.Usable;
            }
        }

        public List<Right> Rights
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public List<IDocument> GetDocuments()
        {
            throw new NotImplementedException();
        }

        public async Task<List<IDocument>> GetDocumentsAsync()
        {
            throw new NotImplementedException();

        }

        public IDocument CreateDocument()
        {
            throw new NotImplementedException();
        }

        public IDocument GetDocument(int docid)
        {
            throw new NotImplementedException();

        }

        public async Task<IDocument> GetDocumentAsync(int docid)
        {
            throw new NotImplementedException();

        }

        public int StoreDocumentToCabinet(IDocument document)
        {
            throw new NotImplementedException();

        }

        public async Task<int> StoreDocumentToCabinetAsync(IDocument document)
        {
            throw new NotImplementedException();

        }

        public int ImportDocuments(string[] files)
        {
            throw new NotImplementedException();

        }

        public Task<int> ImportDocumentsAsync(string[] files)
        {
            throw new NotImplementedException();

        }

        public int ImportDocuments(IIndexField[] IndexData, string[] files)
        {
            throw new NotImplementedException();

        }

        public async Task<int> ImportDocumentsAsync(IIndexField[] IndexData, string[] files)
        {

            throw new NotImplementedException();

        }

        public bool IsLoaded { get; private set; }

        /// <summary>
        /// Runs the async load on a thread-pool task and blocks until it finishes. Wait surfaces
        /// any failure wrapped in an AggregateException.
        /// </summary>
        public void LoadSelf()
        {
            Task.Run(async () =>
            {
                await this.LoadSelfAsync();
            }).Wait();
        }

        public async Task LoadSelfAsync()
        {
            try
            {
               // Awaiting the Task.Run task rethrows its first inner exception directly, so a
               // failure here normally reaches the general catch below rather than the
               // AggregateException catch.
               await Task.Run(async () =>
                {
                    this.TraceInformation($"Loading organization from self relation");

                    var response = await _dwcab.GetFileCabinetFromSelfRelationAsync();

                    // On any non-success status the record is kept and IsLoaded stays unchanged.
                    if (response.IsSuccessStatusCode)
                    {
                        this._dwcab = response.Content;
                    }
                    else
                    {
                        throw new AgentException($"Unable to retrieve basket. statuscode: [{response.StatusCode}]");
                    }

                    // Reached only after a successful refresh, so IsLoaded means the record came
                    // back from the self relation.
                    IsLoaded = true;
                });
            }
            catch (AggregateException ae)
            {
                // Throws whatever UnWrap produces from the aggregate.
                throw ae.UnWrap();
            }
            catch (Exception ex)
            {
                // Every other exception, including the status-code AgentException above and a
                // failure from a null record, is traced. It is then rethrown as a new
                // AgentException carrying only the message.
                this.TraceException(ex);
                throw new AgentException(ex.Message);
            }
        }

        public override string ToString()
        {
            // Marker text that separates an empty wrapper from a basket with an empty name.
            if (_dwcab == null) return "[null:IBasket]";
            return _dwcab.Name;
        }

    }
}
