/*
 * Holds the int document ids a batch update targets, replaced as a whole list.
 */
namespace LorriTo.Accomplice.Organizations.FileCabinets.Metadata
{
    using System.Collections.Generic;

    public interface IBatchUpdateDocumentSource
    {
        List<int> Id
        {
            get;set;
        }
    }
}
