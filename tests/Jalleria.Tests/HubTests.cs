/*
 * Exercises the hub tab's pages: badges and the referral popup, notifications, the ATM and branch
 * map, sale places, news, promotions, lounges, a package purchase, the rental site and the
 * calculators. Most tests sign in and open the hub through OpenHub, step with Do, and read the
 * returned screen dumps, using regular expressions where order or neighbouring lines matter.
 * Portal content sits in the server store as JSON arrays, which tests edit before or between
 * steps. Checks that need live controls run on the UI thread through Invoke and reach the current
 * page's view model or its one web view.
 */
using System.Text.Json.Nodes;
using Jalleria.ViewModels;
using Microsoft.Maui.Controls;
using PhoneHost;
using Servers;
using Xunit;

namespace Jalleria.Tests;

/// <summary>
/// The information hub's jobs, from the hub tab on (the calculators from home).
/// </summary>
public class HubTests
{
    /// <summary>The promotions tile followed by its badge.</summary>
    private const string PromotionsBadge = "NavigateToActionsCommand\n\\s+\\d+\\. \"1\"\n";

    [Fact]
    public void TheHubShowsItsBadgesAndSharesTheReferralLink()
    {
        using var phone = Phone.StartNew();
        var store = phone.Server.Store;

        var hub = OpenHub(phone);
        // The promotions tile carries a badge of 1, and the bell next shows 2 unseen
        // notifications.
        Assert.Matches(PromotionsBadge, hub);
        Assert.Contains("tap \"2\"", hub);

        var popup = phone.Do("tap", "ClickToShowPopup_Clicked");
        // The popup shows the store's invite text for MK.
        Assert.Contains(store.InviteFriendText["MK"], popup);
        // The QR image is read from the current page's view model on the UI thread; it must exist
        // once the popup is open.
        Assert.NotNull(phone.Invoke(() => ((CybeRoInfoViewModel)Shell.Current.CurrentPage.BindingContext).QrCodeImage));
        // The shared link carries the signed-in person's own referral code.
        var refLink = store.People.First(p => p.Email == PhoneSteps.Email).RefLink;
        Assert.Contains("classic-card?referralCode=" + refLink, phone.Do("tap", "ShareUriCommand"));

        // Tapping the bell's count opens the notifications list, and then one notification's
        // details. The two back steps return through the list to the hub.
        Assert.StartsWith("== PushNotificationsView", phone.Do("tap", "tap \"2\""));
        Assert.StartsWith("== PushNotificationDetailsView", phone.Do("tap", "Вашиот кешбек расте"));
        Assert.StartsWith("== PushNotificationsView", phone.Run("back"));
        Assert.StartsWith("== CybeRoInfo", phone.Run("back"));
    }

    [Fact]
    public void TheBellCountsOnlyUnseenNotificationsAlreadySent()
    {
        using var phone = Phone.StartNew();
        var person = phone.Server.Store.People.First(p => p.Email == PhoneSteps.Email);
        // One unseen notification is marked seen and one dated tomorrow is added. Of the two
        // counted before, one remains, and the future one is not counted, so the bell shows 1.
        person.Notifications.First(n => !n.IsSeen).IsSeen = true;
        person.Notifications.Add(new PushNotification { CampaignId = 599, Title = "Later", Content = "<p>Later</p>", DateSent = DateTime.Now.AddDays(1) });

        Assert.Contains("tap \"1\"", OpenHub(phone));
    }

