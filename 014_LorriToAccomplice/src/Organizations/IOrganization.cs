/*
 * Describes a loadable organization by id and name, giving access to its file cabinets and baskets
 * either as full lists or as single items looked up by string id, each with a blocking and a
 * Task-returning form, plus descriptive details such as addresses, administrator, mail and system
 * number.
 */
using LorriTo.Accomplice.Organizations.Baskets;
using LorriTo.Accomplice.Organizations.FileCabinets;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LorriTo.Accomplice.Organizations
{
    public interface IOrganization : LorriTo.Accomplice.customs.ILoadable
    {
        string Id { get; }
        string Name { get; }
        List<ICabinet> GetFileCabinets();
        Task<List<ICabinet>> GetFileCabinetsAsync();
        ICabinet GetFileCabinet(string id);
        Task<ICabinet> GetFileCabinetAsync(string id);
        List<IBasket> GetBaskets();
        Task<List<IBasket>> GetBasketsAsync();
        IBasket GetBasket(string id);
        Task<IBasket> GetBasketAsync(string id);
        List<string> AddressLines { get; }
        string Administrator { get; }
        List<string> CompanyNames { get; }
        string EMail { get; }
        string OrganizationType { get; }
        string RuntimeVersion { get; }
        string SystemNumber { get; }
    }
}
