/*
 * Loads one person's push notifications from the service and fills a bindable collection that the
 * view shows. PersonId comes in as a navigation query property and has to be set before either
 * load runs. Two relay commands reload the list: one keeps every notification already sent, the
 * other keeps only unseen ones. Both set the tab selection flags and set IsActive while they work.
 * Tapping an item passes that notification to the details page.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Jalleria.Dto.PushNotifications;
using Jalleria.Models.PushNotifications;
using Jalleria.Service;
using System.Collections.ObjectModel;

namespace Jalleria.ViewModels.PushNotifications
{
    [QueryProperty(nameof(PersonId), nameof(PersonId))]

    public partial class PushNotificationsViewModel : ObservableObject
    {
        private readonly INavigationService _navigationService;
        private readonly IZallazoService _zallazoService;

        [ObservableProperty]
        private string _personId;

        [ObservableProperty]
        private bool _isActive;

        public Command<object> TappedCommand { get; set; }

        public ObservableCollection<PushNotificationDetails> PushNotifications { get; set; } = new();

        [ObservableProperty]
        private bool _isAllSelected = true;

        [ObservableProperty]
        private bool _isNotSeenSelected;

        public PushNotificationsViewModel(INavigationService navigationService, IZallazoService zallazoService)
        {
            _navigationService = navigationService;
            _zallazoService = zallazoService;

            TappedCommand = new Command<object>(TappedCommandMethod);
        }

        /// <summary>
        /// The tapped item is read from the event's DataItem, and its Content has target="_blank"
        /// removed before it is passed under the key Notification.
        /// </summary>
        private async void TappedCommandMethod(object obj)
        {
            var selected = (obj as ItemTappedEventArgs)?.DataItem as PushNotificationDetails;

            selected.Content = selected.Content.Replace("target=\"_blank\"","");

            await _navigationService.NavigateToAsync("PushNotificationDetailsView",
                new Dictionary<string, object>()
                {
                    { "Notification", selected }
                });
        }

        public async Task GetPushNotifications()
        {
            // Each load fetches the whole list again. The collection is cleared only when the
            // response and its list are non-null, so a null result leaves the earlier items on
            // screen.
            var response = await _zallazoService.GetPushNotificationsAsync(PersonId);

            if (response is not null && response.Notifications is not null)
            {
                PushNotifications.Clear();

                // Newest campaign first: CampaignIds 7, 12, 9 show as 12, 9, 7.
                response.Notifications = response.Notifications.OrderByDescending(x => x.CampaignId).ToList();

                foreach (var notification in response.Notifications)
                {
                    // Notifications whose DateSent is not yet past the local current time stay
                    // hidden.
                    if (notification.DateSent < DateTime.Now)
                    {
                        PushNotifications.Add(notification);
                    }
                }
            }
        }

        [RelayCommand]
        public async Task GetNotSeenPushNotifications()
        {
            // Marks the not-seen tab selected and sets IsActive until the filtered reload
            // finishes.
            IsActive = true;
            IsAllSelected = false;
            IsNotSeenSelected = true;

            var response = await _zallazoService.GetPushNotificationsAsync(PersonId);

            if (response is not null && response.Notifications is not null)
            {
                PushNotifications.Clear();

                response.Notifications = response.Notifications.OrderByDescending(x => x.CampaignId).ToList();

                foreach (var notification in response.Notifications)
                {
                    // Same filter as the shared loader, plus IsSeen must be false.
                    if (notification.DateSent < DateTime.Now && notification.IsSeen == false)
                    {
                        PushNotifications.Add(notification);
                    }
                }
            }

            IsActive = false;
        }

        [RelayCommand]
        public async Task GetAllPushNotifications()
        {
            IsAllSelected = true;
            IsNotSeenSelected = false;
            IsActive = true;

            // Reuses the shared loader, so this path differs from the not-seen one only by that
            // IsSeen check.
            await GetPushNotifications();

            IsActive = false;
        }
    }
}
