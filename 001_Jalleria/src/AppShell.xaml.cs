using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using Jalleria.Services;
using Jalleria.ViewModels;
using Jalleria.Views;
using Jalleria.Views.Authentication;
using Jalleria.Views.Calculator;
using Jalleria.Views.CybeRoInfo;
using Jalleria.Views.CybeRoInfo.Actions;
using Jalleria.Views.CybeRoInfo.Airports;
using Jalleria.Views.CybeRoInfo.Cards;
using Jalleria.Views.CybeRoInfo.News;
using Jalleria.Views.CybeRoInfo.Oryx;
using Jalleria.Views.CybeRoInfo.SalePlace;
using Jalleria.Views.Home;
using Jalleria.Views.Home.Cashback;
using Jalleria.Views.PushNotificaitons;
using Jalleria.Views.SideMenuViews;
using Jalleria.Views.Statements.Deliver;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Media;
using MobileApi;
using Newtonsoft.Json;

namespace Jalleria;

public partial class AppShell : Shell
{
    private readonly AppShellViewModel _viewModel;

    protected override async void OnAppearing()
    {
        // The light theme is forced each time the shell appears, before the base handling runs.
        Application.Current.UserAppTheme = AppTheme.Light;
        base.OnAppearing();
        // The profile header is filled only when an access token is stored. Without one, the view
        // model fields keep whatever values they already had.
        var user = await SecureStorage.GetAsync("AccessToken");
        if (user != null)
        {
            // The stored token is the JSON form of LoginJwtResponseDto. Only its PersonName is
            // used here, as the display name.
            LoginJwtResponseDto user1 = JsonConvert.DeserializeObject<LoginJwtResponseDto>(user);
            var username = await SecureStorage.GetAsync("Username");
            _viewModel.FullName =  user1.PersonName;
            _viewModel.Username = username;

            try
            {
                // The key holds only a file name, never a full path. The path is rebuilt against
                // the cache directory on every appearance.
                var exists = await SecureStorage.GetAsync("photoFile");
                if (exists != null)
                {
                    _viewModel.HasPhoto = true;
                    _viewModel.HasInitials = false;
                    var localFilePath = Path.Combine(FileSystem.CacheDirectory, exists);
                    // The bytes are read once into memory. The lambda below creates a fresh
                    // MemoryStream on each call, so the image source can be loaded more than once.
                    byte[] fileBytes = System.IO.File.ReadAllBytes(localFilePath);
            
                    _viewModel.CapturedImage = ImageSource.FromStream(() => new MemoryStream(fileBytes));
                }
                else
                {
                    _viewModel.HasPhoto = false;
                    _viewModel.HasInitials = true;
                }
            }
            catch (Exception e)
            {
                // Any failure, such as a missing cached file or a read error, falls back to
                // showing initials instead of a photo.
                _viewModel.HasPhoto = false;
                _viewModel.HasInitials = true;
            }
        }
    }
    /// <summary>
    /// Routes are registered by type name through nameof. Each GoToAsync(nameof(X)) call below
    /// therefore needs a matching registration here.
    /// </summary>
    public AppShell(AppShellViewModel appShellViewModel)
    {
        InitializeComponent();
        Routing.RegisterRoute(nameof(AtmBranchesView), typeof(AtmBranchesView));
        Routing.RegisterRoute(nameof(AtmBranchDetailView), typeof(AtmBranchDetailView));
        Routing.RegisterRoute(nameof(SalePlaceCategoriesView), typeof(SalePlaceCategoriesView));
        Routing.RegisterRoute(nameof(SalePlaceSubCategoryView), typeof(SalePlaceSubCategoryView));
        Routing.RegisterRoute(nameof(SalePlacesView), typeof(SalePlacesView));
        Routing.RegisterRoute(nameof(SalePlaceDetailsView), typeof(SalePlaceDetailsView));
        Routing.RegisterRoute(nameof(NewsView), typeof(NewsView));
        Routing.RegisterRoute(nameof(NewsDetailsView), typeof(NewsDetailsView));
        Routing.RegisterRoute(nameof(CardsView), typeof(CardsView));
        Routing.RegisterRoute(nameof(CardDetailsView), typeof(CardDetailsView));
        Routing.RegisterRoute(nameof(ActionsView), typeof(ActionsView));
        Routing.RegisterRoute(nameof(ActionDetailsView), typeof(ActionDetailsView));
        Routing.RegisterRoute(nameof(CountriesView), typeof(CountriesView));
        Routing.RegisterRoute(nameof(CitiesView), typeof(CitiesView));
        Routing.RegisterRoute(nameof(AirportsView), typeof(AirportsView));
        Routing.RegisterRoute(nameof(AirportDetailsView), typeof(AirportDetailsView));
        Routing.RegisterRoute(nameof(OryxPackagesView), typeof(OryxPackagesView));
        Routing.RegisterRoute(nameof(OryxPackageDetailsView), typeof(OryxPackageDetailsView));
        Routing.RegisterRoute(nameof(Views.CybeRoInfo.CybeRoInfo), typeof(Views.CybeRoInfo.CybeRoInfo));
        Routing.RegisterRoute(nameof(AvisDetailsView), typeof(AvisDetailsView));
        Routing.RegisterRoute(nameof(ActionsCalendarView), typeof(ActionsCalendarView));
        Routing.RegisterRoute(nameof(CashbackMerchantsView), typeof(CashbackMerchantsView));
        
        Routing.RegisterRoute(nameof(HomeView), typeof(HomeView));
        Routing.RegisterRoute(nameof(BillView), typeof(BillView));
        Routing.RegisterRoute(nameof(TransactionsView), typeof(TransactionsView));
        Routing.RegisterRoute(nameof(TransactionDetailsView), typeof(TransactionDetailsView));
        Routing.RegisterRoute(nameof(NextBillView), typeof(NextBillView));
        Routing.RegisterRoute(nameof(PaymentsView), typeof(PaymentsView));
        Routing.RegisterRoute(nameof(StandingOrderView), typeof(StandingOrderView));
        Routing.RegisterRoute(nameof(CalculatorsView), typeof(CalculatorsView));
        Routing.RegisterRoute(nameof(CalculatorDetailsView), typeof(CalculatorDetailsView));
        Routing.RegisterRoute(nameof(ChangePersonalDataView), typeof(ChangePersonalDataView));
        Routing.RegisterRoute(nameof(ChangePersonalDataPicker), typeof(ChangePersonalDataPicker));
        Routing.RegisterRoute(nameof(ChangePersonalDataOtpView), typeof(ChangePersonalDataOtpView));
        Routing.RegisterRoute(nameof(ChangePersonalDataDocument), typeof(ChangePersonalDataDocument));
        Routing.RegisterRoute(nameof(PushNotificationDetailsView), typeof(PushNotificationDetailsView));
        Routing.RegisterRoute(nameof(PushNotificationsView), typeof(PushNotificationsView));
        Routing.RegisterRoute(nameof(CashbackView), typeof(CashbackView));
        Routing.RegisterRoute(nameof(CardActivationView), typeof(CardActivationView));
        Routing.RegisterRoute(nameof(CardLimitView), typeof(CardLimitView));
        Routing.RegisterRoute(nameof(TicketCreationView), typeof(TicketCreationView));
        Routing.RegisterRoute(nameof(Contact), typeof(Contact));
        Routing.RegisterRoute(nameof(LanguagePicker), typeof(LanguagePicker));
        Routing.RegisterRoute(nameof(Instructions), typeof(Instructions));
        Routing.RegisterRoute(nameof(About), typeof(About));
        Routing.RegisterRoute(nameof(TwoFactorAuthentication), typeof(TwoFactorAuthentication));
        Routing.RegisterRoute(nameof(TariffBook), typeof(TariffBook));
        Routing.RegisterRoute(nameof(Chatbot), typeof(Chatbot));
        Routing.RegisterRoute(nameof(LoginView), typeof(LoginView));
        Routing.RegisterRoute(nameof(RegisterStep1View), typeof(RegisterStep1View));
        Routing.RegisterRoute(nameof(RegisterStep2View), typeof(RegisterStep2View));
        Routing.RegisterRoute(nameof(RegisterStepEmailConfirmationView), typeof(RegisterStepEmailConfirmationView));
        Routing.RegisterRoute(nameof(RegisterStep3View), typeof(RegisterStep3View));
        Routing.RegisterRoute(nameof(ForgetPasswordView), typeof(ForgetPasswordView));
        Routing.RegisterRoute(nameof(PinView), typeof(PinView));
        Routing.RegisterRoute(nameof(Pin2View), typeof(Pin2View)); 
        Routing.RegisterRoute(nameof(LoginPinView), typeof(LoginPinView)); 
        
        // The view model is bound after InitializeComponent, so XAML bindings resolve against it.
        BindingContext = appShellViewModel;
        _viewModel = appShellViewModel;
    }
    private void ClickToShowPopup_Clicked(object sender, EventArgs e)
    {
        popup.Show();
    }
    private async void Contact_OnClicked(object sender, EventArgs e)
    {
        // Navigation runs first and the flyout is closed only after the new page has been pushed.
        await Shell.Current.GoToAsync(nameof(Contact));
        Shell.Current.FlyoutIsPresented = false;
    }
    private async void Laguage_OnClicked(object sender, EventArgs e)
    {
        await Shell.Current.GoToAsync(nameof(LanguagePicker));
        Shell.Current.FlyoutIsPresented = false;
    }
    private async void Instructions_OnClicked(object sender, EventArgs e)
    {
        await Shell.Current.GoToAsync(nameof(Instructions));
        Shell.Current.FlyoutIsPresented = false;
    }  
    private async void About_OnClicked(object sender, EventArgs e)
    {
        await Shell.Current.GoToAsync(nameof(About));
        Shell.Current.FlyoutIsPresented = false;
    }
    private async void Chatbot_OnClicked(object sender, EventArgs e)
    {
        await Shell.Current.GoToAsync(nameof(Chatbot));
        Shell.Current.FlyoutIsPresented = false;
    }
   
