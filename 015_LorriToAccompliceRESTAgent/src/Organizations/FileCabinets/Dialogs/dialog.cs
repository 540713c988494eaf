/*
 * Wraps a DocuWare dialog description from one file cabinet and offers storing, querying, select
 * lists, full-text reads and assigned-dialog lookup through the agent connection. Documents are
 * copied into the cabinet in two ways. ChunkStoreDocumentAsync downloads the source file into
 * memory and uploads it again. StoreDocumentAsync posts one multipart form that holds serialized
 * metadata plus the section streams. Both copy only mapped index fields that exist in the source
 * document and in the destination cabinet. The description in dwdialog is enough for identity
 * properties and storing, but Fields, select lists, queries and the full-text methods need the
 * full dialog that LoadSelfAsync puts in _dialog, and they find nothing before that. Synchronous
 * members block on their async counterparts run through Task.Run.
 */
using DocuWare.Platform.ServerClient;
using DocuWare.Services.Http;
using DocuWare.Services.Http.Client;
using LorriTo.Accomplice.customs;
using LorriTo.Accomplice.Organizations;
using LorriTo.Accomplice.Organizations.FileCabinets;
using LorriTo.Accomplice.Organizations.FileCabinets.Dialogs;
using LorriTo.Accomplice.Organizations.FileCabinets.Documents;
using LorriTo.Accomplice.Organizations.FileCabinets.Metadata;
using LorriTo.Accomplice.Organizations.FileCabinets.Query;
using LorriTo.Accomplice.RESTAgent.Agents;
using LorriTo.Accomplice.RESTAgent.Converters;
using LorriTo.Accomplice.RESTAgent.Extensions;
using LorriTo.Accomplice.RESTAgent.Organizations.FileCabinets.Documents;
using LorriTo.Accomplice.RESTAgent.Organizations.FileCabinets.Metadata;
using LorriTo.Accomplice.RESTAgent.Organizations.FileCabinets.Query;
using LorriTo.Accomplice.RESTAgent.Users;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DialogTypes = LorriTo.Accomplice.Organizations.DialogTypes;

namespace LorriTo.Accomplice.RESTAgent.Organizations.FileCabinets.Dialogs
{
    internal partial class dialog : TraceableBase, IStoreDialog
    {
        /// <summary>
        /// The dialog description this object wraps. The identity properties, both store paths,
        /// GetAssignedDialogAsync and LoadSelfAsync all read it, and the properties fall back to ""
        /// or false when it is null.
        /// </summary>
        internal DialogInfo dwdialog;

        /// <summary>
        /// Full dialog definition, null until LoadSelfAsync succeeds. Fields, both select-list
        /// methods and GetQueryResultsAsync read it and give empty or null results while it is
        /// unset.
        /// </summary>
        internal Dialog _dialog; //Lazy load

        /// <summary>
        /// Connection used for the multipart store post and the cabinet lookup in
        /// GetAssignedDialogAsync. It is also handed to every wrapper object this class creates.
        /// </summary>
        internal IRestConnected Agent;

        /// <summary>
        /// Owning cabinet. Its Fields list decides which mapped destination fields are copied, and
        /// it is passed to the document, queryresult and dialog objects built here.
        /// </summary>
        internal ICabinet Cabinet;

        /// <summary>
        /// Stores references only and makes no request, so a new instance is unloaded: IsLoaded is
        /// false and _dialog is null.
        /// </summary>
        public dialog(DialogInfo dialog, ICabinet owner, IRestConnected agent)
        {
            dwdialog = dialog;
            Agent = agent;
            Cabinet = owner;
        }
        #region Public Methods