    [Fact]
    public void AnAtmOpensOnTheMapWithTheNearestOnesAroundIt()
    {
        using var phone = Phone.StartNew();
        OpenHub(phone);

        var atms = phone.Do("tap", "NavigateToAtmBranchesCommand");
        // The list is ordered by distance from the phone: the ATM at 0 m first, the branch at 559
        // m second.
        Assert.Matches("1\\. tap \"Банкомат Центар .* 0 m\"\n\\s+2\\. tap \"Експозитура Скопје .* 559 m\"", atms);

        var branch = phone.Do("tap", "Експозитура Скопје");
        // A detail page lists the tapped place first and then the others, such as an ATM 3.8 km
        // off.
        Assert.Matches("^== AtmBranchDetailView.*\n\\s+1\\. tap \"Експозитура Скопје\"\n\\s+2\\. tap \"Банкомат Центар\"", branch);
        Assert.Contains("tap \"Банкомат Аеродром бул. Пример бр. 40 3.8 km\"", branch);

        var atm = phone.Do("tap", "Банкомат Центар пл. Пример");
        Assert.Matches("^== AtmBranchDetailView.*\n\\s+1\\. tap \"Банкомат Центар\"", atm);
        // From the ATM the branch is again 559 m away, the same pair measured the other way.
        Assert.Contains("tap \"Експозитура Скопје ул. Пример бр. 12 559 m\"", atm);

        // The pin's info window asks, then opens the route in maps.
        phone.Run("tap 1");
        Assert.Contains("opened: ", phone.Run("accept"));
    }

    [Fact]
    public void ASalePlaceIsFoundThroughItsCategoryThenDialledAndRouted()
    {
        using var phone = Phone.StartNew();
        OpenHub(phone);

        phone.Do("tap", "NavigateToSalePlaceCategoriesCommand");
        // A place is reached through category, subcategory, place list and then details.
        Assert.StartsWith("== SalePlaceSubCategoryView", phone.Do("tap", "Техника"));
        Assert.StartsWith("== SalePlacesView", phone.Do("tap", "Бела техника"));
        var place = phone.Do("tap", "Техно Центар Плус");

        Assert.StartsWith("== SalePlaceDetailsView", place);
        // The phone number dials, the address opens a route to the place's coordinates, and a
        // related place of the same name opens with its own number.
        Assert.Contains("dialing: +38923000101", phone.Do("tap", "+38923000101"));
        Assert.Contains("opened: http://maps.google.com/?daddr=41.9923,21.4418", phone.Do("tap", "бул. Пример бр. 22"));
        Assert.Contains("tap \"+38947000102\"", phone.Do("tap", "Техно Центар Плус Битола"));
    }

    [Fact]
    public void ARelatedPlaceThatCannotBeLoadedLeavesThePlaceShown()
    {
        using var phone = Phone.StartNew();
        OpenSalePlace(phone, "Бела техника", "Техно Центар Плус");
        var places = phone.Server.Store.Portal["salePlaces"].AsArray();
        // Removes id 1002, the related place tapped below, so loading it fails.
        places.Remove(places.First(place => (int)place["id"] == 1002));

        var screen = phone.Do("tap", "Техно Центар Плус Битола");

        // The earlier place stays shown and the failure appears as a toast, not an error.
        Assert.StartsWith("== SalePlaceDetailsView", screen);
        Assert.Contains("toast: ", screen);
        Assert.DoesNotContain("error:", screen);
    }

    [Theory]
    [InlineData("www.klikni.example", "http://www.klikni.example")]
    [InlineData("https://www.klikni.example", "https://www.klikni.example")]
    public void AWebShopsRouteOpensItsAddress(string name, string opened)
    {
        using var phone = Phone.StartNew();
        // Renames web shop 1101 to the row's address before the hub loads it; the place is then
        // opened under that name.
        phone.Server.Store.Portal["salePlaces"].AsArray().First(place => (int)place["id"] == 1101)["name"] = name;
        OpenSalePlace(phone, "Мобилни телефони", name);

        var screen = phone.Do("tap", "RouteCommand");

        Assert.Contains("opened: " + opened, screen.Split('\n'));
    }

    [Fact]
    public void NewsOpenWithTheirText()
    {
        using var phone = Phone.StartNew();
        // Adds a news item with no Description before the hub loads.
        phone.Server.Store.Portal["news"].AsArray().Add(new JsonObject { ["id"] = 24, ["Title"] = "Вест без текст", ["DateAdded"] = "01.12.2026" });
        OpenHub(phone);

        // The item without text is still listed.
        Assert.Contains("Вест без текст", phone.Do("tap", "NavigateToNewsCommand"));
        Assert.StartsWith("== NewsDetailsView", phone.Do("tap", "Работно време за празниците"));

        var news = phone.Server.Store.Portal["news"].AsArray().First(n => (string)n["Title"] == "Работно време за празниците");
        // The tapped news item's Description is the HTML shown in the web view.
        Assert.Contains((string)news["Description"], WebHtml(phone));
    }

