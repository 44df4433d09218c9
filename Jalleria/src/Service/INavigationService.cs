namespace Jalleria.Service
{
    public interface INavigationService
    {
        /// <summary>
        /// Goes to a registered Shell route; each parameter reaches the QueryProperty of the same
        /// name on the page's view model. Parameters may be null.
        /// </summary>
        Task NavigateToAsync(string route, IDictionary<string, object> routeParameters = null);

        Task GoBackAsync();
    }
}