        /// <summary>
        /// Blocks the caller until the upload finishes by running the async version on the thread
        /// pool and reading Result. Any failure therefore reaches the caller inside an
        /// AggregateException.
        /// </summary>
        public IDocument ChunkStoreDocument(StoreParameter param)
        {
            return System.Threading.Tasks.Task.Run(async () => await ChunkStoreDocumentAsync(param)).Result;
        }
        /// <summary>
        /// Copies a document into this dialog's cabinet by downloading the source file contents
        /// into memory and uploading them again with the mapped index fields. Returns null when
        /// storedoc is not a document instance or has no platform Document behind it.
        /// </summary>
        public async Task<IDocument> ChunkStoreDocumentAsync(StoreParameter param)
        {
            try
            {
                TraceInformation("Starting ChunkStoreDocumentAsync method");
                TraceInformation("Casting IDocument interface to document implementation");
                document f = param.storedoc as document;
                if (f != null && f.Document != null)
                {
                    TraceInformation("Getting DocuWare document from document.Doc property of source document");
                    DocuWare.Platform.ServerClient.Document d = f.Document;

                    TraceInformation("Creating new DocuWare Document, setting Title creating new Fields, creating new ApplicationProperties, creating new Sections, setting CreatedAt from source, creating Suggestions");
                    // New document whose lists start empty, so only the fields mapped below are
                    // sent. The title and CreatedAt carry over from the source.
                    var tostore = new DocuWare.Platform.ServerClient.Document { Title = f.Title, Fields = new List<DocumentIndexField>(), ApplicationProperties = new List<DocumentApplicationProperty>(), Sections = new List<Section>(), CreatedAt = d.CreatedAt, Suggestions = new List<SuggestionField>() };

                    TraceInformation("Iterating field mappings from source to destination");
                    // A mapping is copied only when the source document has a field named
                    // SourceField.DbName and this cabinet has a field named
                    // DestinationField.DbName; otherwise it is skipped without notice. Example:
                    // mapping A to B where A holds "42" adds field B holding "42". If the cabinet
                    // has no field B, nothing is added.
                    foreach (FieldExportMap fm in param.fieldmappings)
                    {
                        TraceInformation($"Looking for source field {fm.SourceField.DbName}");
                        DocumentIndexField sourcedocfield = d.Fields.FirstOrDefault(m => m.FieldName == fm.SourceField.DbName);
                        if (sourcedocfield != null)
                        {
                            TraceInformation($"Looking for destination field {fm.DestinationField.DbName} in cabinet {this.Cabinet.Name}");
                            ICabinetField destfield = this.Cabinet.Fields.FirstOrDefault(m => m.DbName == fm.DestinationField.DbName);
                            if (destfield != null)
                            {
                                // The source value object is reused as is. ItemElementName,
                                // however, follows the destination cabinet field's type, so it can
                                // differ from the source field's type tag.
                                var newfield = new DocumentIndexField { FieldName = fm.DestinationField.DbName, Item = sourcedocfield.Item, ItemElementName = EnumConverter.ItemChoiceTypeForAccompliceFieldType(destfield.FieldType) };
                                TraceInformation($"Adding new index field {newfield.FieldName} to new document");
                                tostore.Fields.Add(newfield);
                            }
                        }
                    }
                    TraceInformation("Getting file download results");
                    // The whole file arrives as one byte array, so memory use grows with document
                    // size.
                    FileDownloadResult results = await f.GetFileDownloadResultAsync(param.keepannotations, param.token, param.actionstatus, param.converttopdf);

                    TraceInformation("Chunk uploading document to new filecabinet destination");
                    DocuWare.Platform.ServerClient.Document doc1 = null;
                    // Prefixes the uploaded file name, so "scan.pdf" becomes "PS-scan.pdf".
                    results.FileName = "PS-" + results.FileName;

                    using (MemoryStream m = new MemoryStream(results.Contents))
                    {
                        // The name is percent-escaped, so "my file.pdf" is sent as
                        // "PS-my%20file.pdf" after the prefix. The write time is the moment of
                        // upload, not the source's time.
                        fileinfowrapper info = new fileinfowrapper(m)
                        {
                            ContentType = results.ContentType,
                            Name = Uri.EscapeDataString(results.FileName),
                            LastWriteTimeUtc = DateTime.UtcNow
                        };
                        // The stream must stay open until this await completes, which is why the
                        // upload sits inside the using block.
                        doc1 = await this.dwdialog.EasyUploadDocumentAsync(new IFileUploadInfo[] { info }, tostore);
                    }
                    // Drops the reference to the downloaded bytes once they have been uploaded.
                    results = null;


                    // Wraps the uploaded document with this dialog's cabinet and agent, so the
                    // caller gets the new copy rather than the source.
                    document storeddoc = new document(doc1, this.Cabinet, this.Agent);

                    if (storeddoc != null)
                    {
                        TraceInformation($"Returning new document with id {storeddoc.Id.ToString()}");
                        return storeddoc;
                    }
                    return null;
                }
                return null;
            }
            catch (OperationCanceledException ope)
            {
                // Cancellation is caught ahead of the general handler so it reaches the caller as
                // OperationCanceledException instead of being turned into AgentException.
                throw ope;
            }
            catch (AggregateException agg)
            {
                // An AggregateException is passed through UnWrap and rethrown rather than wrapped
                // in AgentException.
                throw agg.UnWrap();
            }
            catch (Exception ex)
            {
                // Any other failure is logged with the source document id, then rethrown as
                // AgentException carrying only the message.
                TraceError($"FAILURE - Error occured with document for source document id: [{param.storedoc.Id}] stream content: [{ex.Message}]");
                throw new AgentException(ex.Message);
            }
        }
        /// <summary>
        /// Convenience form without cancellation: it always passes a token that can never be
        /// cancelled.
        /// </summary>
        public IDocument ChunkStoreDocument(IDocument storedoc, List<FieldExportMap> fieldmappings, Action<string> actionstatus, bool keepannotations)
        {
            return System.Threading.Tasks.Task.Run(async () => await ChunkStoreDocumentAsync(storedoc, fieldmappings, new System.Threading.CancellationToken(false), actionstatus, keepannotations)).Result;
        }

