/*
 * Holds the text of one page and checks it against a search pattern.
 */
using LorriTo.Accomplice.Organizations.FileCabinets.Metadata;
using LorriTo.Accomplice.RESTAgent.Extensions;

namespace LorriTo.Accomplice.RESTAgent.Organizations.FileCabinets.Metadata
{
    internal class pagetextcontent : IPageTextContent
    {
        public pagetextcontent() : base() { }
        public pagetextcontent(string contents) : base() { this.Content = contents; }

        public string Content { get; internal set; }

        public bool PageHasFullTextHit(string searchpattern, bool iscasesensitive = false)
        {
            // A page whose content is null, empty or only whitespace never matches. Otherwise the
            // negation of iscasesensitive goes to Like, as at document level.
            return !string.IsNullOrWhiteSpace(this.Content) && this.Content.Like(searchpattern, !iscasesensitive);
        }
    }
}
