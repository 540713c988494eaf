/*
 * Read-only profile of a signed-in user: admin flag, database, name, organization, default basket,
 * email, out-of-office state, password expiry notice and booked license.
 */
namespace LorriTo.Accomplice.Security
{
    public interface IAuthenticatedUser
    {
        bool IsAdministrator { get; }
        string DBName { get; }
        string Name { get; }
        string Organization { get; }
        string DefaultWebBasket { get; }
        string Email { get; }
        bool IsOutOfOffice { get; }
        string PasswordExpireNotification { get; }
        string BookedLicense { get; }
    }
}
