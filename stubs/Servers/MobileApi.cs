// Stand-in for the card issuer's mobile API: the paths the app's MobileApi.swaggerClient posts to
// (api/<Area>/<Action>) and those MobileApiService posts to (SignUp/..., Client/...). Signed-in
// calls act on the person of the bearer token; errors answer 400 {title,status,errors:{key:[code]}}.
using System.Net;
using System.Net.Mail;
using System.Text.Json.Nodes;

namespace Servers;

internal static class MobileApi
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapPost("/api/Authentication/Login", (LoginRequest request) =>
        {
            var person = store.People.FirstOrDefault(p => p.Password != null && p.Password == request.Password
                && string.Equals(p.Email, request.Email, StringComparison.OrdinalIgnoreCase));
            if (person == null)
                return Problem("Login", "10", "Bad Credentials");
            return Results.Ok(new { jwt = store.SignIn(person), personId = person.PersonId, personName = person.Name, refLink = person.RefLink, personCards = person.Cards });
        });

        app.MapPost("/SignUp/SendEmailOtp", (SignUpRequest request) =>
        {
            var last4 = request.CardNumber?.Replace(" ", "") is { Length: >= 4 } number ? number[^4..] : null;
            var person = store.People.FirstOrDefault(p => p.Embg == request.Embg && p.Cards.Any(c => c.Pan == last4));
            if (person == null)
                return Problem("Embg", "01");
            var otp = store.SendOtp(person, "e-mail", request.Email, "registration");
            return Results.Ok(new { personID = person.PersonId, cellPhoneNumber = person.CellPhoneNumber, email = request.Email, otp = otp.Code });
        });

        // Used with a token (personal data) or with the person id a sign-up answered.
        app.MapPost("/SignUp/SendEmailOtpFromPersonId", (EmailOtpRequest request, HttpRequest http) =>
        {
            var person = store.PersonOf(http.Headers.Authorization) ?? store.Person(request.PersonId);
            if (person == null)
                return Problem("PersonId", "01");
            var email = request.Email ?? person.Email;
            var otp = store.SendOtp(person, "e-mail", email, "e-mail confirmation");
            return Results.Ok(new { personID = person.PersonId, cellPhoneNumber = person.CellPhoneNumber, email, otp = otp.Code });
        });

        var signedIn = app.MapGroup("").AddEndpointFilter(async (context, next) =>
        {
            var person = store.PersonOf(context.HttpContext.Request.Headers.Authorization);
            if (person == null)
                return Problem("Authorization", "401", "Unauthorized", 401);
            context.HttpContext.Items[nameof(Person)] = person;
            return await next(context);
        });

        signedIn.MapPost("/api/Client/GetData", (HttpContext http) =>
        {
            var person = Me(http);
            return Results.Ok(new { personName = person.Name, personCards = person.Cards });
        });

        // Spending of the last twelve months, in denars (EUR at 61.99), against the person's yearly
        // ceiling.
        signedIn.MapPost("/api/Card/GetPiechartSpendGap", (HttpContext http) =>
        {
            var person = Me(http);
            var since = DateTime.Now.AddYears(-1);
            var revenue = person.Cards.Select(c => store.Account(person, c.AccountID)).Where(a => a != null)
                .SelectMany(a => a.Transactions).Where(t => t.Prefix == "-" && t.At >= since)
                .Sum(t => t.TransactionCurrency == "EUR" ? t.TransactionAmount * 61.99 : t.TransactionAmount);
            return Results.Ok(new { revenue, uperSealing = person.SpendGapCeiling });
        });

        signedIn.MapPost("/api/Card/SendLimitRequest", (LimitRequestBody request, HttpContext http) =>
        {
            var person = Me(http);
            if (store.Account(person, request.AccountId) == null)
                return Problem("AccountId", "02");
            if (request.LimitAmount <= 0)
                return Problem("LimitAmount", "01");
            store.LimitRequests.Add(new LimitRequest(person.PersonId, request.AccountId, request.LimitAmount, DateTime.Now));
            Console.WriteLine($"[limit request] {person.Name}, account {request.AccountId}: {request.LimitAmount}");
            return Results.Ok();
        });

        signedIn.MapPost("/api/Card/UpdateOnlineInstallments", (OnlineInstallmentsRequest request, HttpContext http) =>
        {
            var card = store.Card(Me(http), request.AccountId, request.Last4Card);
            if (card == null)
                return Problem("Card", "02");
            var value = request.Installments ? 1 : 0;
            if (card.OnlineInstallmetns == value)
                return Problem("Installments", "03");
            card.OnlineInstallmetns = value;
            return Results.Ok();
        });

        signedIn.MapPost("/api/Card/BlockCard", (BlockadeRequest request, HttpContext http) =>
        {
            var card = store.Card(Me(http), request.AccountId, request.Last4Card);
            if (card == null)
                return Problem("Card", "02");
            if (request.Blockade == (card.Deblokade == "y"))
                return Problem("Blockade", "01");
            card.ActivationRequired = request.Blockade ? "n" : "y";
            card.Deblokade = request.Blockade ? "y" : "n";
            return Results.Ok();
        });

        signedIn.MapPost("/api/Card/GetCardLimits", (CardRequest request, HttpContext http) =>
        {
            var person = Me(http);
            if (store.Card(person, request.AccountId, request.Last4Card) == null)
                return Problem("Card", "02");
            return Results.Ok(new { cardLimits = new[] { store.Account(person, request.AccountId).Limits } });
        });

        // No limit may be negative or above the card's credit limit.
        signedIn.MapPost("/api/Card/UpdateCardLimits", (UpdateCardLimitsRequest request, HttpContext http) =>
        {
            var person = Me(http);
            var card = store.Card(person, request.AccountId, request.Last4Card);
            if (card == null)
                return Problem("Card", "02");
            double[] amounts = [request.DailyPurchaseAmount, request.DailyCashAmount, request.PeriodPurchaseAmount, request.PeriodCashAmount];
            if (amounts.Any(a => a < 0 || a > card.Limit))
                return Problem("Amount", "03");
            var limits = store.Account(person, request.AccountId).Limits;
            limits.Daily_purchase_amount = request.DailyPurchaseAmount;
            limits.Daily_cash_amount = request.DailyCashAmount;
            limits.Period_purchase_amount = request.PeriodPurchaseAmount;
            limits.Period_cash_amount = request.PeriodCashAmount;
            return Results.Ok();
        });

        signedIn.MapPost("/api/Transaction/GetTransactions", (DatedRequest request, HttpContext http) =>
        {
            var account = store.Account(Me(http), request.AccountId);
            if (account == null)
                return Problem("AccountId", "02");
            return Results.Ok(new { transactions = Between(account.Transactions, request).OrderBy(t => t.At) });
        });

        signedIn.MapPost("/api/Transaction/ChangeTransactionInstallments", (ChangeInstallmentsRequest request, HttpContext http) =>
        {
            var transaction = store.Account(Me(http), request.AccountId)?.Transactions.FirstOrDefault(t => t.Eventno == request.TransactionId && t.Editable == 1);
            if (transaction == null)
                return Problem("TransactionId", "02");
            if (request.Installments < 1 || request.Installments > 35)
                return Problem("Installments", "03");
            transaction.Installments = request.Installments;
            return Results.Ok(new { returnTextMessage = $"Бројот на рати за {WebUtility.HtmlDecode(transaction.MerchantName)} е променет на {request.Installments}." });
        });

        signedIn.MapPost("/api/Bill/GetNextBillCosts", (AccountRequest request, HttpContext http) =>
        {
            var account = store.Account(Me(http), request.AccountId);
            return account == null ? Problem("AccountId", "02") : Results.Ok(new { nextBillItems = account.NextBillItems.OrderBy(i => i.At) });
        });

        signedIn.MapPost("/api/Payment/GetPayments", (DatedRequest request, HttpContext http) =>
        {
            var account = store.Account(Me(http), request.AccountId);
            if (account == null)
                return Problem("AccountId", "02");
            return Results.Ok(new { payments = Between(account.Payments, request).OrderByDescending(p => p.At) });
        });

        signedIn.MapPost("/api/Email/Send", (EmailRequest request, HttpContext http) =>
        {
            string[] addresses = [request.Email, .. request.Cc ?? [], .. request.Bcc ?? []];
            if (addresses.Any(a => !MailAddress.TryCreate(a, out _)) || string.IsNullOrWhiteSpace(request.Subject))
                return Problem("Email", "01");
            store.Send(new Mail(Me(http).Email, request.Email, request.Subject, request.Body, request.Cc ?? [], request.Bcc ?? [], DateTime.Now));
            return Results.Ok();
        });

        signedIn.MapPost("/api/Cashback/GetMerchantSumCashback", (AccountRequest request, HttpContext http) =>
        {
            var account = store.Account(Me(http), request.AccountId);
            return account == null ? Problem("AccountId", "02") : Results.Ok(new { merchants = account.Cashback });
        });

        // A balance above 300 is credited to the card's account as a transaction.
        signedIn.MapPost("/api/Cashback/PullCashback", (AccountRequest request, HttpContext http) =>
        {
            var person = Me(http);
            var account = store.Account(person, request.AccountId);
            if (account == null)
                return Problem("AccountId", "02");
            var card = store.Card(person, request.AccountId, null);
            if (card.AvailableCashBackBalance <= 300)
                return Problem("Cashback", "02");
            account.Transactions.Add(new Transaction
            {
                At = DateTime.Now,
                TransactionCurrency = "MKD",
                TransactionAmount = card.AvailableCashBackBalance,
                Installments = 1,
                MerchantName = "Кешбек",
                Prefix = "+",
                Eventno = store.Accounts.SelectMany(a => a.Transactions).Max(t => t.Eventno) + 1,
            });
            card.AvailableBalance += card.AvailableCashBackBalance;
            card.AvailableCashBackBalance = 0;
            return Results.Ok();
        });

        signedIn.MapPost("/api/Ticket/Create", (TicketRequest request, HttpContext http) =>
        {
            var service = store.ServiceCategories.FirstOrDefault(s => (string)s["Code"] == request.Service);
            var incident = store.IncidentCategories.FirstOrDefault(i => (string)i["Code"] == request.Incident
                && service != null && (int)i["ServiceCategoryId"] == (int)service["Id"]);
            if (incident == null || string.IsNullOrWhiteSpace(request.Subject))
                return Problem("Incident", "01");
            var ticket = new Ticket(store.Tickets.Count + 1, Me(http).PersonId, request.Service, request.Incident, request.Subject, request.Description, DateTime.Now);
            store.Tickets.Add(ticket);
            Console.WriteLine($"[ticket {ticket.Id}] {ticket.Service}/{ticket.Incident}: {ticket.Subject}");
            return Results.Ok();
        });

        // One active package of a type per person.
        signedIn.MapPost("/api/Oryx/Buy", (OryxRequest request, HttpContext http) =>
        {
            var person = Me(http);
            var package = PortalApi.OryxPackage(store, int.TryParse(request.ProductId, out var id) ? id : 0);
            if (store.Account(person, request.AccountId) == null || package == null)
                return Problem("ProductId", "02");
            var type = (int)package["TypePackage"];
            if (store.OryxPurchases.Any(p => p.PersonId == person.PersonId && p.Status is "N" or "O" && (int)PortalApi.OryxPackage(store, p.ProductId)["TypePackage"] == type))
                return Problem("Package", "01");
            var from = DateTime.TryParse((string)request.ProductData?["assistanceStart"], out var start) ? start : DateTime.Now;
            store.OryxPurchases.Add(new OryxPurchase
            {
                PersonId = person.PersonId,
                AccountId = request.AccountId,
                ProductId = id,
                Status = (string)request.ProductData?["status"] ?? "N",
                ObjectData = request.ProductData?.ToJsonString(),
                DateCreated = DateTime.Now,
                DateFrom = from,
                DateTo = DateTime.TryParse((string)request.ProductData?["assistanceEnd"], out var end) ? end : from.AddYears(1),
            });
            return Results.Ok();
        });

        signedIn.MapPost("/SignUp/SendOtpPersonalData", (PhoneOtpRequest request, HttpContext http) =>
        {
            var person = Me(http);
            store.SendOtp(person, "sms", request.CellPhoneNumber ?? person.CellPhoneNumber, "personal data", request.OtpCode);
            return Results.Ok();
        });

        signedIn.MapPost("/Client/GetPersonalData", (HttpContext http) => Results.Json(Me(http).PersonalData));

        // Needs the latest OTP sent to the person; the new e-mail becomes the login e-mail.
        signedIn.MapPost("/Client/UpdatePersonalData", (JsonObject request, HttpContext http) =>
        {
            var person = Me(http);
            var data = new JsonObject(new JsonNodeOptions { PropertyNameCaseInsensitive = true });
            foreach (var (key, value) in request)
                data[key] = value?.DeepClone();
            if (!store.UseOtp(person, (string)data["OtpCode"]))
                return Problem("OtpCode", "01");
            var email = (string)data["Email"];
            if (email != null && store.People.Any(p => p != person && string.Equals(p.Email, email, StringComparison.OrdinalIgnoreCase)))
                return Problem("Email", "02");
            data.Remove("PersonId");
            data.Remove("OtpCode");
            foreach (var (key, value) in data)
                person.PersonalData[key] = value?.DeepClone();
            return Results.Ok();
        });
    }

    private static IEnumerable<T> Between<T>(IEnumerable<T> entries, DatedRequest request) where T : Dated =>
        entries.Where(e => e.At.Date >= request.DateFrom.Date && e.At.Date <= request.DateTo.Date);

    private static Person Me(HttpContext http) => (Person)http.Items[nameof(Person)];

    /// <summary>
    /// The app's error body: the code becomes part of a resource key, e.g. "10" gives error_201_10.
    /// </summary>
    internal static IResult Problem(string key, string code, string title = "Bad Request", int status = 400) =>
        Results.Json(new { title, status, errors = new Dictionary<string, string[]> { [key] = [code] } }, statusCode: status);

    private sealed record LoginRequest(string Email, string Password);
    private sealed record SignUpRequest(string Embg, string CardNumber, string Email);
    private sealed record EmailOtpRequest(string PersonId, string Email);
    private sealed record PhoneOtpRequest(string CellPhoneNumber, string OtpCode);
    private sealed record AccountRequest(string AccountId);
    private sealed record CardRequest(string AccountId, string Last4Card);
    private sealed record DatedRequest(string AccountId, DateTimeOffset DateFrom, DateTimeOffset DateTo);
    private sealed record LimitRequestBody(string AccountId, long LimitAmount);
    private sealed record OnlineInstallmentsRequest(string AccountId, string Last4Card, bool Installments);
    private sealed record BlockadeRequest(string AccountId, string Last4Card, bool Blockade);
    private sealed record UpdateCardLimitsRequest(string AccountId, string Last4Card, double DailyPurchaseAmount, double DailyCashAmount, double PeriodPurchaseAmount, double PeriodCashAmount);
    private sealed record ChangeInstallmentsRequest(string AccountId, double TransactionId, int Installments);
    private sealed record EmailRequest(string Email, string Subject, string Body, string[] Cc, string[] Bcc);
    private sealed record TicketRequest(string Service, string Incident, string Subject, string Description);
    private sealed record OryxRequest(string AccountId, string ProductId, JsonObject ProductData);
}
