/*
 * Runs the home page each time it appears. It returns to login when no access token is stored.
 * Otherwise it carries out pending block, unblock and activation markers kept in SecureStorage,
 * loads cards if needed and picks the current card. It then works out the limit and balance
 * figures, the block and unblock flags and the chart data, and fetches notifications and spend gap
 * data. Last, it handles a pending campaign and the version popup. The carousel handler recomputes
 * the same card figures when the user swipes, so all page state lives in the shared view model.
 */
using Jalleria.Service;
using Jalleria.ViewModels.Home;
using MobileApi;
using Newtonsoft.Json;
using static CommunityToolkit.Maui.Alerts.Toast;
using CommunityToolkit.Maui.Alerts;
using System.Threading;
using Jalleria.ContentViews;
using System.Collections.Generic;
using Jalleria.Common;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Extensions.DependencyInjection;
using Syncfusion.Maui.Popup;
using Jalleria.Resources;

namespace Jalleria.Views.Home
{
    public partial class HomeView : ContentPage
    {
        /// <summary>
        /// The same instance is the page's BindingContext, so every value written here reaches the
        /// XAML bindings.
        /// </summary>
        private readonly HomeViewModel _viewModel;
        /// <summary>
        /// OnAppearing runs on every appearance, including after the activation modal closes. This
        /// flag lets that modal be pushed at most once per page instance.
        /// </summary>
        private bool _activationPromptShown = false;

        public HomeView(HomeViewModel viewModel)
        {
            BindingContext = viewModel;
            _viewModel = viewModel;

            InitializeComponent();
        }

        /// <summary>
        /// Starts true, so the version popup is only opened from the first appearance's check.
        /// </summary>
        private bool _openAppVersionPopup = true;

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            _viewModel.PreloadReferalText();

            // With no token the page navigates to login and stops before any card work.
            var jwt = await SecureStorage.GetAsync("AccessToken");

            if (jwt == null)
            {
                await _viewModel.NavigateToLogin();
                return;
            }

            // The stored token is JSON for LoginJwtResponseDto. Its PersonId is compared with the
            // PersonId saved alongside a pending card action.
            var jwtDecoded = JsonConvert.DeserializeObject<LoginJwtResponseDto>(jwt);

            // Both markers are read before either branch runs, so the empty-cards check below can
            // tell whether a branch already reloaded the cards.
            var shouldBlock = await SecureStorage.GetAsync("BlockCard");
            var shouldUnblockCard = await SecureStorage.GetAsync("UnblockCard");
            if (shouldBlock != null)
            {
                // The marker is removed before the API call, so the pending block is consumed once
                // even if the call throws.
                SecureStorage.Remove("BlockCard");
                var accountId = await SecureStorage.GetAsync("AccountId");
                var pan = await SecureStorage.GetAsync("Pan");
                var personId = await SecureStorage.GetAsync("PersonId");
                // The action runs only for the logged-in person, but the saved AccountId, Pan and
                // PersonId are cleared either way.
                if (jwtDecoded.PersonId == personId)
                {
                    await _viewModel.BlockCardCallToApi(accountId, pan);
                }
                SecureStorage.Remove("AccountId");
                SecureStorage.Remove("Pan");
                SecureStorage.Remove("PersonId");
                // Reloads the cards so the blocked state shows, then turns off SchimmerActive.
                await _viewModel.setPersonCards(true);

                _viewModel.SchimmerActive = false;
            }
            if (shouldUnblockCard != null)
            {
                // Same handling as the block branch, for a pending unblock.
                SecureStorage.Remove("UnblockCard");
                var accountId = await SecureStorage.GetAsync("AccountId");
                var pan = await SecureStorage.GetAsync("Pan");
                var personId = await SecureStorage.GetAsync("PersonId");
                if (jwtDecoded.PersonId == personId)
                {
                    await _viewModel.UnblockCardCallToApi(accountId, pan);
                }
                SecureStorage.Remove("AccountId");
                SecureStorage.Remove("Pan");
                SecureStorage.Remove("PersonId");
                await _viewModel.setPersonCards(true);

                _viewModel.SchimmerActive = false;
            }

