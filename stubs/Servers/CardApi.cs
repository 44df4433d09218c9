// Stand-in for the mobile API's card activation (api/Card/GenerateActivationCode and
// api/Card/ActivateCard): a card that has never been used is activated with a code sent by SMS.
namespace Servers;

internal static class CardApi
{
    public static void Map(WebApplication app, Store store)
    {
        // Only a card still waiting for its first activation gets a code.
        app.MapPost("/api/Card/GenerateActivationCode", (ActivationRequest request, HttpRequest http) => WithCard(store, request, http, (person, card) =>
        {
            if (card.FirstActivation != "y")
                return MobileApi.Problem("Card", "03");
            store.SendOtp(person, "sms", person.CellPhoneNumber, $"card {card.Pan} activation");
            return Results.Ok();
        }));

        // The latest code sent to the person activates the card: it becomes an active one.
        app.MapPost("/api/Card/ActivateCard", (ActivationRequest request, HttpRequest http) => WithCard(store, request, http, (person, card) =>
        {
            if (card.FirstActivation != "y")
                return MobileApi.Problem("Card", "04");
            if (!store.UseOtp(person, request.Otp))
                return MobileApi.Problem("Otp", "03");
            card.FirstActivation = "n";
            card.ActivationRequired = "y";
            return Results.Ok();
        }));
    }

    /// <summary>
    /// Acts on the token's person and their card with the given last four digits: 401 without a
    /// valid token, error 02 for a card the person does not hold.
    /// </summary>
    private static IResult WithCard(Store store, ActivationRequest request, HttpRequest http, Func<Person, Card, IResult> act)
    {
        var person = store.PersonOf(http.Headers.Authorization);
        if (person == null)
            return MobileApi.Problem("Authorization", "401", "Unauthorized", 401);
        var card = person.Cards.FirstOrDefault(c => c.Pan == request.Last4Card);
        return card == null ? MobileApi.Problem("Card", "02") : act(person, card);
    }

    private sealed record ActivationRequest(string Last4Card, string Otp);
}
