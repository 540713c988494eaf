/*
 * Carries the outcome of one import run: success flag, count, ID strings, source and destination
 * names, paging and usage counters, and collected exceptions.
 */
using System;
using System.Collections.Generic;

namespace LorriTo.REST.TI.ImportJobObject  
{
    public class ImportResult 
    {
        public ImportResult()
        {
            Succeeded = false;
            // Starts at -1, so a count never set can be told from zero imported.
            Count = -1;
            ImportedIDs = "";
            SkippedIDs = "";
            SourceName = "";
            DestName = "";
        }
        public bool Succeeded { get; set; }
        public int Count { get; set; }
        public string ImportedIDs { get; set; }
        public string SkippedIDs { get; set; }
        /// <summary>
        /// Not set in the constructor, so it stays null, unlike the other ID strings.
        /// </summary>
        public string FailedIDs { get; set; }
        public string SourceName { get; set; }
        public string DestName { get; set; }
        public bool HasMore { get; set; } 
        public int UsesLeft { get; set; } = -1;
        public List<Exception> exception { get; set; } = new List<Exception>();

        public override string ToString()
        {
            // Shows only Succeeded and Count, e.g. "Succeeded: True , Imported Count: 5".
            return string.Format("Succeeded: {0} , Imported Count: {1}", Succeeded, Count);
        }
    }
}
