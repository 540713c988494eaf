/*
 * Holds the settings of one import job and runs it. The job reads documents from a tray, which is
 * loaded as a file cabinet. Depending on Destination, it either transfers them into a destination
 * file cabinet with index values it builds, or saves each one as a PDF in a folder and deletes it
 * from the tray. Import picks the path from Source, and ImportFromTray picks it from Destination.
 * Both paths skip documents whose suggestion processing is still in progress, check suggestion
 * fields through DoesFieldPass, stop at the demo usage limit or on cancellation, and collect their
 * outcome in an ImportResult instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using DocuWare.Platform.ServerClient;
using SchedulerObject;
using DocuWare.Services.Http;
using UsageTracker;
using System.Threading;
using LoggerProject;
using System.Globalization;

namespace LorriTo.REST.TI.ImportJobObject {
    /// <summary>
    /// Job settings plus the import logic. The constructor fills defaults, so a new job is a
    /// tray-to-file-cabinet job with chunked upload, no page-count check and no trust rules.
    /// </summary>
    [Serializable]
    public class ImportJob {
        /// <summary>
        /// One trust rule, applied by DoesFieldPass to the suggestion with the same DB name. Trust
        /// is the minimum confidence. AllowNull lets a missing or blank suggestion pass.
        /// CheckSLField also requires the suggested value to appear in the store dialog's select
        /// list for that field.
        /// </summary>
        public struct IIFieldTrust {
            public string FieldName;
            public IntellixFieldTrust Trust;
            public bool AllowNull;
            public bool CheckSLField;
        }

        /// <summary>
        /// A constant index value written into every transferred document. Type decides how
        /// CreateIndexField parses Value; a value that fails to parse for a numeric or date type is
        /// dropped.
        /// </summary>
        public struct FixedMapping {
            public string FieldName;
            public string Value;
            public DWFieldType Type;
        }

        public object lockObj { get; set; } = new object();



        public int ID { get; set; }
        public string Name { get; set; }
        public Credentials.Credential Creds { get; set; }
        public bool IsWinLogin { get; set; }

        public SourceType Source { get; set; }

        public DestinationType Destination { get; set; }

        /// <summary>
        /// Used for the tray queries and also as SourceFileCabinetId of every transfer.
        /// </summary>
        public string TrayGUID { get; set; }

        /// <summary>
        /// Check Intellix fields when importing from a tray.
        /// </summary>
        public bool CheckIIFields { get; set; }
        /// <summary>
        /// Map those fields if they are present and the confidence level is reached.
        /// </summary>
        public bool KeepIIFields { get; set; }

        /// <summary>
        /// When false, a transfer is posted after every loop index. When true, queued documents are
        /// posted in batches of at most 100.
        /// </summary>
        public bool ChunkUpload { get; set; }

        /// <summary>
        /// Rules are checked in list order, and the first failing rule rejects the document without
        /// checking the rest.
        /// </summary>
        public List<IIFieldTrust> TrustFields { get; set; }
        /// <summary>
        /// Should the value from Intellix take precedence over the configured fields.
        /// </summary>
        public bool IITakePrecedence { get; set; }
        /// <summary>
        /// Should you update one of the Intellix fields after completion.
        /// </summary>
        public string IIUpdateField { get; set; }
        /// <summary>
        /// Applied only on the file-cabinet path, against doc.TotalPages. Example: Equal with
        /// PageCount 1 skips a two-page document, while LessThan with PageCount 3 accepts documents
        /// of one or two pages.
        /// </summary>
        public UploadPageComparison PageComparison { get; set; }
        public int PageCount { get; set; }
        /// <summary>
        /// Value written to the Intellix update field.
        /// </summary>
        public IntellixFieldTrust IIUpdateValue { get; set; }

        public string FileCabinetGUID { get; set; }

        public string StoreDialogGUID { get; set; }

        /// <summary>
        /// Created on demand by TrayToFolder if it does not exist.
        /// </summary>
        public string FolderPath { get; set; }
        public bool UseDetailedLogging { get; set; }

        /// <summary>
        /// Page size of every tray query. On the file-cabinet path it is also the step by which the
        /// query start position moves.
        /// </summary>
        public int MaxResultList { get; set; } = 10000;

        public List<FixedMapping> FixedFields { get; set; }

        public Scheduler Schedule { get; set; }

        public ImportJob() {
            ID = -1;
            Name = "";
            Creds = new Credentials.Credential();
            IsWinLogin = false;
            Source = SourceType.Tray;
            Destination = DestinationType.FileCabinet;
            KeepIIFields = true;
            ChunkUpload = true;
            TrustFields = new List<IIFieldTrust>();
            IITakePrecedence = false;
            PageComparison = UploadPageComparison.None;
            PageCount = 1;
            IIUpdateField = "";
            IIUpdateValue = IntellixFieldTrust.Unknown;
            TrayGUID = "";
            FileCabinetGUID = "";
            FolderPath = "";
            UseDetailedLogging = false;

            FixedFields = new List<FixedMapping>();
            Schedule = new Scheduler();
        }

        /// <summary>
        /// Only the Tray source is handled; any other Source returns null. Exceptions raised on the
        /// chosen path are passed on to the caller.
        /// </summary>
        public ImportResult Import(ServiceConnection dwconn, Usage use, CancellationTokenSource cts = null) {
            try {
                switch (Source) {
                    case SourceType.Tray:
                        return this.ImportFromTray(dwconn, use, cts);
                }
                return null;
            } catch (Exception e) {
                throw e;
            }
        }

        /// <summary>
        /// Any Destination other than FileCabinet or Folder returns null.
        /// </summary>
        private ImportResult ImportFromTray(ServiceConnection dwconn, Usage use,CancellationTokenSource cts) {
            try {
                switch (Destination) {
                    case DestinationType.FileCabinet:
                        return this.TrayToFileCabinet(dwconn, use,cts);
                    case DestinationType.Folder:
                        return this.TrayToFolder(dwconn, use,cts);
                }
                return null;
            } catch (Exception e) {
                throw e;
            }
        }

        /// <summary>
        /// Collects up to roughly 50000 tray documents and loads the store dialog's select lists
        /// once. It then builds an index field list for each document, queues the document and
        /// posts the queue as a transfer into the destination cabinet. Per-document failures go to
        /// FailedIDs. Batch and verification failures go to result.exception. Only a failure
        /// outside the document loop sets Succeeded to false.
        /// </summary>
        private ImportResult TrayToFileCabinet(ServiceConnection dwconn, Usage use,CancellationTokenSource cts) {
            ImportResult result = new ImportResult();
            FileCabinet tray, dest;
            List<Document> docs, newdocs;
            Dialog storedialog;
            try {
                tray = dwconn.GetFileCabinet(TrayGUID);
                result.SourceName = tray.Name;
                // The first page is requested without file information; only ids and metadata are
                // needed before each document is reloaded below.
                DocumentsQueryResult dqr = dwconn.GetFromDocumentsForDocumentsQueryResultAsync(TrayGUID, count: MaxResultList, includefileinfo: false).Result;
                result.Count = dqr.Items.Count;
                result.HasMore = dqr.Count.HasMore;
                docs = dqr.Items;
                
                // Paging continues while the server reports more or returns a next link, and the
                // cap is checked before each fetch. Example: with MaxResultList 10000 and 25000
                // documents, queries start at 0, 10000 and 20000. At 49999 collected documents one
                // more full page is still fetched, so the list can pass 50000.
                while ((dqr.Count.HasMore || !String.IsNullOrWhiteSpace(dqr.NextRelationLink)) && docs.Count < 50000) {
                    dqr = dwconn.GetFromDocumentsForDocumentsQueryResultAsync(TrayGUID, count: MaxResultList, startPosition: result.Count).Result;
                    result.Count += dqr.Items.Count;
                    result.HasMore = dqr.Count.HasMore;
                    docs.AddRange(dqr.Items);
                }

                
                // Documents waiting for the next transfer post; replaced by a new list after every
                // post.
                newdocs = new List<Document>();

                // Loaded through its self relation so that dest.Fields holds the full field list
                // used for cloning, table suggestions and the document-name field.
                dest = dwconn.GetFileCabinet(FileCabinetGUID).GetFileCabinetFromSelfRelation();
                result.DestName = dest.Name;
                storedialog = dest.GetDialogInfosFromDialogsRelation().Dialog.FirstOrDefault(p => p.Id == this.StoreDialogGUID).GetDialogFromSelfRelation();

                // Select-list values by DB field name, loaded once for the whole run, 50 values
                // per request, following NextRelationLink until it is empty. Two trust rules with
                // the same FieldName and CheckSLField make Dictionary.Add throw, which ends the
                // run in the outer catch before any document is handled.
                Dictionary<String, List<String>> loadedSLValues = new Dictionary<string, List<string>>();
                TrustFields.Where(m => m.CheckSLField).ToList().ForEach(m => {
                    DialogField field = storedialog.Fields.FirstOrDefault(n => n.DBFieldName == m.FieldName);
                    SelectListResult slr = field.PostToSimpleSelectListRelationForSelectListResult(new SelectListExpression {
                        Count = 50,
                        Typed = false,
                        ExcludeExternal = false
                    });
                    List<string> slvalues = slr.Value;
                    while (!String.IsNullOrWhiteSpace(slr.NextRelationLink)) {
                        slr = slr.GetSelectListResultFromNextRelation();
                        slvalues.AddRange(slr.Value);
                    }
                    loadedSLValues.Add(field.DBFieldName, slvalues);
                });

                // UsesLeft is read between this call and setUsageInfo after the loop; each
                // accepted document decrements it in demo mode.
                use.getUsageInfo();
                // Documents queued since the last post. Reaching 100 triggers a post, after which
                // it is reset to 0.
                int futureChunkCounter = 0;

                for (int i = 0; i < docs.Count; i++) {
                    if(use.IsDemo && use.UsesLeft <= 0) {
                        break;
                    }
                    Document doc = null;
                    try {
                        // The listing entry is reloaded through its self link; the loaded document
                        // supplies fields, suggestions, page count and title. A failure here
                        // leaves doc null, so the catch logs an empty id.
                        doc = docs[i].GetDocumentFromSelfRelation();
                        // continue still runs the finally block, so a skipped last document, or a
                        // skipped document when chunking is off, still posts the queue.
                        if (doc.IntellixTrust == IntellixTrust.InProgress) {
                            if (UseDetailedLogging) {
                                result.SkippedIDs += doc.Id + " SKIPPED! => IntellixTrust.InProgress!";
                            }
                            continue;
                        }
                        if (this.PageComparison != UploadPageComparison.None) {
                            Boolean failed = false;
                            String notact = "";
                            if (this.PageComparison == UploadPageComparison.Equal && doc.TotalPages != this.PageCount) {
                                failed = true;
                                notact = string.Format("Page count [{0}] does not equal expected page count [{1}]", doc.TotalPages, this.PageCount);
                            }
                            if (this.PageComparison == UploadPageComparison.LessThan && doc.TotalPages >= this.PageCount) {
                                failed = true;
                                notact = string.Format("Page count [{0}] is not less than expected page count [{1}]", doc.TotalPages, this.PageCount);
                            }
                            if (this.PageComparison == UploadPageComparison.GreaterThan && doc.TotalPages <= this.PageCount) {
                                failed = true;
                                notact = string.Format("Page count [{0}] is not greater than expected page count [{1}]", doc.TotalPages, this.PageCount);
                            }
                            if (failed) {
                                if (this.UseDetailedLogging) {
                                    result.SkippedIDs += doc.Id + " SKIPPED! =>" + Environment.NewLine + notact + Environment.NewLine;
                                }
                                continue;
                            }
                        }
                        // Starts from the document's current values. Each user-scoped destination
                        // field takes the document's first non-null field of the same name, and
                        // system-scoped fields are not copied.
                        List<DocumentIndexField> fields = new List<DocumentIndexField>();

                        dest.Fields.Where(m => m.Scope == FileCabinetFieldScope.User).ToList().ForEach(m => {
                            var tmp = doc.Fields.FirstOrDefault(n => n.FieldName == m.DBFieldName && !n.IsNull);
                            if (tmp != null) {
                                fields.Add(tmp);
                            }
                        });//clone fields to the best of our ability

                        Boolean passed = true;
                        string sl_notact = null, sl_val = null;
                        // Trust rules are checked only when CheckIIFields is set. Otherwise every
                        // document that passed the page check goes on to mapping.
                        if (this.CheckIIFields) {
                            foreach(IIFieldTrust iift in this.TrustFields) {
                                SuggestionField sf = doc.Suggestions.FirstOrDefault(m => m.DBName == iift.FieldName);
                                if (this.DoesFieldPass(sf, iift)) {
                                    if (sf != null && this.KeepIIFields) {
                                        // Only the first suggested value is checked.
                                        // Enumerable.Contains uses default equality, so a string
                                        // value must match a select-list entry exactly, including
                                        // case.
                                        if (iift.CheckSLField && !loadedSLValues[iift.FieldName].Contains(sf.Value[0].Item)) {
                                            sl_notact = iift.FieldName;
                                            sl_val = sf.Value[0].Item.ToString();
                                            passed = false;
                                            break;
                                        } else {
                                            // Passed as an update so the suggestion replaces any
                                            // value cloned from the document, whatever
                                            // IITakePrecedence says. A null suggestion becomes an
                                            // empty string, which yields no field for numeric and
                                            // date types because parsing fails.
                                            this.CreateIndexField(fields,
                                                sf.DBName,
                                                sf.Value[0].Item == null ? "" : sf.Value[0].Item.ToString(),
                                                this.GetFieldType(sf.Value[0].ItemElementName),
                                                true
                                                );
                                        }
                                    }
                                } else {
                                    // A missing or low-confidence suggestion rejects the whole
                                    // document.
                                    passed = false;
                                    break;
                                }
                            }
                        }

                        

                        if (passed) {

                            //CONFIGURED FIELDS
                            foreach(FixedMapping fm in this.FixedFields) {
                                // Fixed values replace an existing field only when
                                // IITakePrecedence is false. Example: a suggestion put "A" into
                                // field X and a mapping sets X to "B". With IITakePrecedence false
                                // the result is "B"; with it true, "A" stays, and so does any
                                // value cloned from the document.
                                this.CreateIndexField(fields, fm.FieldName, fm.Value, fm.Type);
                            }

                            // Always overwrites. The enum name of IIUpdateValue is stored as text.
                            if (!String.IsNullOrWhiteSpace(this.IIUpdateField)) {
                                this.CreateIndexField(fields, this.IIUpdateField, this.IIUpdateValue.ToString(), DWFieldType.Undefined, true);
                            }

                            // Any exception while building table fields is caught and ignored. The
                            // document goes on with the fields built so far, possibly without its
                            // table.
                            try {
                                if (doc.TableFieldSuggestions != null && doc.TableFieldSuggestions.Count > 0) {
                                    foreach (SuggestionTableField suggestedTableField in doc.TableFieldSuggestions) {
                                        FileCabinetField filecabinetTableField = dest.Fields.FirstOrDefault(m => m.DBFieldName == suggestedTableField.DBName);
                                        if (filecabinetTableField != null) {
                                            DocumentIndexField indexTableField = new DocumentIndexField {
                                                FieldLabel = filecabinetTableField.DisplayName,
                                                FieldName = filecabinetTableField.DBFieldName,
                                                ItemElementName = ItemChoiceType.RepeatingField,
                                                Item = new DocumentIndexFieldTable {
                                                    Row = new List<DocumentIndexFieldTableRow>()
                                                }
                                            };

                                            // Of the candidate tables for this field, the one with
                                            // the highest trust is taken. A null or empty list
                                            // leaves the field with no rows.
                                            SuggestionTable tableToImport = suggestedTableField.Table?.OrderByDescending(m => m.Trust).FirstOrDefault();
                                            //find most relevant table, we should not have more than one table if we have none then skip table suggestion aggregation. It's from fallback.
                                            if (tableToImport != null) {
                                                // Rows are taken by distinct row number in ascending
                                                // order. Each cell becomes a column value, using the
                                                // mapped item when present, else TextFallback; a
                                                // cell with neither is left out of its row.
                                                foreach (int rowIndex in tableToImport.Cell.OrderBy(m => m.RowNumber).Select(m => m.RowNumber).Distinct().ToList()) {
                                                    List<SuggestionCellValue> rows = tableToImport.Cell.Where(m => m.RowNumber == rowIndex).ToList();
                                                    DocumentIndexFieldTableRow fdt = new DocumentIndexFieldTableRow() {
                                                        ColumnValue = new List<DocumentIndexField>()
                                                    };

                                                    foreach (SuggestionCellValue scv in rows) {
                                                        if (scv.Mapped && scv.Item != null) {
                                                            fdt.ColumnValue.Add(DocumentIndexField.Create(scv.ColumnName, scv.Item.ToString()));
                                                        } else if (scv.TextFallback != null) {
                                                            fdt.ColumnValue.Add(DocumentIndexField.Create(scv.ColumnName, scv.TextFallback));
                                                        }
                                                    }
                                                    ((DocumentIndexFieldTable)((DocumentIndexFieldValueBase)indexTableField).Item).Row.Add(fdt);
                                                }
                                            }

                                            // An existing field of the same name, such as a table
                                            // value cloned from the document, wins over the
                                            // suggested table.
                                            if (!fields.Any(m => m.FieldName == indexTableField.FieldName)) {
                                                fields.Add(indexTableField);
                                            }

                                        }
                                    }
                                }
                            } catch (Exception) { 
                                
                            }
                            // If the destination has a field flagged as the document name, the
                            // tray document's title is written into it, overwriting any earlier
                            // value.
                            int fieldNamePos = dest.Fields.FindIndex(m => m.UsedAsDocumentName);
                            if (fieldNamePos > -1) {
                                this.CreateIndexField(fields, dest.Fields[fieldNamePos].DBFieldName, doc.Title, DWFieldType.Undefined, true);
                            }

                            // A document with no fields at all is not sent. Queued entries carry
                            // only the tray id and the new fields.
                            if (fields.Count > 0) {
                                newdocs.Add(new Document {
                                    Id = doc.Id,
                                    Fields = fields
                                });
                                futureChunkCounter++;

                                if (UseDetailedLogging) {
                                    result.ImportedIDs += String.Format("{0}, ", doc.Id);
                                }
                            } else {
                                if (UseDetailedLogging) {
                                    result.SkippedIDs += String.Format("EXCLUDED [No fields]:{0}{1}", doc.Id, Environment.NewLine);
                                }
                            }
                            
                            // Counted for every accepted document, including one excluded for
                            // having no fields.
                            if (use.IsDemo)
                                use.UsesLeft--;
                        } else {
                            if (UseDetailedLogging) {
                                result.SkippedIDs += doc.Id + " SKIPPED! =>" + Environment.NewLine;
                                if (!String.IsNullOrWhiteSpace(sl_notact)) {
                                    result.SkippedIDs += "Select list for [" + sl_notact + "] does not contain [" + sl_val + "]" + Environment.NewLine;
                                }
                                // Logs every suggestion with its first value and confidence so the
                                // rejection can be traced. A null entry in the list is noted
                                // rather than dereferenced.
                                if(doc.Suggestions.Count == 0) {
                                    result.SkippedIDs += "No Suggestion fields!";
                                }
                                foreach (var item in doc.Suggestions) {
                                    if(item != null) {
                                        result.SkippedIDs += String.Format("{0} : {1} [{2}]{3}", item.Name, item.Value[0].Item, item.Confidence, Environment.NewLine);
                                    } else {
                                        result.SkippedIDs += "Suggestion field null!";
                                    }
                                    
                                }
                                result.SkippedIDs += Environment.NewLine;
                            }
                        }
                        // Cancellation is checked only after a document has been handled. The
                        // documents queued so far are still posted on the way out (finally below).
                        if (cts != null) {
                            if (cts.Token.IsCancellationRequested) {
                                break;
                            }
                        }
                    } catch (Exception e) {
                        // Only this document is recorded; the loop moves on to the next index.
                        result.FailedIDs += doc?.Id + " FAILED! =>" + Environment.NewLine;
                        result.FailedIDs += e.ToString() + Environment.NewLine;
                    } finally {
                    // A batch is posted when chunking is off, when 100 documents are queued, on
                    // the last index (also when that document was skipped), and before the loop
                    // stops for the demo limit or a cancellation. A post can be sent with an
                    // empty list.
                    if (!ChunkUpload || futureChunkCounter == 100 || i == docs.Count - 1
                        || (use.IsDemo && use.UsesLeft <= 0) || (cts != null && cts.Token.IsCancellationRequested)) {
                        try {
                            // KeepSource false asks the server to remove the documents from the
                            // tray after the transfer. The verification below relies on that.
                            DocumentsTransferInfo transperChunk = new DocumentsTransferInfo {
                                Documents = newdocs,
                                KeepSource = false,
                                SourceFileCabinetId = this.TrayGUID
                            };

                            // The returned count is compared with the number sent to detect
                            // partial transfers.
                            DocumentsQueryResult cb = dest.PostToTransferRelationForDocumentsQueryResult(transperChunk);
                            if (UseDetailedLogging) {
                                result.SkippedIDs += Environment.NewLine;
                                result.SkippedIDs += string.Format("Posted {0} documents to cabinet with id: {1}!", cb.Count.Value, dest.Id.ToString());
                            }

                            // When fewer documents were moved than sent, each one is looked up
                            // again in the tray through its listing entry (the locally built
                            // documents carry no links). A document that can still be loaded was
                            // not moved, and it is recorded as an error. Not found means it left
                            // the tray; any other failed lookup is recorded, wrapped around its error.
                            if (cb.Count.Value != newdocs.Count) {
                                foreach (Document importedDoc in newdocs) {
                                    try {
                                        Document tmpDoc = docs.First(m => m.Id == importedDoc.Id).GetDocumentFromSelfRelation();
                                        if (tmpDoc != null) {
                                            throw new Exception("Failed to fully import document from tray with id:" + Environment.NewLine + importedDoc.Id);
                                        }
                                    } catch (Exception doce) when (!(doce is DocuWare.Services.Http.Client.HttpClientRequestException hre && hre.StatusCode == System.Net.HttpStatusCode.NotFound)) {
                                        // The exception list is created lazily, so it stays null
                                        // when nothing went wrong.
                                        if (result.exception == null)
                                            result.exception = new List<Exception>();

                                        result.exception.Add(new Exception("Failed to verify import of document from tray with id:" + Environment.NewLine + importedDoc.Id, doce));
                                    }
                                }
                            }
                        } catch (Exception chunke) {
                            // Every id in the batch is listed. The queue is cleared right after
                            // either way, so these documents are not sent again in this run.
                            if (result.exception == null)
                                result.exception = new List<Exception>();

                            result.exception.Add(new Exception("Failed to import document chunk with ids:" + Environment.NewLine +
                                                                string.Concat(newdocs.Select(m => string.Format("{0}, ", m.Id))), chunke));
                        }
                        newdocs = new List<Document>();
                        futureChunkCounter = 0;
                    }
                    }
                }
                // Reached after the loop ends by completion, demo limit or cancellation; the
                // remaining uses are written back and returned.
                use.setUsageInfo();
                result.UsesLeft = use.UsesLeft;
                // Succeeded only means the run was not aborted; individual document, batch and
                // verification failures are reported through FailedIDs and the exception list.
                result.Succeeded = true;
            } catch (Exception e) {
                if (result.exception == null)
                    result.exception = new List<Exception>();
                result.Succeeded = false;
                result.exception.Add(e);
            }
            return result;
        }

        /// <summary>
        /// Reads a single page of tray documents and turns each accepted one into a PDF file in
        /// FolderPath before deleting it from the tray. Unlike the file-cabinet path there is no
        /// paging loop: Count covers the first page only, and HasMore shows that more remain. There
        /// is also no per-document catch, so any failure ends the run with Succeeded false.
        /// Documents handled before that are already written and deleted.
        /// </summary>
        private ImportResult TrayToFolder(ServiceConnection dwconn, Usage use,CancellationTokenSource cts) {
            ImportResult result = new ImportResult();
            try {
                FileCabinet tray = dwconn.GetFileCabinet(TrayGUID).GetFileCabinetFromSelfRelation();
                result.SourceName = tray.Name;
                result.DestName = this.FolderPath;

                FileCabinet dest = null;
                // The assigned cabinet is looked up only when its id parses as a GUID. It serves
                // only to find the document-name field for the file name.
                if(Guid.TryParse(tray.AssignedCabinetId, out Guid fcguid)) {
                    dest = dwconn.GetFileCabinet(tray.AssignedCabinetId).GetFileCabinetFromSelfRelation();
                }

                if (!Directory.Exists(this.FolderPath)) {
                    Directory.CreateDirectory(this.FolderPath);
                }

                DocumentsQueryResult dqr = dwconn.GetFromDocumentsForDocumentsQueryResultAsync(TrayGUID, count: MaxResultList).Result;
                result.Count = dqr.Items.Count;
                result.HasMore = dqr.Count.HasMore;

                // Characters not allowed in file names on the current platform. Each is stripped
                // from the name below.
                string drivechars = new string(Path.GetInvalidFileNameChars());
                use.getUsageInfo();
                foreach (Document doc_basic in dqr.Items) {
                    if (use.IsDemo && use.UsesLeft <= 0) {
                        break;
                    }
                    Document doc = doc_basic.GetDocumentFromSelfRelation();
                    // The in-progress check uses the listing entry's value, while the reloaded doc
                    // supplies suggestions and fields.
                    if (doc_basic.IntellixTrust == IntellixTrust.InProgress) {
                        if (UseDetailedLogging) {
                            result.SkippedIDs += doc_basic.Id + " SKIPPED! => IntellixTrust.InProgress!";
                        }
                        continue;
                    }

                    Boolean passed = true;
                    // Only confidence rules apply here. Select lists, KeepIIFields and the field
                    // mappings play no part on this path.
                    if (CheckIIFields) {
                        foreach (IIFieldTrust iift in this.TrustFields) {
                            SuggestionField sf = doc.Suggestions.FirstOrDefault(m => m.DBName == iift.FieldName);
                            if (!DoesFieldPass(sf, iift)) {
                                passed = false;
                                break;
                            }
                        }
                    }


                    

                    if (passed) {
                        Document newdoc = doc.GetDocumentFromSelfRelation();
                        FileDownload download = new FileDownload {
                            TargetFileType = FileDownloadType.Pdf,
                            KeepAnnotations = true
                        };
                        // The whole document is downloaded as one PDF with annotations kept, and
                        // the response stream is copied to disk below.
                        DeserializedHttpResponse<Stream> dhr_s = newdoc.PostToFileDownloadRelationForStreamAsync(download).Result;
                        string newloc = null;
                        // The file name comes from the value of the cabinet's document-name field,
                        // else from the title, else from the document id.
                        if (dest != null) {
                            FileCabinetField fcf = dest.Fields.FirstOrDefault(m => m.UsedAsDocumentName);
                            if (fcf != null) {
                                DocumentIndexField docfield = doc.Fields.FirstOrDefault(m => m.FieldName == fcf.DBFieldName);
                                newloc = docfield?.Item?.ToString();
                            }
                        }

                        if (String.IsNullOrWhiteSpace(newloc)) {
                            newloc = doc.Title;
                        }

                        if (String.IsNullOrWhiteSpace(newloc)) {
                            newloc = doc.Id.ToString();
                        }

                        // Example: on Windows the title "Invoice: 12/3" becomes "Invoice 123". A
                        // name made only of such characters ends up empty, giving a file called
                        // ".pdf".
                        foreach (char drivechar in drivechars) {
                            newloc = newloc.Replace(drivechar.ToString(), "");
                        }

                        string fileloc = Path.Combine(FolderPath, newloc + ".pdf");
                        // Existing files are never overwritten. If "Inv.pdf" exists, the counter
                        // starts at -1 and is pre-incremented, so "Inv-[0].pdf", then
                        // "Inv-[1].pdf", and so on are tried until a free name is found.
                        if (File.Exists(fileloc)) {
                            int counter = -1;
                            do {
                                fileloc = Path.Combine(FolderPath, string.Format("{0}-[{1}].pdf", newloc, ++counter));
                            } while(File.Exists(fileloc)) ;
                        }
                        if (UseDetailedLogging) {
                            Logger.writeLog(String.Format("Docid [{0}] - File path: [{1}]", doc.Id, fileloc));
                        }
                        using (FileStream fs = new FileStream(fileloc, FileMode.Create, FileAccess.Write)) {
                            dhr_s.Content.CopyTo(fs);
                        }
                        dhr_s.Dispose();
                        if (UseDetailedLogging) {
                            result.ImportedIDs += String.Format("{0}, ", doc.Id.ToString());
                        }
                        // The tray document is deleted only after its file has been written and
                        // closed.
                        doc.DeleteSelfRelation();
                        if (use.IsDemo)
                            use.UsesLeft--;
                    } else {
                        if (UseDetailedLogging) {
                            result.SkippedIDs += doc.Id.ToString() + " =>" + Environment.NewLine;
                            if (doc.Suggestions.Count == 0) {
                                result.SkippedIDs += "No Suggestion fields!";
                            }
                            foreach (var item in doc.Suggestions) {
                                if (item != null) {
                                    result.SkippedIDs += String.Format("{0} : {1} [{2}]{3}", item.Name, item.Value[0].Item, item.Confidence, Environment.NewLine);
                                } else {
                                    result.SkippedIDs += "Suggestion field null!";
                                }

                            }
                            result.SkippedIDs += Environment.NewLine;
                        }
                    }
                    // Cancellation is checked only after a document is finished, so the file being
                    // written is never cut short.
                    if (cts != null) {
                        if (cts.Token.IsCancellationRequested) {
                            break;
                        }
                    }
                }
                use.setUsageInfo();
                result.UsesLeft = use.UsesLeft;
                result.Succeeded = true;
            } catch (Exception e) {
                if (result.exception == null)
                    result.exception = new List<Exception>();
                result.Succeeded = false;
                result.exception.Add(e);
            }
            return result;
        }

        /// <summary>
        /// Turns a text value into a typed index field and merges it into fields by name. Numbers
        /// and dates are parsed with the current culture; a value that does not parse, or the Table
        /// type, adds nothing. An existing field of the same name gets only its Item replaced, its
        /// label kept, and only when isupdateoriifield is true or IITakePrecedence is false.
        /// </summary>
        private void CreateIndexField(List<DocumentIndexField> fields, String FieldName, String FieldValue, DWFieldType FieldType, Boolean isupdateoriifield = false) {
            try {
                DocumentIndexField filecabinetField = null;

                switch (FieldType) {
                    case DWFieldType.Undefined:
                        filecabinetField = DocumentIndexField.Create(FieldName, FieldValue);
                        break;
                    case DWFieldType.Memo:
                    case DWFieldType.Text:
                        filecabinetField = DocumentIndexField.Create(FieldName, FieldValue);
                        break;
                    case DWFieldType.Decimal:
                    case DWFieldType.Numeric:
                        // NumberStyles.Any allows thousands separators, currency symbols and
                        // signs. Example: under a German culture "1.234,50" parses to 1234.50.
                        if (decimal.TryParse(FieldValue, NumberStyles.Any, CultureInfo.CurrentCulture, out decimal dec_out)) {
                            filecabinetField = DocumentIndexField.Create(FieldName, dec_out);
                        }
                        break;
                    case DWFieldType.Currency:
                        if (decimal.TryParse(FieldValue, NumberStyles.Any, CultureInfo.CurrentCulture, out decimal curr_out)) {
                            filecabinetField = DocumentIndexField.Create(FieldName, curr_out);
                        }
                        break;
                    case DWFieldType.Keywords:
                        DocumentIndexFieldKeywords keywordsField = new DocumentIndexFieldKeywords {
                            Keyword = new List<string>()
                        };
                        keywordsField.Keyword.Add(FieldValue);
                        filecabinetField = DocumentIndexField.Create(FieldName, keywordsField);
                        break;
                    case DWFieldType.Date:
                        if (DateTime.TryParse(FieldValue, CultureInfo.CurrentCulture.DateTimeFormat, DateTimeStyles.None, out DateTime dateField)) {
                            // The implicit conversion to SqlDateTime throws SqlTypeException for
                            // dates outside its range (years 1753 to 9999). Example: a suggested
                            // year of 1700 makes the document fail, and it is logged under
                            // FailedIDs by the caller.
                            System.Data.SqlTypes.SqlDateTime fieldValue = dateField;
                            filecabinetField = DocumentIndexField.CreateDate(FieldName, dateField);
                        }
                        break;
                    case DWFieldType.DateTime:
                        if (DateTime.TryParse(FieldValue, CultureInfo.CurrentCulture.DateTimeFormat, DateTimeStyles.None, out DateTime timeField)) {
                            System.Data.SqlTypes.SqlDateTime timeValue = timeField;
                            filecabinetField = DocumentIndexField.Create(FieldName, timeField);
                        }
                        break;
                    case DWFieldType.Table:
                        break;
                }
                // Dropping a failed parse here keeps any value already in the list, such as one
                // cloned from the document.
                if(filecabinetField != null) {
                    int currentindex = fields.FindIndex(f => f.FieldName == FieldName);
                    if(currentindex == -1) {
                        fields.Add(filecabinetField);
                    } else {
                        if (isupdateoriifield || !this.IITakePrecedence)
                            fields[currentindex].Item = filecabinetField.Item;
                    }
                }
            } catch (System.Data.SqlTypes.SqlTypeException sqlte) {
                throw sqlte;
            } catch (Exception e) {
                throw e;
            }
        }

        /// <summary>
        /// A missing suggestion passes only when AllowNull is set. A blank first value fails unless
        /// AllowNull is set. A rule with a null FieldName then passes without a confidence check.
        /// Otherwise the suggestion's confidence must be at least the rule's Trust, compared by
        /// enum order. With AllowNull set, a blank value still goes through the confidence check.
        /// </summary>
        private Boolean DoesFieldPass(SuggestionField sf, IIFieldTrust fieldtrust) {
            if(sf == null) {
                return fieldtrust.AllowNull;
            } else {
                if (!fieldtrust.AllowNull && String.IsNullOrWhiteSpace(sf.Value[0]?.Item?.ToString())) {
                    return false;
                }
                if (fieldtrust.FieldName == null)
                    return true;
                if (sf.Confidence >= fieldtrust.Trust) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Maps the kind of a suggested value to the type CreateIndexField parses it as. String
        /// becomes Memo and is kept as text, Int becomes Currency and is parsed as a decimal, and
        /// RepeatingField becomes Table, for which no field is created. Kinds not listed stay
        /// Undefined, which is stored as text.
        /// </summary>
        private DWFieldType GetFieldType(ItemChoiceType ItemType) {
            DWFieldType result = DWFieldType.Undefined;
            switch (ItemType) {
                case ItemChoiceType.Date:
                    result = DWFieldType.Date;
                    break;
                case ItemChoiceType.DateTime:
                    result = DWFieldType.DateTime;
                    break;
                case ItemChoiceType.Decimal:
                    result = DWFieldType.Decimal;
                    break;
                case ItemChoiceType.Int:
                    result = DWFieldType.Currency;
                    break;
                case ItemChoiceType.Keywords:
                    result = DWFieldType.Keywords;
                    break;
                case ItemChoiceType.Undefined:
                    result = DWFieldType.Undefined;
                    break;
                case ItemChoiceType.String:
                    result = DWFieldType.Memo;
                    break;
                case ItemChoiceType.RepeatingField:
                    result = DWFieldType.Table;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Schedule is set by the constructor and must not be null here. A null Name is shown as
        /// empty.
        /// </summary>
        public override string ToString() {
            return String.Format("ID: {0} , Name: {1} , Type: {2}", ID, Name ?? "", Schedule.Type);
        }
    }
}
