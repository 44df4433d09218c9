/*
 * Each test starts a phone, directly or through a helper, drives it with Do and Run, and checks
 * both the screen text and phone.Server.Store, which holds the server's transactions, sent codes,
 * people, tickets and sessions. Dates are built from DateTime.Now, so the expected dates follow
 * the day the tests run. The helpers set up the starting page that several tests share.
 */
using PhoneHost;
using Xunit;

namespace Jalleria.Tests;

/// <summary>
/// Transactions with their dates, installments and details, the personal data confirmed by an
/// e-mailed code, the push notifications and the support ticket, as the demo client does them.
/// </summary>
public class TransactionsAndServicesTests
{
    /// <summary>
    /// Dates as the date buttons show them, for example 1 gives yesterday as dd.MM.yyyy.
    /// </summary>
    private static string Day(int daysBack) => DateTime.Now.AddDays(-daysBack).ToString("dd.MM.yyyy");

    /// <summary>
    /// Dates in the form the date picker's "pick" command takes.
    /// </summary>
    private static string IsoDay(int daysBack) => DateTime.Now.AddDays(-daysBack).ToString("yyyy-MM-dd");

    /// <summary>Signs in and opens the first card's transactions.</summary>
    private static Phone OpenTransactions()
    {
        var phone = Phone.StartNew();
        phone.SignIn();
        phone.Do("tap", "NavigateToTransactionsCommand");
        return phone;
    }

    /// <summary>Opens the date dialog of the button showing <paramref name="shown"/>, picks a day and presses OK.</summary>
    private static string PickDate(Phone phone, string shown, int daysBack)
    {
        // The button is found by its quoted text, so shown must match its current label exactly.
        phone.Do("tap", $"\"{shown}\"");
        phone.Do("pick", "date ", IsoDay(daysBack));
        return phone.Do("tap", "OnOkButtonClicked");
    }

    /// <summary>
    /// Runs the read through Invoke; the full name is needed because this helper has the same name.
    /// </summary>
    private static string SecureStorage(Phone phone, string key) =>
        phone.Invoke(() => Microsoft.Maui.Storage.SecureStorage.GetAsync(key).Result);

    [Fact]
    public void TransactionsFollowTheChosenDates()
    {
        using var phone = OpenTransactions();
        // The default range ends yesterday and starts one month back, the label that the next
        // PickDate call taps.
        Assert.Contains($"\"{Day(1)}\"", phone.Screen);
        Assert.Contains("Техно Центар", phone.Screen);
        Assert.DoesNotContain("Хотел Езерски Брег", phone.Screen);

        // Moving the start to 40 days back brings older purchases into the list, but not every
        // purchase.
        var widened = PickDate(phone, DateTime.Now.AddMonths(-1).ToString("dd.MM.yyyy"), 40);
        Assert.Contains("Хотел Езерски Брег", widened);
        Assert.DoesNotContain("Мебел Удобност", widened);

        // Moving the end to 10 days back drops the recent purchase.
        var narrowed = PickDate(phone, Day(1), 10);
        Assert.DoesNotContain("Техно Центар", narrowed);
        Assert.Contains("Ресторан Стара Куќа", narrowed);
    }

    [Fact]
    public void AStartDateOfYesterdayIsWidenedToAMonthBack()
    {
        using var phone = OpenTransactions();

        // A start of yesterday does not stay: the start button again shows one month back, and
        // that month's purchases are listed.
        var screen = PickDate(phone, DateTime.Now.AddMonths(-1).ToString("dd.MM.yyyy"), 1);

        Assert.Contains($"\"{DateTime.Now.AddMonths(-1):dd.MM.yyyy}\"", screen);
        Assert.Contains("Онлајн продавница Кликни - 4,590", screen);
    }

    [Fact]
    public void SwipingATransactionChangesItsInstallments()
    {
        using var phone = OpenTransactions();
        // Swiping this purchase opens no popup, while the next one offers installments.
        Assert.DoesNotContain("popup", phone.Do("swipe", "Маркет Сончоглед", "left"));

        phone.Do("swipe", "Техно Центар", "left");
        phone.Do("pick", "picker SelectedItem", "4 Рати");
        var alert = phone.Do("tap", "ConfirmInstallmentCommand");
        Assert.Contains("променет на 4", alert);
        // Accepting the confirmation alert returns to the list, which now shows 4, and the server
        // transaction with that event number holds 4 installments.
        var list = phone.Run("accept");

        Assert.Contains("Техно Центар Плус & Сервис - 24,990 MKD 4", list);
        Assert.Equal(4, phone.Server.Store.Accounts.SelectMany(a => a.Transactions).Single(t => t.Eventno == 70010003).Installments);
    }

