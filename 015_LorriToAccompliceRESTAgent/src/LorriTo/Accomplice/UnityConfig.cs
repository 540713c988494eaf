/*
 * Registers RestAgent as the IAgent implementation in a Unity container. Registration is skipped
 * when the container is null or already has an IAgent mapping, so an earlier registration wins.
 */
using Unity;
using Unity.Lifetime;

namespace LorriTo.Accomplice
{
    public class UnityConfig : IUnityRegistration
    {
        #region " Constructors "

        public UnityConfig()
        {
        }

        #endregion " Constructors "

        #region " Methods "

        public static UnityConfig Create()
        {
            return new UnityConfig();
        }

        public void Register(IUnityContainer container)
        {
            if (container != null)
            {
                if (!container.IsRegistered<IAgent>())
                {
                    // ContainerControlledLifetimeManager makes the container hand out one
                    // RestAgent instance for every IAgent resolve.
                    container.RegisterType<IAgent, LorriTo.Accomplice.RESTAgent.RestAgent>(
                        new ContainerControlledLifetimeManager()
                    );
                }
            }
        }

        /// <summary>
        /// Performs the same registration as Register without needing a UnityConfig instance.
        /// </summary>
        public static void RegisterAgent(IUnityContainer container)
        {
            if (container != null)
            {
                if (!container.IsRegistered<IAgent>())
                {
                    container.RegisterType<IAgent, LorriTo.Accomplice.RESTAgent.RestAgent>(
                        new ContainerControlledLifetimeManager()
                    );
                }
            }
        }

        #endregion " Methods "
    }
}
