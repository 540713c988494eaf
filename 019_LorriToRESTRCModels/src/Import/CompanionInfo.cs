using System;

namespace LorriTo.REST.RC.Models.Import
{
    /// <summary>
    /// The companion (.rcsys) written beside an uploaded file: the document it became and when it was
    /// last copied, so that an unchanged file is not uploaded again and a changed one is checked in.
    /// </summary>
    [Serializable]
    public class CompanionInfo
    {
        public string CompanionPath { get; set; }
        public int DWDocId { get; set; }
        public DateTime LastCopied { get; set; }

        public void UpdateDocIdAndLastCopied(int docId)
        {
            DWDocId = docId;
            LastCopied = DateTime.Now;
        }
    }
}
