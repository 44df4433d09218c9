// Stand-in for the data the app's back ends hold: people with their cards and accounts, the public
// portal's catalogue, tickets categories, lounges, and what the server keeps while it runs
// (sessions, OTPs sent, mails sent, tickets, limit requests). Seeded from data.json.
using System.Globalization;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace Servers;

/// <summary>
/// The server's state, in memory. Dates in data.json are given as days before the start.
/// </summary>
public sealed class Store
{
    internal static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    public List<Person> People { get; set; } = new();
    public List<Account> Accounts { get; set; } = new();
    public List<OryxPurchase> OryxPurchases { get; set; } = new();

    /// <summary>
    /// Public portal lists: actions, atms, news, categories, salePlaces, oryxPackages, cards, appVersions.
    /// </summary>
    public JsonObject Portal { get; set; }
    public JsonArray ServiceCategories { get; set; }
    public JsonArray IncidentCategories { get; set; }
    /// <summary>
    /// Merchant name (as transactions hold it) → the merchant's group, shown in transaction details.
    /// </summary>
    public Dictionary<string, string> MerchantGroups { get; set; } = new();
    public JsonArray Lounges { get; set; }
    /// <summary>
    /// The tariff book's rows (name, fee), shown on the issuer's site.
    /// </summary>
    public JsonArray Tariffs { get; set; }
    public DiscoverClient Discover { get; set; }
    public Dictionary<string, string> InviteFriendText { get; set; }

    /// <summary>
    /// Bearer token → person id, one entry per login.
    /// </summary>
    public Dictionary<string, string> Sessions { get; } = new();
    /// <summary>
    /// Lounge API access token → expiry (UTC).
    /// </summary>
    public Dictionary<string, DateTime> DiscoverTokens { get; } = new();
    public List<SentOtp> OtpsSent { get; } = new();
    public List<Mail> Outbox { get; } = new();
    public List<Ticket> Tickets { get; } = new();
    public List<LimitRequest> LimitRequests { get; } = new();

    /// <summary>
    /// A fresh store seeded from data.json.
    /// </summary>
    public static Store Load()
    {
        using var stream = typeof(Store).Assembly.GetManifestResourceStream("data.json");
        return JsonSerializer.Deserialize<Store>(stream, Json);
    }

    public string SignIn(Person person)
    {
        var token = NewToken();
        Sessions[token] = person.PersonId;
        return token;
    }

    /// <summary>
    /// The person whose token an Authorization header carries, or null.
    /// </summary>
    public Person PersonOf(string authorization)
    {
        var token = BearerToken(authorization);
        return token != null && Sessions.TryGetValue(token, out var personId) ? Person(personId) : null;
    }

    public Person Person(string personId) => People.FirstOrDefault(p => p.PersonId == personId);

    public Card Card(Person person, string accountId, string last4) =>
        person.Cards.FirstOrDefault(c => c.AccountID == accountId && (last4 == null || c.Pan == last4));

    /// <summary>
    /// The account, when one of the person's cards belongs to it.
    /// </summary>
    public Account Account(Person person, string accountId) =>
        Card(person, accountId, null) == null ? null : Accounts.FirstOrDefault(a => a.AccountId == accountId);

    /// <summary>
    /// Makes a 6-digit code (or sends the one given), records it and prints the SMS or e-mail.
    /// </summary>
    public SentOtp SendOtp(Person person, string channel, string to, string purpose, string code = null)
    {
        var otp = new SentOtp
        {
            PersonId = person.PersonId,
            Channel = channel,
            To = to,
            Purpose = purpose,
            Code = string.IsNullOrEmpty(code) ? RandomNumberGenerator.GetInt32(1_000_000).ToString("D6") : code,
            Sent = DateTime.Now,
        };
        OtpsSent.Add(otp);
        Console.WriteLine($"[{channel} to {to}] {purpose} code: {otp.Code}");
        return otp;
    }

    /// <summary>
    /// True when the code is the person's latest unused one, sent in the last five minutes; it is
    /// then used up.
    /// </summary>
    public bool UseOtp(Person person, string code)
    {
        var otp = OtpsSent.LastOrDefault(o => o.PersonId == person.PersonId && !o.Used);
        if (otp == null || otp.Code != code || otp.Sent < DateTime.Now.AddMinutes(-5))
            return false;
        otp.Used = true;
        return true;
    }

    public void Send(Mail mail)
    {
        Outbox.Add(mail);
        Console.WriteLine($"[mail from {mail.From} to {mail.To}] {mail.Subject}\n{mail.Body}");
    }

    internal static string NewToken() => Convert.ToHexString(RandomNumberGenerator.GetBytes(24));

    internal static string BearerToken(string authorization) =>
        authorization != null && authorization.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? authorization[7..].Trim() : null;

    internal static string Day(DateTime date) => date.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
}

public sealed class Person
{
    public string PersonId { get; set; }
    public string Name { get; set; }
    public string Embg { get; set; }
    /// <summary>
    /// Null until the person registers.
    /// </summary>
    public string Password { get; set; }
    public string RefLink { get; set; }
    /// <summary>
    /// The yearly spending the spend-gap chart measures against.
    /// </summary>
    public double SpendGapCeiling { get; set; }
    /// <summary>
    /// The fields of the app's PersonalDataUpdate (FirstName, Email, CellPhoneNumber ...).
    /// </summary>
    public JsonObject PersonalData { get; set; }
    public List<Card> Cards { get; set; } = new();
    public List<PushNotification> Notifications { get; set; } = new();

    [JsonIgnore]
    public string Email
    {
        get => (string)PersonalData["Email"];
        set => PersonalData["Email"] = value;
    }

