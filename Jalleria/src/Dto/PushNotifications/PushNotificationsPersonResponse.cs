using System.Collections.Generic;
using Jalleria.Models.PushNotifications;

namespace Jalleria.Dto.PushNotifications;

/// <summary>
/// Every push notification sent to one person.
/// </summary>
public class PushNotificationsPersonResponse
{
    public List<PushNotificationDetails> Notifications { get; set; }
}
