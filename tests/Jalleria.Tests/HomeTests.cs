/*
 * Drives the signed-in home screen, and the card pages it opens, on a phone host started fresh in
 * each test. Each test checks the returned screen text and the server store behind it. A test
 * starts a phone and signs in, either as the demo client or with the second address held here. It
 * then steps through elements by the text they show and asserts on the screen dump or on store
 * fields such as card flags, limits, sent codes, mails and requests. Some tests first edit the
 * store or secure storage, so that the login finds the state they need.
 */
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Storage;
using PhoneHost;
using Xunit;

namespace Jalleria.Tests;

/// <summary>
/// Home with its cards and balances, and the card pages it opens: activation, limits, bill, next
/// bill, payments, standing order, cashback; the card offers of the hub and the update prompt.
/// </summary>
public class HomeTests
{
    /// <summary>
    /// The tests that sign in with this address expect People[2] to be its person, whose first card
    /// still waits for activation.
    /// </summary>
    private const string Elena = "elena.novakovska@mail.example";

    [Fact]
    public void HomeShowsTheBalancesAndLimitsOfTheFirstCard()
    {
        using var phone = Phone.StartNew();

        // SignIn returns the screen after login, here home with the first card shown. The figures
        // fit together: the available 84,350 is the 120,000 credit limit less the 35,650 used, and
        // the 2,840 minimum is a tenth of the 28,400 bill.
        var home = phone.SignIn();

        // Available, cash, debt, last bill, minimum payment; used / credit limit; spent this year / ceiling.
        foreach (var shown in new[] { "\"0012345601\"", "\"84,350 \"", "\"40,000\"", "\"35,650\"", "\"28,400\"", "\"2,840\"", "\" 35,650 / 120,000\"", "\"204,146 / 360,000\"" })
            Assert.Contains(shown, home);
    }

    [Fact]
    public void SwipingToTheNextCardShowsItsBalancesAndLimit()
    {
        using var phone = Phone.StartNew();
        phone.SignIn();

        // Picking 2 moves the carousel to the second card. Do returns the screen after the step,
        // so home already shows that card.
        var home = phone.Do("pick", "carousel Cards", "2");

        Assert.Contains("= Advantage **** **** **** 4444", home);
        Assert.Contains("\"0012345602\"", home);
        // 262,900 available is the 300,000 limit less the 37,100 used, the same arithmetic as for
        // the first card.
        Assert.Contains("\"262,900 \"", home);
        Assert.Contains("\" 37,100 / 300,000\"", home);
        // The spend gap belongs to other products only.
        Assert.DoesNotContain("360,000", home);
    }

    [Fact]
    public void CopyPutsTheShownCardsAccountNumberOnTheClipboard()
    {
        using var phone = Phone.StartNew();
        phone.SignIn();
        phone.Do("pick", "carousel Cards", "2");

        // Copy takes the account of the card currently shown, which is why the carousel is moved
        // first; the first card's number would fail the equality.
        phone.Do("tap", "Copy_OnClicked");

        // The clipboard is read through Invoke on the phone's UI thread, and Result waits for the
        // text.
        Assert.Equal("0012345602", phone.Invoke(() => Clipboard.Default.GetTextAsync()).Result);
    }

    /// <summary>
    /// Blocking and unblocking store the card and the person and log out; the next login carries
    /// the request out, only for the person who made it.
    /// </summary>
    [Theory]
    [InlineData("BlockCard", "y", "n", "100245", "y", "UnblockCardCommand")]
    [InlineData("BlockCard", "y", "n", "100388", "n", "BlockCardCommand")]
    [InlineData("UnblockCard", "n", "y", "100245", "n", "BlockCardCommand")]
    public void APendingBlockOrUnblockRunsAtTheNextLoginOfTheSamePerson(string request, string activeBefore, string blockedBefore, string requestedBy, string blockedAfter, string offered)
    {
        // Rows: the same person (100245) blocks an active card, which ends blocked and offers
        // unblocking. Another person (100388) asks the same, and the card stays unblocked. The
        // same person unblocks a blocked card, which ends unblocked.
        using var phone = Phone.StartNew();
        // The first card of the first stored person, whose person id 100245 appears in the rows.
        // The test sets this store object directly and reads it back after login.
        var card = phone.Server.Store.People[0].Cards[0];
        (card.ActivationRequired, card.Deblokade) = (activeBefore, blockedBefore);
        // The pending request is a "true" flag under the request's own key, plus the account, PAN
        // and requesting person, all written to secure storage before sign-in.
        foreach (var (key, value) in new[] { (request, "true"), ("AccountId", card.AccountID), ("Pan", card.Pan), ("PersonId", requestedBy) })
            phone.Invoke(() => SecureStorage.Default.SetAsync(key, value));

        phone.SignIn();
        // The action menu is opened only to read which block command it offers once the login has
        // run.
        var actions = phone.Do("tap", "OnActionButtonClicked");

        Assert.Equal(blockedAfter, card.Deblokade);
        Assert.Contains(offered, actions);
        // In every row the request key is gone afterwards, even when the requester was someone
        // else and the card was left as it was.
        Assert.Null(phone.Invoke(() => SecureStorage.Default.GetAsync(request)).Result);
    }

