/*
 * Describes a cabinet dialog: its identity, the cabinet it belongs to, its field list and its
 * type, plus the work done through it. That work covers select lists, queries, full-text checks
 * and a fetch of another IDialog linked by AssignedDialogId. Every method comes in a blocking form
 * and a Task-returning form.
 */
namespace LorriTo.Accomplice.Organizations.FileCabinets.Dialogs
{
    using LorriTo.Accomplice.Organizations.FileCabinets.Documents;
    using LorriTo.Accomplice.Organizations.FileCabinets.Metadata;
    using LorriTo.Accomplice.Organizations.FileCabinets.Query;
    using System.Collections.Generic;

    /// <summary>
    /// Through ILoadable a dialog also exposes IsLoaded, LoadSelf and LoadSelfAsync.
    /// </summary>
    public interface IDialog : customs.ILoadable
    {
        string Id { get; }
        string AssignedDialogId { get; }
        string Color { get; }
        string DisplayName { get; }
        string CabinetId { get; }
        string CabinetName { get; }
        bool IsDefault { get; }
        List<LorriTo.Accomplice.Organizations.FileCabinets.Metadata.IDialogField> Fields { get; }
        DialogTypes Type { get; }

        ISelectList GetSelectList(SelectListRequest request);
        System.Threading.Tasks.Task<ISelectList> GetSelectListAsync(SelectListRequest request);
        ISelectList GetSelectiveSelectList(SelectiveSelectListRequest request);
        System.Threading.Tasks.Task<ISelectList> GetSelectiveSelectListAsync(SelectiveSelectListRequest request);

        /// <summary>
        /// Takes a QueryExpression and returns an IQueryResult, which pages on through its own
        /// GetNext and GetPrevious.
        /// </summary>
        IQueryResult GetQueryResults(LorriTo.Accomplice.Organizations.FileCabinets.Query.QueryExpression expression);
        /// <summary>
        /// The full-text methods key a document by a long id while IDocument.Id is an int, so an
        /// int id widens implicitly when passed here.
        /// </summary>
        System.Threading.Tasks.Task<bool> GetDocumentHasFullTextHitAsync(long docid, string fulltextsearch);
        bool GetDocumentHasFullTextHit(long docid, string fulltextsearch);
        IDocumentTextContent GetDocumentFullTextShot(long docid);
        System.Threading.Tasks.Task<IDocumentTextContent> GetDocumentFullTextShotAsync(long docid);

        System.Threading.Tasks.Task<IQueryResult> GetQueryResultsAsync(QueryExpression expression);

        IDialog GetAssignedDialog();
        System.Threading.Tasks.Task<IDialog> GetAssignedDialogAsync();
    }
}
