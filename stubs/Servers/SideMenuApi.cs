// Stand-in for the card issuer's web site page that the side menu shows in the app: the tariff book
// (GET /tarifnik/, whatever the host), an HTML page of the fees the store holds.
using System.Net;

namespace Servers;

internal static class SideMenuApi
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapGet("/tarifnik", () =>
        {
            var rows = store.Tariffs.Select(t => $"<tr><td>{WebUtility.HtmlEncode((string)t["name"])}</td><td>{WebUtility.HtmlEncode((string)t["fee"])}</td></tr>");
            return Results.Content($"<html><body><table>{string.Concat(rows)}</table></body></html>", "text/html; charset=utf-8");
        });
    }
}
