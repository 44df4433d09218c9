/*
 * Loads one transaction for the signed-in person and maps the answer to TransactionDetailsModel
 * for the page. The constructor reads the stored session once, sets the bearer header and keeps
 * the person id. fetchData sends that id with the Eventno set by navigation, so it must run after
 * the query property is applied. IsActive is true only while a request is running.
 */
using AutoMapper;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Mvvm.ComponentModel;
using Jalleria.Models.Models;
using Jalleria.Resources;
using Jalleria.Service;
using MobileApi;
using Newtonsoft.Json;
using System.Net.Http.Headers;

namespace Jalleria.ViewModels.Home;

/// <summary>
/// One transaction of the list, loaded by the event number the list passes.
/// </summary>
[QueryProperty(nameof(Eventno), "Eventno")]
public partial class TransactionDetailsViewModel : ObservableObject
{
    /// <summary>
    /// The event number arrives as a double under the "Eventno" query key and is sent as it is.
    /// </summary>
    [ObservableProperty]
    private double _eventno;

    [ObservableProperty]
    private TransactionDetailsModel _transactionDetails;

    [ObservableProperty]
    private bool _isActive;

    private readonly INavigationService _navigationService;
    private readonly IMapper _mapper;
    private readonly HttpClient _httpClient;
    private readonly string _personId;

    public TransactionDetailsViewModel(INavigationService navigationService, IHttpClientFactory httpClientFactory, IMapper mapper)
    {
        _navigationService = navigationService;
        _mapper = mapper;
        _httpClient = httpClientFactory.CreateClient(Constants.ApiClientName);
        // The stored "AccessToken" JSON supplies both the token and the person id, so a session
        // must exist before this view model is built.
        var userDetails = JsonConvert.DeserializeObject<LoginJwtResponseDto>(SecureStorage.GetAsync("AccessToken").Result);
        _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", userDetails.Jwt);
        _personId = userDetails.PersonId;
    }

    public async Task fetchData()
    {
        try
        {
            IsActive = true;
            var swaggerClient = new swaggerClient("https://api.cardservice.example/", _httpClient);
            var response = await swaggerClient.GetTransactionDetailsAsync(new TransactionDetailsRequestDto { PersonId = _personId, Eventno = Eventno });
            TransactionDetails = _mapper.Map<TransactionDetailsModel>(response);
        }
        catch (ApiException apiException) when (apiException.StatusCode == 401)
        {
            // A 401 means the session has ended: the token is removed and the user is sent to
            // login.
            await Toast.Make(AppResources.expired_session, textSize: 14).Show();
            SecureStorage.Remove("AccessToken");
            await _navigationService.NavigateToAsync("LoginView");
        }
        catch (Exception)
        {
            // Any other failure keeps the previous TransactionDetails.
            await Toast.Make(AppResources.nastana_greska, textSize: 14).Show();
        }
        finally
        {
            // Runs on every path, including after the login navigation, so the busy indicator
            // never stays on.
            IsActive = false;
        }
    }
}
