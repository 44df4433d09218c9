/*
 * Loads and updates the spending limits of one card, identified by the AccountId and Last4
 * navigation parameters, with PersonId included in updates. The constructor adds the stored JWT as
 * a bearer header. It has no try/catch, so a missing or unparsable token throws out of
 * construction. LoadCardLimitsAsync maps the API result into CardLimitModel, and
 * SaveCardLimitsAsync sends that model's four amounts back, so a load must succeed before a save
 * can work. Both methods translate API errors the same way: a BadResponseDto code picks a
 * localized message, a 401 clears the stored token and returns to LoginView, and other errors get
 * a generic message.
 */
using AutoMapper;
using CommunityToolkit.Maui;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Jalleria.Models.Cards;
using Jalleria.Resources;
using Jalleria.Service;
using MobileApi;
using Newtonsoft.Json;
using System.Net.Http.Headers;
using Syncfusion.Maui.Inputs;

namespace Jalleria.ViewModels
{
	[QueryProperty(nameof(PersonId), nameof(PersonId))]
	[QueryProperty(nameof(AccountId), nameof(AccountId))]
	[QueryProperty(nameof(Last4), nameof(Last4))]
	public partial class CardLimitViewModel : ObservableObject
	{
		[ObservableProperty] private string _personId;
		[ObservableProperty] private string _accountId;
		[ObservableProperty] private string _last4;
		[ObservableProperty] private CardLimitModel _cardLimitModel;
		/// <summary>
		/// Bound to one popup that shows both the save success message and save failures; closing
		/// it runs CloseSuccessPopup.
		/// </summary>
		[ObservableProperty] private bool isSuccessPopupOpen;
		[ObservableProperty] private string successPopupMessage;

		private readonly INavigationService _navigationService;
		private readonly IHttpClientFactory _httpClientFactory;
		private HttpClient _httpClient;
		private readonly IAlertService _alertService;
		private readonly IMapper _mapper;
		private readonly AppShellViewModel _appShellViewModel;

		public CardLimitViewModel(
			INavigationService navigationService,
			IHttpClientFactory httpClientFactory,
			IAlertService alertService,
			IMapper mapper,
			AppShellViewModel appShellViewModel)
		{
			_navigationService = navigationService;
			_httpClientFactory = httpClientFactory;
			_httpClient = httpClientFactory.CreateClient("MobileApi");
			var token = Microsoft.Maui.Storage.SecureStorage.GetAsync("AccessToken").Result;
			var jwtDeserializedObj = JsonConvert.DeserializeObject<LoginJwtResponseDto>(token);
			_httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + jwtDeserializedObj.Jwt);
			_alertService = alertService;
			_mapper = mapper;
			_appShellViewModel = appShellViewModel;
		}

		public async Task LoadCardLimitsAsync()
		{
			try
			{
				var request = new GetCardLimitsRequestDto { AccountId = AccountId, Last4Card = Last4 };
				// Only the first limit entry is used. When the list is empty, response is null.
				var response = (await new swaggerClient("https://api.cardclub.example/", _httpClient).GetCardLimitsAsync(request)).CardLimits.FirstOrDefault();
				CardLimitModel = _mapper.Map<CardLimitModel>(response);
			}
			catch (ApiException<BadResponseDto> ex)
			{
				var cancellationTokenSource = new CancellationTokenSource();
				// Takes the first code of the first error entry; with no entry there is no code.
				var errorCode = ex.Result?.Errors?.FirstOrDefault().Value?.FirstOrDefault();
				// A code C gives the key "error_get_card_limits_C". With no code, the key ends at
				// the underscore. A key with no matching resource falls back to nastana_greska.
				var errorKey = "error_get_card_limits_" + errorCode;
				string errorMessage = AppResources.ResourceManager.GetString(errorKey) ?? AppResources.nastana_greska;
				await _alertService.ShowAlertAsync("", errorMessage, "OK");
			}
			catch (ApiException ex)
			{
				var cancellationTokenSource = new CancellationTokenSource();
				// This catch only sees ApiException without a BadResponseDto body, because the
				// typed catch above handles those first.
				if (ex.StatusCode == 401)
				{
					var toast = Toast.Make(AppResources.expired_session, ToastDuration.Short, 14);
					await toast.Show(cancellationTokenSource.Token);
					// Removing the token makes the user log in again, which stores a fresh value
					// for later view models to read.
					Microsoft.Maui.Storage.SecureStorage.Remove("AccessToken");
					await _navigationService.NavigateToAsync("LoginView", null);
				}
				else
				{
					cancellationTokenSource = new CancellationTokenSource();
					var toast = Toast.Make(AppResources.nastana_greska, ToastDuration.Short, 14);
					await toast.Show(cancellationTokenSource.Token);
				}
			}
			catch (Exception ex)
			{
				var cancellationTokenSource = new CancellationTokenSource();
				var toast = Toast.Make(AppResources.nastana_greska, ToastDuration.Short, 14);
				await toast.Show(cancellationTokenSource.Token);
			}
		}

