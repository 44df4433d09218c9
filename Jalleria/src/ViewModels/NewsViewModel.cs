/*
 * Loads news from IPublicApiService into an observable collection for a list. A tap navigates to
 * NewsDetailsView and passes the tapped item under the "News" key, which is the key
 * NewsDetailsViewModel reads.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.ObjectModel;
using Jalleria.Common;
using Jalleria.Models;
using Jalleria.Service;
using Jalleria.Views;

namespace Jalleria.ViewModels
{
    public class NewsViewModel : ObservableObject
    {
        private readonly IPublicApiService _publicApiService;
        private readonly INavigationService _navigationService;
        public Command<object> TappedCommand { get; set; }

        public ObservableCollection<News> News { get; set; } = new ObservableCollection<News>();
        public NewsViewModel(IPublicApiService publicApiService, INavigationService navigationService)
        {
            _publicApiService = publicApiService;
            _navigationService = navigationService;
            TappedCommand = new Command<object>(TappedCommandMethod);
        }

        /// <summary>
        /// The list is cleared only after GetNews returns, so old items stay visible until the new
        /// data arrives. If the call throws, the list is left as it was.
        /// </summary>
        public async Task fetchData()
        {
            var news = await _publicApiService.GetNews();
            News.Clear();
            foreach (var item in news)
            {
                News.Add(item);
            }
        }

        private async void TappedCommandMethod(object obj)
        {
            var dataItem = (obj as Syncfusion.Maui.ListView.ItemTappedEventArgs).DataItem as News;

            await _navigationService.NavigateToAsync("NewsDetailsView", new Dictionary<string, object>() { { "News", dataItem } });
        }
    }
}
