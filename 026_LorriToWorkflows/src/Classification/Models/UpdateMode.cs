/*
 * Enum marked for data-contract serialization that selects which outcomes trigger an update; None
 * triggers none.
 */
namespace LorriTo.Workflows.Classification.Models
{
	using System.Runtime.Serialization;

    /// <summary>
    /// How/when to update workflow
    /// </summary>
    [DataContract]
    public enum UpdateMode
    {
        [EnumMember]
        None,
        [EnumMember]
        OnSuccess,
        [EnumMember]
        OnFailure,
        [EnumMember]
        OnSuccessOrFailure
    }
}