    [JsonIgnore]
    public string CellPhoneNumber => (string)PersonalData["CellPhoneNumber"];
}

/// <summary>
/// A card as the app's PersonCard reads it. ActivationRequired "y" with Deblokade "n" is an active
/// card; "n" with "y" a blocked one; FirstActivation "y" one still to activate.
/// </summary>
public sealed class Card
{
    public string AccountID { get; set; }
    public string ProductID { get; set; }
    public string ProductName { get; set; }
    public string StatusID { get; set; }
    public string Pan { get; set; }
    public double AvailableBalance { get; set; }
    public double AvailableCashBalance { get; set; }
    public double AvailableCashBackBalance { get; set; }
    public double DebtBalance { get; set; }
    public double LastBill { get; set; }
    public double MinimumPayment { get; set; }
    public double Limit { get; set; }
    public string DCkluc { get; set; }
    public string ActivationRequired { get; set; }
    public string Deblokade { get; set; }
    public string FirstActivation { get; set; }
    public string CardDescription { get; set; }
    public int OnlineInstallmetns { get; set; }
}

public sealed class Account
{
    public string AccountId { get; set; }
    public CardLimits Limits { get; set; } = new();
    public List<Transaction> Transactions { get; set; } = new();
    public List<Payment> Payments { get; set; } = new();
    public List<NextBillItem> NextBillItems { get; set; } = new();
    public List<CashbackItem> Cashback { get; set; } = new();
}

public sealed class CardLimits
{
    public int Daily_purchase_count { get; set; }
    public int Daily_cash_count { get; set; }
    public int Period_purchase_count { get; set; }
    public int Period_cash_count { get; set; }
    public double Period_cash_amount { get; set; }
    public double Period_purchase_amount { get; set; }
    public double Daily_cash_amount { get; set; }
    public double Daily_purchase_amount { get; set; }
}

/// <summary>
/// An entry whose time data.json gives as days before the start.
/// </summary>
public abstract class Dated
{
    public double DaysAgo { set => At = DateTime.Now.AddDays(-value); }
    [JsonIgnore]
    public DateTime At { get; set; }
}

/// <summary>
/// A transaction; Prefix "-" is a debit, "+" a credit, and Editable 1 lets the holder split it
/// into installments.
/// </summary>
public sealed class Transaction : Dated
{
    public string TransactionDate => Store.Day(At);
    public string TransactionCurrency { get; set; }
    public double TransactionAmount { get; set; }
    public double TransactionAmountAbs => Math.Abs(TransactionAmount);
    public long Installments { get; set; }
    public string MerchantName { get; set; }
    public string Prefix { get; set; }
    public double Eventno { get; set; }
    public int Editable { get; set; }
}

public sealed class Payment : Dated
{
    public string PaymentDate => Store.Day(At);
    public double PaymentAmount { get; set; }
    public string PaymentType { get; set; }
}

public sealed class NextBillItem : Dated
{
    public string NextBillItemDate => Store.Day(At);
    public double NextBillItemAmount { get; set; }
    public string NextBillItemCurrency { get; set; }
    public string NextBillItemInstallment { get; set; }
    public string NextBillItemDescription { get; set; }
    public int Rb { get; set; }
}

public sealed class CashbackItem : Dated
{
    public string Date => Store.Day(At);
    public string Time => At.ToString("HH:mm", CultureInfo.InvariantCulture);
    public int Rb { get; set; }
    public string MerchantName { get; set; }
    public string CashbackCurrency { get; set; }
    public double CashbackAmount { get; set; }
    public string Eventno { get; set; }
    public double TansAmount { get; set; }
}

public sealed class PushNotification
{
    public double DaysAgo { set => DateSent = DateTime.Now.AddDays(-value); }
    public int CampaignId { get; set; }
    public string CampaignName { get; set; }
    public string Title { get; set; }
    public string Content { get; set; }
    public bool IsSeen { get; set; }
    public DateTime? SeenDate { get; set; }
    public DateTime? DateSent { get; set; }
    public int? Platform { get; set; }
    public string PlatformText { get; set; }
}

/// <summary>
/// An Oryx package bought for an account; Status "N"/"O" active, "R" cancelled, "S" cancelled
/// before. ObjectData is the purchase request's product data as JSON text.
/// </summary>
public sealed class OryxPurchase
{
    public double DaysAgo { set { DateCreated = DateFrom = DateTime.Now.AddDays(-value); DateTo = DateFrom.AddYears(1); } }
    public string PersonId { get; set; }
    public string AccountId { get; set; }
    public int ProductId { get; set; }
    public string Status { get; set; }
    public string ObjectData { get; set; }
    public DateTime DateFrom { get; set; }
    public DateTime DateTo { get; set; }
    public DateTime DateCreated { get; set; }
}

public sealed record DiscoverClient(string ClientId, string ClientSecret);

public sealed class SentOtp
{
    public string PersonId { get; set; }
    /// <summary>
    /// "sms" or "e-mail".
    /// </summary>
    public string Channel { get; set; }
    public string To { get; set; }
    public string Purpose { get; set; }
    public string Code { get; set; }
    public DateTime Sent { get; set; }
    public bool Used { get; set; }
}

public sealed record Mail(string From, string To, string Subject, string Body, IReadOnlyCollection<string> Cc, IReadOnlyCollection<string> Bcc, DateTime Sent);

public sealed record Ticket(int Id, string PersonId, string Service, string Incident, string Subject, string Description, DateTime Created);

public sealed record LimitRequest(string PersonId, string AccountId, long LimitAmount, DateTime Sent);