    [Fact]
    public void ACardIsBlockedAndUnblockedEachThroughTheNextLogin()
    {
        using var phone = Phone.StartNew();
        var card = phone.Server.Store.People[0].Cards[0];
        phone.SignIn();

        // Block first, then unblock. Each round passes through logout and a fresh login, since the
        // change is expected to show only after the next login.
        foreach (var (command, blocked) in new[] { ("BlockCardCommand", "y"), ("UnblockCardCommand", "n") })
        {
            phone.Do("tap", "OnActionButtonClicked");
            phone.Do("tap", command);
            // Accepting the confirmation logs out to the login page.
            Assert.StartsWith("== LoginView", phone.Run("accept"));
            phone.SignIn();
            Assert.Equal(blocked, card.Deblokade);
        }
    }

    [Fact]
    public void OnlineInstallmentsAreTurnedOffAfterTheConfirmation()
    {
        using var phone = Phone.StartNew();
        var card = phone.Server.Store.People[0].Cards[0];
        phone.SignIn();

        phone.Do("tap", "OnActionButtonClicked");
        phone.Do("tap", "ChangeOnlineInstallmentsCommand");
        // The first accept confirms the change and OnlineInstallmetns drops to 0.
        phone.Run("accept");

        Assert.Equal(0, card.OnlineInstallmetns);
        // A second accept closes the result and returns home.
        Assert.StartsWith("== HomeView", phone.Run("accept"));
    }

    [Fact]
    public void ANewCardIsActivatedWithTheCodeSentBySms()
    {
        using var phone = Phone.StartNew();
        phone.SignIn(Elena);
        var card = phone.Server.Store.People[2].Cards[0];

        phone.Do("tap", "OnActivateClicked");
        // The last code in the store's sent list is the one this activation produced; its purpose
        // names the card's last four digits.
        var otp = phone.Server.Store.OtpsSent.Last();
        phone.Do("type", "entry OtpCardActivation", otp.Code);
        phone.Do("tap", "ConfirmOtpCommand");
        var home = phone.Run("accept");

        // After a correct code, FirstActivation reads "n" and ActivationRequired reads "y", and
        // home no longer offers the activation link.
        Assert.Equal(("card 7777 activation", "n", "y"), (otp.Purpose, card.FirstActivation, card.ActivationRequired));
        Assert.StartsWith("== HomeView", home);
        Assert.DoesNotContain("NavigateToCardActivationCommand", home);
    }

    [Fact]
    public void AWrongActivationCodeLeavesTheCardWaiting()
    {
        using var phone = Phone.StartNew();
        phone.SignIn(Elena);
        // The activation prompt is dismissed first, so activation is reached through home's own
        // link instead.
        phone.Do("tap", "OnNotNowClicked");
        phone.Do("tap", "NavigateToCardActivationCommand");

        // Types a code sure to differ from the one sent: "111111" if the sent code is "000000",
        // otherwise "000000".
        phone.Do("type", "entry OtpCardActivation", phone.Server.Store.OtpsSent.Last().Code == "000000" ? "111111" : "000000");
        var page = phone.Do("tap", "ConfirmOtpCommand");

        Assert.Contains("alert:", page);
        Assert.Equal("y", phone.Server.Store.People[2].Cards[0].FirstActivation);
        // A failed activation writes no CardActivated key to secure storage.
        Assert.Null(phone.Invoke(() => SecureStorage.Default.GetAsync("CardActivated")).Result);
    }

