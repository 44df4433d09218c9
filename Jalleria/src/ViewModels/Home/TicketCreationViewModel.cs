/*
 * Drives a ticket creation form: it loads service categories, loads the incident categories for a
 * chosen service, checks the four inputs and submits the ticket through the generated API client.
 * Category lists come from a separate endpoint through short-lived "JalleriaApi" clients, while
 * submission goes through one "MobileApi" client set up in the constructor. The expected order is
 * to load services, pick one, load its incidents, pick one, then run the submit command. IsLoading
 * is shared by the service list load and by submission, and IsIncidentLoading tracks only the
 * incident list.
 */
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;
using MobileApi;
using System.Net.Http;
using Newtonsoft.Json;
using Jalleria.Service;
using Jalleria.Models.Ticket;
using Jalleria.Resources;

namespace Jalleria.ViewModels.Home
{
    public partial class TicketCreationViewModel : ObservableObject
    {
        private readonly IHttpClientFactory _httpClientFactory;
        /// <summary>
        /// Created once in the constructor and reused for every submit, so any header added there
        /// applies to all later submissions.
        /// </summary>
        private HttpClient _httpClient;
        private readonly IAlertService _alertService;
        private readonly INavigationService _navigationService;

        // Collections
        [ObservableProperty]
        private ObservableCollection<ServiceCategoryDto> _serviceCategories = new();

        [ObservableProperty]
        private ObservableCollection<IncidentCategoryDto> _incidentCategories = new();

        // Selected values
        [ObservableProperty]
        private ServiceCategoryDto _selectedServiceCategory;

        /// <summary>
        /// Set back to null on every incident reload, so a choice made before a reload is lost and
        /// must be made again.
        /// </summary>
        [ObservableProperty]
        private IncidentCategoryDto _selectedIncidentCategory;

        [ObservableProperty]
        private string _subject;

        [ObservableProperty]
        private string _description;

        // Loading states
        [ObservableProperty]
        private bool _isLoading;

        /// <summary>
        /// Kept apart from IsLoading so an incident reload can show its own indicator without
        /// touching the service list or submit state.
        /// </summary>
        [ObservableProperty]
        private bool _isIncidentLoading;

        // Validation
        [ObservableProperty]
        private string _serviceCategoryError;

        /// <summary>
        /// ValidateForm writes the error text only when a check fails and clears only this flag
        /// when it passes, so stale text can remain while the flag is false.
        /// </summary>
        [ObservableProperty]
        private bool _hasServiceCategoryError;

        [ObservableProperty]
        private string _incidentCategoryError;

        [ObservableProperty]
        private bool _hasIncidentCategoryError;

        [ObservableProperty]
        private string _subjectError;

        [ObservableProperty]
        private bool _hasSubjectError;

        [ObservableProperty]
        private string _descriptionError;

        [ObservableProperty]
        private bool _hasDescriptionError;

        public TicketCreationViewModel(
            IHttpClientFactory httpClientFactory,
            IAlertService alertService,
            INavigationService navigationService)
        {
            _httpClientFactory = httpClientFactory;
            _alertService = alertService;
            _navigationService = navigationService;

            _httpClient = _httpClientFactory.CreateClient("MobileApi");

            // The .Result call blocks the constructor until the secure storage read finishes; with
            // no stored token the client gets no Authorization header and submits still go out
            // without one.
            var token = SecureStorage.GetAsync("AccessToken").Result;
            if (token != null)
            {
                // The stored value is JSON that is parsed into LoginJwtResponseDto, and only its
                // Jwt property is used.
                var userDetails = JsonConvert.DeserializeObject<LoginJwtResponseDto>(token);
                // The bearer header goes only on the "MobileApi" client used for submitting. The
                // category requests use a separate "JalleriaApi" client that does not get it.
                _httpClient.DefaultRequestHeaders.Add("Authorization", $"Bearer {userDetails.Jwt}");
            }
        }

        public async Task LoadServiceCategoriesAsync()
        {
            // Once the list holds items, later calls send no request, so it is not refreshed for
            // the life of this view model; an empty or failed load leaves the count at zero and
            // the next call tries again.
            if (ServiceCategories.Count > 0) return;

            try
            {
                IsLoading = true;

                // The per-request client is disposed when the method ends because of the using
                // declaration.
                using var httpClient = _httpClientFactory.CreateClient("JalleriaApi");
                var response = await httpClient.GetAsync("https://tickets.example/api.aspx" + "?endpoint=service-categories");

                if (response.IsSuccessStatusCode)
                {
                    var content = await response.Content.ReadAsStringAsync();
                    var categories = Newtonsoft.Json.JsonConvert.DeserializeObject<List<ServiceCategoryDto>>(content);

                    if (categories != null)
                    {
                        ServiceCategories.Clear();
                        foreach (var category in categories)
                        {
                            ServiceCategories.Add(category);
                        }
                    }
                }
                else
                {
                    // A non-success status and a thrown exception both end in the same toast, and
                    // the list stays as it was.
                    var cancellationTokenSource = new CancellationTokenSource();
                    await Toast.Make(AppResources.nastana_greska, CommunityToolkit.Maui.Core.ToastDuration.Short, 14)
                        .Show(cancellationTokenSource.Token);
                }
            }
            catch (Exception ex)
            {
                var cancellationTokenSource = new CancellationTokenSource();
                await Toast.Make(AppResources.nastana_greska, CommunityToolkit.Maui.Core.ToastDuration.Short, 14)
                    .Show(cancellationTokenSource.Token);
            }
            finally
            {
                IsLoading = false;
            }
        }

