using Jalleria.Models;
using Jalleria.Models.Oryx;
using Jalleria.Models.SalePlaces;

namespace Jalleria.Service
{
    /// <summary>
    /// Public content of the portal: promotions, news, ATMs and branches, sale places, card
    /// offers, Oryx packages and the latest app versions. Needs no login.
    /// </summary>
    public interface IPublicApiService
    {
        Task<List<Models.Action>> GetActions();
        Task<List<News>> GetNews();
        Task<List<AtmBranch>> GetAtmBranches();
        Task<List<Category>> GetSalePlaceCategories();
        Task<List<SalePlace>> GetSalePlaces(int subcategoryId);
        Task<SalePlace> GetSalePlaceById(long id);
        Task<List<Card>> GetCards();
        Task<List<OryxPackage>> GetOryxPackages();
        Task<List<OryxMyPackage>> GetOryxBuyedPackages(int personId);
        Task<AppVersion> GetLatestVersioniOS();
        Task<AppVersion> GetLatestVersionAndroid();
    }
}
