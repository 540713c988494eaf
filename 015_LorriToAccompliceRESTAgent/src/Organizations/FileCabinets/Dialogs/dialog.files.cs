/*
 * Builds one new document from indexdata's title and index fields, opens every file as a stream
 * and uploads all of them in a single call. It then returns the stored result wrapped for this
 * cabinet and agent. The streams are closed in finally, whether the upload succeeds or not.
 */
using DocuWare.Platform.ServerClient;
using DocuWare.Services.Http.Client;
using LorriTo.Accomplice.Organizations.FileCabinets.Documents;
using LorriTo.Accomplice.RESTAgent.Converters;
using LorriTo.Accomplice.RESTAgent.Organizations.FileCabinets.Documents;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace LorriTo.Accomplice.RESTAgent.Organizations.FileCabinets.Dialogs
{
    internal partial class dialog
    {
        /// <summary>
        /// Stores the files as the sections of one new document, with the index values of
        /// indexdata's fields. It uploads the way ChunkStoreDocumentAsync does.
        /// </summary>
        public async Task<IDocument> StoreDocumentAsync(IDocument indexdata, FileInfo[] files, bool keepannotations)
        {
            return await ChunkStoreDocumentAsync(indexdata, files, keepannotations);
        }

        public async Task<IDocument> ChunkStoreDocumentAsync(IDocument indexdata, FileInfo[] files, bool keepannotations)
        {
            List<Stream> streams = new List<Stream>();
            try
            {
                var tostore = new DocuWare.Platform.ServerClient.Document { Title = indexdata.Title, Fields = new List<DocumentIndexField>() };
                foreach (var f in indexdata.Fields)
                {
                    // Fields are matched by DbName; a null field is sent with IsNull and no value,
                    // and the converter picks the value's item type from the field type.
                    tostore.Fields.Add(new DocumentIndexField { FieldName = f.DbName, IsNull = f.IsNull, Item = f.IsNull ? null : f.Value, ItemElementName = EnumConverter.ItemChoiceTypeForAccompliceFieldType(f.FieldType) });
                }

                var infos = new List<IFileUploadInfo>();
                foreach (FileInfo file in files)
                {
                    Stream s = file.OpenRead();
                    // Each stream is listed as soon as it is opened. If the third file fails to
                    // open, the first two are still disposed in finally.
                    streams.Add(s);
                    // Names are percent-escaped, so "my file.pdf" is sent as "my%20file.pdf".
                    infos.Add(new fileinfowrapper(s) { ContentType = "application/octet-stream", Name = Uri.EscapeDataString(file.Name), LastWriteTimeUtc = file.LastWriteTimeUtc });
                }

                DocuWare.Platform.ServerClient.Document stored = await this.dwdialog.EasyUploadDocumentAsync(infos.ToArray(), tostore);
                return stored != null ? new document(stored, this.Cabinet, this.Agent) : null;
            }
            catch (AggregateException agg)
            {
                // An AggregateException is rethrown as its first inner exception, without tracing
                // or wrapping.
                throw agg.UnWrap();
            }
            catch (Exception ex)
            {
                TraceException(ex);
                // Other errors are traced and rethrown as AgentException carrying only the
                // message.
                throw new AgentException(ex.Message);
            }
            finally
            {
                streams.ForEach(s => s.Dispose());
            }
        }
    }
}
