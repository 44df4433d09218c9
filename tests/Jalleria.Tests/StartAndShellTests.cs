/*
 * Drives the app end to end through a Phone host: each test starts a fresh phone, usually signs
 * in, then sends text commands with Run or verb-and-element actions with Do, and checks the
 * returned screen text. That text begins with "== " and the page name, and it quotes label texts.
 * Some checks look past the screen. Stored reads keys from SecureStorage, StringTables reaches the
 * app's resource manager by reflection, and Invoke runs code against the current Shell page.
 */
using System.Reflection;
using System.Resources;
using Jalleria.ViewModels.SideMenuViewModels;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using PhoneHost;
using Xunit;
using Map = Maui.GoogleMaps.Map;

namespace Jalleria.Tests;

public class StartAndShellTests
{
    /// <summary>
    /// The push data decides the page: a campaignId opens the notification details, and an id opens
    /// news when the type is 2 or the actions calendar when the type is 1.
    /// </summary>
    [Theory]
    [InlineData("campaignId=501", "PushNotificationDetailsView", "До 12 рати без камата")]
    [InlineData("id=22 type=2", "NewsDetailsView", "Работно време за празниците")]
    [InlineData("id=11 type=1", "ActionsCalendarView", "web html:")]
    public void APushClickOpensWhatItCarries(string data, string page, string shown)
    {
        using var phone = Phone.StartNew();
        phone.SignIn();

        var screen = phone.Run("push " + data);

        // The screen text starts with "== " and the page in front, so StartsWith checks which page
        // opened.
        Assert.StartsWith("== " + page, screen);
        Assert.Contains(shown, screen);
    }

    [Fact]
    public void ACampaignClickedWhileSignedOutOpensAfterLogin()
    {
        using var phone = Phone.StartNew();

        // While signed out the click only reaches login, and the campaign opens once SignIn
        // completes; SignIn returns the screen it ends on.
        Assert.StartsWith("== LoginView", phone.Run("push campaignId=502"));
        var screen = phone.SignIn();

        Assert.StartsWith("== PushNotificationDetailsView", screen);
        Assert.Contains("Заштитете ја вашата картичка", screen);
    }

    /// <summary>
    /// An unknown campaign, an unknown news id and a type without an id all leave the user on home,
    /// and no "error:" line is shown.
    /// </summary>
    [Theory]
    [InlineData("campaignId=999")]
    [InlineData("id=99 type=2")]
    [InlineData("type=2")]
    public void APushClickOnWhatIsNotThereOpensNothing(string data)
    {
        using var phone = Phone.StartNew();
        phone.SignIn();

        var screen = phone.Run("push " + data);

        Assert.StartsWith("== HomeView", screen);
        Assert.DoesNotContain("error:", screen);
    }

    [Fact]
    public void TheMenuHeaderShowsTheClientAndTheVersion()
    {
        using var phone = Phone.StartNew();
        phone.SignIn();

        var menu = phone.Run("menu");

        // The header shows the client's initials, full name and e-mail, plus the current version
        // from VersionTracking, each quoted as label text.
        Assert.Contains("\"АД\"", menu);
        Assert.Contains("\"Ана Демоска\"", menu);
        Assert.Contains($"\"{PhoneSteps.Email}\"", menu);
        Assert.Contains($"\"{VersionTracking.Default.CurrentVersion}\"", menu);
    }

    [Fact]
    public void APagePushedOverTheLoginPageHasNoSideMenu()
    {
        using var phone = Phone.StartNew();
        // No sign-in happens here, so the forgot-password page is pushed over login, and the menu
        // command reports an error instead of opening a menu.
        phone.Do("tap", "NavigateToForgetPasswordCommand");

        Assert.Contains("error: no menu on this page", phone.Run("menu"));
    }

    [Fact]
    public void LogoutDropsTheTokenAndShowsTheLogin()
    {
        using var phone = Phone.StartNew();
        phone.SignIn();
        // The menu must be open before its entries can be tapped.
        phone.Run("menu");

        var screen = phone.Do("tap", "Logout_OnClicked");

        Assert.StartsWith("== LoginView", screen);
        Assert.Null(Stored("AccessToken"));
        Assert.Equal("True", Stored("isFromLogout"));
    }

    [Fact]
    public void TheChosenLanguageIsAppliedAgainAfterARestart()
    {
        using var phone = Phone.StartNew();
        phone.SignIn();
        phone.Run("menu");
        phone.Do("tap", "Language_OnClicked");
        // The list holds MK, then SQ.
        Assert.StartsWith("== HomeView", phone.Run("tap 2"));

        // Restart comes back to login, yet the resource manager's BaseName already points at the
        // SQ table, so the choice was applied before any sign-in.
        Assert.StartsWith("== LoginView", phone.Restart());

        Assert.Equal("Jalleria.Resources.AppResources_SQ", StringTables().BaseName);
        phone.SignIn();
        phone.Run("menu");
        phone.Do("tap", "Language_OnClicked");
        // The picker's view model is read through Invoke, and exactly one language must be marked
        // selected.
        var picker = phone.Invoke(() => (LanguagePickerViewModel)Shell.Current.CurrentPage.BindingContext);
        Assert.Equal("SQ", picker.Languages.Single(language => language.IsSelected).LocalizationLabel);
    }

