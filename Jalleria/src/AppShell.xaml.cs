/*
 * Builds the app's shell in code: a flyout header with the user's avatar, name and username, a
 * footer with logo and version, a hidden login page, a home/hub tab bar and side-menu items that
 * push registered routes. All header text and avatar state come from one AppShellViewModel, which
 * OnAppearing fills from SecureStorage and which TakePhoto and PickPhoto update after saving a new
 * picture into the cache directory under the "photoFile" key. Logout clears the token and replaces
 * the main page with a fresh AppShell over the same view model instance.
 */
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using Jalleria.Resources;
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
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Media;
using MobileApi;
using Newtonsoft.Json;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Popup;
// Essentials' Contact is imported everywhere too; the shell's Contact is the side-menu page.
using Contact = Jalleria.Views.SideMenuViews.Contact;

namespace Jalleria;

public partial class AppShell : Shell
{
    /// <summary>
    /// Same instance as BindingContext, so setting its properties updates the header bindings;
    /// Logout_OnClicked hands it to the new shell, so its values carry over.
    /// </summary>
    private readonly AppShellViewModel _viewModel;
    /// <summary>
    /// Camera/gallery choice popup; created in InitializeComponent and placed in the header, so it
    /// is non-null once the constructor has run.
    /// </summary>
    private SfPopup popup;
    /// <summary>
    /// Shown for two seconds after a photo is saved, then dismissed by the same handler.
    /// </summary>
    private SfPopup popupSuccessMessage;

