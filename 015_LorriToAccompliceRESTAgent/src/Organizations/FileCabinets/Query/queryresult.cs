/*
 * Wraps one page of document query results from the DocuWare server client and exposes it as
 * documents, counts, a DataTable and paging calls. Two fields hold pages: dwresult is set at
 * construction and feeds Items, Count, Title, TimeStamp, lookup and the DataTable, while current
 * is a cursor that GetNext, GetPrevious, GetFirst and GetAllResults move by following the result's
 * relation links. Each paging call returns a new queryresult on the page reached, and also leaves
 * this instance's current on that page, so HasMore and batch updates here then refer to it.
 * LoadSelf moves current back to dwresult. The Get, BatchUpdateIndexFields and LoadSelf methods
 * block on their async counterparts, while FindDocumentByIdAsync and ToDataTableAsync run the
 * synchronous versions on the thread pool.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using LorriTo.Accomplice.Organizations.FileCabinets.Documents;
using LorriTo.Accomplice.Organizations.FileCabinets.Query;
using LorriTo.Accomplice.Organizations.FileCabinets.Dialogs;
using LorriTo.Accomplice.Organizations.FileCabinets.Metadata;
using LorriTo.Accomplice.customs;
using LorriTo.Accomplice.RESTAgent.Organizations.FileCabinets.Documents;
using LorriTo.Accomplice.RESTAgent.Organizations.FileCabinets.Metadata;
using DocuWare.Platform.ServerClient;
using LorriTo.Accomplice.Organizations.FileCabinets;
using DocuWare.Services.Http;
using FieldType = LorriTo.Accomplice.Organizations.FieldType;

namespace LorriTo.Accomplice.RESTAgent.Organizations.FileCabinets.Query
{
    internal class queryresult : TraceableBase, IQueryResult, ILoadable
    {
        /// <summary>
        /// The page this wrapper was built from; it is only assigned in the constructor, though
        /// GetAllResults can replace its Items list when current still points to it.
        /// </summary>
        private DocumentsQueryResult dwresult;
        /// <summary>
        /// Paging cursor: starts equal to dwresult and moves with each Get call or LoadSelf.
        /// </summary>
        private DocumentsQueryResult current;
        private ICabinet cabinet;
        private IRestConnected Agent;

        /// <summary>
        /// The cabinet and agent are handed on to every document wrapper and to every queryresult
        /// produced by paging.
        /// </summary>
        public queryresult(DocumentsQueryResult results, ICabinet owner, IRestConnected agent)
        {
            dwresult = results;
            current = results;
            Agent = agent;
            cabinet = owner;
        }

        public bool HasMore
        {
            // Reads current, not dwresult, so after paging on this instance it reports on the page
            // reached.
            get { return current != null && !String.IsNullOrWhiteSpace(current.NextRelationLink); }
        }

        public List<IDocument> Items
        {
            get
            {
                // A new list with new document wrappers is built on each read; it is empty when
                // dwresult is null.
                List<IDocument> docs = new List<IDocument>();

                if (dwresult != null)
                {
                    foreach (Document doc in dwresult.Items)
                    {
                        docs.Add(new document(doc,cabinet,Agent));
                    }
                }

                return docs;
            }
        }

        public IDocument FindDocumentById(int id)
        {
            try
            {
                if (dwresult != null)
                {
                    // Only dwresult's items are searched, not the page current points to; the
                    // first match by Id wins and null means no match.
                    Document doc = dwresult.Items.FirstOrDefault(m => m.Id == id);
                    if (doc != null)
                    { return new document(doc,cabinet,Agent); }
                }

                return null;
            }
            catch (AggregateException aex)
            {
                this.TraceException(aex.UnWrap());
                // The caller sees only the message of the innermost exception, wrapped in an
                // AgentException.
                throw new AgentException(aex.UnWrap().Message);
            }
            catch (Exception ex)
            {
                this.TraceException(ex);
                throw new AgentException(ex.Message);
            }
        }

        public async Task<IDocument> FindDocumentByIdAsync(int id)
        {
            return await Task.Run(() => FindDocumentById(id));
        }

        /// <summary>
        /// The second flag is true when a next link exists and either the server count is itself
        /// flagged as partial or fewer items are held than counted. For example, a count of 120
        /// with 50 items and a next link gives (120, true).
        /// </summary>
        public ICountPlus Count
        {
            get
            {
                if (dwresult != null)
                {
                    // Items is read here, so each Count read wraps every item again. With a count
                    // of 50, 50 items, a next link and the server's HasMore false, the result is
                    // (50, false).
                    return new countplus(dwresult.Count.Value, (dwresult.Count.HasMore || (Items.Count < dwresult.Count.Value)) && HasMore);
                }

                return new countplus(0, false);
            }
        }

        public string Title
        {
            get { return (dwresult != null) ? dwresult.Title : ""; }
        }

        public DateTime TimeStamp
        {
            get { return (dwresult != null) ? dwresult.TimeStamp : DateTime.MinValue; }
        }

        public DataTable ToDataTable(IDialog resultdialog)
        {
            // A null dialog gives a table with no columns; any failure below is traced and the
            // table built so far is returned.
            DataTable resulttable = new DataTable();
            try
            {
                if (resultdialog != null)
                {
                    // The dialog is loaded first so that Fields is filled before columns are made
                    // from it.
                    if (!resultdialog.IsLoaded)
                    {
                        resultdialog.LoadSelf();
                    }

                    // The document id goes first in a Hidden int column, so each row keeps its
                    // document even when no dialog field shows it.
                    resulttable.Columns.Add(new DataColumn("DWDOCID", typeof(int)) { ColumnMapping = System.Data.MappingType.Hidden });

                    foreach (IDialogField field in resultdialog.Fields)
                    {
                        Type buildtype;
                        // Only Date and DateTime fields get DateTime columns; every other field
                        // type, numbers included, becomes a string column.
                        switch (field.FieldType)
                        {
                            case FieldType.Date:
                            case FieldType.DateTime:
                                buildtype = typeof(DateTime);
                                break;
                            default:
                                buildtype = typeof(string);
                                break;
                        }

                        // Columns are named by DbName so that index fields can be matched by
                        // FieldName below; DisplayName only sets the caption, and fields not
                        // visible are mapped Hidden.
                        resulttable.Columns.Add(new DataColumn(field.DbName, buildtype) { Caption = field.DisplayName, ColumnMapping = (field.Visible) ? System.Data.MappingType.Element : System.Data.MappingType.Hidden });
                    }

                    // Rows come from dwresult, not from current, so paging on this instance does
                    // not change the table.
                    foreach (Document doc in dwresult.Items)
                    {
                        DataRow newrow = resulttable.NewRow();
                        newrow["DWDOCID"] = doc.Id;

                        if (doc.Fields != null)
                        {
                            foreach (DocumentIndexField field in doc.Fields)
                            {
                                try
                                {
                                // Index fields with no matching column are skipped, and dialog
                                // columns the document lacks stay DBNull.
                                if (resulttable.Columns.Contains(field.FieldName))
                                {
                                    if (!field.IsNull)
                                    {
                                        // The server item type, not the column type, chooses
                                        // between storing the date value and storing text.
                                        if ((field.ItemElementName == DocuWare.Platform.ServerClient.ItemChoiceType.DateTime) | (field.ItemElementName == DocuWare.Platform.ServerClient.ItemChoiceType.Date))
                                        {
                                            // The DateTime value is stored as is, so the time of
                                            // day is kept.
                                            newrow[field.FieldName] = (DateTime)field.Item;
                                        }
                                        else
                                        {
                                            // Other values are stored as their ToString text, for
                                            // example a number 12.5 becomes the string "12.5"
                                            // formatted under the current culture.
                                            newrow[field.FieldName] = field.Item.ToString();
                                        }
                                    }
                                    else
                                    {
                                        newrow[field.FieldName] = DBNull.Value;
                                    }
                                }
                                }
                                catch (Exception ex)
                                {
                                    // A failure on one field drops only that value; the loop goes
                                    // on and the row is still added.
                                    TraceException(ex);
                                    continue;
                                }
                            }
                        }

                        resulttable.Rows.Add(newrow);
                    }
                }
            }
            catch (AggregateException aex)
            {
                this.TraceException(aex.UnWrap());
            }
            catch (Exception ex)
            {
                this.TraceException(ex);
            }

            return resulttable;
        }

        public async Task<DataTable> ToDataTableAsync(IDialog resultdialog)
        {
            return await Task.Run(() => ToDataTable(resultdialog));
        }

        public IQueryResult GetAllResults()
        {
            // Blocking on Result means a thrown AgentException reaches the caller wrapped in an
            // AggregateException.
            return Task.Run(async () => await GetAllResultsAsync()).Result;
        }

        public async Task<IQueryResult> GetAllResultsAsync()
        {
            try
            {
                return await Task.Run(async () =>
                {
                    // resultsall is the same object as current at this point, so its Items list is
                    // replaced in place as pages are merged.
                    DocumentsQueryResult resultsall = current;
                    if (current != null)
                    {
                        try
                        {
                            // HasMore reads current, which moves to each new page, so the loop
                            // ends when a page has no next link.
                            while (HasMore)
                            {

                                DeserializedHttpResponse<DocumentsQueryResult> resultset = await current.GetDocumentsQueryResultFromNextRelationAsync();
                                if (resultset.IsSuccessStatusCode)
                                {
                                    var nextresult = resultset.Content;

                                    // Union appends the next page's items and drops any equal to
                                    // one already gathered; two pages of 50 distinct items give
                                    // 100.
                                    resultsall.Items = resultsall.Items.Union(nextresult.Items).ToList();
                                    current = nextresult;
                                }
                                else
                                {
                                    // A failed response without an exception ends paging, and
                                    // the pages gathered so far are returned.
                                    if (resultset.Exception != null)
                                        throw resultset.Exception;
                                    break;
                                }

                            }

                        }
                        catch (Exception ex)
                        {
                            // An error while paging is traced and the pages gathered so far are
                            // still returned.
                            this.TraceException(ex);
                        }
                    }

                    // The new wrapper holds the merged items, while this instance's current is
                    // left on the last page reached, so its HasMore is then false.
                    return new queryresult(resultsall, cabinet, Agent);
                });

            }
            catch (AggregateException aex)
            {
                this.TraceException(aex.UnWrap());
                throw new AgentException(aex.UnWrap().Message);

            }
            catch (Exception ex)
            {
                this.TraceException(ex);
                throw new AgentException(ex.Message);
            }

        }

        public IQueryResult GetNext()
        {
            return Task.Run(async () => await GetNextAsync()).Result;
        }

        public async Task<IQueryResult> GetNextAsync()
        {
            try
            {
                return await Task.Run(async () =>
                {
                    if (current != null)
                    {
                        // The response is put in current before the null check, so this instance's
                        // cursor moves even when the caller gets null back.
                        DeserializedHttpResponse<DocumentsQueryResult> resultset = await current.GetDocumentsQueryResultFromNextRelationAsync();
                        current = resultset;
                        if (current != null)
                        {
                            return new queryresult(current, cabinet, Agent);
                        }
                    }


                    // GetNext gives null when no page is reached, while GetPrevious and GetFirst
                    // give this.
                    return null;
                });

            }
            catch (AggregateException aex)
            {
                this.TraceException(aex.UnWrap());
                throw new AgentException(aex.UnWrap().Message);

            }
            catch (Exception ex)
            {
                this.TraceException(ex);
                throw new AgentException(ex.Message);
            }

        }

        public IQueryResult GetPrevious()
        {
            return Task.Run(async () => await GetPreviousAsync()).Result;
        }

        public async Task<IQueryResult> GetPreviousAsync()
        {
            try
            {
                return await Task.Run(async () =>
                {
                    if (current != null)
                    {
                        // The cursor follows the previous link; the new wrapper and this
                        // instance's current both then point to that page.
                        DeserializedHttpResponse<DocumentsQueryResult> resultset = await current.GetDocumentsQueryResultFromPrevRelationAsync();
                        current = resultset;
                        if (current != null)
                        {
                            return new queryresult(current, cabinet, Agent);
                        }
                    }

                    // With no cursor or no page reached, the caller gets this same instance back.
                    return this;
                });

            }
            catch (AggregateException aex)
            {
                this.TraceException(aex.UnWrap());
                throw new AgentException(aex.UnWrap().Message);

            }
            catch (Exception ex)
            {
                this.TraceException(ex);
                throw new AgentException(ex.Message);
            }

        }

        public IQueryResult GetFirst()
        {
            return Task.Run(async () => await GetFirstAsync()).Result;
        }

        public async Task<IQueryResult> GetFirstAsync()
        {
            try
            {
                return await Task.Run(async () =>
                {
                    if (current != null)
                    {
                        // The cursor follows the first link, back to the start of the result set.
                        DeserializedHttpResponse<DocumentsQueryResult> resultset = await current.GetDocumentsQueryResultFromFirstRelationAsync();
                        current = resultset;
                        if (current != null)
                        {
                            return new queryresult(current, cabinet, Agent);
                        }
                    }

                    return this;
                });

            }
            catch (AggregateException aex)
            {
                this.TraceException(aex.UnWrap());
                throw new AgentException(aex.UnWrap().Message);

            }
            catch (Exception ex)
            {
                this.TraceException(ex);
                throw new AgentException(ex.Message);
            }

        }

        public IBatchUpdateProcess CreateBatchUpdateRequest()
        {
            // The batch size is the server count of the cursor page, for example 120 for a count
            // of 120, or 50 when there is no current page.
            return new batchupdateprocess(this) { Data = new batchupdateprocessdata { BatchSize = current != null ? current.Count.Value : 50 } };
        }

        public IBatchUpdateResults BatchUpdateIndexFields(IBatchUpdateProcessData request)
        {
            return Task.Run(async () => await BatchUpdateIndexFieldsAsync(request)).Result;
        }

        public async Task<IBatchUpdateResults> BatchUpdateIndexFieldsAsync(IBatchUpdateProcessData request)
        {
            try
            {
                return await Task.Run(async () =>
                {
                if (current != null)
                {
                    // The request goes to the batch update link of the cursor page, so which
                    // result set is updated follows current; nothing is sent when current is null.
                    await current.PostToBatchUpdateRelationForBatchUpdateIndexFieldsResultAsync(request.ToBatchUpdateProcessData());
                }

                return (IBatchUpdateResults)null; //Currently due to translations and the cascading nature of the job, we don't return a resultset
                });
            }
            catch (AggregateException aex)
            {
                this.TraceException(aex.UnWrap());
                throw new AgentException(aex.UnWrap().Message);

            }
            catch (Exception ex)
            {
                this.TraceException(ex);
                throw new AgentException(ex.Message);
            }

        }

        public bool IsLoaded
        {
            get; private set;
        }

        public void LoadSelf()
        {
            // Wait blocks the calling thread until the reset below has run.
            Task.Run(async () => await LoadSelfAsync()).Wait();
        }

        public async Task LoadSelfAsync()
        {
            await Task.Run(() =>
            {
                // Resetting the cursor undoes any paging done on this instance, so HasMore and
                // batch updates refer to the original page again.
                current = dwresult;
                this.IsLoaded = true;
            });
        }

    }
}
