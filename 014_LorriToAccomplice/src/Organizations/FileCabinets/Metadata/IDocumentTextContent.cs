/*
 * Holds a document's text per section and as one string; the hit check is case-insensitive unless
 * iscasesensitive is true.
 */
namespace LorriTo.Accomplice.Organizations.FileCabinets.Metadata
{   
    using System.Collections.Generic;

    public interface IDocumentTextContent
    {
        List<ISectionTextContent> Sections
        {get;}

        bool DocumentHasFullTextHit(string searchpattern, bool iscasesensitive = false);

        string FullTextContents
        {get;}
    }
}