    [Theory]
    [InlineData("TakePhoto", "camera")]
    [InlineData("PickPhoto", "gallery")]
    public void AProfilePhotoIsKeptAndShownInsteadOfTheInitials(string button, string source)
    {
        using var phone = Phone.StartNew();
        phone.SignIn();
        // The "photo" command makes this three-byte file the one the camera or gallery hands back.
        var file = Path.Combine(phone.DataFolder, "face.png");
        File.WriteAllBytes(file, [1, 2, 3]);
        phone.Run("menu");
        // Tapping the quoted initials opens the photo choices.
        phone.Do("tap", "\"АД\"");
        phone.Run("photo " + file);

        var screen = phone.Do("tap", button);

        Assert.Contains($"{source}: {file}", screen);
        Assert.Contains("popup", screen);
        Assert.DoesNotContain(button, screen);
        Assert.DoesNotContain("\"АД\"", screen);
        // The app copies the picked file into the cache directory under its own file name, stores
        // that name as photoFile, and shows the picture where the initials were.
        Assert.Equal("face.png", Stored("photoFile"));
        Assert.Equal([1, 2, 3], File.ReadAllBytes(Path.Combine(FileSystem.CacheDirectory, "face.png")));
    }

    [Fact]
    public void ContactShowsItsPinAndOpensCallAndMail()
    {
        using var phone = Phone.StartNew();
        phone.SignIn();
        phone.Run("menu");
        phone.Do("tap", "Contact_OnClicked");

        // The map is read through Invoke, and it must hold a single pin with the visible region
        // centred on that pin.
        var map = phone.Invoke(() => Shell.Current.CurrentPage.FindByName<Map>("map"));
        var pin = Assert.Single(map.Pins);
        Assert.Equal(pin.Position, map.VisibleRegion.Center);
        Assert.Contains("opened: tel:", phone.Do("tap", "OnLabelTapped"));
        Assert.Contains("opened: mailto:", phone.Do("tap", "OnLabelTapped2"));
    }

    [Fact]
    public async Task InstructionsCopyABankCode()
    {
        using var phone = Phone.StartNew();
        phone.SignIn();
        phone.Run("menu");
        phone.Do("tap", "Instructions_OnClicked");

        // Copying shows a toast and puts the code on the clipboard, which is then read back.
        var screen = phone.Do("tap", "CopyCommand");

        Assert.Contains("toast:", screen);
        Assert.Equal("210000000000017", await Clipboard.Default.GetTextAsync());
    }

    [Fact]
    public void AboutOpensTheStoreAndTheSocialPages()
    {
        using var phone = Phone.StartNew();
        phone.SignIn();
        phone.Run("menu");
        phone.Do("tap", "About_OnClicked");

        // Each tap's screen holds "opened: " followed by the launched address, and the text after
        // it is compared in the order of the taps.
        var opened = new[] { "Store_Tapped", "Twitter_Tapped", "Facebook_Tapped", "Instagram_Tapped" }
            .Select(row => phone.Do("tap", row).Split("opened: ")[1].Trim());

        Assert.Equal(
            ["https://play.google.com/store/apps/details?id=com.example.cardapp&hl=en_US", "https://twitter.com/examplecard",
             "https://www.facebook.com/examplecard", "https://www.instagram.com/examplecard/"],
            opened);
    }

    [Theory]
    [InlineData("TariffBook_OnClicked", "TariffBook", "<td>Годишна членарина, Класик картичка</td>")]
    [InlineData("Chatbot_OnClicked", "Chatbot", "web https://cardissuer.example/chatbot/")]
    [InlineData("ReportProblem_OnClicked", "TicketCreationView", "SubmitTicketCommand")]
    public void AMenuEntryOpensItsPage(string entry, string page, string shown)
    {
        using var phone = Phone.StartNew();
        phone.SignIn();
        phone.Run("menu");

        var screen = phone.Do("tap", entry);

        // The space after the page name keeps a longer page name from matching.
        Assert.StartsWith($"== {page} ", screen);
        Assert.Contains(shown, screen);
    }

    /// <summary>
    /// Reads a secure-storage key synchronously; the asserts expect null once a key is removed.
    /// </summary>
    private static string Stored(string key) => SecureStorage.Default.GetAsync(key).Result;

    /// <summary>The string tables the app's texts are read from now.</summary>
    private static ResourceManager StringTables() =>
        (ResourceManager)typeof(MauiProgram).Assembly.GetType("Jalleria.Resources.AppResources")!
            .GetProperty("ResourceManager", BindingFlags.NonPublic | BindingFlags.Static)!.GetValue(null);
}