    /// <summary>A saved limit shows a popup whose button goes home; a refused one an alert.</summary>
    [Theory]
    [InlineData("25000", true)]
    [InlineData("130000", false)]
    public void CardLimitsAreSavedUpToTheCreditLimit(string dailyCash, bool saved)
    {
        using var phone = Phone.StartNew();
        phone.SignIn();
        phone.Do("tap", "NavigateToCardLimitsCommand");

        // The first card's credit limit is 120,000, so a daily cash of 25,000 is accepted. 130,000
        // is refused, and the stored daily cash stays at its seeded 20,000.
        phone.Do("type", "entry CardLimitModel.Daily_cash_amount", dailyCash);
        var page = phone.Do("tap", "SaveCardLimitsCommand");
        // Only a saved limit shows the popup, and its OK button leads home.
        if (saved)
            page = phone.Do("tap", "button \"OK\"");

        Assert.Equal(saved ? 25000 : 20000, phone.Server.Store.Accounts[0].Limits.Daily_cash_amount);
        Assert.Contains(saved ? "== HomeView" : "alert:", page);
    }

    [Theory]
    [InlineData("150000", true)]
    [InlineData("", false)]
    [InlineData("a lot", false)]
    [InlineData("0", false)]
    public void ANewLimitRequestIsSentOnlyForAPositiveAmount(string amount, bool sent)
    {
        // The rows are a positive number, an empty entry, text and zero; only the first reaches
        // the server's request list.
        using var phone = Phone.StartNew();
        phone.SignIn();
        phone.Do("tap", "ClickToShowPopup_Clicked");

        phone.Do("type", "entry RequestLimit", amount);
        var page = phone.Do("tap", "SendLimitRequestCommand");

        // Compares the store's requests, as (account, amount) pairs with a long amount, against
        // either one expected pair or none.
        Assert.Equal(sent ? [("0012345601", 150000L)] : [], phone.Server.Store.LimitRequests.Select(r => (r.AccountId, r.LimitAmount)));
        // The message kind follows the input's form, not whether a request was sent. Non-empty
        // all-digit input ("150000" and "0") gets an alert, while "" and "a lot" get a toast.
        Assert.Contains(amount.Length > 0 && amount.All(char.IsDigit) ? "alert:" : "toast:", page);
    }

    [Fact]
    public void BillShowsTheShownCardsLastBill()
    {
        using var phone = Phone.StartNew();
        phone.SignIn();

        // The bill page belongs to the card shown on home, here the first one.
        var bill = phone.Do("tap", "NavigateToBillsCommand");

        Assert.StartsWith("== BillView", bill);
        // The masked number and the bill, minimum and debt amounts repeat what home shows.
        foreach (var shown in new[] { "\"**** **** **** 1111\"", "\"28,400\"", "\"2,840\"", "\"35,650\"" })
            Assert.Contains(shown, bill);
    }

    [Fact]
    public void NextBillListsTheCostsNewestFirstWithTheirTotalInDenars()
    {
        using var phone = Phone.StartNew();
        phone.SignIn();

        // The 9.99 EUR cost is 619.28 denars at 61.99. Added to 24,990, 2,996.67, 2,600, 3,041.67
        // and 150, the total is 34,397.62, shown rounded to 34,398.
        var nextBill = phone.Do("tap", "NavigateToNextBillCommand");

        // 24,990 + 2,996.67 + 2,600 + 3,041.67 + 150 + 9.99 EUR at 61.99
        Assert.Contains("\" 34,398 \"", nextBill);
        // Compares positions in the dump: the entry named first must appear above the second
        // instalment of the furniture line.
        Assert.True(nextBill.IndexOf("Месечна членарина") < nextBill.IndexOf("Мебел Удобност 3,042 MKD 2/12"));
    }

    [Fact]
    public void PaymentsFollowTheChosenDates()
    {
        using var phone = Phone.StartNew();
        phone.SignIn();

        // Payments open on their default range, where one row shows; rows are counted as lines
        // carrying a tap element.
        var lastMonth = phone.Do("tap", "NavigateToPaymentsCommand");
        // Moving the start date 120 days back widens the range, and the screen after the pick
        // shows four rows, including the one named below.
        var fourMonths = phone.Do("pick", "date DateFrom", DateTime.Today.AddDays(-120).ToString("yyyy-MM-dd"));

        Assert.Equal(1, lastMonth.Split('\n').Count(line => line.Contains("tap \"")));
        Assert.Equal(4, fourMonths.Split('\n').Count(line => line.Contains("tap \"")));
        Assert.Contains("Уплата на шалтер", fourMonths);
    }

    [Fact]
    public void PaymentsTheServerRefusesShowTheError()
    {
        using var phone = Phone.StartNew();
        phone.SignIn();
        // Removing the first card's account from the server store makes the payments request for
        // the shown card fail.
        phone.Server.Store.Accounts.RemoveAll(account => account.AccountId == "0012345601");

        var screen = phone.Do("tap", "NavigateToPaymentsCommand");

        // The failure reaches the user as a toast and not as an error line.
        Assert.Contains("toast: ", screen);
        Assert.DoesNotContain("error:", screen);
    }

