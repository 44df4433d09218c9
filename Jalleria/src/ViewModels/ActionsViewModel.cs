using CommunityToolkit.Mvvm.ComponentModel;
using Jalleria.Service;
using System.Collections.ObjectModel;

namespace Jalleria.ViewModels
{
	/// <summary>
	/// The current promotions; a tap opens the promotion's page.
	/// </summary>
	public partial class ActionsViewModel : ObservableObject
	{
		public ObservableCollection<Models.Action> Actions { get; set; } = new ObservableCollection<Models.Action>();
		public Command<object> TappedCommand { get; set; }

		[ObservableProperty]
		private bool _isActive = true;

		private readonly IPublicApiService _publicApiService;
		private readonly INavigationService _navigationService;

		public ActionsViewModel(IPublicApiService publicApiService, INavigationService navigationService)
		{
			_publicApiService = publicApiService;
			_navigationService = navigationService;
			TappedCommand = new Command<object>(TappedCommandMethod);
		}

		/// <summary>
		/// The list is cleared only after the fetch succeeds; a failure reaches the caller.
		/// </summary>
		public async Task fetchData()
		{
			var actions = await _publicApiService.GetActions();
			Actions.Clear();
			foreach (var action in actions)
			{
				Actions.Add(action);
			}
		}

		/// <summary>
		/// The "Action" key matches the QueryProperty of ActionDetailsViewModel.
		/// </summary>
		private async void TappedCommandMethod(object obj)
		{
			var action = (obj as ItemTappedEventArgs).DataItem as Models.Action;
			await _navigationService.NavigateToAsync("ActionDetailsView", new Dictionary<string, object> { { "Action", action } });
		}
	}
}