        /// <summary>
        /// Bundles the arguments into a StoreParameter, with true as its final argument, and
        /// delegates to the parameter-object overload.
        /// </summary>
        public async Task<IDocument> ChunkStoreDocumentAsync(IDocument storedoc, List<FieldExportMap> fieldmappings, System.Threading.CancellationToken token, Action<string> actionstatus, bool keepannotations)
        {
            StoreParameter param = new StoreParameter(storedoc, fieldmappings, token, actionstatus, keepannotations,true);
            return await this.ChunkStoreDocumentAsync(param);
        }

        /// <summary>
        /// Blocks on the three-argument ChunkStoreDocumentAsync overload, which takes index data
        /// and local files instead of field mappings.
        /// </summary>
        public IDocument ChunkStoreDocument(IDocument indexdata, FileInfo[] files, bool keepannotations)
        {
            return System.Threading.Tasks.Task.Run(async () => await ChunkStoreDocumentAsync(indexdata, files, keepannotations)).Result;
        }
        /// <summary>
        /// Synchronous form of StoreDocumentAsync; it blocks on Result the same way
        /// ChunkStoreDocument does.
        /// </summary>
        public IDocument StoreDocument(StoreParameter param)
        {
            return System.Threading.Tasks.Task.Run(async () => await StoreDocumentAsync(param)).Result;
        }
        /// <summary>
        /// Alternative to ChunkStoreDocumentAsync that sends the source sections in one multipart
        /// POST instead of downloading a single file first; the field mapping rules are the same.
        /// Returns null when storedoc is not a document with a platform Document, or when the reply
        /// deserializes to null.
        /// </summary>
        public async Task<IDocument> StoreDocumentAsync(StoreParameter param)
        {
            try
            {
                TraceInformation("Starting StoreDocumentAsync method");
                TraceInformation("Creating mulitpart form");

                // The form collects the metadata part first and then the section file parts.
                MultipartFormDataContent multipartForm = new MultipartFormDataContent();
                TraceInformation("Casting IDocument interface to document implementation");
                document f = param.storedoc as document;
                if (f != null && f.Document != null)
                {
                    TraceInformation("Getting DocuWare document from document.Doc property of source document");
                    DocuWare.Platform.ServerClient.Document d = f.Document;

                    TraceInformation("Creating new DocuWare Document, setting Title creating new Fields, creating new ApplicationProperties, creating new Sections, setting CreatedAt from source, creating Suggestions");
                    var p = new DocuWare.Platform.ServerClient.Document { Title = f.Title, Fields = new List<DocumentIndexField>(), ApplicationProperties = new List<DocumentApplicationProperty>(), Sections = new List<Section>(), CreatedAt = d.CreatedAt, Suggestions = new List<SuggestionField>() };

                    TraceInformation("Iterating field mappings from source to destination");
                    foreach (FieldExportMap fm in param.fieldmappings)
                    {
                        TraceInformation($"Looking for source field {fm.SourceField.DbName}");
                        DocumentIndexField sourcedocfield = d.Fields.FirstOrDefault(m => m.FieldName == fm.SourceField.DbName);
                        if (sourcedocfield != null)
                        {
                            TraceInformation($"Looking for destination field {fm.DestinationField.DbName} in cabinet {this.Cabinet.Name}");
                            ICabinetField destfield = this.Cabinet.Fields.FirstOrDefault(m => m.DbName == fm.DestinationField.DbName);
                            if (destfield != null)
                            {
                                var newfield = new DocumentIndexField { FieldName = fm.DestinationField.DbName, Item = sourcedocfield.Item, ItemElementName = EnumConverter.ItemChoiceTypeForAccompliceFieldType(destfield.FieldType) };
                                TraceInformation($"Adding new index field {newfield.FieldName} to new document");
                                p.Fields.Add(newfield);
                            }
                        }
                    }
                    TraceInformation("Serializing Document to xml for StringContent");
                    // The serialized metadata goes in as the first part of the form, ahead of any
                    // section stream.
                    StringContent s = p.ToStringContent();

                    TraceInformation("Adding StringContent to multipart form");
                    multipartForm.Add(s);
                    
                    TraceInformation("Calling AddMultipartSectionStreamsAsync on Document object to add sections to multipart form");
                    // Adds the source document's sections to the same form. keepannotations, the
                    // token, actionstatus and converttopdf are passed through from the parameter
                    // object.
                    await d.AddMultipartSectionStreamsAsync(param.keepannotations, multipartForm, param.token, param.actionstatus, param.converttopdf).ConfigureAwait(false);

                    // Checked again after the streams are gathered, so a cancellation during that
                    // step stops before anything is posted.
                    param.token.ThrowIfCancellationRequested();

                    // The POST target comes from the dialog description, so storing works without
                    // LoadSelfAsync.
                    string relationlink = this.dwdialog.StoreDocumentRelationLink;

                    TraceInformation($"Attempting to post document to store document link at {relationlink}");
                    // Posts through the agent's HttpClient and deserializes the reply into a
                    // platform Document, using the connection's proxy.
                    DocuWare.Platform.ServerClient.Document doc = await Agent.ServiceConnection.HttpClient.PostAsync(relationlink, multipartForm).CreateDeserializedResponse<DocuWare.Platform.ServerClient.Document>(Agent.ServiceConnection.Proxy);

                    if (doc != null)
                    {
                        TraceInformation($"Returning new document with id {doc.Id.ToString()}");
                        return new document(doc, Cabinet, Agent);
                    }
                    return null;
                }
                return null;
            }
            catch (OperationCanceledException ope)
            {
                // Kept apart from the general handler so cancellation is not converted into
                // AgentException.
                throw ope;
            }
            catch (AggregateException agg)
            {
                throw agg.UnWrap();
            }
            catch (Exception ex)
            {
                TraceError($"FAILURE - Error occured with document for source document id: [{param.storedoc.Id}] stream content: [{ex.Message}]");
                throw new AgentException(ex.Message);
            }
        }

