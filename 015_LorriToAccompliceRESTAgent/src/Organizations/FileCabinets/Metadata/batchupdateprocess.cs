/*
 * Builds the request for a batch update: a settings object plus the source of document ids. The
 * query-result constructor fills the source with each document's id, once per id.
 */
using LorriTo.Accomplice.Organizations.FileCabinets.Documents;
using LorriTo.Accomplice.Organizations.FileCabinets.Metadata;
using LorriTo.Accomplice.Organizations.FileCabinets.Query;

namespace LorriTo.Accomplice.RESTAgent.Organizations.FileCabinets.Metadata
{
    internal class batchupdateprocess : TraceableBase, IBatchUpdateProcess
    {
        public batchupdateprocess() : base()
        {
            this.Data = new batchupdateprocessdata();
            this.Source = new batchupdatedocumentsource();
        }

        /// <summary>
        /// Runs the parameterless constructor first so that Source and its id list exist before the
        /// loop adds to them.
        /// </summary>
        internal batchupdateprocess(IQueryResult results) : this()
        {
            foreach (IDocument doc in results.Items)
            {
                // Skips ids already present, so a result listing document 5 twice yields the list
                // [5].
                if (!this.Source.Id.Contains(doc.Id)) { this.Source.Id.Add(doc.Id); }
            }
        }

        public IBatchUpdateProcessData Data { get; set; }
        public IBatchUpdateDocumentSource Source { get; set; }
    }
}
