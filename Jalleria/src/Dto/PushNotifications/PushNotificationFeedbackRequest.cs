/*
 * Carries a person id, a campaign id and a numeric platform code as one request.
 */
namespace Jalleria.Dto.PushNotifications;

    public class PushNotificationFeedbackRequest
    {
        public string PersonId { get; set; }
        public int CampaignId { get; set; }
        public int Platform { get; set; }
    }
