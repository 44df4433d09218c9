// Stand-in for the push gateway's notifications API (PushNotificationsApi.aspx, whatever the host):
// each person's notifications, one campaign's details, and click feedback that marks one seen.
namespace Servers;

internal static class PushApi
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapGet("/PushNotificationsApi.aspx", (string personId, int? campaignId) =>
        {
            var person = store.Person(personId);
            if (person == null)
                return Results.NotFound();
            if (campaignId == null)
                return Results.Ok(new { Notifications = person.Notifications });
            var notification = person.Notifications.FirstOrDefault(n => n.CampaignId == campaignId);
            return notification == null ? Results.NotFound() : Results.Ok(notification);
        });

        // Platform 2 is Android; the app sends 1 for every other platform.
        app.MapPost("/PushNotificationsApi.aspx", (Feedback feedback) =>
        {
            var notification = store.Person(feedback.PersonId)?.Notifications.FirstOrDefault(n => n.CampaignId == feedback.CampaignId);
            if (notification == null)
                return Results.NotFound();
            notification.IsSeen = true;
            notification.SeenDate = DateTime.Now;
            notification.Platform = feedback.Platform;
            notification.PlatformText = feedback.Platform == 2 ? "Android" : "iOS";
            return Results.Ok();
        });
    }

    private sealed record Feedback(string PersonId, int CampaignId, int Platform);
}
