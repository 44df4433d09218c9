using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;
using Jalleria.Models;
using Jalleria.Resources;

namespace Jalleria.ViewModels.SideMenuViewModels
{
    /// <summary>
    /// The banks where the card's debt can be paid, each with the code to pay to; a code is copied
    /// to the clipboard.
    /// </summary>
    public partial class InstructionsViewModel : ObservableObject
    {
        public ObservableCollection<Item> Items { get; set; } = new ObservableCollection<Item>
        {
            new Item { BankName = "Example Bank", BankCode = "210000000000017" },
            new Item { BankName = "Sample Bank", BankCode = "300000000000042" },
            new Item { BankName = "Demo Bank", BankCode = "500000000000093" }
        };

        [RelayCommand]
        private async Task Copy(string bankCode)
        {
            await Clipboard.Default.SetTextAsync(bankCode);
            await Toast.Make(AppResources.copied).Show();
        }
    }
}
