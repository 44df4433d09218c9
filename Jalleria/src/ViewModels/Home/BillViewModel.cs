using CommunityToolkit.Mvvm.ComponentModel;
using MobileApi;

namespace Jalleria.ViewModels.Home;

/// <summary>
/// The card's last bill as home's card carries it: the bill, the minimum payment and the whole
/// debt.
/// </summary>
[QueryProperty(nameof(PersonCard), nameof(PersonCard))]
public partial class BillViewModel : ObservableObject
{
    [ObservableProperty] private PersonCard _personCard;
}
