using CommunityToolkit.Mvvm.ComponentModel;

namespace Jalleria.ViewModels;

/// <summary>
/// What the shell's flyout shows: the signed-in person's name and user name, the profile photo or
/// the initials in its place, and the app's version in the footer.
/// </summary>
public partial class AppShellViewModel : ObservableObject
{
	[ObservableProperty]
	private string _fullName;

	[ObservableProperty]
	private string _username;

	[ObservableProperty]
	private bool _hasPhoto;

	[ObservableProperty]
	private bool _hasInitials;

	[ObservableProperty]
	private ImageSource _capturedImage;

	public string AppVersion => VersionTracking.CurrentVersion;
}
