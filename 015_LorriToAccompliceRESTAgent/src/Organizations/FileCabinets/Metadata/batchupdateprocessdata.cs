/*
 * Carries the settings for a batch update: whether to stop on the first error, which index fields
 * to write, the store dialog id and the batch size.
 */
using System.Collections.Generic;
using LorriTo.Accomplice.Organizations.FileCabinets.Metadata;

namespace LorriTo.Accomplice.RESTAgent.Organizations.FileCabinets.Metadata
{

    internal class batchupdateprocessdata : TraceableBase, IBatchUpdateProcessData
    {
        public batchupdateprocessdata() : base()
        {
        }

        public bool BreakOnError { get; set; }

        public List<IIndexField> Fields { get; set; }

        public string StoreDialogId { get; set; }

        public int BatchSize { get; set; }
    }
}
