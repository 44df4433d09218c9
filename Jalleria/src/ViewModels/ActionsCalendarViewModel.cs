using CommunityToolkit.Mvvm.ComponentModel;

namespace Jalleria.ViewModels
{
	public partial class ActionsCalendarViewModel : ObservableObject
	{
		/// <summary>
		/// The calendar page the WebView shows; the view sets it.
		/// </summary>
		[ObservableProperty]
		private string _html;
	}
}
