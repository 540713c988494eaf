/*
 * A serializable sort entry naming a field by database name plus a direction; all constructors
 * chain to the two-argument one.
 */
using System;
using System.Runtime.Serialization;

namespace LorriTo.Accomplice.Organizations.FileCabinets.Query
{
    [Serializable]
    [DataContract]
    public class SortCondition
    {
        /// <summary>
        /// Gives an empty field name and the Default direction.
        /// </summary>
        public SortCondition()
            : this(string.Empty, SortDirection.Default)
        { }

        public SortCondition(string dbname)
            :this(dbname, SortDirection.Default)
        {}
        
        public SortCondition(string dbname, SortDirection sorting)
        {
            FieldDbName = dbname;
            SortDirection = sorting;
        }

        [DataMember]
        public string FieldDbName { get; set; }

        [DataMember]
        public SortDirection SortDirection { get; set; }
    }
}