    /// <summary>
    /// Restores the header state each time the shell appears. With no stored token nothing changes,
    /// so the view model keeps whatever values it already had.
    /// </summary>
    protected override async void OnAppearing()
    {
        Application.Current.UserAppTheme = AppTheme.Light;
        base.OnAppearing();
        var accessToken = await SecureStorage.GetAsync("AccessToken");
        if (accessToken != null)
        {
            // The stored token value is JSON, not a bare token; it is parsed to read PersonName.
            LoginJwtResponseDto loginResponse = JsonConvert.DeserializeObject<LoginJwtResponseDto>(accessToken);
            var username = await SecureStorage.GetAsync("Username");
            _viewModel.FullName =  loginResponse.PersonName;
            _viewModel.Username = username;

            try
            {
                var photoFileName = await SecureStorage.GetAsync("photoFile");
                // HasPhoto and HasInitials are always set as opposites, here and in the photo
                // handlers, so exactly one avatar is visible.
                if (photoFileName != null)
                {
                    _viewModel.HasPhoto = true;
                    _viewModel.HasInitials = false;
                    var localFilePath = Path.Combine(FileSystem.CacheDirectory, photoFileName);
                    // The bytes are read once; the factory below wraps them in a new MemoryStream
                    // on every call, so the image can be loaded again without reusing a consumed
                    // stream.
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
                // A stored name whose file is no longer in the cache makes ReadAllBytes throw, and
                // the header falls back to initials instead of failing.
                _viewModel.HasPhoto = false;
                _viewModel.HasInitials = true;
            }
        }
    }
    /// <summary>
    /// InitializeComponent runs first and builds every shell item and binding; the BindingContext
    /// set at the end is what those bindings then resolve against.
    /// </summary>
    public AppShell(AppShellViewModel appShellViewModel)
    {
        InitializeComponent();
        // Each route is registered under its type name, which is exactly the string the flyout
        // handlers pass to GoToAsync.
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
        // Contact here is the side-menu page from the alias at the top, not the Essentials type.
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
        
        // Assigning the context last lets all bindings created in InitializeComponent pick up the
        // view model in one pass.
        BindingContext = appShellViewModel;
        _viewModel = appShellViewModel;
    }

    /// <summary>
    /// Builds the shell in code. Both avatars open the photo popup when tapped, and their
    /// visibility follows HasPhoto and HasInitials. Both popups live in the header so they are in
    /// the visual tree. The login content is added first with its flyout disabled, so a shell
    /// without a token starts on it. The token check blocks on .Result and moves CurrentItem to the
    /// tab bar. Menu items are added last, in display order. The local FindResource shadows the
    /// class method and uses the application indexer as its fallback.
    /// </summary>
    private void InitializeComponent()
    {
        FlyoutBehavior = FlyoutBehavior.Flyout;

        object FindResource(string key) => Resources.TryGetValue(key, out var value) ? value : Application.Current.Resources[key];

        static PopupStyle CreatePopupStyle() => new PopupStyle
        {
            PopupBackground = new SolidColorBrush(Color.FromArgb("#EDEEF0")),
            CornerRadius = new CornerRadius(10),
            OverlayColor = new SolidColorBrush(Color.FromArgb("#55000000")),
            HeaderFontFamily = "Montserrat_Bold",
            HeaderFontSize = 18
        };

        var photoAvatar = new SfAvatarView
        {
            ContentType = ContentType.Custom,
            AvatarSize = AvatarSize.Medium,
            HorizontalOptions = LayoutOptions.Center,
            WidthRequest = 80,
            HeightRequest = 80,
            CornerRadius = new CornerRadius(90)
        };
        photoAvatar.SetBinding(VisualElement.IsVisibleProperty, "HasPhoto");
        photoAvatar.SetBinding(SfAvatarView.ImageSourceProperty, "CapturedImage");
        var photoTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        photoTap.Tapped += ClickToShowPopup_Clicked;
        photoAvatar.GestureRecognizers.Add(photoTap);

        var initialsAvatar = new SfAvatarView
        {
            ContentType = ContentType.Initials,
            InitialsType = InitialsType.DoubleCharacter,
            InitialsColor = (Color)FindResource("jalleria_blue"),
            Background = Brush.White,
            AvatarSize = AvatarSize.Medium,
            HorizontalOptions = LayoutOptions.Center,
            WidthRequest = 80,
            HeightRequest = 80,
            CornerRadius = new CornerRadius(90)
        };
        initialsAvatar.SetBinding(VisualElement.IsVisibleProperty, "HasInitials");
        initialsAvatar.SetBinding(SfAvatarView.AvatarNameProperty, "FullName");
        var initialsTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        initialsTap.Tapped += ClickToShowPopup_Clicked;
        initialsAvatar.GestureRecognizers.Add(initialsTap);

        var fullNameLabel = new Label
        {
            TextColor = Colors.White,
            VerticalTextAlignment = TextAlignment.Center,
            VerticalOptions = LayoutOptions.CenterAndExpand,
            FontSize = 18,
            Margin = new Thickness(0, 15, 0, 0)
        };
        fullNameLabel.SetBinding(Label.TextProperty, "FullName");

        var usernameLabel = new Label
        {
            TextColor = Colors.White,
            VerticalTextAlignment = TextAlignment.Center,
            VerticalOptions = LayoutOptions.CenterAndExpand,
            FontSize = 14,
            Margin = new Thickness(0, 0, 0, 15)
        };
        usernameLabel.SetBinding(Label.TextProperty, "Username");

        popup = new SfPopup
        {
            AutoSizeMode = PopupAutoSizeMode.Height,
            ShowCloseButton = true,
            HeaderTitle = AppResources.avatar_pupup_header,
            PopupStyle = CreatePopupStyle(),
            ContentTemplate = CreatePhotoSourceTemplate()
        };

        popupSuccessMessage = new SfPopup
        {
            AutoSizeMode = PopupAutoSizeMode.Height,
            ShowCloseButton = false,
            HeaderTitle = "",
            PopupStyle = CreatePopupStyle(),
            ContentTemplate = ProfilePictureSuccessTemplate
        };

        var header = new StackLayout
        {
            Padding = new Thickness(10),
            Orientation = StackOrientation.Vertical,
            Background = new LinearGradientBrush
            {
                EndPoint = new Point(0, 1),
                GradientStops =
                {
                    new GradientStop { Color = Color.FromArgb("#031A6E"), Offset = 0 },
                    new GradientStop { Color = Color.FromArgb("#009CA6"), Offset = 1 }
                }
            }
        };
        header.Children.Add(new StackLayout
        {
            Orientation = StackOrientation.Horizontal,
            Children = { photoAvatar, initialsAvatar }
        });
        header.Children.Add(fullNameLabel);
        header.Children.Add(usernameLabel);
        header.Children.Add(popup);
        header.Children.Add(popupSuccessMessage);
        FlyoutHeader = header;

        var versionLabel = new Label
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.CenterAndExpand,
            FontSize = 13,
            TextColor = Colors.Black
        };
        versionLabel.SetBinding(Label.TextProperty, "AppVersion");

        var footer = new StackLayout { Padding = new Thickness(10, 0, 10, 0) };
        footer.Children.Add(new Image
        {
            Source = ImageSource.FromFile("jalleria_logo.png"),
            HorizontalOptions = LayoutOptions.Center,
            Aspect = Aspect.AspectFit,
            HeightRequest = 50,
            WidthRequest = 150,
            VerticalOptions = LayoutOptions.Center,
            Margin = new Thickness(0)
        });
        footer.Children.Add(versionLabel);
        FlyoutFooter = footer;

        ItemTemplate = CreateItemTemplate();
        MenuItemTemplate = CreateItemTemplate();

        var loginContent = new ShellContent
        {
            Route = "LoginView",
            Title = "Login",
            Style = (Style)FindResource("MyBaseShellStyle"),
            ContentTemplate = new DataTemplate(typeof(LoginView)),
            FlyoutItemIsVisible = false
        };
        Shell.SetFlyoutBehavior(loginContent, FlyoutBehavior.Disabled);
        Items.Add(loginContent);
        // Pages pushed over the login page take the flyout setting of the shell item that holds it.
        Shell.SetFlyoutBehavior(Items[^1], FlyoutBehavior.Disabled);

        var homeContent = new ShellContent
        {
            Route = "home",
            Icon = ImageSource.FromFile("jalleria_svg"),
            Title = "MyJalleria",
            ContentTemplate = new DataTemplate(typeof(HomeView))
        };
        Shell.SetFlyoutBehavior(homeContent, FlyoutBehavior.Flyout);

        var tabBar = new TabBar
        {
            Style = (Style)FindResource("MyBaseShellStyle"),
            Route = "home"
        };
        tabBar.Items.Add(homeContent);
        tabBar.Items.Add(new ShellContent
        {
            Route = "CybeRoInfo",
            Icon = ImageSource.FromFile("hub_icon_svg"),
            Title = "Hub",
            ContentTemplate = new DataTemplate(typeof(Views.CybeRoInfo.CybeRoInfo))
        });
        Items.Add(tabBar);
        // A shell built after a login (the token is stored) opens on the home tab, not on the
        // login page that comes first.
        if (SecureStorage.GetAsync("AccessToken").Result != null)
        {
            CurrentItem = tabBar;
        }

        void AddMenuItem(string text, string icon, EventHandler clicked)
        {
            var menuItem = new MenuFlyoutItem
            {
                Text = text,
                IconImageSource = ImageSource.FromFile(icon)
            };
            menuItem.Clicked += clicked;
            Items.Add(menuItem);
        }

        AddMenuItem(AppResources.doma, "side_home_svg", Home_OnClicked);
        AddMenuItem(AppResources.vtor_stepen_na_verifikacija, "side_fingerprint_svg", SecondFactorAuth_OnClicked);
        AddMenuItem(AppResources.jazik, "side_language_svg", Language_OnClicked);
        AddMenuItem(AppResources.instructions, "side_manual_svg", Instructions_OnClicked);
        AddMenuItem(AppResources.promena_licni_podatoci, "side_personal_data_svg", ChangePersonalDataClicked);
        AddMenuItem(AppResources.za_nas, "side_about_svg", About_OnClicked);
        AddMenuItem(AppResources.tarifnik, "side_menu_tafirnik_svg", TariffBook_OnClicked);
        AddMenuItem(AppResources.kontakt, "side_contact_svg", Contact_OnClicked);
        AddMenuItem(AppResources.prijavi_problem, "side_contact_svg", ReportProblem_OnClicked);
        AddMenuItem(AppResources.elektronski_asistent, "chatbot_svg", Chatbot_OnClicked);
        AddMenuItem(AppResources.odjava, "side_logout_svg", Logout_OnClicked);
    }

