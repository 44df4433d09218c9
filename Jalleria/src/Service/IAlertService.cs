namespace Jalleria.Service
{
    public interface IAlertService
    {
        Task ShowAlertAsync(string title, string message, string cancel = "OK");
        Task<bool> ShowConfirmationAsync(string title, string message, string accept = "Yes", string cancel = "No");
        void ShowAlert(string title, string message, string cancel = "OK");
        /// <summary>
        /// These forms do not wait. The confirmation answer reaches callback instead of a task.
        /// </summary>
        void ShowConfirmation(string title, string message, Action<bool> callback, string accept = "Yes", string cancel = "No");
    }
}
