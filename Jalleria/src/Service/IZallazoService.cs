using Jalleria.Dto.PushNotifications;
using Jalleria.Models.PushNotifications;

namespace Jalleria.Service
{
    /// <summary>
    /// Push notifications sent to a person, and the feedback that one was opened.
    /// </summary>
    public interface IZallazoService
    {
        Task SendPushNotificationClickFeedback(PushNotificationFeedbackRequest pushNotificationFeedbackRequest);
        Task<PushNotificationsPersonResponse> GetPushNotificationsAsync(string personId);
        Task<PushNotificationDetails> GetPushNotificationsForCampaignAsync(string personId, string campaignId);
    }
}