    [Fact]
    public void TappingATransactionShowsItsDetails()
    {
        using var phone = OpenTransactions();

        var details = phone.Do("tap", "Техно Центар");

        Assert.StartsWith("== TransactionDetailsView", details);
        Assert.Contains("\"24,990\"", details);
        Assert.Contains("\"**** **** **** 1111\"", details);
        Assert.Contains("\"Техника\"", details);
    }

    /// <summary>Signs in, opens the personal data from the menu and asks for the confirmation code.</summary>
    private static Phone AskForPersonalDataCode()
    {
        var phone = Phone.StartNew();
        phone.SignIn();
        phone.Run("menu");
        phone.Do("menu", "ChangePersonalDataClicked");
        phone.Do("tap", "UpdateUserDataCommand");
        return phone;
    }

    [Fact]
    public void PersonalDataAreConfirmedWithTheMailedCode()
    {
        using var phone = AskForPersonalDataCode();
        // The most recent code sent by the server is the one asked for, mailed to the client's
        // address.
        var otp = phone.Server.Store.OtpsSent.Last();
        Assert.Equal("ana.demoska@mail.example", otp.To);

        phone.Do("type", "entry Otp", otp.Code);
        Assert.Contains("alert", phone.Do("tap", "VerifyOtpCommand"));

        Assert.StartsWith("== ChangePersonalDataView", phone.Run("accept"));
        Assert.True(otp.Used);
        // The ChangePersonalData key is removed only after a good code; a wrong code leaves it
        // set.
        Assert.Null(SecureStorage(phone, "ChangePersonalData"));
    }

    [Fact]
    public void AWrongCodeLeavesPersonalDataUnconfirmed()
    {
        using var phone = AskForPersonalDataCode();
        var otp = phone.Server.Store.OtpsSent.Last();

        // Adding 1 modulo 1,000,000 and padding to six digits always gives a different six-digit
        // code, for example 999999 becomes 000000.
        phone.Do("type", "entry Otp", ((int.Parse(otp.Code) + 1) % 1_000_000).ToString("D6"));
        var screen = phone.Do("tap", "VerifyOtpCommand");

        Assert.StartsWith("== ChangePersonalDataOtpView", screen);
        Assert.DoesNotContain("alert", screen);
        Assert.False(otp.Used);
        Assert.NotNull(SecureStorage(phone, "ChangePersonalData"));
    }

    [Theory]
    [InlineData("Email", "ana.demoska")]
    [InlineData("CellPhoneNumber", "070000245")]
    public void PersonalDataWithABadEmailOrPhoneAskForNoCode(string field, string value)
    {
        using var phone = Phone.StartNew();
        phone.SignIn();
        // The person's data is changed on the server after sign-in, so the form loads the bad
        // value and no code is sent.
        phone.Server.Store.People.Single(p => p.Email == PhoneSteps.Email).PersonalData[field] = value;
        phone.Run("menu");
        phone.Do("menu", "ChangePersonalDataClicked");

        var screen = phone.Do("tap", "UpdateUserDataCommand");

        Assert.StartsWith("== ChangePersonalDataView", screen);
        Assert.Empty(phone.Server.Store.OtpsSent);
    }

    [Fact]
    public void OpeningANotificationMarksItSeen()
    {
        using var phone = Phone.StartNew();
        phone.SignIn();
        var all = phone.Do("tap", "tap \"2\"");
        Assert.Contains("Вашиот кешбек расте", all);

        var details = phone.Do("tap", "Заштитете ја вашата картичка");

        Assert.StartsWith("== PushNotificationDetailsView", details);
        Assert.Contains("web html:", details);
        // Opening the details marks that notification seen on the server.
        Assert.True(phone.Server.Store.People.Single(p => p.Email == PhoneSteps.Email).Notifications.Single(n => n.CampaignId == 502).IsSeen);
        phone.Run("back");
        // The not-seen list then leaves it out, and the count shown after going back drops from 2
        // to 1.
        var notSeen = phone.Do("tap", "GetNotSeenPushNotificationsCommand");
        Assert.DoesNotContain("Заштитете", notSeen);
        Assert.Contains("До 12 рати без камата", notSeen);
        Assert.Contains("tap \"1\"", phone.Run("back"));
    }