    [Fact]
    public void ThePromotionsCalendarMarksThePromotionsSeenUntilANewOneComes()
    {
        using var phone = Phone.StartNew();
        Assert.Matches(PromotionsBadge, OpenHub(phone));

        // Opening the promotions shows a web page, and after going back the badge is gone.
        Assert.Contains("web html:", phone.Do("tap", "NavigateToActionsCommand"));
        Assert.DoesNotMatch(PromotionsBadge, phone.Run("back"));

        // A new promotion, id 14, is added to the portal. Visiting news and coming back reloads
        // the hub, and the badge returns.
        phone.Server.Store.Portal["actions"].AsArray().Add(new JsonObject { ["id"] = 14, ["title"] = "Нова", ["installments"] = "3", ["details_description"] = "<p>Нова</p>" });
        phone.Do("tap", "NavigateToNewsCommand");
        Assert.Matches(PromotionsBadge, phone.Run("back"));
    }

    [Fact]
    public void ThePromotionsListOpensAPromotion()
    {
        using var phone = Phone.StartNew();
        // Adds a promotion with two installments and no details description.
        phone.Server.Store.Portal["actions"].AsArray().Add(new JsonObject { ["id"] = 14, ["title"] = "Без опис", ["installments"] = "2" });
        OpenHub(phone);

        phone.Run("go ActionsView");
        // Promotions are found by their installment label, so "tap \"2 \"" picks the one just
        // added.
        Assert.StartsWith("== ActionDetailsView", phone.Do("tap", "tap \"2 \""));
        phone.Run("back");
        Assert.StartsWith("== ActionDetailsView", phone.Do("tap", "tap \"6 \""));

        // The six-installment promotion's HTML is in the web view.
        Assert.Contains("Платете го летувањето на 6 рати", WebHtml(phone));
        // The page's own content stays; a link leaves the web view for the browser.
        Assert.False(Navigating(phone, "file:///android_asset/"));
        Assert.True(Navigating(phone, "https://card-issuer.example/akcii"));
        // The screen after an empty command records the external link as opened and no local file.
        var shown = phone.Run("");
        Assert.Contains("opened: https://card-issuer.example/akcii", shown);
        Assert.DoesNotContain("opened: file", shown);
    }

    [Fact]
    public void LoungesOfAnotherCountryAndCityOpenWithTheirDetails()
    {
        using var phone = Phone.StartNew();
        OpenHub(phone);

        var lounges = phone.Do("tap", "NavigateToAirportsCommand");
        // Without a change, the list shows the airport of the phone's own place.
        Assert.Contains("Skopje International Airport", lounges);
        Assert.Contains("opened: https://prioritypass.com/", phone.Do("tap", "OpenPriortyPassLoginCommand"));

        // Tapping the current country opens the country choice, and Germany lists Munich. Tapping
        // the city opens the city choice.
        phone.Do("tap", "North Macedonia");
        Assert.Contains("Munich Airport", phone.Do("tap", "Germany"));
        phone.Do("tap", "tap \"Munich\"");
        Assert.Contains("Frankfurt Airport", phone.Do("tap", "Frankfurt"));

        var details = phone.Do("tap", "Frankfurt Airport");
        Assert.StartsWith("== AirportDetailsView", details);
        Assert.Contains("Demo Rhein Lounge", details);
    }

    [Theory]
    [InlineData("Austria,Vienna", "Vienna International Airport")]
    [InlineData("Germany,Berlin", "Munich Airport")]
    [InlineData("France,Paris", "Skopje International Airport")]
    public void LoungesAreOfThePhonesCityElseItsCountrysFirstCityElseSkopje(string place, string airport)
    {
        // Each row starts its own phone with a fresh data folder and a country and city. Vienna is
        // listed; Berlin is not, so Germany's first city, Munich, is used; France is unknown, so
        // Skopje is used.
        var folder = Directory.CreateTempSubdirectory("jalleria-phone-").FullName;
        // The using block ends before the delete, so the phone is disposed before its folder is
        // removed.
        using (var phone = Phone.Start(new Settings { DataFolder = folder, Place = place }))
        {
            OpenHub(phone);
            Assert.Contains(airport, phone.Do("tap", "NavigateToAirportsCommand"));
        }
        Directory.Delete(folder, true);
    }

