/*
 * Describes a cabinet field update tied to a classification task: the field, its UpdateMode, and
 * separate success and failure text.
 */
namespace LorriTo.Workflows.Classification.Models
{
    using System.Runtime.Serialization;

    [DataContract]
    [System.Serializable()]
    public class CompletionUpdate
    {
        public CompletionUpdate()
        {
            // Field starts as an empty CabinetField rather than null, so callers can set its
            // properties directly.
            this.Field = new CabinetField();
        }

        [DataMember]
        public CabinetField Field { get; set; }

        [DataMember]
        public UpdateMode Mode { get; set; }

        [DataMember]
        public string SuccessValue { get; set; }

        [DataMember]
        public string FailureValue { get; set; }
    }
}
