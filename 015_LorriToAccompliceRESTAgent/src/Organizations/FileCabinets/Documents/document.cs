/*
 * Wraps a DocuWare Platform Document for the Accomplice interfaces. Its properties return fallback
 * values when no document is held, and its methods turn REST relations into index updates,
 * locking, thumbnail, reload and file download calls. The held Document is replaced by
 * LoadSelfAsync, and also by GetFileDownload when its download link is empty, so property values
 * come from whichever copy was fetched last. Each blocking method runs its async twin on the
 * thread pool and waits on it. The async methods trace failures and rethrow them as
 * AgentException. Sections are wrapped as section objects that share this wrapper's agent.
 */
using DocuWare.Platform.ServerClient;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using LorriTo.Accomplice.customs;
using LorriTo.Accomplice.Organizations.FileCabinets;
using LorriTo.Accomplice.Organizations.FileCabinets.Documents;
using LorriTo.Accomplice.RESTAgent.Converters;
using LorriTo.Accomplice.Organizations.FileCabinets.Metadata;
using System.Threading.Tasks;
using DocuWare.Services.Http.Client;
using DocuWare.Services.Http;
using System.Text;

namespace LorriTo.Accomplice.RESTAgent.Organizations.FileCabinets.Documents
{
    internal class document : TraceableBase, IDocument, ILoadable
    {
        /// <summary>
        /// Owning cabinet; Fields reads its field definitions to pick each value's element type, so
        /// it must not be null when Fields is read.
        /// </summary>
        private ICabinet Cabinet;
        internal IRestConnected Agent;
        internal Document Document;
        /// <summary>
        /// Invalid file-name characters, filled on the first MakeValidFileName call and then shared
        /// by every instance.
        /// </summary>
        static char[] _invalids;
        public document(Document dwdoc, ICabinet owner, IRestConnected agent)
        {
            Document = dwdoc;
            Agent = agent;
            Cabinet = owner;
        }

        internal ICabinet FileCabinet { get { return Cabinet; } }
        public int Id
        {
            get
            {
                // Returns -1 instead of throwing when no document is held; the other properties
                // likewise fall back to 0, false, an empty title, DateTime.MinValue or a generic
                // octet-stream type.
                if (Document == null) return -1;
                return Document.Id;
            }
        }
        public bool IsDbRecord
        {
            get
            {
                if (Document == null) return false;
                return Document.Flags.IsDBRecord;
            }
        }
        public string ContentType
        {
            get
            {
                if (Document == null) return "application/octet-stream";
                return Document.ContentType;
            }
        }

        public DateTime CreatedAt
        {
            get
            {
                // An unspecified creation date also yields DateTime.MinValue, so callers cannot
                // tell an unset date from a missing document.
                if (Document == null || !Document.CreatedAtSpecified) return DateTime.MinValue;
                return Document.CreatedAt;
            }
        }
        public List<IIndexField> Fields
        {
            get
            {
                if (Document != null)
                {
                    List<IIndexField> ifields = new List<IIndexField>();
                    // Builds a new list on every read.
                    foreach (DocumentIndexField f in Document.Fields)
                    {
                        // The cabinet definition whose DbName equals the field name sets
                        // ItemElementName from its Accomplice type, changing the underlying
                        // DocumentIndexField in place; fields with no matching definition keep
                        // their current element name.
                        var cf = Cabinet.Fields.FirstOrDefault(m => m.DbName == f.FieldName);
                        if (cf != null)
                        {
                            f.ItemElementName = EnumConverter.ItemChoiceTypeForAccompliceFieldType(cf.FieldType);
                        }
                        ifields.Add(new Metadata.indexfield(f));
                    }
                    return ifields;
                }
                else return new List<IIndexField>();
            }
        }
        /// <summary>
        /// Reading looks up the field by database name and throws IndexOutOfRangeException if it is
        /// absent, or NullReferenceException if no document is held. Writing copies only
        /// value.Value into the existing field and leaves its null flag and element type unchanged;
        /// with no document held, a write does nothing.
        /// </summary>
        public IIndexField this[string dbfieldname]
        {
            get
            {

                if (Document != null)
                {
                    var v = Document[dbfieldname];
                    if (v != null) return new Metadata.indexfield(v);
                    throw new IndexOutOfRangeException("Field not found");
                }
                throw new NullReferenceException("Document is not loaded");
            }

            set
            {
                if (Document != null)
                {
                    var v = Document[dbfieldname];
                    if (v != null) { v.Item = value.Value; return; }
                    throw new IndexOutOfRangeException("Field was not found");
                }
            }
        }
        public long FileSize
        {
            get
            {
                if (Document == null) return 0;
                return Document.FileSize;
            }
        }