        public async Task LoadIncidentCategoriesAsync(int serviceCategoryId)
        {
            try
            {
                IsIncidentLoading = true;
                // Clearing the list and the selection before the request means that after any
                // failure no incident is chosen, so ValidateForm will flag it.
                IncidentCategories.Clear();
                SelectedIncidentCategory = null;

                using var httpClient = _httpClientFactory.CreateClient("JalleriaApi");
                // The id is placed in the query as is, so a service id of 7 gives
                // "&service_category_id=7".
                var response = await httpClient.GetAsync("https://tickets.example/api.aspx" + $"?endpoint=incident-categories&service_category_id={serviceCategoryId}");

                if (response.IsSuccessStatusCode)
                {
                    var content = await response.Content.ReadAsStringAsync();
                    var categories = Newtonsoft.Json.JsonConvert.DeserializeObject<List<IncidentCategoryDto>>(content);

                    if (categories != null)
                    {
                        foreach (var category in categories)
                        {
                            IncidentCategories.Add(category);
                        }
                    }
                }
                else
                {
                    var cancellationTokenSource = new CancellationTokenSource();
                    await Toast.Make(AppResources.nastana_greska, CommunityToolkit.Maui.Core.ToastDuration.Short, 14)
                        .Show(cancellationTokenSource.Token);
                }
            }
            catch (Exception ex)
            {
                var cancellationTokenSource = new CancellationTokenSource();
                await Toast.Make(AppResources.nastana_greska, CommunityToolkit.Maui.Core.ToastDuration.Short, 14)
                    .Show(cancellationTokenSource.Token);
            }
            finally
            {
                IsIncidentLoading = false;
            }
        }

        private bool ValidateForm()
        {
            bool isValid = true;

            // Every check runs even after an earlier one fails, so all four flags update in one
            // pass; for an empty form all four become true and the method returns false.
            if (SelectedServiceCategory == null)
            {
                ServiceCategoryError = AppResources.odberete_usluga;
                HasServiceCategoryError = true;
                isValid = false;
            }
            else
            {
                HasServiceCategoryError = false;
            }

            if (SelectedIncidentCategory == null)
            {
                IncidentCategoryError = AppResources.odberete_usluga;
                HasIncidentCategoryError = true;
                isValid = false;
            }
            else
            {
                HasIncidentCategoryError = false;
            }

            // Whitespace counts as empty, so a subject of "   " fails this check.
            if (string.IsNullOrWhiteSpace(Subject))
            {
                SubjectError = AppResources.vnesete_ime;
                HasSubjectError = true;
                isValid = false;
            }
            else
            {
                HasSubjectError = false;
            }

            if (string.IsNullOrWhiteSpace(Description))
            {
                DescriptionError = AppResources.vnesete_ime;
                HasDescriptionError = true;
                isValid = false;
            }
            else
            {
                HasDescriptionError = false;
            }

            return isValid;
        }

        /// <summary>
        /// The source generator exposes this method as SubmitTicketCommand for binding.
        /// </summary>
        [RelayCommand]
        private async Task SubmitTicketAsync()
        {
            // The check runs before IsLoading is set, so an invalid form never shows the loading
            // state.
            if (!ValidateForm())
                return;

            try
            {
                IsLoading = true;

                // The base address is fixed here, and _httpClient supplies the bearer header added
                // in the constructor.
                var client = new swaggerClient("https://api.cardservices.example/", _httpClient);

                var request = new swaggerClient.CreateTicketRequestDto
                {
                    Service = SelectedServiceCategory?.Code,
                    Incident = SelectedIncidentCategory?.Code,
                    Subject = Subject,
                    Description = Description
                };

                // Navigation back happens only after the create call and the alert call both
                // complete; a failure in either skips it and falls into the catch blocks.
                await client.CreateAsync(request);

                await _alertService.ShowAlertAsync("", AppResources.baranjeto_e_primeno, "OK");
                await _navigationService.GoBackAsync();
            }
            catch (ApiException<BadResponseDto> ex)
            {
                // Takes the first message of the first error entry; if Errors is null, empty, or
                // its first entry has no messages, the generic error text is used.
                var errorMessage = ex.Result.Errors?.FirstOrDefault().Value?.FirstOrDefault() ?? AppResources.nastana_greska;
                // The message becomes a resource key, so "X" becomes "error_108_X"; when no such
                // resource exists the raw message is shown.
                var translatedMessage = $"error_108_{errorMessage}";
                translatedMessage = AppResources.ResourceManager.GetString(translatedMessage) ?? errorMessage;

                // On 401 the stored token is removed and the user is sent to LoginView, and the
                // translated message is not shown.
                if (ex.Result.Status == 401)
                {
                    SecureStorage.Remove("AccessToken");
                    await _navigationService.NavigateToAsync("LoginView");
                }
                else
                {
                    await _alertService.ShowAlertAsync("", translatedMessage, "OK");
                }
            }
            catch (Exception ex)
            {
                // Any other failure shows a toast; the form values stay in place so the user can
                // submit again.
                var cancellationTokenSource = new CancellationTokenSource();
                await Toast.Make(AppResources.nastana_greska, CommunityToolkit.Maui.Core.ToastDuration.Short, 14)
                    .Show(cancellationTokenSource.Token);
            }
            finally
            {
                IsLoading = false;
            }
        }
    }
}
