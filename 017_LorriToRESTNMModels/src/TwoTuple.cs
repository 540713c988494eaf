/*
 * Serializable pair of strings, Item1 and Item2, plus an IsDropdown flag and a Value set by the
 * alternative constructor; NamedIntegration reads Item1 as a field name and Item2 as its query
 * value.
 */
namespace LorriTo.REST.NM.Models
{
    namespace App
    {
        [System.Serializable]
        public class TwoTuple
        {
            /// <summary>
            /// This constructor leaves Item1 and Item2 null, while the other two set every member
            /// they are not given to false or an empty string.
            /// </summary>
            public TwoTuple()
            {
                IsDropdown = false;
                Value = "";
            }
            public TwoTuple(bool in_IsDropdown, string in_Value)
            {
                IsDropdown = in_IsDropdown;
                Value = in_Value;
                Item1 = "";
                Item2 = "";
            }
            public TwoTuple(string in_Item1, string in_Item2)
            {
                IsDropdown = false;
                Value = "";
                Item1 = in_Item1;
                Item2 = in_Item2;
            }
            public bool IsDropdown { get; set; }
            public string Value { get; set; }
            public string Item1 { get; set; }
            public string Item2 { get; set; }
        }
    }
}