        public DateTime LastModified
        {
            get
            {
                if (Document == null || !Document.LastModifiedSpecified) return DateTime.MinValue;
                return Document.LastModified;
            }
        }
        public List<ISection> Sections
        {
            get
            {
                List<ISection> s = new List<ISection>();
                if (Document != null)
                {
                    foreach (var v in Document.Sections)
                    {
                        // Each read wraps the current Document's sections anew and passes the
                        // agent so that sections can make their own requests.
                        s.Add(new RESTAgent.Organizations.FileCabinets.Documents.section(v, Agent));
                    }
                }
                return s;
            }
        }
        public string Title
        {
            get
            {
                if (Document == null) return "";
                return Document.Title;
            }
        }
        public int TotalPages
        {
            get
            {
                if (Document == null) return 0;
                return Document.TotalPages;
            }
        }
        

        /// <summary>
        /// Blocks on the async version; because it uses .Result, failures surface wrapped in an
        /// AggregateException.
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
                    TraceInformation("Loading document thumbnail...");
                    var v = await Document.GetStreamFromThumbnailRelationAsync();
                    // Only a success status yields an image decoded from the response stream;
                    // otherwise the response's own exception message is preferred over the status
                    // code.
                    if (v.IsSuccessStatusCode) return Image.FromStream(v.Content);
                    if (v.Exception != null) throw new AgentException(v.Exception.Message);
                    throw new AgentException("Unable to retrieve document thumbnail. statuscode: [" + v.StatusCode.ToString()+ "]");
                });
            }
            catch (AggregateException ag)
            {
                // AggregateException is rethrown through UnWrap without tracing. Any other
                // failure, including the AgentExceptions raised above, is traced and replaced by a
                // new AgentException that keeps only the message.
                throw ag.UnWrap();
            }
            catch (Exception ex)
            {
                TraceException(ex);
                throw new AgentException(ex.Message);
            }
        }
        public void UpdateIndexFields(List<IIndexField> fieldstoupdate)
        {
            // Blocks with Wait, so failures arrive wrapped in an AggregateException.
            Task.Run(async () =>
            {
                await UpdateIndexFieldsAsync(fieldstoupdate);
            }).Wait();
        }
        public async Task UpdateIndexFieldsAsync(List<IIndexField> fieldstoupdate)
        {
            try
            {
                await Task.Run(async () =>
                 {
                     TraceInformation("Updating document index data...");
                     // All given fields go into one DocumentIndexFields body so the server gets a
                     // single PUT; a held Document is required because its Fields are searched.
                     var indexdata = new DocumentIndexFields() { Field = new List<DocumentIndexField>() };
                     foreach (var v in fieldstoupdate)
                     {
                         // A field already present is changed in place, so the held Document shows
                         // the new values even if the PUT then fails; otherwise a new field is
                         // built with the same settings. IsNull clears Item whatever value was
                         // passed: a field with Value 42 and IsNull true is sent with no item.
                         var cf = Document.Fields.FirstOrDefault(m => m.FieldName == v.DbName);
                         if (cf != null)
                         {
                             cf.Item = v.Value;
                             cf.IsNull = v.IsNull;
                             if (cf.IsNull) cf.Item = null;
                             cf.ItemElementName = EnumConverter.ItemChoiceTypeForAccompliceFieldType(v.FieldType);
                             indexdata.Field.Add(cf);
                         }
                         else
                         {
                             TraceWarning("Field not available in current index data... creating new field for update");
                             cf = new DocumentIndexField() { FieldName = v.DbName };
                             cf.Item = v.Value;
                             cf.IsNull = v.IsNull;
                             if (cf.IsNull) cf.Item = null;
                             cf.ItemElementName = EnumConverter.ItemChoiceTypeForAccompliceFieldType(v.FieldType);
                             indexdata.Field.Add(cf);
                         }
                     }
                     // A failed PUT triggers exactly one retry after the lock relation is deleted.
                     var response = await Document.PutToFieldsRelationForDocumentIndexFieldsAsync(indexdata);
                     if (!response.IsSuccessStatusCode)
                     {
                         try
                         {
                             // Runs synchronously, so the lock relation is deleted before the
                             // retry starts.
                             Document.DeleteLockRelation();
                             var response2 = await Document.PutToFieldsRelationForDocumentIndexFieldsAsync(indexdata);
                             // If the retry also fails, the AgentException thrown here is caught
                             // by the handler below and replaced.
                             if (!response2.IsSuccessStatusCode)
                             {
                                 if (response2.Exception != null)
                                     throw new AgentException("Failed to update document after deleting lock relation in Accomplice library" + Environment.NewLine + response2.Exception.Message);
                                 throw new AgentException("Failed to update document after deleting lock relation in Accomplice library" + Environment.NewLine + "Unable to update document index data. statuscode: [" + response2.StatusCode.ToString() + "]");
                             }

                         }catch (Exception ex)
                         {
                             //handle deleting lock relation
                             if (response != null && response.Exception != null) throw new AgentException(response.Exception.Message);
                             // Any failure during the retry ends in this handler. The first
                             // response's exception message wins if it has one; otherwise the
                             // message combines ex.ToString() with the first response's status
                             // code.
                             throw new AgentException("Failed to update document after deleting lock relation in Accomplice library" + Environment.NewLine + ex.ToString() + Environment.NewLine + "Unable to update document index data. statuscode: [" + response.StatusCode.ToString() + "]");
                         }
                     }
                 });
            }
            catch (AggregateException ag)
            {
                throw ag.UnWrap();
            }
            catch (Exception ex)
            {
                TraceException(ex);
                throw new AgentException(ex.Message);
            }
        }
        /// <summary>
        /// Only builds a 20 second lock description under the fixed operation name; LockDocument
        /// must be called to apply it.
        /// </summary>
        public ILockInfo Create20SecondLock()
        {
            try
            {
                var v = new RESTAgent.Organizations.FileCabinets.Documents.lockinfo();
                v.DefaultFor20SecLock();
                return v;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Builds a zero-interval description, which LockDocument posts the same way as any other
        /// interval.
        /// </summary>
        public ILockInfo CreateLockRelease()
        {
            try
            {
                var v = new RESTAgent.Organizations.FileCabinets.Documents.lockinfo();
                v.DefaultForReleaseLock();
                return v;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }
        public void LockDocument(ILockInfo info)
        {
            try
            {
                TraceInformation("Acquiring document lock for Interval:[" + info.Interval + "] , Operation:[" + info.Operation + "]...");
                // Copies the interval and operation into the platform LockInfo and posts it
                // synchronously to the lock relation.
                LockInfo lockinfotolock = new LockInfo() { Interval = info.Interval, Operation = info.Operation };
                Document.PostToLockRelationForString(lockinfotolock);
            }
            catch (HttpClientRequestException hcr)
            {
                // A 403 means another user holds the lock and becomes a LockException naming the
                // holder. LockException and any other HttpClientRequestException leave this method
                // unwrapped, because a throw inside a catch is not handled by the sibling catch
                // below.
                if (hcr.StatusCode == HttpStatusCode.Forbidden)
                {
                    string cat = hcr.Error.Message;
                    // The holder is cut from the error message: the name starts two characters
                    // past the first colon, and the last 14 characters are dropped. For a
                    // 60-character message whose first colon is at index 20, the name is the 24
                    // characters from index 22 to 45. With no colon it starts at index 1, and a
                    // message too short makes Substring throw ArgumentOutOfRangeException.
                    int bigger = cat.IndexOf(':') + 2;
                    string pass = cat.Substring(bigger, cat.Length - bigger - 14);
                    string themessage = String.Format("Document [{0}] is locked in DocuWare Web Client by: {1}", this.Id, pass);
                    TraceInformation("Failed to acquire lock. Document already locked by another user." + Environment.NewLine + themessage);
                    throw new LockException(themessage);
                }
                throw hcr;
            }
            catch (System.Exception ex)
            {
                // Any other failure, such as a null info or Document, becomes an AgentException
                // with the same message.
                throw new AgentException(ex.Message);
            }
        }

        #region ILoadable
        /// <summary>
        /// Set only by a successful LoadSelfAsync; a document passed to the constructor still reads
        /// as not loaded.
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
                     TraceInformation("Loading document from self relation");
                     // Fetches a fresh copy from the held document's self relation and replaces
                     // it, so Document must be set beforehand; on a failed status the old copy
                     // stays and IsLoaded is unchanged.
                     var v = await Document.GetDocumentFromSelfRelationAsync();
                     if (v.IsSuccessStatusCode) Document = v.Content;
                     else
                     {
                         if (v.Exception != null) throw new AgentException(v.Exception.Message);
                         throw new AgentException("Unable to retrieve document. statuscode: [" + v.StatusCode.ToString() + "]");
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

        /// <summary>
        /// Returns null when no document is held. Otherwise it posts a download request mapped from
        /// the Accomplice request, buffers the whole response into a byte array and names the
        /// result after the zero-padded document id. If the first attempt fails with a message
        /// containing 404, the request is repeated once with the automatic file type; other
        /// failures are traced and rethrown as AgentException.
        /// </summary>
        public async Task<FileDownloadResult> GetFileDownload(Accomplice.Organizations.FileCabinets.Documents.FileDownload request)
        {
            try
            {
                TraceInformation("GetFileDownload() started...");
                FileDownloadResult rtn = null;
                if (Document != null)
                {
                    //get the document if file download relation link is empty
                    TraceInformation("GetFileDownload() get document...");
                    // An empty download link means the held copy lacks that relation, so the
                    // document is reloaded from its self relation before the download is posted.
                    if (String.IsNullOrWhiteSpace(Document.FileDownloadRelationLink))
                    {
                        var d = await Document.GetDocumentFromSelfRelationAsync();
                        Document = d.Content;
                    }
                    TraceInformation("GetFileDownload() Create file download request...");
                    // Only zip and pdf map to explicit target types; every other value requests
                    // Auto.
                    var req = new DocuWare.Platform.ServerClient.FileDownload()
                    {
                        AutoPrint = request.AutoPrint,
                        DirectDownload = request.DirectDownload,
                        KeepAnnotations = request.KeepAnnotations,
                        Layers = request.Layers,
                        TargetFileType = request.TargetFileType == FileDownLoadType.zip ? DocuWare.Platform.ServerClient.FileDownloadType.Zip 
                            : request.TargetFileType == FileDownLoadType.pdf ? DocuWare.Platform.ServerClient.FileDownloadType.PDF
                            : DocuWare.Platform.ServerClient.FileDownloadType.Auto
                    };
                    DeserializedHttpResponse<Stream> r = null;

                    //do the download
                    try
                    {
                        TraceInformation("GetFileDownload() posting to file download relation...");
                        r = await Document.PostToFileDownloadRelationForStreamAsync(req);

                        //create the response
                        TraceInformation("GetFileDownload() creating file download result...");
                        rtn = new FileDownloadResult();
                        // The media type from the response header is kept because the fallback
                        // file name below is derived from it.
                        rtn.ContentType = r.ContentHeaders.ContentType.MediaType;
                        // The trace shows the sanitized disposition name, or NULL when there is
                        // none.
                        TraceInformation("GetFileDownload() verifying content dispositon filename...[" + MakeValidFileName(r?.ContentHeaders?.ContentDisposition?.FileName ?? "NULL") + "]");
                        //use the filename that we got if the response contained a content disposition filename
                        if (!String.IsNullOrWhiteSpace(r?.ContentHeaders?.ContentDisposition?.FileName))
                        {
                            // Only the extension of the server's name is kept, after sanitizing:
                            // for id 123 and report.pdf the result is 00000123.pdf. PadLeft never
                            // shortens, so ids longer than 8 digits keep all their digits.
                            TraceInformation("GetFileDownload() using response filename...");
                            //ensure formatted with 8 digits
                            rtn.FileName = this.Document.Id.ToString().PadLeft(8, Char.Parse("0")) + Path.GetExtension(MakeValidFileName(r.ContentHeaders.ContentDisposition.FileName));
                        }
                        else
                        {
                            //otherwise use the id + content type
                            TraceInformation("GetFileDownload() using filename from docid and and contenttype...");
                            // The extension is the part after the first slash of the media type,
                            // falling back to pdf when there is no slash or that part is blank;
                            // image/tiff gives 00000123.tiff.
                            rtn.FileName = this.Document.Id.ToString().PadLeft(8, Char.Parse("0")) + "."
                                +
                                (rtn.ContentType.Split(Char.Parse("/")).Length > 1 ? (String.IsNullOrWhiteSpace(rtn.ContentType.Split(Char.Parse("/"))[1].Trim()) ? "pdf" : rtn.ContentType.Split(Char.Parse("/"))[1])
                                : "pdf");
                        }


                        TraceInformation("GetFileDownload() downloading to memorystream...");
                        // The whole body is buffered in memory, so ContentLength equals the byte
                        // count of the downloaded file.
                        using (var ms = new MemoryStream())
                        {
                            await r.Content.CopyToAsync(ms);
                            ms.Position = 0;
                            rtn.Contents = ms.ToArray();

                        }
                        rtn.ContentLength = rtn.Contents.LongLength;
                    }
                    catch (Exception ex) //retry the file download with automatic file type if we get a 404                        
                    {
                        // The 404 check reads the exception message text, not a status code. The
                        // retry repeats the naming and buffering steps above and is not itself
                        // retried.
                        if (ex.Message.Contains("404")) //file not found so we get it with automatic file type
                        {
                            req.TargetFileType = FileDownloadType.Auto;
                            r = null;
                            r = await Document.PostToFileDownloadRelationForStreamAsync(req);

                            //create the response
                            rtn = new FileDownloadResult();
                            rtn.ContentType = r.ContentHeaders.ContentType.MediaType;
                            //use the filename that we got
                            if (!String.IsNullOrWhiteSpace(r.ContentHeaders.ContentDisposition?.FileName))
                            {
                                //ensure formatted with 8 digits
                                rtn.FileName = this.Document.Id.ToString().PadLeft(8, Char.Parse("0")) + Path.GetExtension(MakeValidFileName(r.ContentHeaders.ContentDisposition.FileName));
                            }
                            else
                            {
                                //otherwise use the id + content type
                                rtn.FileName = this.Document.Id.ToString().PadLeft(8, Char.Parse("0")) + "."
                                    + (rtn.ContentType.Split(Char.Parse("/")).Length > 1
                                    ? (String.IsNullOrWhiteSpace(rtn.ContentType.Split(Char.Parse("/"))[1].Trim()) ? "pdf" : rtn.ContentType.Split(Char.Parse("/"))[1])
                                : "pdf");
                            }

                            using (var ms = new MemoryStream())
                            {
                                await r.Content.CopyToAsync(ms);
                                ms.Position = 0;
                                rtn.Contents = ms.ToArray();

                            }
                            rtn.ContentLength = rtn.Contents.LongLength;
                        }
                        else
                            throw ex;
                    }

                }
                return rtn;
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

        /// <summary>
        /// Replaces each character reported by Path.GetInvalidFileNameChars with replacement, or
        /// drops it when replacement is null. With fancy set, invalid double quotes, apostrophes
        /// and slashes get look-alike characters instead. For example, a/b.pdf gives "a b.pdf" by
        /// default and a⁄b.pdf with fancy.
        /// </summary>
        internal static string MakeValidFileName (string text, char? replacement = ' ', bool fancy = false)
        {
            try
            {
                StringBuilder sb = new StringBuilder(text.Length);
                var invalids = _invalids ?? (_invalids = Path.GetInvalidFileNameChars());
                bool changed = false;
                for (int i = 0; i < text.Length; i++)
                {
                    char c = text[i];
                    if (invalids.Contains(c))
                    {
                        changed = true;
                        var repl = replacement ?? '\0';
                        if (fancy)
                        {
                            if (c == '"') repl = '”';
                            else if (c == '\'') repl = '’';
                            else if (c == '/') repl = '⁄';
                        }

                        if (repl != '\0')
                            sb.Append(repl);
                    }
                    else
                        sb.Append(c);
                }
                // The _ check runs before trimming, so a name made only of spaces comes back empty
                // rather than as _.
                if (sb.Length == 0)
                    return "_";
                return changed ? sb.ToString().Trim() : text.Trim();
            }
            catch (Exception ex)
            {
                // Any failure, such as null text, is rethrown wrapped in an exception whose
                // message names this method.
                throw new System.Exception("Exception caught at MakeValidFileName()", ex);
            }
            
        }

        /// <summary>
        /// Returns the wrapper itself or the underlying platform Document when T is exactly one of
        /// those types; any other T, including the interfaces this class implements, yields
        /// default(T).
        /// </summary>
        public T TryGetInternalAs<T>()
        {
            try
            {
                //checking self conversion
                if (typeof(T) == typeof(RESTAgent.Organizations.FileCabinets.Documents.document))
                    return (T)(object)this;
                if (typeof(T) == typeof(Document))
                    return (T)(object)Document;
                
            }
            catch (Exception ex)
            {
                TraceException(ex);
            }
            return default(T);
        }
    }
}
