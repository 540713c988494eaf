/*
 * Describes a client agent that connects to a service host with credentials, reports connection
 * state and the current user, lists and fetches organizations, and disconnects. Most operations
 * come as a blocking call paired with a Task-returning one. It also carries descriptive strings
 * and a generic RegisterType and Resolve pair for mapping and obtaining implementations.
 */
using LorriTo.Accomplice.Organizations;
using LorriTo.Accomplice.Security;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LorriTo.Accomplice
{
    public interface IAgent: IDisposable
    {
        string BaseUriWithPort { get; }
        string BaseUriWithoutPort { get; }
        IProxy Proxy { get; }
        bool IsConnected { get; }
        AuthenticatedEventArgs Connect(ServiceHost service, Credential credentials);
        Task<AuthenticatedEventArgs> ConnectAsync(ServiceHost service, Credential credentials);
        List<AuthenticationType> GetAuthenticationTypesForDropDown();
        IAuthenticatedUser CurrentUser { get; }
        void Disconnect();
        Task DisconnectAsync();
        List<IOrganization> GetOrganizations();
        Task<List<IOrganization>> GetOrganizationsAsync();
        IOrganization GetOrganization(string id);
        Task<IOrganization> GetOrganizationAsync(string id);
        string Title { get; }
        string Description { get; }
        string Manufacturer { get; }
        string Version { get; }

        void RegisterType<TFrom, TTo>();
        T Resolve<T>();
    }
}
