/*
 * Carries the inputs of one store operation in a single object: the document to store, how source
 * fields map to destination fields, a cancellation token, a callback for status text, and flags
 * for keeping annotations and converting to PDF.
 */
using LorriTo.Accomplice.Organizations.FileCabinets.Metadata;
using LorriTo.Accomplice.Organizations.FileCabinets.Documents;
using System;
using System.Collections.Generic;
using System.Threading;

namespace LorriTo.Accomplice.Organizations.FileCabinets.Dialogs
{
    public class StoreParameter
    {
        /// <summary>
        /// Leaves references null, both flags false and the token at its default value, which is
        /// never canceled.
        /// </summary>
        public StoreParameter()
        {}
        public StoreParameter(IDocument sd, List<FieldExportMap> fm, CancellationToken t, Action<string> acts, bool ka, bool ctpdf)
        {
            storedoc = sd;
            fieldmappings = fm;
            token = t;
            actionstatus = acts;
            keepannotations = ka;
            converttopdf = ctpdf;
        }

        public IDocument storedoc { get; set; }

        public List<FieldExportMap> fieldmappings { get; set; }

        public CancellationToken token { get; set; }

        public Action<string> actionstatus { get; set; }

        public bool keepannotations { get; set; }

        //convert File to PDF
        public bool converttopdf { get; set; }


    }
}