    /// <summary>
    /// Both avatar tap recognizers share this handler; the popup's content offers camera and
    /// gallery buttons.
    /// </summary>
    private void ClickToShowPopup_Clicked(object sender, EventArgs e)
    {
        popup.Show();
    }
    /// <summary>
    /// Every side-menu handler follows one pattern: push the named route relative to the current
    /// stack, and close the flyout only after navigation completes.
    /// </summary>
    private async void Contact_OnClicked(object sender, EventArgs e)
    {
        await Shell.Current.GoToAsync(nameof(Contact));
        Shell.Current.FlyoutIsPresented = false;
    }
    private async void Language_OnClicked(object sender, EventArgs e)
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
   
    /// <summary>
    /// Removing the token means the new shell's InitializeComponent finds no token, so it stays on
    /// the login content. Both flags are stored as strings. The view model still holds the previous
    /// name and photo until OnAppearing runs with a token again.
    /// </summary>
    private async void Logout_OnClicked(object sender, EventArgs e)
    {
        SecureStorage.Remove("AccessToken");
        await SecureStorage.SetAsync("isFromLogout", true.ToString());
        await SecureStorage.SetAsync("applicationStarts",
            "true");
        Application.Current.MainPage = new AppShell(_viewModel);
        Shell.Current.FlyoutIsPresented = false;
    }

