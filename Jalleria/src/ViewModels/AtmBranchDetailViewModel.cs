using CommunityToolkit.Mvvm.ComponentModel;
using Jalleria.Models;

namespace Jalleria.ViewModels
{
	/// <summary>
	/// One ATM or branch and the ones nearest to it. Tapping a near one makes it the shown one.
	/// </summary>
	[QueryProperty(nameof(AtmBranch), "AtmBranch")]
	[QueryProperty(nameof(AtmBranches), "AtmBranches")]
	public partial class AtmBranchDetailViewModel : ObservableObject
	{
		/// <summary>
		/// How many of the nearest entries the page lists.
		/// </summary>
		private const int NearestCount = 5;

		[ObservableProperty]
		private AtmBranch _atmBranch;

		/// <summary>
		/// Every ATM and branch, from the list page; the nearest ones are picked from these.
		/// </summary>
		[ObservableProperty]
		private List<AtmBranch> _atmBranches;

		[ObservableProperty]
		private List<AtmBranch> _nearestAtms;

		public Command<object> TappedCommand { get; set; }

		public AtmBranchDetailViewModel()
		{
			TappedCommand = new Command<object>(TappedCommandMethod);
		}

		partial void OnAtmBranchChanged(AtmBranch value) => calculateNearestAtms();

		partial void OnAtmBranchesChanged(List<AtmBranch> value) => calculateNearestAtms();

		/// <summary>
		/// The tap of the near list passes the list's ItemTappedEventArgs.
		/// </summary>
		private void TappedCommandMethod(object obj)
		{
			AtmBranch = (obj as ItemTappedEventArgs).DataItem as AtmBranch;
		}

		/// <summary>
		/// Measures every other entry from the shown one and keeps the nearest, those without a
		/// location left out. The shown one without a location has no near ones.
		/// </summary>
		private void calculateNearestAtms()
		{
			if (AtmBranch == null || AtmBranches == null)
			{
				return;
			}
			var shown = AtmBranchesViewModel.CoordinatesOf(AtmBranch);
			if (shown == null)
			{
				NearestAtms = new List<AtmBranch>();
				return;
			}
			var others = AtmBranches.Where(x => x != AtmBranch).ToList();
			foreach (var atmBranch in others)
			{
				AtmBranchesViewModel.SetDistance(atmBranch, shown);
			}
			NearestAtms = others.Where(x => x.Distance != double.MaxValue)
				.OrderBy(x => x.Distance)
				.Take(NearestCount)
				.ToList();
		}
	}
}
