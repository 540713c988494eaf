/*
 * Extends a dialog so it can store documents into the cabinet, either with a plain store or with a
 * chunked store. Each kind takes three argument forms: a document with field export mappings, a
 * string status callback and an annotation flag; a single StoreParameter; or index data with an
 * array of files. Each form has a Task-returning twin, and in the first form that twin also takes
 * a CancellationToken. Every method yields an IDocument.
 */
namespace LorriTo.Accomplice.Organizations.FileCabinets.Dialogs
{
    using LorriTo.Accomplice.Organizations.FileCabinets.Documents;

    public interface IStoreDialog : IDialog, LorriTo.Accomplice.customs.ILoadable
    {

        IDocument StoreDocument(IDocument storedoc, System.Collections.Generic.List<LorriTo.Accomplice.Organizations.FileCabinets.Metadata.FieldExportMap> fieldmappings, System.Action<string> actionstatus, bool keepannotations);
        System.Threading.Tasks.Task<IDocument> StoreDocumentAsync(IDocument storedoc, System.Collections.Generic.List<LorriTo.Accomplice.Organizations.FileCabinets.Metadata.FieldExportMap> fieldmappings, System.Threading.CancellationToken token, System.Action<string> actionstatus, bool keepannotations);

        IDocument StoreDocument(StoreParameter param);
        System.Threading.Tasks.Task<IDocument> StoreDocumentAsync(StoreParameter param);

        /// <summary>
        /// Same argument list as the matching StoreDocument overload, so a caller can move between
        /// plain and chunked storing without reshaping its arguments.
        /// </summary>
        IDocument ChunkStoreDocument(IDocument storedoc, System.Collections.Generic.List<LorriTo.Accomplice.Organizations.FileCabinets.Metadata.FieldExportMap> fieldmappings, System.Action<string> actionstatus, bool keepannotations);

        System.Threading.Tasks.Task<IDocument> ChunkStoreDocumentAsync(IDocument storedoc, System.Collections.Generic.List<LorriTo.Accomplice.Organizations.FileCabinets.Metadata.FieldExportMap> fieldmappings, System.Threading.CancellationToken token, System.Action<string> actionstatus, bool keepannotations);

        IDocument ChunkStoreDocument(StoreParameter param);
        System.Threading.Tasks.Task<IDocument> ChunkStoreDocumentAsync(StoreParameter param);

        /// <summary>
        /// This form takes a FileInfo array and has no status callback or cancellation token, in
        /// either the blocking or the async version.
        /// </summary>
        IDocument StoreDocument(IDocument indexdata, System.IO.FileInfo[] files, bool keepannotations);
        System.Threading.Tasks.Task<IDocument> StoreDocumentAsync(IDocument indexdata, System.IO.FileInfo[] files, bool keepannotations);

        IDocument ChunkStoreDocument(IDocument indexdata, System.IO.FileInfo[] files, bool keepannotations);
        System.Threading.Tasks.Task<IDocument> ChunkStoreDocumentAsync(IDocument indexdata, System.IO.FileInfo[] files, bool keepannotations);
    }
}
