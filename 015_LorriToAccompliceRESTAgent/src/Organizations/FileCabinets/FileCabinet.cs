/*
 * Wraps a DocuWare Platform server-client FileCabinet behind the ICabinet interface, exposing its
 * basic properties, its fields, its search, info, result-list and store dialogs, a documents
 * query, a self reload and index batch updates. Every server call goes through _dwcab, and each
 * object built from a response (field, dialog, query result) receives this cabinet and the shared
 * Agent reference. Most synchronous methods block on their async counterparts through Task.Run,
 * while PutBatchUpdateAsync instead runs the synchronous PutBatchUpdate. The members that call the
 * server check the HTTP status of the response and raise AgentException on failure. When _dwcab is
 * null, the properties fall back to defaults, and the dialog and query methods return empty lists
 * or null without calling the server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LorriTo.Accomplice.Organizations;
using LorriTo.Accomplice.Organizations.FileCabinets;
using LorriTo.Accomplice.Organizations.FileCabinets.Dialogs;
using LorriTo.Accomplice.Organizations.FileCabinets.Metadata;
using LorriTo.Accomplice.Organizations.FileCabinets.Query;

namespace LorriTo.Accomplice.RESTAgent.Organizations.FileCabinets
{
    /// <summary>
    /// Also implements ILoadable through IsLoaded, LoadSelf and LoadSelfAsync; tracing goes through
    /// TraceInformation and TraceException inherited from TraceableBase.
    /// </summary>
    internal class filecabinet : TraceableBase, ICabinet, customs.ILoadable
    {
        /// <summary>
        /// The server-side cabinet this object wraps. It may be null, which the properties that
        /// read it handle, and LoadSelfAsync replaces it with the copy returned by the server.
        /// </summary>
        internal DocuWare.Platform.ServerClient.FileCabinet _dwcab;
        private IRestConnected Agent;//this is a reference back to the Agent...

        /// <summary>
        /// Stores both references as given and makes no server call, so IsLoaded stays false until
        /// LoadSelf or LoadSelfAsync succeeds.
        /// </summary>
        public filecabinet(DocuWare.Platform.ServerClient.FileCabinet cab, IRestConnected agent)
        {
            _dwcab = cab;
            Agent = agent;
        }

        /// <summary>
        /// With no wrapped cabinet the string properties return an empty string rather than null;
        /// for a filecabinet built with cab = null, Id, Name and Color all give "".
        /// </summary>
        public string Id => _dwcab == null ? "" : _dwcab.Id;

        public string Name => _dwcab == null ? "" : _dwcab.Name;

        public string Color => _dwcab == null ? "" : _dwcab.Color;

        /// <summary>
        /// Falls back to false when no cabinet is wrapped.
        /// </summary>
        public bool Default => _dwcab == null ? false : _dwcab.Default;

        public List<ICabinetField> Fields
        {
            get
            {
                // A new list is built on every read, so each access creates fresh cabinetfield
                // wrappers, and adding to or removing from the returned list does not change the
                // cabinet.
                var fields = new List<ICabinetField>();
                // The list is empty when either the cabinet or its field collection is null.
                if (_dwcab != null && _dwcab.Fields != null)
                {
                    foreach (var item in _dwcab.Fields)
                    {
                        // Each server field is wrapped together with the Agent reference.
                        fields.Add(new Metadata.cabinetfield(item, Agent));
                    }
                }
                return fields;
            }
        }

        /// <summary>
        /// Unlike Default and Usable, which fall back to false, this property falls back to true
        /// when no cabinet is wrapped.
        /// </summary>
        public bool AddIndexEntriesUpperCase => _dwcab == null ? true : _dwcab.AddIndexEntriesInUpperCase;

        public bool Usable => _dwcab == null ? false : _dwcab.Usable;

        public List<Right> Rights
        {
            get
            {
                // Always a new empty list; nothing is read from the wrapped cabinet.
                return new List<Right>();
            }
        }

        public IIndexField CreateIndexField(string DbName, object value, FieldType fieldtype)
        {
            // Every call throws NotSupportedException.
            throw new NotSupportedException();
        }

        public ISelectList GetSelectList(SelectListRequest request)
        {
            // Blocks the caller until the async method finishes; because the result is read
            // through .Result, a failure reaches the caller wrapped in an AggregateException.
            return Task.Run(async () => {
                return await GetSelectListAsync(request);
            }).Result;
        }

        public async Task<ISelectList> GetSelectListAsync(SelectListRequest request)
        {
            // Always throws NotSupportedException, which the sync wrapper above surfaces inside an
            // AggregateException.
            throw new NotSupportedException();
        }

        public ISelectList GetSelectiveSelectList(SelectiveSelectListRequest request)
        {
            return Task.Run(async () => {
                return await GetSelectiveSelectListAsync(request);
            }).Result;
        }

        public async Task<ISelectList> GetSelectiveSelectListAsync(SelectiveSelectListRequest request)
        {
            // Always throws NotSupportedException, like GetSelectListAsync.
            throw new NotSupportedException();
        }

        public List<IDialog> GetSearchDialogs()
        {
            // Blocks on GetSearchDialogsAsync in the same way as the other synchronous wrappers.
            return Task.Run(async () => {
                return await GetSearchDialogsAsync();
            }).Result;
        }

        public async Task<List<IDialog>> GetSearchDialogsAsync()
        {
            try
            {
                // The work runs on a thread-pool task and is awaited; the catch clauses below
                // handle whatever it throws.
                return await Task.Run(async () =>
                {
                    var dialogs = new List<IDialog>();
                    // With no wrapped cabinet, the empty list is returned without a server call.
                    if (_dwcab != null)
                    {
                        // Search dialogs come from the searches relation, while info and
                        // result-list dialogs are read from the dialogs relation and store dialogs
                        // from the stores relation.
                        var result = await _dwcab.GetDialogInfosFromSearchesRelationAsync();
                        if (result.IsSuccessStatusCode)
                        {
                            // Only entries typed Search are kept; a response with two Search
                            // dialogs and one ResultList yields a list of two.
                            var loadedDialogs = result.Content.Dialog.Where(m => m.Type == DocuWare.Platform.ServerClient.DialogTypes.Search);
                            foreach (var dialog in loadedDialogs)
                            {
                                // Each wrapper receives this cabinet and the Agent reference.
                                dialogs.Add(new Dialogs.dialog(dialog, this, Agent));
                            }
                        }
                        else
                        {//error!
                            // A non-success status aborts the whole listing, so no partial list is
                            // returned.
                            throw new AgentException($"Unable to retrieve search dialogs. statuscode: [{result.StatusCode}]");
                        }
                    }
                    return dialogs;
                });
            }
            catch (AggregateException ae)
            {
                // An AggregateException is not traced; whatever the UnWrap extension returns for
                // it is thrown instead.
                throw ae.UnWrap();
            }
            catch (Exception ex)
            {
                // Any other exception is traced and replaced by a new AgentException that carries
                // only its message, so the original type and stack trace are not passed on.
                TraceException(ex);
                throw new AgentException(ex.Message);
            }
        }

        public IDialog GetSearchDialog(string id)
        {
            return Task.Run(async () => {
                return await GetSearchDialogAsync(id);
            }).Result;
        }

        public async Task<IDialog> GetSearchDialogAsync(string id)
        {
            try
            {
                return await Task.Run(async () =>
                {
                    IDialog dialog = null;
                    if (_dwcab != null)
                    {
                        // The full dialog list is fetched and filtered locally; the server is
                        // never asked for a single id.
                        var result = await _dwcab.GetDialogInfosFromSearchesRelationAsync();
                        if (result.IsSuccessStatusCode)
                        {
                            // Both type and id must match, and the id is compared by exact,
                            // case-sensitive string equality; if several entries match, the first
                            // one wins.
                            var matching = result.Content.Dialog.Where(m => m.Type == DocuWare.Platform.ServerClient.DialogTypes.Search && m.Id == id)
                                .FirstOrDefault();
                            if (matching != null)
                            {
                                dialog = new Dialogs.dialog(matching, this, Agent);
                            }
                        }
                        else
                        {//error!
                            throw new AgentException($"Unable to retrieve search dialog with id: {id}. statuscode: [{result.StatusCode}]");
                        }
                    }
                    // Null when no dialog matches or no cabinet is wrapped.
                    return dialog;
                });
            }
            catch (AggregateException ae)
            {
                throw ae.UnWrap();
            }
            catch (Exception ex)
            {
                TraceException(ex);
                throw new AgentException(ex.Message);
            }
        }

        public List<IDialog> GetInfoDialogs()
        {
            return Task.Run(async () => {
                return await GetInfoDialogsAsync();
            }).Result;
        }

        public async Task<List<IDialog>> GetInfoDialogsAsync()
        {
            try
            {
                return await Task.Run(async () =>
                {
                    var dialogs = new List<IDialog>();
                    if (_dwcab != null)
                    {
                        // Info dialogs share the dialogs relation with result-list dialogs and are
                        // told apart only by Type.
                        var result = await _dwcab.GetDialogInfosFromDialogsRelationAsync();
                        if (result.IsSuccessStatusCode)
                        {
                            var loadedDialogs = result.Content.Dialog.Where(m => m.Type == DocuWare.Platform.ServerClient.DialogTypes.InfoDialog);
                            foreach (var dialog in loadedDialogs)
                            {
                                dialogs.Add(new Dialogs.dialog(dialog, this, Agent));
                            }
                        }
                        else
                        {//error!
                            throw new AgentException($"Unable to retrieve info dialogs. statuscode: [{result.StatusCode}]");
                        }
                    }
                    return dialogs;
                });
            }
            catch (AggregateException ae)
            {
                throw ae.UnWrap();
            }
            catch (Exception ex)
            {
                TraceException(ex);
                throw new AgentException(ex.Message);
            }
        }

        public IDialog GetInfoDialog(string id)
        {
            return Task.Run(async () => {
                return await GetInfoDialogAsync(id);
            }).Result;
        }

        public async Task<IDialog> GetInfoDialogAsync(string id)
        {
            try
            {
                return await Task.Run(async () =>
                {
                    IDialog dialog = null;
                    if (_dwcab != null)
                    {
                        var result = await _dwcab.GetDialogInfosFromDialogsRelationAsync();
                        if (result.IsSuccessStatusCode)
                        {
                            // An id that belongs to a ResultList dialog yields null here, because
                            // the type must also be InfoDialog.
                            var matching = result.Content.Dialog.Where(m => m.Type == DocuWare.Platform.ServerClient.DialogTypes.InfoDialog && m.Id == id)
                                .FirstOrDefault();
                            if (matching != null)
                            {
                                dialog = new Dialogs.dialog(matching, this, Agent);
                            }
                        }
                        else
                        {//error!
                            throw new AgentException($"Unable to retrieve info dialog with id: {id}. statuscode: [{result.StatusCode}]");
                        }
                    }
                    return dialog;
                });
            }
            catch (AggregateException ae)
            {
                throw ae.UnWrap();
            }
            catch (Exception ex)
            {
                TraceException(ex);
                throw new AgentException(ex.Message);
            }
        }

        public List<IDialog> GetResultDialogs()
        {
            return Task.Run(async () => {
                return await GetResultDialogsAsync();
            }).Result;
        }

        public async Task<List<IDialog>> GetResultDialogsAsync()
        {
            try
            {
                return await Task.Run(async () =>
                {
                    var dialogs = new List<IDialog>();
                    if (_dwcab != null)
                    {
                        // Sends the same request as GetInfoDialogsAsync but keeps only the
                        // ResultList entries.
                        var result = await _dwcab.GetDialogInfosFromDialogsRelationAsync();
                        if (result.IsSuccessStatusCode)
                        {
                            var loadedDialogs = result.Content.Dialog.Where(m => m.Type == DocuWare.Platform.ServerClient.DialogTypes.ResultList);
                            foreach (var dialog in loadedDialogs)
                            {
                                dialogs.Add(new Dialogs.dialog(dialog, this, Agent));
                            }
                        }
                        else
                        {//error!
                            throw new AgentException($"Unable to retrieve store dialogs. statuscode: [{result.StatusCode}]");
                        }
                    }
                    return dialogs;
                });
            }
            catch (AggregateException ae)
            {
                throw ae.UnWrap();
            }
            catch (Exception ex)
            {
                TraceException(ex);
                throw new AgentException(ex.Message);
            }
        }

        public IDialog GetResultDialog(string id)
        {
            return Task.Run(async () => {
                return await GetResultDialogAsync(id);
            }).Result;
        }

        public async Task<IDialog> GetResultDialogAsync(string id)
        {
            try
            {
                return await Task.Run(async () =>
                {
                    IDialog dialog = null;
                    if (_dwcab != null)
                    {
                        var result = await _dwcab.GetDialogInfosFromDialogsRelationAsync();
                        if (result.IsSuccessStatusCode)
                        {
                            // The id must belong to a ResultList dialog; a matching id of another
                            // type gives null.
                            var matching = result.Content.Dialog.Where(m => m.Type == DocuWare.Platform.ServerClient.DialogTypes.ResultList && m.Id == id)
                                .FirstOrDefault();
                            if (matching != null)
                            {
                                dialog = new Dialogs.dialog(matching, this, Agent);
                            }
                        }
                        else
                        {//error!
                            throw new AgentException($"Unable to retrieve store dialog with id: {id}. statuscode: [{result.StatusCode}]");
                        }
                    }
                    return dialog;
                });
            }
            catch (AggregateException ae)
            {
                throw ae.UnWrap();
            }
            catch (Exception ex)
            {
                TraceException(ex);
                throw new AgentException(ex.Message);
            }
        }

        public List<IStoreDialog> GetStoreDialogs()
        {
            return Task.Run(async () => {
                return await GetStoreDialogsAsync();
            }).Result;
        }

        public async Task<List<IStoreDialog>> GetStoreDialogsAsync()
        {
            try
            {
                return await Task.Run(async () =>
                {
                    // The list is typed IStoreDialog, yet the same Dialogs.dialog wrapper is
                    // added, so that class serves both dialog interfaces.
                    var dialogs = new List<IStoreDialog>();
                    if (_dwcab != null)
                    {
                        // Store dialogs are the only ones read from the stores relation.
                        var result = await _dwcab.GetDialogInfosFromStoresRelationAsync();
                        if (result.IsSuccessStatusCode)
                        {
                            var loadedDialogs = result.Content.Dialog.Where(m => m.Type == DocuWare.Platform.ServerClient.DialogTypes.Store);
                            foreach (var dialog in loadedDialogs)
                            {
                                dialogs.Add(new Dialogs.dialog(dialog, this, Agent));
                            }
                        }
                        else
                        {//error!
                            throw new AgentException($"Unable to retrieve store dialogs. statuscode: [{result.StatusCode}]");
                        }
                    }
                    return dialogs;
                });
            }
            catch (AggregateException ae)
            {
                throw ae.UnWrap();
            }
            catch (Exception ex)
            {
                TraceException(ex);
                throw new AgentException(ex.Message);
            }
        }

        public IStoreDialog GetStoreDialog(string id)
        {
            return Task.Run(async () => {
                return await GetStoreDialogAsync(id);
            }).Result;
        }

        public async Task<IStoreDialog> GetStoreDialogAsync(string id)
        {
            try
            {
                return await Task.Run(async () =>
                {
                    IStoreDialog dialog = null;
                    if (_dwcab != null)
                    {
                        var result = await _dwcab.GetDialogInfosFromStoresRelationAsync();
                        if (result.IsSuccessStatusCode)
                        {
                            // Null is returned unless an entry is both typed Store and has exactly
                            // this id.
                            var matching = result.Content.Dialog.Where(m => m.Type == DocuWare.Platform.ServerClient.DialogTypes.Store && m.Id == id)
                                .FirstOrDefault();
                            if (matching != null)
                            {
                                dialog = new Dialogs.dialog(matching, this, Agent);
                            }
                        }
                        else
                        {//error!
                            throw new AgentException($"Unable to retrieve store dialog with id: {id}. statuscode: [{result.StatusCode}]");
                        }
                    }
                    return dialog;
                });
            }
            catch (AggregateException ae)
            {
                throw ae.UnWrap();
            }
            catch (Exception ex)
            {
                TraceException(ex);
                throw new AgentException(ex.Message);
            }
        }

        public IQueryResult GetQueryResults()
        {
            return Task.Run(async () => {
                return await GetQueryResultsAsync();
            }).Result;
        }

        public async Task<IQueryResult> GetQueryResultsAsync()
        {
            try
            {
                return await Task.Run(async () =>
                {
                    // These trace lines record whether a server call will be made, since a null
                    // cabinet silently yields null below.
                    TraceInformation("Running query for cabinet");
                    TraceInformation($"Check if cabinet loaded? {_dwcab != null}");
                    if (_dwcab != null)
                    {
                        // The documents relation is requested without parameters here; on success
                        // its content is wrapped in a queryresult tied to this cabinet and the
                        // Agent.
                        var results = await _dwcab.GetDocumentsQueryResultFromDocumentsRelationAsync();
                        if (results.IsSuccessStatusCode)
                        {
                            return new Query.queryresult(results.Content, this, Agent) as IQueryResult;
                        }
                        else
                        {//error!
                            throw new AgentException($"Unable to retrieve file cabinet. statuscode: [{results.StatusCode}]");
                        }
                    }
                    // Null, rather than an empty result, when no cabinet is wrapped.
                    return null;
                });
            }
            catch (AggregateException ae)
            {
                throw ae.UnWrap();
            }
            catch (Exception ex)
            {
                TraceException(ex);
                throw new AgentException(ex.Message);
            }
        }

        #region Load structure

        /// <summary>
        /// Set only by a successful LoadSelfAsync and never reset to false.
        /// </summary>
        public bool IsLoaded { get; private set; }

        public void LoadSelf()
        {
            // .Wait() blocks until loading ends and rethrows any failure wrapped in an
            // AggregateException.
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
                    TraceInformation("Loading organization from self relation");
                    // The self relation returns the cabinet's own resource; _dwcab is not
                    // null-checked here, so it must already be set.
                    var result = await _dwcab.GetFileCabinetFromSelfRelationAsync();
                    if (result.IsSuccessStatusCode)
                    {
                        // The fresh copy replaces the wrapped one, so later property reads and
                        // dialog calls use it.
                        _dwcab = result.Content;
                    }
                    else
                    {//error!
                        throw new AgentException($"Unable to retrieve file cabinet. statuscode: [{result.StatusCode}]");
                    }

                    // Reached only after a successful status, because the else branch throws
                    // first, so a failed load leaves IsLoaded unchanged.
                    IsLoaded = true;
                });
            }
            catch (AggregateException ae)
            {
                throw ae.UnWrap();
            }
            catch (Exception ex)
            {
                TraceException(ex);
                throw new AgentException(ex.Message);
            }
        }

        #endregion Load structure

        public override string ToString()
        {
            // Gives the cabinet name, or a fixed marker when nothing is wrapped.
            if (_dwcab == null)
            {
                return "[null:ICabinet]";
            }
            else
            {
                return _dwcab.Name;
            }
        }

        #region BatchUpdate support

        public IBatchUpdateResults PutBatchUpdate(IBatchUpdateProcess request)
        {
            try
            {
                // The request is converted with ToBatchUpdateProcess and posted to the
                // batch-update relation; reading .Result below blocks until the server answers.
                var updateresult = _dwcab.PostToBatchUpdateRelationForBatchUpdateIndexFieldsResultAsync(request.ToBatchUpdateProcess());
                var isOk = updateresult.Result.IsSuccessStatusCode;
                if (!isOk)
                {//error!
                    // The status code is read from the same completed task.
                    throw new AgentException($"Unable to run batch update. statuscode: [{updateresult.Result.StatusCode}]");
                }
            }
            catch (AggregateException ae)
            {
                // As in the async methods, an AggregateException is rethrown through UnWrap, and
                // other exceptions are traced and replaced by an AgentException carrying only
                // their message.
                throw ae.UnWrap();
            }
            catch (Exception ex)
            {
                TraceException(ex);
                throw new AgentException(ex.Message);
            }
            // Reached only when no exception was thrown. A failed status raises an AgentException
            // above; no results are passed back to the caller.
            return null;
        }

        public async Task<IBatchUpdateResults> PutBatchUpdateAsync(IBatchUpdateProcess request)
        {
            // Runs the blocking PutBatchUpdate on a thread-pool task, so the async form also gives
            // null on success and throws the same exceptions.
            return await Task.Run(() =>
            {
                return PutBatchUpdate(request);
            });
        }

        public IBatchUpdateProcess CreateBatchUpdate()
        {
            // Each call returns a new, separate batchupdateprocess; this method makes no server
            // call.
            return new Metadata.batchupdateprocess();
        }

        #endregion BatchUpdate support
    }
}
