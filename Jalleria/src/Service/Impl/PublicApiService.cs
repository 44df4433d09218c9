using AutoMapper;
using Jalleria.Dto;
using Jalleria.Models;
using Jalleria.Models.Oryx;
using Jalleria.Models.SalePlaces;
using Newtonsoft.Json;

namespace Jalleria.Service.Impl
{
    /// <summary>
    /// Reads the portal's public api.aspx, which picks its answer by the endpoint query value.
    /// Wrapped answers are mapped from their DTOs to the models; a failed request throws.
    /// </summary>
    public class PublicApiService : IPublicApiService
    {
        private readonly HttpClient _httpClient;
        private readonly IMapper _mapper;

        public PublicApiService(IHttpClientFactory httpClientFactory, IMapper mapper)
        {
            _httpClient = httpClientFactory.CreateClient("JalleriaApi");
            _mapper = mapper;
        }

        public async Task<List<Models.Action>> GetActions()
        {
            var wrapper = await Get<ActionWrapper>("actions");
            return _mapper.Map<List<Models.Action>>(wrapper.Actions);
        }

        public async Task<List<News>> GetNews()
        {
            var wrapper = await Get<NewsWrapper>("news");
            return _mapper.Map<List<News>>(wrapper.News);
        }

        public async Task<List<AtmBranch>> GetAtmBranches()
        {
            var wrapper = await Get<AtmBranchesWrapper>("atms");
            return _mapper.Map<List<AtmBranch>>(wrapper.AtmsBranches);
        }

        public async Task<List<Category>> GetSalePlaceCategories()
        {
            var wrapper = await Get<CategoryWrapper>("categories");
            return _mapper.Map<List<Category>>(wrapper.Categories);
        }

        public async Task<List<SalePlace>> GetSalePlaces(int subcategoryId)
        {
            var wrapper = await Get<HeadquarterWrapper>("headquarters&subcategory_id=" + subcategoryId);
            return _mapper.Map<List<SalePlace>>(wrapper.Headquarters);
        }

        public async Task<SalePlace> GetSalePlaceById(long id)
        {
            var wrapper = await Get<SalePlaceDetailsWrapper>("headquarter&id=" + id);
            return _mapper.Map<SalePlace>(wrapper.Headquarter);
        }

        public async Task<List<Card>> GetCards()
        {
            var wrapper = await Get<CardWrapper>("cards");
            return _mapper.Map<List<Card>>(wrapper.Cards);
        }

        /// <summary>
        /// Packages come as a bare list; the "_image" key carries the image file name.
        /// </summary>
        public Task<List<OryxPackage>> GetOryxPackages()
        {
            return Get<List<OryxPackage>>("oryx-packages");
        }

        /// <summary>
        /// Every package the person has bought, whatever its status.
        /// </summary>
        public Task<List<OryxMyPackage>> GetOryxBuyedPackages(int personId)
        {
            return Get<List<OryxMyPackage>>("oryx-my-packages&person_id=" + personId);
        }

        public Task<AppVersion> GetLatestVersioniOS()
        {
            return Get<AppVersion>("app-version&platform=ios");
        }

        public Task<AppVersion> GetLatestVersionAndroid()
        {
            return Get<AppVersion>("app-version&platform=android");
        }

        /// <summary>
        /// Asks for one endpoint, e.g. "headquarter&amp;id=5", and reads the JSON answer as T.
        /// </summary>
        private async Task<T> Get<T>(string endpoint)
        {
            var response = await _httpClient.GetAsync($"{Constants.PUBLIC_API_URL}?endpoint={endpoint}");
            response.EnsureSuccessStatusCode();
            return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
        }
    }
}
