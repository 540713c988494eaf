/*
 * Reports a batch update's outcome as one item per document, each with an error message string,
 * plus an int count of successes.
 */
namespace LorriTo.Accomplice.Organizations.FileCabinets.Metadata
{
    using LorriTo.Accomplice.Organizations.FileCabinets.Documents;
    using System.Collections.Generic;

    public interface IBatchUpdateResultItem
    {
        LorriTo.Accomplice.Organizations.FileCabinets.Documents.IDocument Document
        {get;}
        string ErrorMessage
        {get;}
    }

    public interface IBatchUpdateResults
    {
        List<IBatchUpdateResultItem> Results
        {get;}
        int SuccessCount
        {get;}
    }
}
