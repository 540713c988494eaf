/*
 * Empty data-contract type with only a no-op constructor, so it serializes with no data members.
 */
namespace LorriTo.Workflows.Classification.Models
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ClassificationSearch
    {
        #region *** Constructor ***
        public ClassificationSearch()
        {
        }
        #endregion
    }
}