    private async void Logout_OnClicked(object sender, EventArgs e)
    {
        SecureStorage.Remove("AccessToken");
        await SecureStorage.SetAsync("isFromLogout", true.ToString());
        await SecureStorage.SetAsync("applicationStarts",
            "true");
        // Logout writes its flags and drops the token before rebuilding the shell, so they are
        // already in storage when the new shell starts. The same view model instance is handed
        // over, so name and photo fields carry across.
        Application.Current.MainPage = new AppShell(_viewModel);
        Shell.Current.FlyoutIsPresented = false;
    }

    private async void Home_OnClicked(object sender, EventArgs e)
    {
        // The absolute "//home" route switches to that shell item instead of pushing a page onto
        // the stack.
        await Shell.Current.GoToAsync("//home");
        Shell.Current.FlyoutIsPresented = false;
    }

    private async void ChangePersonalDataClicked(object sender, EventArgs e)
    {
        await Shell.Current.GoToAsync(nameof(ChangePersonalDataView));
        Shell.Current.FlyoutIsPresented = false;
    }
    
    private async void TarriffBook_OnClicked(object sender, EventArgs e)
    {
        // The fee tariff opens outside the app through the system launcher, not as a shell route.
        await Launcher.Default.OpenAsync(new Uri("https://cardissuer.example/tarifnik/"));
        Shell.Current.FlyoutIsPresented = false;
    }