        /// <summary>
        /// Blocks on the three-argument StoreDocumentAsync overload, which takes index data and
        /// local files.
        /// </summary>
        public IDocument StoreDocument(IDocument indexdata, FileInfo[] files, bool keepannotations)
        {
            return System.Threading.Tasks.Task.Run(async () => await StoreDocumentAsync(indexdata, files, keepannotations)).Result;
        }

        /// <summary>
        /// No cancellation is possible through this form, because the token passed is never
        /// cancelled.
        /// </summary>
        public IDocument StoreDocument(IDocument storedoc, List<FieldExportMap> fieldmappings, Action<string> actionstatus, bool keepannotations)
        {
            return System.Threading.Tasks.Task.Run(async () => await StoreDocumentAsync(storedoc, fieldmappings, new System.Threading.CancellationToken(false), actionstatus, keepannotations)).Result;
        }

        /// <summary>
        /// Same bundling as the matching ChunkStoreDocumentAsync overload, then delegates to
        /// StoreDocumentAsync(StoreParameter).
        /// </summary>
        public async Task<IDocument> StoreDocumentAsync(IDocument storedoc, List<FieldExportMap> fieldmappings, System.Threading.CancellationToken token, Action<string> actionstatus, bool keepannotations)
        {
            StoreParameter param = new StoreParameter(storedoc, fieldmappings, token, actionstatus, keepannotations,true);
            return await this.StoreDocumentAsync(param);
        }

        #endregion

        #region IDialog

        /// <summary>
        /// This and the other identity properties read only dwdialog, so they are valid before
        /// LoadSelfAsync. Each returns "" when dwdialog is null, and IsDefault returns false.
        /// </summary>
        public string Id
        {
            get
            {
                if (this.dwdialog != null)
                {
                    return this.dwdialog.Id;
                }
                return "";
            }
        }

        /// <summary>
        /// Id of the linked dialog that GetAssignedDialogAsync looks for in the cabinet's dialog
        /// list.
        /// </summary>
        public string AssignedDialogId
        {
            get
            {
                if (this.dwdialog != null)
                {
                    return this.dwdialog.AssignedDialogId;
                }
                return "";
            }
        }

        public string Color
        {
            get
            {
                if (this.dwdialog != null)
                {
                    return this.dwdialog.Color;
                }
                return "";
            }
        }

        public string DisplayName
        {
            get
            {
                if (this.dwdialog != null)
                {
                    return this.dwdialog.DisplayName;
                }
                return "";
            }
        }

