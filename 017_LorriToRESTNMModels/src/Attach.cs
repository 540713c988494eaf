/*
 * Holds the settings for attaching documents to a mail: whether to send attachments, a field name,
 * whether to include annotations, a separated list of document ids, a file location and three mode
 * flags. The constructor fills in defaults, and DocIdsList parses DocIds again on every read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LorriTo.REST.NM.Models
{
    [System.Serializable()]
    public class Attach
    {
        public Attach()
        {
            SendAttachment = false;
            AttachFieldName = "DWDOCID";
            IncludeAnnotations = true;
            DocIds = "";
            SplitChar = ',';
            FileLocation = "";

            Standard = false;
            DocID = false;
            FilePath = false;
        }

        
        public bool SendAttachment { get; set; }
        public string AttachFieldName { get; set; }
        public bool IncludeAnnotations { get; set; }

        //DocLink
        public string DocIds { get; set; }
        public char SplitChar { get; set; }
        public List<int> DocIdsList
        {
            get
            {
                if(!string.IsNullOrWhiteSpace(DocIds))
                {
                    // Splits on SplitChar, removes the spaces in each piece and converts it; for
                    // example "12, 7" with ',' gives [12, 7]. A piece that is not an integer,
                    // including the empty piece left by a trailing separator, makes
                    // Convert.ToInt32 throw a FormatException.
                    return DocIds.Split(SplitChar).Select(m => Convert.ToInt32(m.Replace(" ",""))).ToList();
                }
                // A new list is built on each read, so changing the returned list never changes
                // DocIds.
                return new List<int>();
            }
        }

        //FilePath
        public string FileLocation { get; set; }


        public bool Standard { get; set; }

        public bool DocID { get; set; }

        public bool FilePath { get; set; }
    }
}
