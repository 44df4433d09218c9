/*
 * Holds the card list shown in a Syncfusion list view and opens a card's details on tap. fetchData
 * replaces Cards with the public API's result and rewrites image URLs to https. TappedCommand
 * passes the tapped Card under the "Card" key, which CardDetailsViewModel's QueryProperty
 * receives.
 */
using System.Collections.ObjectModel;
using System.Net.Http.Headers;
using Syncfusion.Maui.ListView;
using Jalleria.Service;
using CommunityToolkit.Mvvm.ComponentModel;
using MobileApi;
using Newtonsoft.Json;
using Jalleria.Models;

namespace Jalleria.ViewModels
{
	public partial class CardsViewModel : ObservableObject
	{

		private readonly IPublicApiService _publicApiService;
		private readonly INavigationService _navigationService;
		Command<object> tappedCommand;
		public Command<object> TappedCommand { get => tappedCommand; set => tappedCommand = value; }
		public ObservableCollection<Card> Cards { get; set; } = new();

		public CardsViewModel(IPublicApiService publicApiService, INavigationService navigationService)
		{
			_publicApiService = publicApiService;
			_navigationService = navigationService;
			TappedCommand = new(TappedCommandMethod);
		}

		public async Task fetchData()
		{
			var result = await _publicApiService.GetCards();
			// Clearing before refilling keeps repeated calls from duplicating cards.
			Cards.Clear();
			foreach (var card in result)
			{
				card.ImageUrl = card.ImageUrl.Replace("http://", "https://");
				card.Image2Url = card.Image2Url.Replace("http://", "https://");
				Cards.Add(card);
			}
		}

		/// <summary>
		/// async void, so a navigation failure is never observed by the caller.
		/// </summary>
		async private void TappedCommandMethod(object obj)
		{
			// Expects Syncfusion ItemTappedEventArgs. Any other argument leaves cardArgs null, and
			// the next line throws.
			var cardArgs = (obj as Syncfusion.Maui.ListView.ItemTappedEventArgs);
			var card = cardArgs.DataItem as Card;
			var parameters = new Dictionary<string, object>
			{
				{ "Card", card }
			};
			await _navigationService.NavigateToAsync("CardDetailsView", parameters);
		}
	}
}
