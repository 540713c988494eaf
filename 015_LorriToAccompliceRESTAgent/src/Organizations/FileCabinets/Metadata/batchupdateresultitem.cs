/*
 * Pairs one document with the error message from its batch update; both values are read-only from
 * outside the class.
 */
using LorriTo.Accomplice.Organizations.FileCabinets.Documents;
using LorriTo.Accomplice.Organizations.FileCabinets.Metadata;

namespace LorriTo.Accomplice.RESTAgent.Organizations.FileCabinets.Metadata
{
    internal class batchupdateresultitem : TraceableBase, IBatchUpdateResultItem
    {
        public IDocument Document { get; private set; }

        public string ErrorMessage { get; private set; }
    }
}
