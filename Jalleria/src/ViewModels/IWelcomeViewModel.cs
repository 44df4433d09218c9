namespace Jalleria.ViewModels
{
    /// <summary>
    /// A sign-in page's greeting of the stored user: the photo or the initials of the full name,
    /// and the welcome message.
    /// </summary>
    public interface IWelcomeViewModel
    {
        string FullName { get; set; }
        ImageSource CapturedImage { get; set; }
        bool HasInitials { get; set; }
        bool HasPhoto { get; set; }
        string WelcomeMessage { get; set; }
    }
}
