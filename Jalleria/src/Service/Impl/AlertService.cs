/*
 * Shows plain alerts and yes/no dialogs on the app's main page through MAUI's DisplayAlert. The
 * async methods return the dialog task directly. The void variants queue that same call on the
 * main page's dispatcher, and for confirmations they pass the user's choice to a callback once the
 * dialog closes.
 */
using System;
using System.Threading.Tasks;

namespace Jalleria.Service.Impl
{
    public class AlertService : IAlertService
    {
        public Task ShowAlertAsync(string title, string message, string cancel = "OK")
        {
            return Application.Current.MainPage.DisplayAlert(title, message, cancel);
        }

        /// <summary>
        /// MAUI refuses a dialog whose cancel button has no text, so an empty cancel text takes
        /// this method's default.
        /// </summary>
        public Task<bool> ShowConfirmationAsync(string title, string message,
                                                string accept = "Yes", string cancel = "No")
        {
            return Application.Current.MainPage.DisplayAlert(title, message, accept, string.IsNullOrEmpty(cancel) ? "No" : cancel);
        }

        /// <summary>
        /// Returns as soon as the dialog is queued, before the user dismisses it.
        /// </summary>
        public void ShowAlert(string title, string message, string cancel = "OK")
        {
            // Dispatch on UI thread to be safe
            Application.Current.MainPage.Dispatcher.Dispatch(async () =>
            {
                await ShowAlertAsync(title, message, cancel);
            });
        }

        public void ShowConfirmation(string title, string message, Action<bool> callback,
                                     string accept = "Yes", string cancel = "No")
        {
            Application.Current.MainPage.Dispatcher.Dispatch(async () =>
            {
                bool result = await ShowConfirmationAsync(title, message, accept, cancel);
                // Runs on the dispatcher after the dialog closes; true means the accept button was
                // chosen.
                callback(result);
            });
        }

    }
}