            // A CardActivated marker is consumed once and triggers a reload of the cards.
            var cardActivated = await SecureStorage.GetAsync("CardActivated");
            if (cardActivated != null)
            {
                SecureStorage.Remove("CardActivated");
                await _viewModel.setPersonCards(true);

                _viewModel.SchimmerActive = false;
            }
            // The initial load only happens when no branch above reloaded. For example, returning
            // with three cards and no markers skips the reload entirely.
            if (_viewModel.Cards.Count == 0 && shouldBlock == null && shouldUnblockCard == null && cardActivated == null)
            {
                await _viewModel.setPersonCards(false);
                _viewModel.SchimmerActive = false;
            }

            // Without a visible card there is nothing to show.
            if (_viewModel.PersonCard == null)
            {
                // With no cards the method returns before the balance, chart, notification and
                // version steps.
                if (_viewModel.Cards.Count == 0)
                    return;
                _viewModel.PersonCard = _viewModel.Cards[0];
            }

            foreach (var card in _viewModel.Cards)
            {
                // Only the first card matching all three values ("n", "n", "y") gets the prompt,
                // because of the break.
                if (card.ActivationRequired == "n" && card.Deblokade == "n" && card.FirstActivation == "y" && !_activationPromptShown)
                {
                    _activationPromptShown = true;
                    var displayLabel = AppResources.potrebna_aktivacija + " " + card.Pan;
                    // The navigation service is taken from the app's service container and handed
                    // to the modal.
                    var navigationService = Application.Current.Handler.MauiContext.Services.GetService<INavigationService>();
                    await Navigation.PushModalAsync(new ConfirmModalPage(displayLabel, navigationService, jwtDecoded.PersonId, card.Pan));
                    break;
                }
            }
           

            // Values are cast to long. For example, Limit 50000 and AvailableBalance 12000 give
            // UsedLimit 38000.
            _viewModel.Limit = (long)_viewModel.PersonCard.Limit;
            _viewModel.AvailableBalance = (long)_viewModel.PersonCard.AvailableBalance;
            _viewModel.UsedLimit = _viewModel.Limit - _viewModel.AvailableBalance;

            // If none of the three combinations matches, CanBlockCard and CanUnblockCard keep
            // their earlier values.
            if (_viewModel.PersonCard.ActivationRequired == "y" && _viewModel.PersonCard.Deblokade == "n")
            {
                _viewModel.CanBlockCard = true;
                _viewModel.CanUnblockCard = false;
            }
            else if (_viewModel.PersonCard.ActivationRequired == "n" && _viewModel.PersonCard.Deblokade == "y")
            {
                _viewModel.CanUnblockCard = true;
                _viewModel.CanBlockCard = false;
            }
            else if (_viewModel.PersonCard.FirstActivation == "y" && _viewModel.PersonCard.ActivationRequired == "n" && _viewModel.PersonCard.Deblokade == "n")
            {
                _viewModel.CanUnblockCard = false;
                _viewModel.CanBlockCard = false;
            }
            // A single card disables swiping. On iOS the carousel is also replaced by the
            // single-card view. Neither setting is turned back on here.
            if (_viewModel.Cards.Count == 1)
            {
                _viewModel.IsSwipeEnabled = false;
            }

            if (_viewModel.Cards.Count == 1 && DeviceInfo.Current.Platform == DevicePlatform.iOS)
            {
                _viewModel.ShouldDisplayCarouselView = false;
                _viewModel.ShouldDisplayOnlyOneCardIos = true;
            }


            // "###,###,0" groups thousands and always prints at least one digit, so 1234567
            // becomes "1,234,567" under a comma-grouping culture. The mkd resource text is
            // appended.
            _viewModel.AvailableBalanceText = string.Format("{0:###,###,0}", _viewModel.AvailableBalance) + " " + AppResources.mkd;
            // The chart gets two entries: the full limit and the used part.
            var model = new List<LimitChartElement>();
            model.Add(new LimitChartElement
            {
                Amount = _viewModel.Limit,
                TypeLimit = "Limit"
            });
            model.Add(new LimitChartElement
            {
                Amount = _viewModel.UsedLimit,
                TypeLimit = "UsedLimit"
            });
            
