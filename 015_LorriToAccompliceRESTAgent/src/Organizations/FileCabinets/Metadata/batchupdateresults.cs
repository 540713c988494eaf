/*
 * Gathers the per-document outcomes of a batch update together with the count of successes.
 */
using System.Collections.Generic;
using LorriTo.Accomplice.Organizations.FileCabinets.Metadata;

namespace LorriTo.Accomplice.RESTAgent.Organizations.FileCabinets.Metadata
{
    internal class batchupdateresults : TraceableBase, IBatchUpdateResults
    {
        public List<IBatchUpdateResultItem> Results { get; private set; }

        public int SuccessCount { get; private set; }
    }
}
