/*
 * Outcome codes carried by encryption results and exceptions; None is the unset default.
 */
namespace LorriTo.Workflows.Classification.Models
{
    public enum EncryptorStatus
    {
        None        = 0,
        Failed      = 1,
        Success     = 2,
    }
}
