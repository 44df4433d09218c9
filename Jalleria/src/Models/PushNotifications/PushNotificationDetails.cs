/*
 * Holds one push campaign message. SeenDate, DateSent and Platform are nullable, so missing values
 * stay null rather than taking defaults.
 */
using System;

namespace Jalleria.Models.PushNotifications
{
    public class PushNotificationDetails
    {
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
}