        public string CabinetId
        {
            get
            {
                if (this.dwdialog != null)
                {
                    return this.dwdialog.FileCabinetId;
                }
                return "";
            }
        }

        public string CabinetName
        {
            get
            {
                if (this.dwdialog != null)
                {
                    return this.dwdialog.FileCabinetName;
                }
                return "";
            }
        }

        public bool IsDefault
        {
            get
            {
                if (this.dwdialog != null)
                {
                    return this.dwdialog.IsDefault;
                }
                return false;
            }
        }

        /// <summary>
        /// Builds a new list of dialogfield wrappers on every read. It is empty until LoadSelfAsync
        /// has filled _dialog, and changes to the returned list do not reach the dialog.
        /// </summary>
        public List<IDialogField> Fields
        {
            get
            {
                List<IDialogField> lstfields = new List<IDialogField>();
                if (_dialog != null)
                {
                    if (_dialog.Fields != null)
                    {
                        foreach (DialogField item in _dialog.Fields)
                        {
                            lstfields.Add(new dialogfield(item, Agent));
                        }
                    }
                }
                return lstfields;
            }
        }

        /// <summary>
        /// Maps the platform's four dialog kinds onto the local enum. Any other platform value, or
        /// a null dwdialog, gives None.
        /// </summary>
        public DialogTypes Type
        {
            get
            {
                if (this.dwdialog != null)
                {
                    switch (this.dwdialog.Type)
                    {
                        case DocuWare.Platform.ServerClient.DialogTypes.SearchDialog:
                            return DialogTypes.SearchDialog;
                        case DocuWare.Platform.ServerClient.DialogTypes.StoreDialog:
                            return DialogTypes.StoreDialog;
                        case DocuWare.Platform.ServerClient.DialogTypes.ResultDialog:
                            return DialogTypes.ResultDialog;
                        case DocuWare.Platform.ServerClient.DialogTypes.TaskDialog:
                            return DialogTypes.TaskDialog;
                    }
                }
                return DialogTypes.None;
            }
        }

        /// <summary>
        /// Blocks on GetSelectListAsync through Task.Run and Result.
        /// </summary>
        public ISelectList GetSelectList(SelectListRequest request)
        {
            return System.Threading.Tasks.Task.Run(async () => await GetSelectListAsync(request)).Result;
        }

        /// <summary>
        /// Converts the request to a select-list expression and posts it to the loaded dialog.
        /// Returns null when the dialog is not loaded, the expression is null, or a successful
        /// reply has no content. An unsuccessful reply throws AgentException with the response's
        /// exception message, or with the status code when there is none.
        /// </summary>
        public async Task<ISelectList> GetSelectListAsync(SelectListRequest request)
        {
            try
            {
                // The request runs inside a thread-pool task whose result is awaited here.
                selectlist lstsellist = await Task.Run(async () =>
                {
                    if (_dialog != null)
                    {
                        SelectListExpression expression = request.ConvertToSelectListExpression();
                        if (expression != null)
                        {
                            var f = await _dialog.PostToSelectListRelationForSelectListResultAsync(expression);
                            if (f.IsSuccessStatusCode)
                            {
                                SelectListResult results = f.Content;
                                if (results != null)
                                {
                                    return new selectlist(results, Agent);
                                }
                            }
                            else
                            {
                                if (f.Exception != null)
                                {
                                    throw new AgentException(f.Exception.Message);
                                }
                                else
                                {
                                    throw new AgentException($"Unable to retrieve select list. statuscode: [{f.StatusCode.ToString()}]");
                                }
                            }
                        }
                    }
                    return null;
                });
                return lstsellist;
            }
            catch (AggregateException agg)
            {
                // AggregateException is passed through UnWrap and rethrown as is.
                throw agg.UnWrap();
            }
            catch (Exception ex)
            {
                // Logs and then wraps, so an AgentException thrown inside the task is wrapped
                // again with the same message.
                this.TraceException(ex);
                throw new AgentException(ex.Message);
            }
        }

        /// <summary>
        /// Blocks on GetSelectiveSelectListAsync through Task.Run and Result.
        /// </summary>
        public ISelectList GetSelectiveSelectList(SelectiveSelectListRequest request)
        {
            return System.Threading.Tasks.Task.Run(async () => await GetSelectiveSelectListAsync(request)).Result;
        }