            _viewModel.ChartElements = model;

            await _viewModel.GetPushNotifications();
            await _viewModel.GetPieChartSpendGap();

            // A pending campaign id opens its notification details once, since the key is removed
            // first.
            var campaignId = await SecureStorage.GetAsync("Campaign");
            if (campaignId != null)
            {
                SecureStorage.Remove("Campaign");
                await _viewModel.NavigateToPushNotificationDetails(campaignId);
            }
            // Later appearances still run the check but never change whether the popup is open.
            if (_openAppVersionPopup == true)
            {
                appVersionInfoPopup.IsOpen = await _viewModel.CheckIfNeedToInstallLatestVersion();

                _openAppVersionPopup = false;
            }
            await _viewModel.CheckIfNeedToInstallLatestVersion();
            
            
        }

        private void ClickToShowPopup_Clicked(object sender, EventArgs e)
        {
            popup.Show();
        }
        
        /// <summary>
        /// Repeats OnAppearing's figures, flags and balance text for the card the carousel moved
        /// to. This assumes CurrentItem is a PersonCard.
        /// </summary>
        private void Cards_OnCurrentItemChanged(object sender, Microsoft.Maui.Controls.CurrentItemChangedEventArgs e)
        {
            _viewModel.PersonCard = e.CurrentItem as PersonCard;
            _viewModel.Limit =  (long)_viewModel.PersonCard.Limit;
            _viewModel.AvailableBalance = (long)_viewModel.PersonCard.AvailableBalance;
            _viewModel.UsedLimit = _viewModel.Limit - _viewModel.AvailableBalance;

            if (_viewModel.PiechartSpendGapModel != null)
            {
                // Resetting to 0 first makes the 1500 ms CubicInOut fill animation replay for each
                // card.
                SpendGapProgressBar.SetProgress(0, 0);
                SpendGapProgressBar.SetProgress(_viewModel.SpendGapModelProgress, 1500, Easing.CubicInOut);
            
            }

            if (_viewModel.PersonCard.ActivationRequired == "y" && _viewModel.PersonCard.Deblokade == "n")
            {
                _viewModel.CanBlockCard = true;
                _viewModel.CanUnblockCard = false;
            }
            else if (_viewModel.PersonCard.ActivationRequired == "n" && _viewModel.PersonCard.Deblokade == "y")
            {
                _viewModel.CanUnblockCard = true;
                _viewModel.CanBlockCard = false;
            }
            else if (_viewModel.PersonCard.FirstActivation == "y" && _viewModel.PersonCard.ActivationRequired == "n" && _viewModel.PersonCard.Deblokade == "n")
            {
                _viewModel.CanUnblockCard = false;
                _viewModel.CanBlockCard = false;
            }
           
            _viewModel.AvailableBalanceText = string.Format("{0:###,###,0}", _viewModel.AvailableBalance) + " " + AppResources.mkd;
        }

        private async void Copy_OnClicked(object sender, EventArgs e)
        {
            // Copies the current card's AccountID and then shows a toast with text size 14.
            await Clipboard.SetTextAsync(_viewModel.PersonCard.AccountID.ToString());
            var cancellationTokenSource = new CancellationTokenSource();

            var toast = Make(AppResources.copied, textSize: 14);
            await toast.Show(cancellationTokenSource.Token);
        }

        protected override bool OnBackButtonPressed()
        {
            // Back closes an open popup and reports the press as handled instead of leaving the
            // page.
            if (popup.IsOpen)
            {
                popup.IsOpen = false;
                return true;
            }
          
            return base.OnBackButtonPressed();
        }
        
        private async void OnActionButtonClicked(object sender, EventArgs e)
        {
            // Opens the card actions popup at position (150, 50).
            cardActionsPopup.Show(150,50);
        }
    }
}
