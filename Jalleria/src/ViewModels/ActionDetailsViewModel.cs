using CommunityToolkit.Mvvm.ComponentModel;

namespace Jalleria.ViewModels
{
	[QueryProperty(nameof(Action), "Action")]
	public partial class ActionDetailsViewModel : ObservableObject
	{
		/// <summary>
		/// Set by Shell navigation from the "Action" parameter that ActionsViewModel passes.
		/// </summary>
		[ObservableProperty]
		private Models.Action _action;
	}
}
