/*
 * Holds a count plus a flag for whether more items follow; only this assembly can change either
 * after construction.
 */
using LorriTo.Accomplice.Organizations.FileCabinets.Query;

namespace LorriTo.Accomplice.RESTAgent.Organizations.FileCabinets.Query
    {
    internal class countplus : ICountPlus
        {
        public countplus(int count,bool hasmore)
            {
            this.Count = count;
            this.HasMore = hasmore;
            }
        public bool HasMore { get; internal set; }

        public int Count { get; internal set; }
        }
    }