        /// <summary>
        /// Same flow as GetSelectListAsync, but it builds the expression with
        /// ConvertToSelectiveSelectListExpression and logs the select-list link before posting.
        /// </summary>
        public async Task<ISelectList> GetSelectiveSelectListAsync(SelectiveSelectListRequest request)
        {
            try
            {
                selectlist lstsellist = await Task.Run(async () =>
                {
                    if (_dialog != null)
                    {
                        SelectListExpression expression = request.ConvertToSelectiveSelectListExpression();
                        if (expression != null)
                        {
                            TraceInformation($"GetSelectiveSelectListAsync() - Posting to select list result...{_dialog.SelectListRelationLink}");

                            var f = await _dialog.PostToSelectListRelationForSelectListResultAsync(expression);
                            if (f.IsSuccessStatusCode)
                            {
                                SelectListResult results = f.Content;
                                if (results != null)
                                {
                                    return new selectlist(results, Agent);
                                }
                            }
                            else 
                            { 
                                if (f.Exception != null) 
                                {
                                    throw new AgentException(f.Exception.Message);
                                }
                                else
                                {
                                    throw new AgentException($"Unable to retrieve selective select list. statuscode: [{f.StatusCode.ToString()}]");
                                }
                                
                            }
                        }
                    }
                    return null;
                });
                return lstsellist;
            }
            catch (AggregateException agg)
            {
                throw agg.UnWrap();
            }
            catch (Exception ex)
            {
                this.TraceException(ex);
                throw new AgentException(ex.Message);
            }
        }

