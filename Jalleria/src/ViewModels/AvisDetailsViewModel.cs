using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Jalleria.ViewModels
{
	public partial class AvisDetailsViewModel : ObservableObject
	{
		/// <summary>
		/// The rental site's WebView covers the page once shown.
		/// </summary>
		[ObservableProperty]
		private bool _isWebViewVisible;

		[RelayCommand]
		private void OpenAvis()
		{
			IsWebViewVisible = true;
		}
	}
}
