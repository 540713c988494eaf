/*
 * Serializable group with a name, an ID that starts at -1, and the integer IDs of its users, which
 * start as an empty list.
 */
using System.Collections.Generic;

namespace LorriTo.REST.NM.Models
{
    [System.Serializable]
    public class NMGroup
    {
        public NMGroup()
        {
            Name = "";
            ID = -1;
            UserIds = new List<int>();
        }

        public string Name { get; set; }
        public int ID { get; set; }
        public List<int> UserIds { get; set; }
    }
}
