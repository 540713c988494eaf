/*
 * Holds the pages of one section and searches them one page at a time.
 */
using System.Collections.Generic;
using LorriTo.Accomplice.Organizations.FileCabinets.Metadata;

namespace LorriTo.Accomplice.RESTAgent.Organizations.FileCabinets.Metadata
{
    internal class sectiontextcontent : ISectionTextContent
    {
        public sectiontextcontent() : base() { this.Pages = new List<IPageTextContent>(); }
        public List<IPageTextContent> Pages { get; internal set; }

        public bool SectionHasFullTextHit(string searchpattern, bool iscasesensitive = false)
        {
            if(this.Pages != null)
            {
                foreach(IPageTextContent page in this.Pages)
                {
                    // Returns on the first page that matches. Because each page is tested alone, a
                    // pattern that spans two pages is not found here, although it can be found at
                    // document level.
                    if (page.PageHasFullTextHit(searchpattern, iscasesensitive)) { return true; }
                }
            }
            // A null or empty page list, or no matching page, gives false.
            return false;
        }
    }
}
