/*
 * Holds a section's text as a list of pages and checks it for a pattern, case-insensitive unless
 * iscasesensitive is true.
 */
namespace LorriTo.Accomplice.Organizations.FileCabinets.Metadata
{
    using System.Collections.Generic;

    public interface ISectionTextContent
    {
        List<IPageTextContent> Pages
        {get;}

        bool SectionHasFullTextHit(string searchpattern, bool iscasesensitive = false);
    }
}
