/*
 * Lets a component add its own type registrations to a given Unity container.
 */
using Unity;

namespace LorriTo.Accomplice
{
    public interface IUnityRegistration
    {
        void Register(IUnityContainer container);
    }
}
