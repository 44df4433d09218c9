namespace Jalleria.Platforms.Hepers
{
    /// <summary>
    /// Tells when the on-screen keyboard shows or hides while registered.
    /// </summary>
    public interface IKeyboardHelper
    {
        void RegisterForKeyboardNotifications();
        void UnregisterForKeyboardNotifications();
    }
}
