using System;
using AutoMapper;
using CommunityToolkit.Maui;
using Jalleria.MobileApi;
using Jalleria.Platforms.Hepers;
using Jalleria.Service;
using Jalleria.Service.GoogleServices;
using Jalleria.Service.Impl;
using Jalleria.ViewModels;
using Jalleria.ViewModels.Airports;
using Jalleria.ViewModels.Calculators;
using Jalleria.ViewModels.Home;
using Jalleria.ViewModels.Home.CashBack;
using Jalleria.ViewModels.PushNotifications;
using Jalleria.ViewModels.Register;
using Jalleria.ViewModels.SideMenuViewModels;
using Jalleria.Views;
using Jalleria.Views.Authentication;
using Jalleria.Views.CybeRoInfo;
using Jalleria.Views.CybeRoInfo.Actions;
using Jalleria.Views.CybeRoInfo.Airports;
using Jalleria.Views.CybeRoInfo.News;
using Jalleria.Views.CybeRoInfo.Cards;
using Jalleria.Views.CybeRoInfo.Oryx;
using Jalleria.Views.CybeRoInfo.SalePlace;
using Jalleria.Views.Home;
using Jalleria.Views.Home.Cashback;
using Jalleria.Views.PushNotificaitons;
using Jalleria.Views.SideMenuViews;
using LanguagePicker = Jalleria.Views.SideMenuViews.LanguagePicker;
using Calculator = Jalleria.Views.Calculator;
using Maui.GoogleMaps.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.LifecycleEvents;
#if ANDROID
using Plugin.Firebase.Core.Platforms.Android;
#endif
using PINView.Maui;
using Syncfusion.Maui.Core.Hosting;
using Syncfusion.Maui.ListView;
using Syncfusion.Maui.ProgressBar;
using Syncfusion.Maui.Inputs;
using Syncfusion.Maui.Picker;
using Syncfusion.Maui.Rotator;

namespace Jalleria;

/// <summary>
/// Extension methods that build the app's dependency container: services, view models and pages are
/// registered here so constructors can receive them by injection.
/// </summary>
public static class MauiProgram
{
    /// <summary>
    /// Builds the app: App as the application, the libraries' start-up calls, the fonts the pages
    /// name, version tracking (App reads IsFirstLaunchEver) and the registrations below.
    /// </summary>
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder
            .UseMauiApp<App>()
            .UseMauiCommunityToolkit()
            .ConfigureSyncfusionCore()
#if IOS
            .UseGoogleMaps(Constants.Key_GoogleMapsIOS)
#else
            .UseGoogleMaps()
#endif
            .ConfigureEssentials(essentials => essentials.UseVersionTracking())
            .ConfigureFonts(fonts => fonts.AddFont("Montserrat-Bold.ttf", "Montserrat_Bold"))
            .RegisterServices()
            .RegisterViewModels()
            .RegisterViews();
#if ANDROID
        builder.RegisterFirebase();
#endif

        return builder.Build();
    }

#if ANDROID
    /// <summary>
    /// Ties Firebase startup to the Android activity's OnCreate, because CrossFirebase needs a live
    /// activity and none exists while the builder runs.
    /// </summary>
    private static MauiAppBuilder RegisterFirebase(this MauiAppBuilder builder)
    {
        // The handler fires on every activity creation, not once per process, so Initialize can
        // run again when Android recreates the activity.
        builder.ConfigureLifecycleEvents(events =>
        {
            events.AddAndroid(android => android.OnCreate((activity, _) =>
            {
                CrossFirebase.Initialize(activity);
            }));
        });

        // Returns the same builder so the call can be chained with the other Register methods.
        return builder;
    }
