/*
 * Holds a document's full text as sections, each made of pages. It can search the text with a
 * pattern. The search runs over the joined text of all pages, so a match can span a page break.
 */
using System.Collections.Generic;
using System.Text;
using LorriTo.Accomplice.Organizations.FileCabinets.Metadata;
using LorriTo.Accomplice.RESTAgent.Extensions;

namespace LorriTo.Accomplice.RESTAgent.Organizations.FileCabinets.Metadata
{
    internal class documenttextcontent : IDocumentTextContent
    {
        public documenttextcontent() : base() {
            this.Sections = new List<ISectionTextContent>();
        }

        public List<ISectionTextContent> Sections { get; internal set; }

        public bool DocumentHasFullTextHit(string searchpattern, bool iscasesensitive = false)
        {
            // FullTextContents is rebuilt on every read, so the property is read once here and the
            // text is joined only once per search.
            string content = this.FullTextContents;
            // Text that is null, empty or only whitespace never matches. Otherwise the negation of
            // iscasesensitive is passed to Like.
            return !string.IsNullOrWhiteSpace(content) && content.Like(searchpattern, !iscasesensitive);
        }

        public string FullTextContents
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                // If Sections is null, the result is an empty string.
                if(this.Sections != null)
                {
                    foreach(ISectionTextContent section in this.Sections)
                    {
                        foreach(IPageTextContent page in section.Pages)
                        {
                            // A space follows each page, trailing one included; pages "a" and "b"
                            // give "a b ".
                            builder.Append(page.Content + " ");
                        }
                    }
                }
                return builder.ToString();
            }
        }
    }
}
