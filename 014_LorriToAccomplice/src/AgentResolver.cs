using System;
using Unity;

namespace LorriTo.Accomplice
{
    /// <summary>
    /// Owns a Unity container: registrations add the agent, Resolve builds registered and
    /// unregistered classes alike.
    /// </summary>
    public class AgentResolver : IDisposable
    {
        private readonly IUnityContainer container = new UnityContainer();

        public IUnityContainer Container => container;

        public void Register(IUnityRegistration registration)
        {
            registration.Register(container);
        }

        public T Resolve<T>()
        {
            return container.Resolve<T>();
        }

        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            if (!IsDisposed)
            {
                IsDisposed = true;
                container.Dispose();
            }
        }
    }
}