        /// <summary>
        /// Finds the document by querying this dialog for DWDOCID equal to docid, loads it, and
        /// joins the words from every section's text shot. The joined text is then tested with Like
        /// against fulltextsearch. It depends on GetQueryResultsAsync, so without a loaded dialog
        /// the text stays empty.
        /// </summary>
        public async Task<bool> GetDocumentHasFullTextHitAsync(long docid, string fulltextsearch)
        {
            StringBuilder sb = new StringBuilder();
            QueryExpression expression = new QueryExpression();
            expression.QueryOperation = QueryExpressionOperation.And;
            // The docid is sent as its decimal string in one condition, and the conditions are
            // combined with And.
            expression.Conditions.Add(new QueryCondition { DbName = "DWDOCID", Value = new List<string> { docid.ToString() } });
            IQueryResult result = await GetQueryResultsAsync(expression);
            if (result != null && result.Count.Count > 0)
            {
                // The long id is cast to int for the lookup in the query result.
                IDocument doc = result.FindDocumentById((int)docid);
                if (doc != null)
                {
                    await doc.LoadSelfAsync();
                    // Only documents backed by a platform Document yield text; any other
                    // implementation leaves the text empty.
                    DocuWare.Platform.ServerClient.Document internaldoc = doc.TryGetInternalAs<DocuWare.Platform.ServerClient.Document>();
                    if (internaldoc != null)
                    {
                        foreach (Section section in internaldoc.Sections)
                        {
                            // For each section this fetches the section through its self relation
                            // and then that section's text shot content.
                            foreach (DocuWare.Platform.ServerClient.Content.PageContent p in section.GetSectionFromSelfRelation().GetDocumentContentFromTextshotRelation().Pages)
                            {
                                foreach (DocuWare.Platform.ServerClient.Content.RectangleBase e in p.Items)
                                {
                                    // Exact type checks mean only TextZone items are read, and
                                    // within their lines only Word items. Spaces and every other
                                    // item kind are ignored here.
                                    if (e.GetType() == typeof(DocuWare.Platform.ServerClient.Content.TextZone))
                                    {
                                        foreach (DocuWare.Platform.ServerClient.Content.Line line in ((DocuWare.Platform.ServerClient.Content.TextZone)e).Ln)
                                        {
                                            foreach (var item in line.Items)
                                            {
                                                if (item.GetType() == typeof(DocuWare.Platform.ServerClient.Content.Word))
                                                {
                                                    DocuWare.Platform.ServerClient.Content.Word w = item as DocuWare.Platform.ServerClient.Content.Word;
                                                    // Each word gets a trailing space, so the words
                                                    // "Total" and "Due" give "Total Due ".
                                                    sb.Append(w.Value + " ");
                                                }

                                            }
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
            }
            // Like is called with true as its second argument. The text is empty when no document
            // was found.
            return sb.ToString().Like(fulltextsearch, true);
        }

        /// <summary>
        /// Blocks on GetDocumentHasFullTextHitAsync through Task.Run and Result.
        /// </summary>
        public bool GetDocumentHasFullTextHit(long docid, string fulltextsearch)
        {
            return System.Threading.Tasks.Task.Run(async () => await GetDocumentHasFullTextHitAsync(docid, fulltextsearch)).Result;
        }
        /// <summary>
        /// Blocks on GetDocumentFullTextShotAsync through Task.Run and Result.
        /// </summary>
        public IDocumentTextContent GetDocumentFullTextShot(long docid)
        {
            return System.Threading.Tasks.Task.Run(async () => await GetDocumentFullTextShotAsync(docid)).Result;
        }
        /// <summary>
        /// Uses the same lookup as GetDocumentHasFullTextHitAsync but keeps the structure: one
        /// sectiontextcontent per section and one pagetextcontent per page, in text shot order.
        /// Returns an empty documenttextcontent, not null, when the document is not found or has no
        /// platform Document.
        /// </summary>
        public async Task<IDocumentTextContent> GetDocumentFullTextShotAsync(long docid)
        {
            documenttextcontent documenttext = new documenttextcontent();
            QueryExpression expression = new QueryExpression();
            expression.QueryOperation = QueryExpressionOperation.And;
            expression.Conditions.Add(new QueryCondition { DbName = "DWDOCID", Value = new List<string> { docid.ToString() } });
            IQueryResult result = await GetQueryResultsAsync(expression);
            
            if (result != null && result.Count.Count>0)
            {
                IDocument doc = result.FindDocumentById((int)docid);
                if (doc != null)
                {
                    await doc.LoadSelfAsync();
                    DocuWare.Platform.ServerClient.Document internaldoc = doc.TryGetInternalAs<DocuWare.Platform.ServerClient.Document>();
                    if (internaldoc != null)
                    {
                        foreach(Section section in internaldoc.Sections)
                        {
                            DocuWare.Platform.ServerClient.Content.DocumentContent onesection = section.GetSectionFromSelfRelation().GetDocumentContentFromTextshotRelation();
                            sectiontextcontent sectiontext = new sectiontextcontent();
                            foreach(var p in onesection.Pages)
                            {
                                pagetextcontent pagetext = new pagetextcontent();
                                foreach(var e in p.Items)
                                {
                                    if(e.GetType()==typeof(DocuWare.Platform.ServerClient.Content.TextZone))
                                    {
                                        foreach(DocuWare.Platform.ServerClient.Content.Line line in ((DocuWare.Platform.ServerClient.Content.TextZone)e).Ln)
                                        {
                                            foreach(var item in line.Items)
                                            {
                                                if(item.GetType()==typeof(DocuWare.Platform.ServerClient.Content.Word))
                                                {
                                                    DocuWare.Platform.ServerClient.Content.Word w = item as DocuWare.Platform.ServerClient.Content.Word;
                                                    // Words are joined without separators, and spacing
                                                    // comes only from Space items. For example, Word
                                                    // "Total", Space, Word "Due" gives "Total Due". A
                                                    // word with a null value adds nothing.
                                                    pagetext.Content = pagetext.Content + (w.Value??"");
                                                }
                                                if (item.GetType() == typeof(DocuWare.Platform.ServerClient.Content.Space))
                                                {
                                                    pagetext.Content = pagetext.Content + " ";
                                                }
                                            }
                                        }
                                    }
                                    
                                }
                                // Pages without text are still added, so page positions match the
                                // text shot.
                                sectiontext.Pages.Add(pagetext);
                            }
                            documenttext.Sections.Add(sectiontext);
                        }
                    }
                }
            }
            
            return documenttext;
        }

        /// <summary>
        /// Blocks on GetQueryResultsAsync through Task.Run and Result.
        /// </summary>
        public IQueryResult GetQueryResults(LorriTo.Accomplice.Organizations.FileCabinets.Query.QueryExpression expression)
        {
            return System.Threading.Tasks.Task.Run(async () => await GetQueryResultsAsync(expression)).Result;
        }

        /// <summary>
        /// Converts the local expression to a dialog expression and posts it to the loaded dialog's
        /// query relation. Returns null while _dialog is unset. A failed reply throws
        /// AgentException with the response's exception message or its status code. Successful
        /// content is wrapped with this cabinet and agent.
        /// </summary>
        public async Task<IQueryResult> GetQueryResultsAsync(LorriTo.Accomplice.Organizations.FileCabinets.Query.QueryExpression expression)
        {
            try
            {
                queryresult results = await Task.Run(async () =>
                {
                    TraceInformation("Running query from QueryExpression");
                    TraceInformation("Check if dialog loaded? " + (_dialog != null).ToString());
                    if (_dialog != null)
                    {
                        var f = await _dialog.Query.PostToDialogExpressionRelationForDocumentsQueryResultAsync(expression.ToDialogExpression());

                        if (f.IsSuccessStatusCode)
                        {
                            return new queryresult(f.Content, Cabinet, Agent);
                        }
                        else
                        {
                            if (f.Exception != null)
                            {
                                throw new AgentException(f.Exception.Message);
                            }
                            else
                            {
                                throw new AgentException($"Unable to retrieve query. statuscode: [{f.StatusCode.ToString()}]");
                            }

                        }
                    }
                    return null;
                });
                return results;
            }
            catch (AggregateException agg)
            {
                throw agg.UnWrap();
            }
            catch (Exception ex)
            {
                this.TraceException(ex);
                throw new AgentException(ex.Message);
            }
        }

        /// <summary>
        /// Blocks on GetAssignedDialogAsync through Task.Run and Result.
        /// </summary>
        public IDialog GetAssignedDialog()
        {
            return System.Threading.Tasks.Task.Run(async () => await GetAssignedDialogAsync()).Result;
        }

        /// <summary>
        /// Fetches the cabinet's dialog list on every call and picks the entry whose Id equals
        /// AssignedDialogId. Returns null when nothing matches. A match comes back as a new,
        /// unloaded dialog, so call LoadSelfAsync on it before querying it or reading its Fields.
        /// </summary>
        public async Task<IDialog> GetAssignedDialogAsync()
        {
            try
            {
                IDialog result = await Task.Run(async () =>
                {
                    TraceInformation("Loading assigned dialog");
                    IDialog dialog = null;
                    // Finds the cabinet by dwdialog.FileCabinetId through the agent connection,
                    // not through the Cabinet field.
                    var dlgresponse = await ServiceConnectionExtensions.GetFileCabinet(Agent.ServiceConnection, this.dwdialog.FileCabinetId).GetDialogInfosFromDialogsRelationAsync();

                    if (dlgresponse.IsSuccessStatusCode)
                    {
                        DialogInfo assingceddlg = dlgresponse.Content.Dialog.FirstOrDefault(m => m.Id == dwdialog.AssignedDialogId);
                        if (assingceddlg != null)
                        {
                            dialog = new dialog(assingceddlg, this.Cabinet, Agent);
                        }

                    }
                    else
                    {
                        if (dlgresponse.Exception != null)
                        {
                            throw new AgentException(dlgresponse.Exception.Message);
                        }
                        else
                        {
                            throw new AgentException($"Unable to retrieve dialog. statuscode: [{dlgresponse.StatusCode.ToString()}]");
                        }
                    }
                    return dialog;
                });
                return result;
            }
            catch (AggregateException agg)
            {
                throw agg.UnWrap();
            }
            catch (Exception ex)
            {
                this.TraceException(ex);
                throw new AgentException(ex.Message);
            }
        }

        #endregion

        #region ILoadable

        /// <summary>
        /// Becomes true only after a successful load; no code path sets it back to false.
        /// </summary>
        public bool IsLoaded
        {
            get;
            private set;
        }

        /// <summary>
        /// Blocks with Wait, so any error arrives inside an AggregateException.
        /// </summary>
        public void LoadSelf()
        {
            System.Threading.Tasks.Task.Run(async () => await LoadSelfAsync()).Wait();
        }

        /// <summary>
        /// Fetches the full dialog through the description's self relation and stores it in
        /// _dialog, which turns on Fields, select lists, queries and the full-text methods. A
        /// failed reply throws before IsLoaded is set. Calling this again replaces _dialog with a
        /// fresh copy.
        /// </summary>
        public async Task LoadSelfAsync()
        {
            try
            {
                await Task.Run(async () =>
                {
                    TraceInformation("Loading dialog from self relation");
                    var dlgresponse = await this.dwdialog.GetDialogFromSelfRelationAsync();

                    if (dlgresponse.IsSuccessStatusCode)
                    {
                        this._dialog = dlgresponse.Content;
                    }
                    else
                    {
                        if (dlgresponse.Exception != null)
                        {
                            throw new AgentException(dlgresponse.Exception.Message);
                        }
                        else
                        {
                            throw new AgentException($"Unable to retrieve dialog. statuscode: [{dlgresponse.StatusCode.ToString()}]");
                        }
                    }
                    IsLoaded = true;

                });
            }
            catch (AggregateException agg)
            {
                throw agg.UnWrap();
            }
            catch (Exception ex)
            {
                this.TraceException(ex);
                throw new AgentException(ex.Message);
            }
        }

        #endregion

        /// <summary>
        /// Returns the display name, or a fixed marker when no description is attached.
        /// </summary>
        public override string ToString()
        {
            if (this.dwdialog == null)
            {
                return "[null:IDialog]";
            }
            return this.dwdialog.DisplayName;
        }
    }
}
