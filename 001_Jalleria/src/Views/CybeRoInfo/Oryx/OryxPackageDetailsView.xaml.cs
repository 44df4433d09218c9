using Jalleria.Resources;
using Jalleria.ViewModels;
using MobileApi;
namespace Jalleria.Views.CybeRoInfo.Oryx;

public partial class OryxPackageDetailsView : ContentPage
{

	private readonly OryxPackageDetailsViewModel _viewModel;

	public OryxPackageDetailsView(OryxPackageDetailsViewModel viewModel)
    {
		// The binding context is set before InitializeComponent, so the XAML bindings find the
		// view model when they first resolve.
		BindingContext = _viewModel = viewModel;
        InitializeComponent();
    }

    public void OnLabelTapped1(object sender, EventArgs e)
    {
		try
		{
            // The number is escaped before it goes into the tel URI, so a leading "+" is sent as
            // %2B.
            string encodedText = Uri.EscapeDataString("080000000");
            Uri uri = new Uri("tel:" + encodedText);

            Launcher.OpenAsync(uri);
        }
		catch(Exception ex)
		{
			Console.WriteLine(ex.ToString());
		}
    }

    public void OnLabelTapped2(object sender, EventArgs e)
    {
        try
        {
            string encodedText = Uri.EscapeDataString("+38920000000");
            Uri uri = new Uri("tel:" + encodedText);

            Launcher.OpenAsync(uri);
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.ToString());
        }
        
    }



    protected async override void OnAppearing()
    {
        base.OnAppearing();
        // Cards must be loaded before this method checks the card count further down.
        await _viewModel.setPersonCards();
        _viewModel.checkBuyedPackage();
        if(_viewModel.OryxPackage.Discount > 0)
        {
            _viewModel.ShowDiscount = true;
        }
        // The discount amount is truncated to a whole number before it is subtracted: Price 12000
        // with Discount 10 gives 12000 - 1200 = 10800.
        _viewModel.PriceWithDiscount = (long)(_viewModel.OryxPackage.Price - (long)(_viewModel.OryxPackage.Price * (_viewModel.OryxPackage.Discount / 100d)));
        // The discounted yearly price is split across the instalments, so 10800 over 12
        // instalments shows 900 per month.
        _viewModel.PriceWithDiscountMonth = (long)((_viewModel.OryxPackage.Price - (long)(_viewModel.OryxPackage.Price * (_viewModel.OryxPackage.Discount / 100d))) / _viewModel.OryxPackage.Installments);
        _viewModel.PriceYearMonth = (long)(_viewModel.OryxPackage.Price / _viewModel.OryxPackage.Installments);
        _viewModel.OryxPriceText = _viewModel.OryxPackage.Price.ToString() + " " + AppResources.mkd + "(" + _viewModel.PriceYearMonth + "  "  + AppResources.mkd  +  " / " + AppResources.mesecno + ")";
        _viewModel.OryxPriceDiscountText = _viewModel.PriceWithDiscount.ToString() + " " + AppResources.mkd + " (" + _viewModel.PriceWithDiscountMonth + " " + AppResources.mkd + " / " + AppResources.mesecno + ")";

        if (_viewModel.Cards.Count == 1)
        {
            _viewModel.IsSwipeEnabled = false;
        }

        if (_viewModel.Cards.Count == 1 && DeviceInfo.Current.Platform == DevicePlatform.iOS)
        {
            _viewModel.ShouldDisplayCarouselView = false;
            _viewModel.ShouldDisplayOnlyOneCardIos = true;
        }
    }

    void Cards_OnCurrentItemChanged(System.Object sender, Microsoft.Maui.Controls.CurrentItemChangedEventArgs e)
    {
        // This is null when the current item is not a PersonCard.
        _viewModel.PersonCard = e.CurrentItem as PersonCard;
    }
}
