/*
 * A select-list request that also carries a query expression, keeping all base defaults for paging
 * and sort.
 */
using LorriTo.Accomplice.Organizations.FileCabinets.Metadata;
using LorriTo.Accomplice.Organizations.FileCabinets.Query;

namespace LorriTo.Accomplice.Organizations.FileCabinets
{
    public class SelectiveSelectListRequest : SelectListRequest
    {
        public SelectiveSelectListRequest(IField field, QueryExpression selectlistexpression)
            : base(field)
        {
            SelectListExpression = selectlistexpression;
        }
        /// <summary>
        /// Chains to the two-argument constructor, then overrides Start from its base default of 0.
        /// </summary>
        public SelectiveSelectListRequest(IField field, QueryExpression selectlistexpression, int start)
            : this(field, selectlistexpression)
        {
            Start = start;
        }

        public QueryExpression SelectListExpression { get; set; }
    }
}
