/*
 * Shows one card's details and lets the signed-in user request that card by email. The constructor
 * reads the stored "AccessToken" value, which is login-response JSON, deserializes it into a
 * LoginJwtResponseDto and adds its Jwt as a bearer header on this instance's "MobileApi" client.
 * ApplyForCard reads the same stored JSON again, checks the user's PersonCards against the shown
 * card, and only then sends the request through swaggerClient. Card arrives as a Shell query
 * parameter, and IsOpen is cleared by Close and after a successful request.
 */
using System.Net.Http.Headers;
using CommunityToolkit.Maui;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Jalleria.Models;
using Jalleria.Models.Cards;
using Jalleria.Resources;
using Jalleria.Service;
using MobileApi;
using Newtonsoft.Json;
using Syncfusion.Maui.ListView;

namespace Jalleria.ViewModels
{
	[QueryProperty(nameof(Card), nameof(Card))]
	public partial class CardDetailsViewModel : ObservableObject
	{
		/// <summary>
		/// Filled from the "Card" navigation query parameter by the QueryProperty attribute;
		/// ApplyForCard reads its Name, so it must be set before that command runs.
		/// </summary>
		[ObservableProperty]
		private Card _card;

		[ObservableProperty]
		private bool _isOpen;

		private readonly IHttpClientFactory _httpClientFactory;

		private HttpClient _httpClient;

		private readonly IAlertService _alertService;

		public CardDetailsViewModel(IHttpClientFactory httpClientFactory, IAlertService alertService)
		{
			_httpClientFactory = httpClientFactory;
			_httpClient = httpClientFactory.CreateClient("MobileApi");
			_alertService = alertService;

			try
			{
				// Blocks on the secure-storage read. If reading or parsing fails, the catch only
				// shows the message as a toast, and the client is left without an Authorization
				// header.
				var token = Microsoft.Maui.Storage.SecureStorage.GetAsync("AccessToken").Result;
				var jwtDeserializedObj = JsonConvert.DeserializeObject<LoginJwtResponseDto>(token);
				_httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + jwtDeserializedObj.Jwt);
			}
			catch (Exception ex)
			{
				var cancellationTokenSource = new CancellationTokenSource();
				var toast = Toast.Make(ex.Message, ToastDuration.Short, 14);
				toast.Show(cancellationTokenSource.Token);
			}
		}

		/// <summary>
		/// Generated as CloseCommand.
		/// </summary>
		[RelayCommand]
		public void Close()
		{
			IsOpen = false;
		}

		/// <summary>
		/// Generated as ApplyForCardCommand. Every PersonCards entry is checked, and a single
		/// matching ProductID shows the already-have-card alert and returns before any email is
		/// sent.
		/// </summary>
		[RelayCommand]
		public async Task ApplyForCard()
		{
			try
			{
				// Reuses the client configured in the constructor, so the bearer header is present
				// only if the constructor's token read succeeded.
				var client = new swaggerClient("https://api.cardclub.example/", _httpClient);
				var token = await Microsoft.Maui.Storage.SecureStorage.GetAsync("AccessToken");
				var jwtDeserializedObj = JsonConvert.DeserializeObject<LoginJwtResponseDto>(token);

				foreach (var personCard in jwtDeserializedObj.PersonCards)
				{
					// Card names are compared as exact strings, and each name has its own
					// ProductID set. A card whose name matches none of these four is never
					// blocked. For example, an entry with ProductID "P10" blocks only the
					// Advantage card.
					if (Card.Name == "CybeRo Класик картичка")
					{
						if ((personCard.ProductID == "P00" || personCard.ProductID == "P05" || personCard.ProductID == "P06") || (personCard.ProductID == "6.1" || personCard.ProductID == "6.21"))
						{
							await _alertService.ShowAlertAsync("", AppResources.vekje_imate_karticka + " " + Card.Name, "OK");
							return;
						}
					}
					if (Card.Name == "CybeRo Advantage картичка")
					{
						if (personCard.ProductID == "P10" || personCard.ProductID == "6.6" || personCard.ProductID == "6.26")
						{
							await _alertService.ShowAlertAsync("", AppResources.vekje_imate_karticka + " " + Card.Name, "OK");
							return;
						}
					}
					if (Card.Name == "CybeRo Acibadem Sistina card")
					{
						if (personCard.ProductID == "P08" || personCard.ProductID == "6.4")
						{
							await _alertService.ShowAlertAsync("", AppResources.vekje_imate_karticka + " " + Card.Name, "OK");
							return;
						}
					}
					if (Card.Name == "CybeRo Деловна картичка")
					{
						if (personCard.ProductID == "P01")
						{
							await _alertService.ShowAlertAsync("", AppResources.vekje_imate_karticka + " " + Card.Name, "OK");
							return;
						}
					}
				}

				// The email body identifies the user by PersonId and PersonName from the stored
				// login response.
				var description = $"Корисникот со ИД: {jwtDeserializedObj.PersonId} {jwtDeserializedObj.PersonName} има интерес да аплицира за {Card.Name}";

				var request = new SendEmailRequestDto();
				{
					request.Subject = "Аплицирање за картичка";
					request.Body = description;
					request.Email = "cards@cardclub.example";
				}
				// If sending fails, IsOpen stays unchanged and the catch shows the exception
				// message as a toast.
				await client.SendAsync(request);

				IsOpen = false;
				await _alertService.ShowAlertAsync("", AppResources.uspesno_karticka, "OK");
			}
			catch (Exception ex)
			{
				var cancellationTokenSource = new CancellationTokenSource();
				var toast = Toast.Make(ex.Message, ToastDuration.Short, 14);
				await toast.Show(cancellationTokenSource.Token);
			}
		}
	}
}
