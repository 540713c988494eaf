/*
 * Describes a file cabinet and the ways into it. From a cabinet a caller reaches result, search,
 * info and store dialogs, each fetched as a whole list or by string id, with store dialogs typed
 * as IStoreDialog. Batch updates follow a create-then-put order: CreateBatchUpdate yields an
 * IBatchUpdateProcess that the caller fills and passes to PutBatchUpdate, which returns
 * per-document results. ISelectList hands out select-list values in batches through GetNext.
 */
namespace LorriTo.Accomplice.Organizations.FileCabinets
{
    using Dialogs;
    using System.Collections.Generic;
    using LorriTo.Accomplice.Organizations.FileCabinets.Metadata;
    using LorriTo.Accomplice.Organizations.FileCabinets.Query;

    public interface ICabinet : LorriTo.Accomplice.customs.ILoadable
    {
        string Id { get; }
        string Name { get; }
        string Color { get; }
        bool Default { get; }
        List<LorriTo.Accomplice.Organizations.FileCabinets.Metadata.ICabinetField> Fields { get; }
        bool AddIndexEntriesUpperCase{ get; }
        bool Usable { get; }
        List<Right> Rights { get; }

        /// <summary>
        /// The value is typed as object, so any value compiles here whatever fieldtype says.
        /// </summary>
        IIndexField CreateIndexField(string DbName, object value, FieldType fieldtype);

        ISelectList GetSelectList(SelectListRequest request);
        System.Threading.Tasks.Task<ISelectList> GetSelectListAsync(SelectListRequest request);

        ISelectList GetSelectiveSelectList(SelectiveSelectListRequest request);
        System.Threading.Tasks.Task<ISelectList> GetSelectiveSelectListAsync(SelectiveSelectListRequest request);

        /// <summary>
        /// Each dialog kind has four lookups: the full list, or one dialog by its string id, each
        /// blocking or as a Task.
        /// </summary>
        List<IDialog> GetResultDialogs();
        System.Threading.Tasks.Task<List<IDialog>> GetResultDialogsAsync();
        IDialog GetResultDialog(string id);
        System.Threading.Tasks.Task<IDialog> GetResultDialogAsync(string id);

        List<IDialog> GetSearchDialogs();
        System.Threading.Tasks.Task<List<IDialog>> GetSearchDialogsAsync();
        IDialog GetSearchDialog(string id);
        System.Threading.Tasks.Task<IDialog> GetSearchDialogAsync(string id);

        List<IDialog> GetInfoDialogs();
        System.Threading.Tasks.Task<List<IDialog>> GetInfoDialogsAsync();
        IDialog GetInfoDialog(string id);
        System.Threading.Tasks.Task<IDialog> GetInfoDialogAsync(string id);

        List<IStoreDialog> GetStoreDialogs();
        System.Threading.Tasks.Task<List<IStoreDialog>> GetStoreDialogsAsync();
        IStoreDialog GetStoreDialog(string id);
        System.Threading.Tasks.Task<IStoreDialog> GetStoreDialogAsync(string id);

        /// <summary>
        /// Takes no expression, unlike IDialog.GetQueryResults, which needs a QueryExpression.
        /// </summary>
        IQueryResult GetQueryResults();
        System.Threading.Tasks.Task<IQueryResult> GetQueryResultsAsync();

        /// <summary>
        /// Returns an empty process for the caller to fill with a Source of document ids and Data
        /// settings before handing it to PutBatchUpdate.
        /// </summary>
        IBatchUpdateProcess CreateBatchUpdate();
        IBatchUpdateResults PutBatchUpdate(IBatchUpdateProcess request);
        System.Threading.Tasks.Task<IBatchUpdateResults> PutBatchUpdateAsync(IBatchUpdateProcess request);
    }

    public interface ISelectList
    {
        List<string> Value {get;}

        /// <summary>
        /// GetNext takes no argument, so it moves on from state the list keeps between calls.
        /// </summary>
        List<string> GetNext();
        System.Threading.Tasks.Task<List<string>> GetNextAsync();
    }
}
