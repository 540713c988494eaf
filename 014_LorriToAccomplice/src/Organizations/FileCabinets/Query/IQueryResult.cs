/*
 * Describes a query result: its documents, a HasMore flag, a count, a title and a time stamp.
 * GetNext, GetPrevious, GetFirst and GetAllResults each return another IQueryResult, so a caller
 * pages by chaining calls. ToDataTable lays the items out as a DataTable using a given result
 * dialog.
 */
namespace LorriTo.Accomplice.Organizations.FileCabinets.Query
{
    using LorriTo.Accomplice.Organizations.FileCabinets.Documents;
    using System;
    using System.Collections.Generic;
    using LorriTo.Accomplice.Organizations.FileCabinets.Metadata;
    using System.Threading.Tasks;
    using System.Data;
    /// <summary>
    /// Bundles a count with HasMore, so a caller reads the number together with whether more
    /// results follow.
    /// </summary>
    public interface ICountPlus
    {

        Boolean HasMore
        { get;}

        int Count
        { get;}
    }

    public interface IQueryResult : LorriTo.Accomplice.customs.ILoadable
    {
        bool HasMore { get; }
        List<IDocument> Items { get; }

        IDocument FindDocumentById(int id);
        Task<IDocument> FindDocumentByIdAsync(int id);
        ICountPlus Count { get; }
        string Title { get; }
        DateTime TimeStamp { get; }
        DataTable ToDataTable(Dialogs.IDialog resultdialog);
        Task<DataTable> ToDataTableAsync(Dialogs.IDialog resultdialog);

        IQueryResult GetAllResults();
        Task<IQueryResult> GetAllResultsAsync();

        IQueryResult GetNext();
        Task<IQueryResult> GetNextAsync();
        IQueryResult GetPrevious();
        Task<IQueryResult> GetPreviousAsync();
        IQueryResult GetFirst();
        Task<IQueryResult> GetFirstAsync();

        IBatchUpdateProcess CreateBatchUpdateRequest();

        /// <summary>
        /// Unlike CreateBatchUpdateRequest, which returns a full process, this takes only the data
        /// part and no document source.
        /// </summary>
        IBatchUpdateResults BatchUpdateIndexFields(IBatchUpdateProcessData request);
        Task<IBatchUpdateResults> BatchUpdateIndexFieldsAsync(IBatchUpdateProcessData request);
    }
}
