/*
 * Holds one page's text and checks it for a pattern, case-insensitive by default.
 */
namespace LorriTo.Accomplice.Organizations.FileCabinets.Metadata
{

    public interface IPageTextContent
    {
        string Content
        {get;}

        bool PageHasFullTextHit(string searchpattern, bool iscasesensitive = false);

    }
}