    /// <summary>Signs in and opens the ticket form from the menu's report-a-problem entry.</summary>
    private static Phone OpenTicketForm()
    {
        var phone = Phone.StartNew();
        phone.SignIn();
        phone.Run("menu");
        phone.Do("menu", "ReportProblem_OnClicked");
        return phone;
    }

    [Fact]
    public void ReportingAProblemOpensATicket()
    {
        using var phone = OpenTicketForm();
        phone.Do("pick", "Картички", "Мобилна апликација");
        phone.Do("pick", "Проблем со најава", "Проблем со најава");
        phone.Do("type", "entry Subject", "Не се вчитува изводот");
        phone.Do("type", "editor Description", "Изводот останува празен.");

        Assert.Contains("alert", phone.Do("tap", "SubmitTicketCommand"));
        Assert.StartsWith("== HomeView", phone.Run("accept"));

        var ticket = Assert.Single(phone.Server.Store.Tickets);
        // The chosen labels reach the server as service and incident codes.
        Assert.Equal(("APP", "APP_LOGIN", "Не се вчитува изводот", "Изводот останува празен."), (ticket.Service, ticket.Incident, ticket.Subject, ticket.Description));
    }

    [Theory]
    [InlineData("service")]
    [InlineData("incident")]
    [InlineData("subject")]
    [InlineData("description")]
    public void ATicketWithAFieldLeftEmptyIsNotSent(string left)
    {
        using var phone = OpenTicketForm();
        // The incident is picked only after a service, so leaving the service empty leaves the
        // incident empty too.
        if (left != "service")
        {
            phone.Do("pick", "Картички", "Мобилна апликација");
            if (left != "incident")
                phone.Do("pick", "Проблем со најава", "1");
        }
        if (left != "subject")
            phone.Do("type", "entry Subject", "Предмет");
        if (left != "description")
            phone.Do("type", "editor Description", "Опис");

        var screen = phone.Do("tap", "SubmitTicketCommand");

        Assert.StartsWith("== TicketCreationView", screen);
        Assert.DoesNotContain("--", screen);
        Assert.Empty(phone.Server.Store.Tickets);
    }

    /// <summary>
    /// Runs the steps (verb, element, text, separated by '/'), lets the server forget every session,
    /// then runs the last step.
    /// </summary>
    [Theory]
    [InlineData("tap/NavigateToTransactionsCommand")]
    [InlineData("tap/NavigateToTransactionsCommand", "swipe/Техно Центар/left", "tap/ConfirmInstallmentCommand")]
    [InlineData("tap/NavigateToTransactionsCommand", "tap/Техно Центар")]
    [InlineData("menu", "menu/ReportProblem_OnClicked", "pick/Картички/2", "pick/Проблем со најава/1", "type/entry Subject/Предмет", "type/editor Description/Опис", "tap/SubmitTicketCommand")]
    public void AnExpiredSessionSendsTheUserBackToLogin(params string[] steps)
    {
        using var phone = Phone.StartNew();
        phone.SignIn();

        var screen = "";
        // Each step is split into verb, element and optional text and paired with its index.
        foreach (var (step, index) in steps.Select((step, index) => (step.Split('/'), index)))
        {
            // Sessions are cleared only before the last step, so the earlier steps succeed and the
            // last one meets an expired session.
            if (index == steps.Length - 1)
                phone.Server.Store.Sessions.Clear();
            // One-part steps are sent with Run; longer steps go to Do, with null text when there
            // is no third part.
            screen = step.Length == 1 ? phone.Run(step[0]) : phone.Do(step[0], step[1], step.Length > 2 ? step[2] : null);
        }

        Assert.StartsWith("== LoginView", screen);
        Assert.Null(SecureStorage(phone, "AccessToken"));
    }
}