    private async void SecondFactorAuth_OnClicked(object sender, EventArgs e)
    {
        await Shell.Current.GoToAsync(nameof(TwoFactorAuthentication));
        Shell.Current.FlyoutIsPresented = false;
    }

    private async void ReportProblem_OnClicked(object sender, EventArgs e)
    {
        await Shell.Current.GoToAsync(nameof(TicketCreationView));
        Shell.Current.FlyoutIsPresented = false;
    }
    
    /// <summary>
    /// This runs only on devices that support capture. When capture is not supported it does
    /// nothing, and a cancelled capture returns null and is ignored.
    /// </summary>
    private async void TakePhoto(object sender, EventArgs e)
    {
        if (MediaPicker.Default.IsCaptureSupported)
        {
            try
            {
                FileResult photo = await MediaPicker.Default.CapturePhotoAsync();

                if (photo != null)
                {
                    // save the file into local storage
                    var localFilePath = Path.Combine(FileSystem.CacheDirectory, photo.FileName);

                    using var sourceStream = await photo.OpenReadAsync();
                    using var localFileStream = File.OpenWrite(localFilePath);

                    await sourceStream.CopyToAsync(localFileStream);
                    // The name is stored only after the copy has finished. A stored name therefore
                    // refers to a file that was fully written.
                    await SecureStorage.SetAsync("photoFile", photo.FileName);
                    sourceStream.Dispose();
                    localFileStream.Dispose();
                    
                    // The choice popup is closed before the header is refreshed from the stored
                    // file.
                    popup.Dismiss();
                    
                    
                    // The header is refreshed by reading the same key and file that OnAppearing
                    // uses, so both paths show the same image.
                    var exists = await SecureStorage.GetAsync("photoFile");
                    if (exists != null)
                    {
                        _viewModel.HasPhoto = true;
                        _viewModel.HasInitials = false;
                        var localFilePath1 = Path.Combine(FileSystem.CacheDirectory, exists);
                        byte[] fileBytes = System.IO.File.ReadAllBytes(localFilePath1);
            
                        _viewModel.CapturedImage = ImageSource.FromStream(() => new MemoryStream(fileBytes));
                    }
                    
                    popupSuccessMessage.Show();
                    
                    // The success message stays up for two seconds and is then dismissed.
                    await Task.Delay(2000);
                    
                    popupSuccessMessage.Dismiss();
                }
                
            }
            catch (Exception ex)
            {
                // Any exception during capture, copy or read ends up here and is reported with a
                // short toast.
                CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
                var toast = Toast.Make("Camera not found.", ToastDuration.Short, 14);
                await toast.Show(cancellationTokenSource.Token);
            }
        }
    }
    