    [Fact]
    public void AStandingOrderRequestIsMailedForTheChosenCard()
    {
        using var phone = Phone.StartNew();
        phone.SignIn();
        phone.Do("tap", "NavigateToStandingOrderCommand");

        // The card chosen on the standing order page decides the account named in the mail, here
        // the second card's 0012345602.
        phone.Do("pick", "carousel Cards", "2");
        phone.Do("pick", "picker SelectedItem", "2");
        phone.Do("type", "entry UserNumber", "0712345");
        phone.Do("type", "entry SubscriberFullName", "Ана Демоска");
        phone.Do("tap", "SendEmailCommand");
        // Accepting after sending returns home.
        var home = phone.Run("accept");

        // The outbox must hold exactly one mail; its body lines end in HTML breaks.
        var mail = Assert.Single(phone.Server.Store.Outbox);
        Assert.Equal("requests@mail.example", mail.To);
        Assert.Contains("Партија: 0012345602<br/>", mail.Body);
        Assert.Contains("Број: 0712345<br/>", mail.Body);
        Assert.StartsWith("== HomeView", home);
    }

    [Fact]
    public void AStandingOrderWithoutTheSubscribersNameIsNotSent()
    {
        using var phone = Phone.StartNew();
        phone.SignIn();
        phone.Do("tap", "NavigateToStandingOrderCommand");

        // The subscriber's name is left empty, so the send stops before any mail.
        phone.Do("pick", "picker SelectedItem", "1");
        phone.Do("type", "entry UserNumber", "0712345");
        var page = phone.Do("tap", "SendEmailCommand");

        Assert.Empty(phone.Server.Store.Outbox);
        Assert.StartsWith("== StandingOrderView", page);
    }

    [Fact]
    public void CashbackAbove300IsPulledToTheCard()
    {
        using var phone = Phone.StartNew();
        phone.SignIn();
        var cashback = phone.Do("tap", "NavigateToCashbackCommand");

        phone.Do("tap", "PullCashbackCommand");
        // Accepting the pull confirmation leads home.
        var home = phone.Run("accept");

        Assert.Contains("tap \"Техно Центар Плус ", cashback);
        Assert.Equal(0, phone.Server.Store.People[0].Cards[0].AvailableCashBackBalance);
        // The available balance rises from the 84,350 home showed before to 84,800, so 450 landed
        // on the card while its cashback balance dropped to zero.
        Assert.Contains("\"84,800 \"", home);
    }

    [Fact]
    public void CashbackOf300OrLessCannotBePulled()
    {
        using var phone = Phone.StartNew();
        phone.SignIn();
        // The second card's cashback is 300 or less, so its page offers no pull command.
        phone.Do("pick", "carousel Cards", "2");

        var cashback = phone.Do("tap", "NavigateToCashbackCommand");

        Assert.StartsWith("== CashbackView", cashback);
        Assert.DoesNotContain("PullCashbackCommand", cashback);
    }

    [Theory]
    [InlineData("CybeRo Деловна картичка", 1)]
    [InlineData("CybeRo Класик картичка", 0)]
    public void ApplyingForAnOfferedCardMailsTheIssuerUnlessOneIsHeld(string offer, int mailed)
    {
        // The business card offer is mailed once; the classic offer, which the client already
        // holds, is not mailed. Both end with an alert.
        using var phone = Phone.StartNew();
        phone.SignIn();
        // The card offers are reached from the hub tab, not from home.
        phone.Do("tap", "tab \"Hub\"");
        phone.Do("tap", "NavigateToCardsCommand");
        phone.Do("tap", offer);

        phone.Do("tap", "Show_Popup");
        var page = phone.Do("tap", "ApplyForCardCommand");

        // Counts only mails to the issuer's address whose body carries both the person's id with
        // name and the offer's name.
        Assert.Equal(mailed, phone.Server.Store.Outbox.Count(mail => mail.To == "cards@cardclub.example" && mail.Body.Contains("100245 Ана Демоска") && mail.Body.Contains(offer)));
        Assert.Contains("alert:", page);
    }

    [Fact]
    public void TheUpdatePromptOpensTheStore()
    {
        using var phone = Phone.StartNew();
        phone.SignIn();

        var home = phone.Do("tap", "OpenStoreLatestAppVersionCommand");

        // The trailing newline makes the match cover the whole opened address.
        Assert.Contains("opened: https://play.google.com/store/apps/details?id=com.example.cardapp&hl=en_US\n", home);
    }
}
