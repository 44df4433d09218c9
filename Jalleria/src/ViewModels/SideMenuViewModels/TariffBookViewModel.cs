using CommunityToolkit.Mvvm.ComponentModel;
using HtmlAgilityPack;

namespace Jalleria.ViewModels.SideMenuViewModels
{
    /// <summary>
    /// The issuer's tariff book, read from its web page and shown in the app.
    /// </summary>
    public partial class TariffBookViewModel : ObservableObject
    {
        private readonly HttpClient _httpClient;

        [ObservableProperty]
        private HtmlNode _content;

        [ObservableProperty]
        private bool _isTariffBookVisible;

        public TariffBookViewModel(IHttpClientFactory httpClientFactory)
        {
            _httpClient = httpClientFactory.CreateClient("JalleriaApi");
        }

        /// <summary>
        /// The page at <paramref name="url"/> as an HTML document; null when the site answers with
        /// an error.
        /// </summary>
        public async Task<HtmlNode> GetTariffBook(string url)
        {
            var response = await _httpClient.GetAsync(url);
            if (!response.IsSuccessStatusCode)
                return null;

            var document = new HtmlDocument();
            document.LoadHtml(await response.Content.ReadAsStringAsync());
            return document.DocumentNode;
        }
    }
}
