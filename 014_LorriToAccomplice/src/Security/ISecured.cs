/*
 * One method that returns a password from the implementing object as a plain string.
 */
namespace LorriTo.Accomplice.Security
{
    public interface ISecured
    {
        string GetSecuredPassword();
    }
}