#endif

    /// <summary>
    /// Registers app services and named HTTP clients. Transient API services get a new instance on
    /// each resolve, so they keep no state between pages; singletons hold shared state for the
    /// app's lifetime.
    /// </summary>
    public static MauiAppBuilder RegisterServices(this MauiAppBuilder mauiAppBuilder)
    {
        // Scans every assembly loaded at this moment for AutoMapper profiles. An assembly that
        // loads later is not scanned, so its profiles are never registered.
        mauiAppBuilder.Services.AddAutoMapper(_ => { }, AppDomain.CurrentDomain.GetAssemblies());

        // Navigation is a singleton so every view model drives the same navigation state.
        mauiAppBuilder.Services.AddSingleton<INavigationService, NavigationService>();
        mauiAppBuilder.Services.AddTransient<IPublicApiService, PublicApiService>();
        mauiAppBuilder.Services.AddTransient<IMobileApiService, MobileApiService>();
        mauiAppBuilder.Services.AddTransient<IMyJalleriaWebAppService, MyJalleriaWebAppService>();
        mauiAppBuilder.Services.AddTransient<IDiscoverApiService, DiscoverApiService>();
        mauiAppBuilder.Services.AddTransient<ILocalizationService, LocalizationService>();
        mauiAppBuilder.Services.AddTransient<IMiddlewareApiService, MiddlewareApiService>();
        mauiAppBuilder.Services.AddTransient<IAlertService, AlertService>();
        // A singleton, so every page shares one analytics instance.
        mauiAppBuilder.Services.AddSingleton<IFirebaseAnalyticsService, FirebaseAnalyticsService>();
        mauiAppBuilder.Services.AddSingleton<IZallazoService, ZallazoService>();
        mauiAppBuilder.Services.AddSingleton<IQRCodeService, QRCodeService>();
        mauiAppBuilder.Services.AddSingleton<IReferralCacheService, ReferralCacheService>();
        // A singleton, so the GlobalLayout handler that registration adds is the same delegate
        // that unregistration removes.
        mauiAppBuilder.Services.AddSingleton<IKeyboardHelper, KeyboardHelper>();

        // Register Named HttpClients for centralized management
        mauiAppBuilder.Services.AddHttpClient("JalleriaApi");

        // Clients resolved by this name get this base address, so calls through them can use
        // relative paths.
        mauiAppBuilder.Services.AddHttpClient("DiscoverApi", client =>
        {
            client.BaseAddress = new Uri("https://apis.discover.com/");
        });

        // Has no base address, so callers must pass absolute URIs.
        mauiAppBuilder.Services.AddHttpClient("MobileApi");

        mauiAppBuilder.Services.AddHttpClient("ZallazoApi", client =>
        {
            client.BaseAddress = new Uri("https://sms-gateway.example/");
        });

        return mauiAppBuilder;
    }

    /// <summary>
    /// Every view model is transient, so each page gets a fresh one and no page state lasts between
    /// visits.
    /// </summary>
    public static MauiAppBuilder RegisterViewModels(this MauiAppBuilder mauiAppBuilder)
    {
        // The shell's view model is registered on its own, apart from the feature view models
        // below.
        mauiAppBuilder.Services.AddTransient<AppShellViewModel>();

        mauiAppBuilder.Services.AddTransient<CybeRoInfoViewModel>();
        mauiAppBuilder.Services.AddTransient<AtmBranchesViewModel>();
        mauiAppBuilder.Services.AddTransient<AtmBranchDetailViewModel>();
        mauiAppBuilder.Services.AddTransient<SalePlaceCategoriesViewModel>();
        mauiAppBuilder.Services.AddTransient<SalePlaceSubCategoryViewModel>();
        mauiAppBuilder.Services.AddTransient<SalePlacesViewModel>();
        mauiAppBuilder.Services.AddTransient<SalePlaceDetailsViewModel>();
        mauiAppBuilder.Services.AddTransient<NewsViewModel>();
        mauiAppBuilder.Services.AddTransient<NewsDetailsViewModel>();
        mauiAppBuilder.Services.AddTransient<CardsViewModel>();
        mauiAppBuilder.Services.AddTransient<CardDetailsViewModel>();
        mauiAppBuilder.Services.AddTransient<ActionsViewModel>();
        mauiAppBuilder.Services.AddTransient<ActionDetailsViewModel>();
        mauiAppBuilder.Services.AddTransient<CountriesViewModel>();
        mauiAppBuilder.Services.AddTransient<CitiesViewModel>();
        mauiAppBuilder.Services.AddTransient<AirportsViewModel>();
        mauiAppBuilder.Services.AddTransient<AirportDetailsViewModel>();
        mauiAppBuilder.Services.AddTransient<OryxPackagesViewModel>();
        mauiAppBuilder.Services.AddTransient<OryxPackageDetailsViewModel>();
        mauiAppBuilder.Services.AddTransient<AvisDetailsViewModel>();
        mauiAppBuilder.Services.AddTransient<ActionsCalendarViewModel>();
        mauiAppBuilder.Services.AddTransient<HomeViewModel>();
        mauiAppBuilder.Services.AddTransient<BillViewModel>();
        mauiAppBuilder.Services.AddTransient<TransactionsViewModel>();
        mauiAppBuilder.Services.AddTransient<TransactionDetailsViewModel>();
        mauiAppBuilder.Services.AddTransient<NextBillViewModel>();
        mauiAppBuilder.Services.AddTransient<PaymentsViewModel>();
        mauiAppBuilder.Services.AddTransient<StandingOrderViewModel>();
        mauiAppBuilder.Services.AddTransient<CalculatorsViewModel>();
        mauiAppBuilder.Services.AddTransient<CalculatorDetailsViewModel>();
        mauiAppBuilder.Services.AddTransient<ChangePersonalDataPickerViewModel>();
        mauiAppBuilder.Services.AddTransient<ChangePersonalDataViewModel>();
        mauiAppBuilder.Services.AddTransient<ChangePersonalDataOtpViewModel>();
        mauiAppBuilder.Services.AddTransient<PushNotificationDetailsViewModel>();
        mauiAppBuilder.Services.AddTransient<PushNotificationsViewModel>();
        mauiAppBuilder.Services.AddTransient<CashBackViewModel>();
        mauiAppBuilder.Services.AddTransient<CardActivationViewModel>();
        mauiAppBuilder.Services.AddTransient<CardLimitViewModel>();
        mauiAppBuilder.Services.AddTransient<TicketCreationViewModel>();
        mauiAppBuilder.Services.AddTransient<LanguagePickerViewModel>();
        mauiAppBuilder.Services.AddTransient<TwoFactorAuthenticationViewModel>();
        mauiAppBuilder.Services.AddTransient<InstructionsViewModel>();
        mauiAppBuilder.Services.AddTransient<TariffBookViewModel>();

        // Authentication flow: login, the three registration steps, password reset, PIN entry and
        // email confirmation.
        mauiAppBuilder.Services.AddTransient<LoginViewModel>();
        mauiAppBuilder.Services.AddTransient<RegisterStep1ViewModel>();
        mauiAppBuilder.Services.AddTransient<RegisterStep2ViewModel>();
        mauiAppBuilder.Services.AddTransient<RegisterStep3ViewModel>();
        mauiAppBuilder.Services.AddTransient<ForgetPasswordViewModel>();
        mauiAppBuilder.Services.AddTransient<PinViewModel>();
        mauiAppBuilder.Services.AddTransient<Pin2ViewModel>();
        mauiAppBuilder.Services.AddTransient<LoginPinViewModel>();
        mauiAppBuilder.Services.AddTransient<RegisterStepEmailConfirmationViewModel>();

        return mauiAppBuilder;
    }

    /// <summary>
    /// Pages are transient so each navigation builds a new page and resolves its view model through
    /// constructor injection. A page left out here cannot be built by the container.
    /// </summary>
    public static MauiAppBuilder RegisterViews(this MauiAppBuilder mauiAppBuilder)
    {
        mauiAppBuilder.Services.AddTransient<CybeRoInfo>();
        mauiAppBuilder.Services.AddTransient<AtmBranchesView>();
        mauiAppBuilder.Services.AddTransient<AtmBranchDetailView>();
        mauiAppBuilder.Services.AddTransient<SalePlaceCategoriesView>();
        mauiAppBuilder.Services.AddTransient<SalePlaceSubCategoryView>();
        mauiAppBuilder.Services.AddTransient<SalePlacesView>();
        mauiAppBuilder.Services.AddTransient<SalePlaceDetailsView>();
        mauiAppBuilder.Services.AddTransient<NewsView>();
        mauiAppBuilder.Services.AddTransient<NewsDetailsView>();
        mauiAppBuilder.Services.AddTransient<CardsView>();
        mauiAppBuilder.Services.AddTransient<CardDetailsView>();
        mauiAppBuilder.Services.AddTransient<ActionsView>();
        mauiAppBuilder.Services.AddTransient<ActionDetailsView>();
        mauiAppBuilder.Services.AddTransient<CountriesView>();
        mauiAppBuilder.Services.AddTransient<CitiesView>();
        mauiAppBuilder.Services.AddTransient<AirportsView>();
        mauiAppBuilder.Services.AddTransient<AirportDetailsView>();
        mauiAppBuilder.Services.AddTransient<OryxPackagesView>();
        mauiAppBuilder.Services.AddTransient<OryxPackageDetailsView>();
        mauiAppBuilder.Services.AddTransient<AvisDetailsView>();
        mauiAppBuilder.Services.AddTransient<ActionsCalendarView>();
        mauiAppBuilder.Services.AddTransient<CashbackMerchantsView>();
        mauiAppBuilder.Services.AddTransient<HomeView>();
        mauiAppBuilder.Services.AddTransient<BillView>();
        mauiAppBuilder.Services.AddTransient<TransactionsView>();
        mauiAppBuilder.Services.AddTransient<TransactionDetailsView>();
        mauiAppBuilder.Services.AddTransient<NextBillView>();
        mauiAppBuilder.Services.AddTransient<PaymentsView>();
        mauiAppBuilder.Services.AddTransient<StandingOrderView>();
        // Qualified through the Calculator alias so these names don't clash with the types of the
        // same name in the calculator view-model namespace.
        mauiAppBuilder.Services.AddTransient<Calculator.CalculatorsView>();
        mauiAppBuilder.Services.AddTransient<Calculator.CalculatorDetailsView>();
        // This registers the view model again. With the default container, the later registration
        // of a type is the one resolved.
        mauiAppBuilder.Services.AddTransient<ChangePersonalDataPickerViewModel>();
        mauiAppBuilder.Services.AddTransient<ChangePersonalDataPicker>();
        mauiAppBuilder.Services.AddTransient<ChangePersonalDataView>();
        mauiAppBuilder.Services.AddTransient<ChangePersonalDataOtpView>();
        mauiAppBuilder.Services.AddTransient<ChangePersonalDataDocument>();
        mauiAppBuilder.Services.AddTransient<PushNotificationDetailsView>();
        mauiAppBuilder.Services.AddTransient<PushNotificationsView>();
        mauiAppBuilder.Services.AddTransient<CashbackView>();
        mauiAppBuilder.Services.AddTransient<CardActivationView>();
        mauiAppBuilder.Services.AddTransient<CardLimitView>();
        mauiAppBuilder.Services.AddTransient<TicketCreationView>();
        mauiAppBuilder.Services.AddTransient<Views.SideMenuViews.Contact>();
        mauiAppBuilder.Services.AddTransient<Instructions>();
        // The LanguagePicker alias points here to the side-menu page, not any other type with that
        // name.
        mauiAppBuilder.Services.AddTransient<LanguagePicker>();
        mauiAppBuilder.Services.AddTransient<About>();
        mauiAppBuilder.Services.AddTransient<TwoFactorAuthentication>();
        mauiAppBuilder.Services.AddTransient<TariffBook>();
        mauiAppBuilder.Services.AddTransient<Chatbot>();
        mauiAppBuilder.Services.AddTransient<LoginView>();
        mauiAppBuilder.Services.AddTransient<RegisterStep1View>();
        mauiAppBuilder.Services.AddTransient<RegisterStep2View>();
        mauiAppBuilder.Services.AddTransient<RegisterStep3View>();
        mauiAppBuilder.Services.AddTransient<ForgetPasswordView>();
        mauiAppBuilder.Services.AddTransient<PinView>();
        mauiAppBuilder.Services.AddTransient<Pin2View>();
        mauiAppBuilder.Services.AddTransient<LoginPinView>();
        mauiAppBuilder.Services.AddTransient<RegisterStepEmailConfirmationView>();

        return mauiAppBuilder;
    }
}