    /// <summary>
    /// This follows the same steps as TakePhoto but uses the gallery. Both write the same
    /// "photoFile" key, so whichever photo was saved last is the one shown.
    /// </summary>
    private async void PickPhoto(object sender, EventArgs e)
    {
        if (MediaPicker.Default.IsCaptureSupported)
        {
            try
            {
                FileResult photo = await MediaPicker.Default.PickPhotoAsync();

                if (photo != null)
                {
                    // save the file into local storage
                    var localFilePath = Path.Combine(FileSystem.CacheDirectory, photo.FileName);

                    using var sourceStream = await photo.OpenReadAsync();
                    using var localFileStream = File.OpenWrite(localFilePath);

                    await sourceStream.CopyToAsync(localFileStream);
                    await SecureStorage.SetAsync("photoFile", photo.FileName);
                    sourceStream.Dispose();
                    localFileStream.Dispose();
                    
                    popup.Dismiss();
                    
                    var exists = await SecureStorage.GetAsync("photoFile");
                    if (exists != null)
                    {
                        _viewModel.HasPhoto = true;
                        _viewModel.HasInitials = false;
                        var localFilePath1 = Path.Combine(FileSystem.CacheDirectory, exists);
                        byte[] fileBytes = System.IO.File.ReadAllBytes(localFilePath1);
            
                        _viewModel.CapturedImage = ImageSource.FromStream(() => new MemoryStream(fileBytes));
                    }
                    
                    popupSuccessMessage.Show();
                    
                    await Task.Delay(2000);
                    
                    popupSuccessMessage.Dismiss();
                }
                
            }
            catch (Exception ex)
            {
                 CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
                 var toast = Toast.Make("Camera not found.", ToastDuration.Short, 14);
                 await toast.Show(cancellationTokenSource.Token);
                 
            }
        }
    }
    /// <summary>
    /// While the flyout is open, Back only closes it and the event is consumed. Otherwise normal
    /// back navigation applies.
    /// </summary>
    protected override bool OnBackButtonPressed()
    {
        if (Shell.Current.FlyoutIsPresented)
        {
           Shell.Current.FlyoutIsPresented = false;
           return true;
        }
        return base.OnBackButtonPressed();
    }
    

    
}
