/*
 * Groups query conditions and sort conditions under one operator that joins the conditions.
 */
using LorriTo.Accomplice.Organizations.FileCabinets.Query;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LorriTo.Accomplice.Organizations.FileCabinets.Query
{
    [Serializable]
    [DataContract]
    public class QueryExpression
    {
        /// <summary>
        /// Starts with empty lists and And; DataContractSerializer does not run constructors, so a
        /// deserialized instance can carry null lists when the data lacks them.
        /// </summary>
        public QueryExpression()
        {
            Conditions = new List<QueryCondition>();
            Sorting = new List<SortCondition>();
            QueryOperation = QueryExpressionOperation.And;
        }

        [DataMember]
        public List<QueryCondition> Conditions { get; set; }
        [DataMember]
        public List<SortCondition> Sorting { get; set; }
        [DataMember]
        public QueryExpressionOperation QueryOperation { get; set; }
    }
}
