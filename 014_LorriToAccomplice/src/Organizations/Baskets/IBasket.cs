/*
 * Describes a loadable basket tied to a cabinet through AssignedCabinetId, exposing its fields,
 * rights and display flags. Documents can be listed, fetched by integer id, newly created, stored
 * into a cabinet, or imported from file paths, optionally with index field values. Store and
 * import return an int, and each such call has a Task-returning twin.
 */
using LorriTo.Accomplice.Organizations.FileCabinets.Documents;
using LorriTo.Accomplice.Organizations.FileCabinets.Metadata;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LorriTo.Accomplice.Organizations.Baskets
{
    public interface IBasket: LorriTo.Accomplice.customs.ILoadable
    {
        string Id { get; }
        string Name { get; }
        string AssignedCabinetId { get; }
        string Color { get; }
        bool Default { get; }
        List<ICabinetField> Fields { get; }
        bool Usable { get; }
        List<Right> Rights { get; }

        List<IDocument> GetDocuments();
        Task<List<IDocument>> GetDocumentsAsync();
        IDocument CreateDocument();
        IDocument GetDocument(int docid);
        Task<IDocument> GetDocumentAsync(int docid);
        int StoreDocumentToCabinet(IDocument document);
        Task<int> StoreDocumentToCabinetAsync(IDocument document);
        int ImportDocuments(string[] files);
        Task<int> ImportDocumentsAsync(string[] files);
        int ImportDocuments(IIndexField[] IndexData, string[] files);
        Task<int> ImportDocumentsAsync(IIndexField[] IndexData, string[] files);
    }
}
