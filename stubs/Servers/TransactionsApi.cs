// Stand-in for the mobile API's transaction details (api/Transaction/GetTransactionDetails): one
// transaction of the signed-in person, found by its event number on any of the person's cards.
using System.Net;

namespace Servers;

internal static class TransactionsApi
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapPost("/api/Transaction/GetTransactionDetails", (DetailsRequest request, HttpContext http) =>
        {
            var person = store.PersonOf(http.Request.Headers.Authorization);
            if (person == null)
                return MobileApi.Problem("Authorization", "401", "Unauthorized", 401);
            var (card, transaction) = person.Cards
                .SelectMany(c => store.Account(person, c.AccountID)?.Transactions.Select(t => (c, t)) ?? [])
                .FirstOrDefault(entry => entry.t.Eventno == request.Eventno);
            if (transaction == null)
                return MobileApi.Problem("Eventno", "02");
            return Results.Json(new
            {
                TransDate = transaction.At,
                NameLocation = WebUtility.HtmlDecode(transaction.MerchantName),
                Iznos = transaction.TransactionAmount,
                MaskedCardNumber = "**** **** **** " + card.Pan,
                ProductKind = card.ProductName,
                Grupa = store.MerchantGroups.GetValueOrDefault(transaction.MerchantName),
            });
        });
    }

    private sealed record DetailsRequest(string PersonId, double Eventno);
}
