/*
 * A single serializable search condition: a field database name with a list of values, built by
 * two factories.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LorriTo.Accomplice.Organizations.FileCabinets.Query
{
    [Serializable]
    [DataContract]
    public class QueryCondition
    {
        /// <summary>
        /// Produces a one-element Value list holding the single value.
        /// </summary>
        public static QueryCondition Create(string dbname, string value)
        {
            return new QueryCondition()
            {
                Value = new List<string>(){value},
                DbName = dbname
            };
        }

        /// <summary>
        /// Produces a two-element Value list in from, to order; e.g. 1 and 9 give [1, 9].
        /// </summary>
        public static QueryCondition Create(string dbname, string fromvalue, string tovalue)
        {
            return new QueryCondition()
            {
                Value = new List<string>(){fromvalue, tovalue},
                DbName = dbname
            };
        }

        [DataMember]
        public string DbName { get; set; }

        [DataMember]
        public List<string> Value { get; set; }
    }
}
