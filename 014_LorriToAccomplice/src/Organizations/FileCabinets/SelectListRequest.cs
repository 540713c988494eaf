/*
 * Request for a page of select-list values of one field, with paging, a value prefix and a sort
 * direction.
 */
using LorriTo.Accomplice.Organizations.FileCabinets.Metadata;

namespace LorriTo.Accomplice.Organizations.FileCabinets
{
    public class SelectListRequest
    {
        /// <summary>
        /// Defaults ask for the first 100 entries with no prefix, sorted ascending; Count starts at
        /// 0.
        /// </summary>
        public SelectListRequest(IField field)
        {
            Count = 0;
            Start = 0;
            Limit = 100;
            ValuePrefix = string.Empty;
            SortDirection = LorriTo.Accomplice.Organizations.SortDirection.Ascending;
            Field = field;
        }
        /// <summary>
        /// Keeps every other default and only sets Start.
        /// </summary>
        public SelectListRequest(IField field, int start)
            : this(field)
        {
            Start = start;
        }

        public int Count { get; set; }

        public int Start { get; set; }

        public int Limit { get; set; }

        public string ValuePrefix { get; set; }

        public IField Field { get; set; }

        public SortDirection SortDirection { get; set; }
    }
}