    private async void Home_OnClicked(object sender, EventArgs e)
    {
        // The leading // makes this an absolute route to the "home" tab bar, which replaces the
        // navigation stack instead of pushing onto it.
        await Shell.Current.GoToAsync("//home");
        Shell.Current.FlyoutIsPresented = false;
    }

    private async void ChangePersonalDataClicked(object sender, EventArgs e)
    {
        await Shell.Current.GoToAsync(nameof(ChangePersonalDataView));
        Shell.Current.FlyoutIsPresented = false;
    }
    
    private async void TariffBook_OnClicked(object sender, EventArgs e)
    {
        await Shell.Current.GoToAsync(nameof(TariffBook));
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
    /// Does nothing when the device cannot capture. Otherwise the photo is copied into the cache
    /// directory under its own file name, with File.Create overwriting any file of that name, and
    /// only the name is kept in SecureStorage. OnAppearing rebuilds the image from that name later.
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
                    using var localFileStream = File.Create(localFilePath);

                    await sourceStream.CopyToAsync(localFileStream);
                    await SecureStorage.SetAsync("photoFile", photo.FileName);
                    // The explicit disposal closes and flushes the cache file before the
                    // ReadAllBytes below reads it back; without it the bytes could still be held
                    // by the open write stream.
                    sourceStream.Dispose();
                    localFileStream.Dispose();
                    
                    popup.Dismiss();
                    
                    
                    // The name is read back from storage, so the image shown is the stored value,
                    // matching how OnAppearing loads it.
                    var photoFileName = await SecureStorage.GetAsync("photoFile");
                    if (photoFileName != null)
                    {
                        _viewModel.HasPhoto = true;
                        _viewModel.HasInitials = false;
                        var storedPhotoPath = Path.Combine(FileSystem.CacheDirectory, photoFileName);
                        byte[] fileBytes = System.IO.File.ReadAllBytes(storedPhotoPath);
            
                        _viewModel.CapturedImage = ImageSource.FromStream(() => new MemoryStream(fileBytes));
                    }
                    
                    popupSuccessMessage.Show();
                    
                    // The success popup stays up for 2000 ms; the handler is async void, so the UI
                    // is not blocked meanwhile.
                    await Task.Delay(2000);
                    
                    popupSuccessMessage.Dismiss();
                }
                
            }
            catch (Exception ex)
            {
                // Any exception in capture, copy or storage ends here and shows the same short
                // toast, with font size 14.
                CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
                var toast = Toast.Make("Camera not found.", ToastDuration.Short, 14);
                await toast.Show(cancellationTokenSource.Token);
            }
        }
    }
    
    /// <summary>
    /// Same save-and-refresh steps as TakePhoto, but picks from the gallery with no capture-support
    /// check; a null result leaves everything unchanged.
    /// </summary>
    private async void PickPhoto(object sender, EventArgs e)
    {
        try
        {
            FileResult photo = await MediaPicker.Default.PickPhotoAsync();

            if (photo != null)
            {
                // save the file into local storage
                var localFilePath = Path.Combine(FileSystem.CacheDirectory, photo.FileName);

                using var sourceStream = await photo.OpenReadAsync();
                using var localFileStream = File.Create(localFilePath);

                await sourceStream.CopyToAsync(localFileStream);
                await SecureStorage.SetAsync("photoFile", photo.FileName);
                // Closed explicitly before the file is read back below, for the same reason as in
                // TakePhoto.
                sourceStream.Dispose();
                localFileStream.Dispose();
                
                popup.Dismiss();
                
                var photoFileName = await SecureStorage.GetAsync("photoFile");
                if (photoFileName != null)
                {
                    _viewModel.HasPhoto = true;
                    _viewModel.HasInitials = false;
                    var storedPhotoPath = Path.Combine(FileSystem.CacheDirectory, photoFileName);
                    byte[] fileBytes = System.IO.File.ReadAllBytes(storedPhotoPath);
        
                    _viewModel.CapturedImage = ImageSource.FromStream(() => new MemoryStream(fileBytes));
                }
                
                popupSuccessMessage.Show();
                
                await Task.Delay(2000);
                
                popupSuccessMessage.Dismiss();
            }
            
        }
        catch (Exception ex)
        {
             // Failures while picking show the same toast text as the camera path.
             CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
             var toast = Toast.Make("Camera not found.", ToastDuration.Short, 14);
             await toast.Show(cancellationTokenSource.Token);
             
        }
    }
    /// <summary>
    /// An open flyout takes the back press and closes it; returning true stops the shell from also
    /// navigating back. Otherwise the default back handling runs.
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

    #region Photo Data Templates

    /// <summary>
    /// The factory runs whenever the popup builds its content, so new buttons are created and wired
    /// to TakePhoto and PickPhoto each time.
    /// </summary>
    private DataTemplate CreatePhotoSourceTemplate()
    {
        return new DataTemplate(() =>
        {
            SfButton cameraButton = new()
            {
                Background = Brush.White,
                StrokeThickness = 0,
                TextColor = Colors.Black,
                Text = AppResources.kamera,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 100
            };
            cameraButton.Clicked += TakePhoto;

            SfButton galleryButton = new()
            {
                Background = Brush.White,
                StrokeThickness = 0,
                TextColor = Colors.Black,
                Text = AppResources.galerija,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(10, 0, 0, 0),
                WidthRequest = 100
            };
            galleryButton.Clicked += PickPhoto;

            StackLayout buttonStack = new()
            {
                Padding = new Thickness(20, 5, 20, 30),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Children =
                {
                    cameraButton,
                    galleryButton
                }
            };

            return buttonStack;
        });
    }

    #endregion

    /// <summary>
    /// Static and expression-bodied, so each read returns a new DataTemplate; its single label
    /// shows the success_profile_picture resource text.
    /// </summary>
    internal static DataTemplate ProfilePictureSuccessTemplate => new DataTemplate(() =>
    {
        var layout = new StackLayout
        {
            Padding = new Thickness(20, 5, 20, 30),
            Orientation = StackOrientation.Horizontal,
            HorizontalOptions = LayoutOptions.CenterAndExpand
        };

        layout.Children.Add(new Label
        {
            VerticalOptions = LayoutOptions.CenterAndExpand,
            VerticalTextAlignment = TextAlignment.Center,
            FontSize = 15,
            FontAttributes = FontAttributes.Bold,
            Text = AppResources.success_profile_picture,
            Margin = new Thickness(0, 0, 0, 10)
        });

        return layout;
    });

    /// <summary>
    /// Called twice, once for flyout items and once for menu items, so each gets its own template
    /// instance. Each row binds Icon and Title and has a divider below it.
    /// </summary>
    private DataTemplate CreateItemTemplate()
    {
        return new DataTemplate(() =>
        {
            var icon = new Image { VerticalOptions = LayoutOptions.Center };
            icon.SetBinding(Image.SourceProperty, "Icon");

            // Uses the class FindResource; if "Text13" is in neither dictionary, BasedOn is null
            // and the label keeps its own settings.
            var titleStyle = new Style(typeof(Label))
            {
                BasedOn = FindResource("Text13") as Style
            };
            // Matches rows whose Title equals the same resource string used for the item wired to
            // Logout_OnClicked, and gives that text its own color.
            var logoutTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("Title"),
                Value = AppResources.odjava
            };
            logoutTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.FromArgb("#E53935") });
            titleStyle.Triggers.Add(logoutTrigger);

            var title = new Label
            {
                Margin = new Thickness(30, 0, 0, 0),
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                Style = titleStyle
            };
            title.SetBinding(Label.TextProperty, "Title");

            var row = new StackLayout { Padding = new Thickness(7), Orientation = StackOrientation.Horizontal };
            row.Children.Add(icon);
            row.Children.Add(title);

            var divider = new BoxView { Style = FindResource("Divider1") as Style };

            var container = new StackLayout { Orientation = StackOrientation.Vertical };
            container.Children.Add(row);
            container.Children.Add(divider);
            return container;
        });
    }

    /// <summary>
    /// Looks in the shell's dictionary first, then the application's, and returns null when neither
    /// has the key or there is no current application.
    /// </summary>
    private object FindResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
            return value;
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;
        return null;
    }
}
