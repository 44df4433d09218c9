namespace Jalleria.Service.Impl
{
    /// <summary>
    /// Navigates the current Shell, so routes are the ones AppShell registers.
    /// </summary>
    public class NavigationService : INavigationService
    {
        public Task NavigateToAsync(string route, IDictionary<string, object> routeParameters = null)
        {
            return routeParameters == null
                ? Shell.Current.GoToAsync(route)
                : Shell.Current.GoToAsync(route, routeParameters);
        }

        public Task GoBackAsync()
        {
            return Shell.Current.GoToAsync("..");
        }
    }
}
