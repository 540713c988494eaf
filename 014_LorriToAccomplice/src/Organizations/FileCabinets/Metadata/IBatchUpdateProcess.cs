/*
 * Pairs a batch update's document source with its settings: whether to stop on error, the batch
 * size, the index fields to write and a store dialog id. Every property is settable.
 */
namespace LorriTo.Accomplice.Organizations.FileCabinets.Metadata
{
    using System.Collections.Generic;
    public interface IBatchUpdateProcess
    {
        IBatchUpdateDocumentSource Source
        {get;set;}
        IBatchUpdateProcessData Data
        {get;set;}
    }

    public interface IBatchUpdateProcessData
    {
        bool BreakOnError
        {get;set;}
        int BatchSize
        {get;set;}
        List<IIndexField> Fields
        {get;set;}
        string StoreDialogId 
        {get;set;}
    }
}