    [Theory]
    [InlineData(null, "N")]
    [InlineData("S", "O")]
    public void AnOryxPackageIsBoughtWithTheShownCard(string? earlierStatus, string status)
    {
        using var phone = Phone.StartNew();
        var store = phone.Server.Store;
        var person = store.People.First(p => p.Email == PhoneSteps.Email);
        // The second row seeds an earlier purchase of product 2 with status "S", made 500 days ago
        // on the same account.
        if (earlierStatus != null)
            store.OryxPurchases.Add(new OryxPurchase { PersonId = person.PersonId, AccountId = "0012345601", ProductId = 2, Status = earlierStatus, DaysAgo = 500 });
        OpenHub(phone);

        phone.Do("tap", "NavigateToOryxCommand");
        // Buying stays disabled until the switch is toggled.
        Assert.Contains("BuyPackageCommand (disabled)", phone.Do("tap", "Патна помош Премиум"));
        phone.Do("toggle", "switch IsEnabled");
        phone.Do("tap", "BuyPackageCommand");

        Assert.Contains("tap \"Патна помош Премиум 2990  ✓\"", phone.Run("accept"));
        // The new purchase is told apart from the seeded one by its status. It gets "N" when none
        // was seeded and "O" after an earlier "S".
        var bought = Assert.Single(store.OryxPurchases, p => p.ProductId == 2 && p.Status != earlierStatus);
        Assert.Equal(("0012345601", status), (bought.AccountId, bought.Status));
    }

    [Fact]
    public void TheCarRentalSiteOpens()
    {
        using var phone = Phone.StartNew();
        OpenHub(phone);

        // The rental page itself has no web view; only its open command shows the site in one.
        Assert.DoesNotContain("web ", phone.Do("tap", "NavigateToAvisCommand"));
        Assert.Contains("web https://www.avis.com/", phone.Do("tap", "OpenAvisCommand"));
    }

    [Fact]
    public void ACalculatorOpensFromHome()
    {
        using var phone = Phone.StartNew();
        phone.SignIn();

        // Calculators open from home, not from the hub.
        Assert.StartsWith("== CalculatorsView", phone.Do("tap", "NavigateToCalculatorsCommand"));
        Assert.Contains("web https://cardissuer.example/kalkulator-za-kupuva-e-na-rati/", phone.Do("tap", "Grid"));
    }

    private static string OpenHub(Phone phone)
    {
        // Signs in as the demo client, then taps the Hub tab and returns the hub's screen.
        phone.SignIn();
        return phone.Do("tap", "tab \"Hub\"");
    }

    /// <summary>Opens a place of the Техника category's <paramref name="subcategory"/> from the hub.</summary>
    private static void OpenSalePlace(Phone phone, string subcategory, string place)
    {
        // Do takes the first line containing each text, so every name must first match the
        // intended element on its screen.
        OpenHub(phone);
        phone.Do("tap", "NavigateToSalePlaceCategoriesCommand");
        phone.Do("tap", "Техника");
        phone.Do("tap", subcategory);
        phone.Do("tap", place);
    }

    /// <summary>The web view of the current page; call it on the UI thread.</summary>
    private static WebView ShownWebView() =>
        Shell.Current.CurrentPage.GetVisualTreeDescendants().OfType<WebView>().Single();

    /// <summary>Whether the shown web view cancels a navigation to <paramref name="url"/>.</summary>
    private static bool Navigating(Phone phone, string url) =>
        phone.Invoke(() => ((Microsoft.Maui.IWebView)ShownWebView()).Navigating(WebNavigationEvent.NewPage, url));

    /// <summary>The page that the shown web view's HTML source holds.</summary>
    private static string WebHtml(Phone phone) =>
        phone.Invoke(() => ((HtmlWebViewSource)ShownWebView().Source).Html);
}
