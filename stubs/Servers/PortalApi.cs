// Stand-in for the card issuer's public portal API and tickets API (GET /api.aspx?endpoint=<name>,
// whatever the host) and for the web app's resources API (invite-a-friend text).
using System.Text.Json.Nodes;

namespace Servers;

internal static class PortalApi
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapGet("/api.aspx", (HttpRequest request) =>
        {
            var query = request.Query;
            JsonNode answer = (string)query["endpoint"] switch
            {
                "actions" => Wrap("actions", store.Portal["actions"]),
                "atms" => Wrap("AtmsBranches", store.Portal["atms"]),
                "news" => Wrap("News", store.Portal["news"]),
                "categories" => Wrap("Categories", store.Portal["categories"]),
                "cards" => Wrap("Cards", store.Portal["cards"]),
                "headquarters" => Wrap("Headquarters", new JsonArray(SalePlaces(store)
                    .Where(p => (long)p["id"] == (long)p["HeadquarterId"] && (string)query["subcategory_id"] == p["subcategory_id"]?.ToString())
                    .Select(p => p.DeepClone()).ToArray())),
                "headquarter" => SalePlaceWithRelated(store, (string)query["id"]) is { } place ? Wrap("Headquarter", place) : null,
                "oryx-packages" => store.Portal["oryxPackages"].DeepClone(),
                "oryx-my-packages" => new JsonArray(store.OryxPurchases.Where(p => p.PersonId == (string)query["person_id"])
                    .Select(p => MyPackage(store, p)).ToArray()),
                "app-version" => store.Portal["appVersions"].AsArray()
                    .Where(v => string.Equals((string)v["platform"], (string)query["platform"], StringComparison.OrdinalIgnoreCase))
                    .MaxBy(v => (string)v["releaseDate"])?.DeepClone(),
                "service-categories" => store.ServiceCategories.DeepClone(),
                "incident-categories" => new JsonArray(store.IncidentCategories
                    .Where(i => i["ServiceCategoryId"]?.ToString() == (string)query["service_category_id"])
                    .Select(i => i.DeepClone()).ToArray()),
                _ => null,
            };
            return answer == null ? Results.NotFound() : Results.Json(answer);
        });

        app.MapGet("/api/Resources/GetInviteFriendText/{language}", (string language) =>
            store.InviteFriendText.TryGetValue(language.ToUpperInvariant(), out var text) ? Results.Ok(new { Text = text }) : Results.NotFound());
    }

    internal static JsonNode OryxPackage(Store store, int id) =>
        store.Portal["oryxPackages"].AsArray().FirstOrDefault(p => (int)p["Id"] == id);

    private static IEnumerable<JsonNode> SalePlaces(Store store) => store.Portal["salePlaces"].AsArray();

    /// <summary>
    /// The place with the other places of its headquarter under "SalePlaces": {"item": [...]}.
    /// </summary>
    private static JsonNode SalePlaceWithRelated(Store store, string id)
    {
        var place = SalePlaces(store).FirstOrDefault(p => p["id"].ToString() == id);
        if (place == null)
            return null;
        var related = SalePlaces(store).Where(p => p != place && (long)p["HeadquarterId"] == (long)place["HeadquarterId"]);
        var answer = place.DeepClone();
        answer["SalePlaces"] = new JsonObject { ["item"] = new JsonArray(related.Select(p => p.DeepClone()).ToArray()) };
        return answer;
    }

    /// <summary>
    /// A bought package as the app's OryxMyPackage reads it.
    /// </summary>
    private static JsonNode MyPackage(Store store, OryxPurchase purchase)
    {
        var package = OryxPackage(store, purchase.ProductId);
        purchase.ObjectData ??= new JsonObject
        {
            ["identifier"] = Guid.NewGuid().ToString(),
            ["typePackage"] = (int)package["TypePackage"],
            ["status"] = purchase.Status,
            ["assistanceStart"] = purchase.DateFrom.ToString("yyyy-MM-dd'T'HH:mm:ss"),
            ["assistanceEnd"] = purchase.DateTo.ToString("yyyy-MM-dd'T'HH:mm:ss"),
        }.ToJsonString();
        return new JsonObject
        {
            ["PersonId"] = purchase.PersonId,
            ["TypePackage"] = (int)package["TypePackage"],
            ["ObjectData"] = purchase.ObjectData,
            ["AccountId"] = purchase.AccountId,
            ["DateFrom"] = purchase.DateFrom,
            ["DateCreated"] = purchase.DateCreated,
            ["DateTo"] = purchase.DateTo,
            ["Price"] = package["Price"].DeepClone(),
            ["Discount"] = package["Discount"].DeepClone(),
            ["Installments"] = package["Installments"].DeepClone(),
            ["Package"] = package.DeepClone(),
            ["Status"] = purchase.Status,
        };
    }

    private static JsonObject Wrap(string key, JsonNode value) => new() { [key] = value.DeepClone() };
}