		/// <summary>
		/// Generated as SaveCardLimitsCommand. If CardLimitModel is null because loading failed,
		/// building the request throws, and the last catch shows the generic message in the popup.
		/// </summary>
		[RelayCommand]
		private async Task SaveCardLimitsAsync()
		{
			try
			{
				var request = new UpdateCardLimitsRequestDto
				{
					PersonId = PersonId,
					AccountId = AccountId,
					Last4Card = Last4,
					DailyPurchaseAmount = CardLimitModel.Daily_purchase_amount,
					DailyCashAmount = CardLimitModel.Daily_cash_amount,
					PeriodPurchaseAmount = CardLimitModel.Period_purchase_amount,
					PeriodCashAmount = CardLimitModel.Period_cash_amount
				};

				await new swaggerClient("https://api.cardclub.example/", _httpClient).UpdateCardLimitsAsync(request);
				// The popup text is set before the popup is opened, because the same popup also
				// carries error text.
				SuccessPopupMessage = AppResources.update_card_limits_success;
				IsSuccessPopupOpen = true;
			}
			catch (ApiException<BadResponseDto> ex)
			{
				var cancellationTokenSource = new CancellationTokenSource();
				var errorCode = ex.Result?.Errors?.FirstOrDefault().Value?.FirstOrDefault();
				// Uses the same code-to-key lookup as loading, but with the
				// "error_update_card_limits_" prefix.
				var errorKey = "error_update_card_limits_" + errorCode;
				string errorMessage = AppResources.ResourceManager.GetString(errorKey) ?? AppResources.nastana_greska;
				await _alertService.ShowAlertAsync("", errorMessage, "OK");
			}
			catch (ApiException ex)
			{
				var cancellationTokenSource = new CancellationTokenSource();
				if (ex.StatusCode == 401)
				{
					var toast = Toast.Make(AppResources.expired_session, ToastDuration.Short, 14);
					await toast.Show(cancellationTokenSource.Token);
					Microsoft.Maui.Storage.SecureStorage.Remove("AccessToken");
					await _navigationService.NavigateToAsync("LoginView", null);
				}
				else 
				{ 
				    // Unlike loading, which shows toasts, save failures other than 401 reuse the
				    // success popup.
				    SuccessPopupMessage = AppResources.nastana_greska;
					IsSuccessPopupOpen = true; 
				}
			}
			catch (Exception)
			{
				SuccessPopupMessage = AppResources.nastana_greska;
				IsSuccessPopupOpen = true;
			}
		}

		/// <summary>
		/// Runs on closing the popup after either success or failure. It stores "true" under
		/// "FromCashback" and then resets navigation by replacing MainPage with a new AppShell.
		/// </summary>
		[RelayCommand]
		private async Task CloseSuccessPopup()
		{
			IsSuccessPopupOpen = false;
			await Microsoft.Maui.Storage.SecureStorage.SetAsync("FromCashback", "true"); 
			Application.Current.MainPage = new AppShell(_appShellViewModel);
		}
	}
}
