/*
 * Holds the list of document ids that a batch update acts on; the list starts empty so callers can
 * add ids straight away.
 */
using System.Collections.Generic;
using LorriTo.Accomplice.Organizations.FileCabinets.Metadata;

namespace LorriTo.Accomplice.RESTAgent.Organizations.FileCabinets.Metadata
{
    internal class batchupdatedocumentsource : TraceableBase, IBatchUpdateDocumentSource
    {
        public batchupdatedocumentsource() : base()
        {
            this.Id = new List<int>();
        }

        public List<int> Id { get; set; }
    }
}
