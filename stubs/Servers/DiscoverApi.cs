// Stand-in for the lounge API the app reaches at apis.discover.com: a client-credentials token,
// then the countries, cities and lounges of the lounges in data.json.
using System.Text;
using System.Text.Json.Nodes;

namespace Servers;

internal static class DiscoverApi
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapPost("/auth/oauth/v2/token", async (HttpRequest request) =>
        {
            var form = await request.ReadFormAsync();
            var authorization = (string)request.Headers.Authorization;
            var credentials = authorization?.StartsWith("Basic ") == true ? Encoding.UTF8.GetString(Convert.FromBase64String(authorization[6..])) : null;
            if (credentials != store.Discover.ClientId + ":" + store.Discover.ClientSecret || form["grant_type"] != "client_credentials")
                return Results.Json(new { error = "invalid_client" }, statusCode: 401);
            var token = Store.NewToken();
            store.DiscoverTokens[token] = DateTime.UtcNow.AddHours(1);
            return Results.Ok(new { access_token = token, token_type = "Bearer", expires_in = 3600, scope = (string)form["scope"] });
        });

        var lounges = app.MapGroup("/dci-lounges/v2").AddEndpointFilter(async (context, next) =>
        {
            var token = Store.BearerToken(context.HttpContext.Request.Headers.Authorization);
            if (token == null || !store.DiscoverTokens.TryGetValue(token, out var expiry) || expiry < DateTime.UtcNow)
                return Results.Json(new { error = "invalid_token" }, statusCode: 401);
            return await next(context);
        });

        lounges.MapGet("/countries", () => Results.Ok(new
        {
            Counties = store.Lounges.Select(l => (string)l["country"]).Distinct().Select(name => new { country = new { name } }),
        }));

        lounges.MapGet("/cities", (string country) => Results.Ok(new
        {
            cities = In(store, country, null).Select(l => (string)l["city"]).Distinct().Select(name => new { city = new { name } }),
        }));

        lounges.MapGet("/lounges", (string country, string city) => Results.Ok(new
        {
            result = In(store, country, city).Select(l => l.DeepClone()),
        }));
    }

    private static IEnumerable<JsonNode> In(Store store, string country, string city) => store.Lounges.Where(l =>
        string.Equals((string)l["country"], country, StringComparison.OrdinalIgnoreCase)
        && (city == null || string.Equals((string)l["city"], city, StringComparison.OrdinalIgnoreCase)));
}
