/*
 * Shows one package's description, prices and terms with the person's cards, and offers buying it
 * and dialling the contact numbers. InitializeComponent builds the whole layout in code, and its
 * bindings resolve against the view model set in the constructor. On each appearance OnAppearing
 * loads the cards, sets the discount flag and the price texts, and then adjusts the carousel by
 * card count. When the carousel's current item changes, the chosen card is written back to the
 * view model.
 */
using Jalleria.Resources;
using Jalleria.ViewModels;
using MobileApi;
using Jalleria.ContentViews;
using Syncfusion.Maui.Buttons;
namespace Jalleria.Views.CybeRoInfo.Oryx;

public partial class OryxPackageDetailsView : ContentPage
{

	private readonly OryxPackageDetailsViewModel _viewModel;
	/// <summary>
	/// Created in InitializeComponent and linked to the carousel, which drives its position dots.
	/// </summary>
	private IndicatorView indicatorView;

	public OryxPackageDetailsView(OryxPackageDetailsViewModel viewModel)
    {
		// The binding context is set before InitializeComponent, so the XAML bindings find the
		// view model when they first resolve.
		BindingContext = _viewModel = viewModel;
        InitializeComponent();
    }

    /// <summary>
    /// Wired to both the domestic number's span and its enclosing label.
    /// </summary>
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

    protected async override void OnAppearing()
    {
        base.OnAppearing();
        // Cards must be loaded before this method checks the card count further down.
        await _viewModel.setPersonCards();
        _viewModel.checkBuyedPackage();
        // A discount of 0 or less leaves ShowDiscount as it was, so the discount rows keep their
        // earlier visibility.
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
        // This is the monthly figure without the discount, so 12000 over 12 instalments gives
        // 1000.
        _viewModel.PriceYearMonth = (long)(_viewModel.OryxPackage.Price / _viewModel.OryxPackage.Installments);
        _viewModel.OryxPriceText = _viewModel.OryxPackage.Price.ToString() + " " + AppResources.mkd + "(" + _viewModel.PriceYearMonth + "  "  + AppResources.mkd  +  " / " + AppResources.mesecno + ")";
        _viewModel.OryxPriceDiscountText = _viewModel.PriceWithDiscount.ToString() + " " + AppResources.mkd + " (" + _viewModel.PriceWithDiscountMonth + " " + AppResources.mkd + " / " + AppResources.mesecno + ")";

        // With zero cards, swiping keeps its earlier value, and only exactly one card turns it
        // off.
        if (_viewModel.Cards.Count == 1)
        {
            _viewModel.IsSwipeEnabled = false;
        }

        // On iOS a single card replaces the carousel with a lone CreditCard bound to PersonCard.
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

    private void InitializeComponent()
    {
        Title = "OryxPackageDetailsView";

        var titleLabel = new Label
        {
            Style = FindResource("ViewTitle") as Style,
            FontSize = 17,
            Margin = new Thickness(0),
            VerticalTextAlignment = TextAlignment.Center,
            VerticalOptions = LayoutOptions.CenterAndExpand
        };
        titleLabel.SetBinding(Label.TextProperty, "OryxPackage.Name");

        var renewInfoLabel = new Label
        {
            Style = FindResource("ViewTitle") as Style,
            FontSize = 13
        };
        renewInfoLabel.SetBinding(Label.TextProperty, "InfoRenew");

        var titleView = new StackLayout();
        titleView.Children.Add(titleLabel);
        titleView.Children.Add(renewInfoLabel);
        Shell.SetTitleView(this, titleView);

        var boolToOpacityConverter = new Syncfusion.Maui.Core.Converters.BoolToObjectConverter
        {
            TrueValueObject = "1",
            FalseValueObject = "0.5"
        };
        Resources.Add("boolToOpacityConverter", boolToOpacityConverter);

        var grid = new Grid
        {
            RowDefinitions = new RowDefinitionCollection(
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(new GridLength(70)),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto)),
            ColumnDefinitions = new ColumnDefinitionCollection(new ColumnDefinition(GridLength.Star)),
            Padding = new Thickness(20)
        };

        // Description, promotion and contact numbers
        var infoLayout = new StackLayout { Orientation = StackOrientation.Vertical };
        Grid.SetRow(infoLayout, 0);

        var descriptionLabel = new Label
        {
            Style = FindResource("Text12") as Style,
            TextColor = Colors.Black,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            HorizontalTextAlignment = TextAlignment.Start
        };
        descriptionLabel.SetBinding(Label.TextProperty, "OryxPackage.Description");
        infoLayout.Children.Add(descriptionLabel);

        var promotionTitleLabel = new Label
        {
            Text = AppResources.promocija,
            Style = FindResource("Text20") as Style,
            TextColor = Colors.Black,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            HorizontalTextAlignment = TextAlignment.Start
        };
        promotionTitleLabel.SetBinding(VisualElement.IsVisibleProperty, "OryxPackage.HasPromotion");
        infoLayout.Children.Add(promotionTitleLabel);

        var promotionDescriptionLabel = new Label
        {
            Style = FindResource("Text12") as Style,
            TextColor = Colors.Black,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            HorizontalTextAlignment = TextAlignment.Start
        };
        promotionDescriptionLabel.SetBinding(Label.TextProperty, "OryxPackage.PromotionDescription");
        infoLayout.Children.Add(promotionDescriptionLabel);

        var domesticPhoneLabel = new Label
        {
            Style = FindResource("Text12") as Style,
            TextColor = Colors.Black,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            HorizontalTextAlignment = TextAlignment.Start
        };
        var domesticPhoneSpan = new Span
        {
            Text = "080000000",
            TextColor = Colors.Black,
            TextDecorations = TextDecorations.Underline
        };
        var domesticPhoneSpanTap = new TapGestureRecognizer();
        domesticPhoneSpanTap.Tapped += OnLabelTapped1;
        domesticPhoneSpan.GestureRecognizers.Add(domesticPhoneSpanTap);
        domesticPhoneLabel.FormattedText = new FormattedString
        {
            Spans =
            {
                new Span { Text = AppResources.od_makedonija },
                new Span { Text = " " },
                domesticPhoneSpan
            }
        };
        var domesticPhoneLabelTap = new TapGestureRecognizer();
        domesticPhoneLabelTap.Tapped += OnLabelTapped1;
        domesticPhoneLabel.GestureRecognizers.Add(domesticPhoneLabelTap);
        infoLayout.Children.Add(domesticPhoneLabel);

        var abroadPhoneLabel = new Label
        {
            Style = FindResource("Text12") as Style,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            HorizontalTextAlignment = TextAlignment.Start,
            TextColor = Colors.Black,
            Margin = new Thickness(0, 0, 0, 10)
        };
        abroadPhoneLabel.FormattedText = new FormattedString
        {
            Spans =
            {
                new Span { Text = AppResources.nadvor_od_makedonija },
                new Span { Text = " " },
                new Span
                {
                    Text = "+389 20 000 000",
                    TextColor = Colors.Black,
                    TextDecorations = TextDecorations.Underline
                }
            }
        };
        var abroadPhoneTap = new TapGestureRecognizer();
        abroadPhoneTap.Tapped += OnLabelTapped2;
        abroadPhoneLabel.GestureRecognizers.Add(abroadPhoneTap);
        infoLayout.Children.Add(abroadPhoneLabel);

        grid.Children.Add(infoLayout);

        var firstDivider = new BoxView { Style = FindResource("Divider1") as Style };
        Grid.SetRow(firstDivider, 1);
        grid.Children.Add(firstDivider);

        // Prices, discount and installments
        var priceLayout = new StackLayout
        {
            Orientation = StackOrientation.Vertical,
            Margin = new Thickness(0, 10, 0, 0)
        };
        Grid.SetRow(priceLayout, 2);

        var annualPriceTitleLabel = new Label
        {
            Text = AppResources.oryx_annual_price,
            Style = FindResource("Text20") as Style,
            TextColor = Colors.Black,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            HorizontalTextAlignment = TextAlignment.Start
        };
        priceLayout.Children.Add(annualPriceTitleLabel);

        var priceDetailsLayout = new StackLayout
        {
            Orientation = StackOrientation.Horizontal,
            Margin = new Thickness(0, 0, 0, 10)
        };

        var pricesLayout = new StackLayout();
        Grid.SetRow(pricesLayout, 0);

        var priceLabel = new Label
        {
            Style = FindResource("Text12") as Style,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            HorizontalTextAlignment = TextAlignment.Start,
            TextColor = Colors.Black
        };
        priceLabel.SetBinding(Label.TextProperty, "OryxPriceText");
        pricesLayout.Children.Add(priceLabel);

        var discountPriceTitleLabel = new Label
        {
            Text = AppResources.oryx_discount_price,
            Style = FindResource("Text20") as Style,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            HorizontalTextAlignment = TextAlignment.Start,
            TextColor = Colors.Black,
            Margin = new Thickness(0, 10, 0, 0)
        };
        Grid.SetRow(discountPriceTitleLabel, 1);
        discountPriceTitleLabel.SetBinding(VisualElement.IsVisibleProperty, "ShowDiscount");
        pricesLayout.Children.Add(discountPriceTitleLabel);

        var discountPriceLabel = new Label
        {
            Style = FindResource("Text12") as Style,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            HorizontalTextAlignment = TextAlignment.Start,
            TextColor = Colors.Black
        };
        discountPriceLabel.SetBinding(Label.TextProperty, "OryxPriceDiscountText");
        discountPriceLabel.SetBinding(VisualElement.IsVisibleProperty, "ShowDiscount");
        pricesLayout.Children.Add(discountPriceLabel);

        priceDetailsLayout.Children.Add(pricesLayout);

        var termsDetailsLayout = new StackLayout
        {
            Orientation = StackOrientation.Vertical,
            HorizontalOptions = LayoutOptions.EndAndExpand,
            VerticalOptions = LayoutOptions.StartAndExpand
        };

        var discountLabel = new Label
        {
            Style = FindResource("Text12") as Style,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            HorizontalTextAlignment = TextAlignment.Start,
            TextColor = Colors.Black
        };
        discountLabel.SetBinding(Label.TextProperty, new Binding("OryxPackage.Discount", stringFormat: "Попуст: {0:###,###,0}%"));
        termsDetailsLayout.Children.Add(discountLabel);

        var installmentsLabel = new Label
        {
            Style = FindResource("Text12") as Style,
            TextColor = Colors.Black,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            HorizontalTextAlignment = TextAlignment.Start,
            Margin = new Thickness(0, 10, 0, 0)
        };
        installmentsLabel.SetBinding(Label.TextProperty, new Binding("OryxPackage.Installments", stringFormat: "Број на Рати: {0:##}"));
        termsDetailsLayout.Children.Add(installmentsLabel);

        priceDetailsLayout.Children.Add(termsDetailsLayout);
        priceLayout.Children.Add(priceDetailsLayout);
        grid.Children.Add(priceLayout);

        var secondDivider = new BoxView
        {
            Style = FindResource("Divider1") as Style,
            Margin = new Thickness(0, 20, 0, 0)
        };
        Grid.SetRow(secondDivider, 6);
        grid.Children.Add(secondDivider);

        // Card selection
        var cardsLayout = new StackLayout();
        Grid.SetRow(cardsLayout, 7);

        indicatorView = new IndicatorView
        {
            Margin = new Thickness(0, 0, 0, 20),
            HorizontalOptions = LayoutOptions.CenterAndExpand
        };

        var cardsCarousel = new CarouselView
        {
            BackgroundColor = Colors.Transparent,
            IndicatorView = indicatorView,
            Margin = new Thickness(0, 10, 0, 0)
        };
        cardsCarousel.SetBinding(ItemsView.ItemsSourceProperty, "Cards");
        cardsCarousel.SetBinding(VisualElement.IsVisibleProperty, "ShouldDisplayCarouselView");
        cardsCarousel.CurrentItemChanged += Cards_OnCurrentItemChanged;
        cardsCarousel.SetBinding(CarouselView.IsSwipeEnabledProperty, "IsSwipeEnabled");
        var cardsTemplate = new CreditCardItemTemplate();
        cardsCarousel.ItemTemplate = new DataTemplate(cardsTemplate.LoadDataTemplate);
        cardsLayout.Children.Add(cardsCarousel);
        cardsLayout.Children.Add(indicatorView);

        var singleCardLayout = new StackLayout();
        singleCardLayout.SetBinding(VisualElement.IsVisibleProperty, "ShouldDisplayOnlyOneCardIos");
        var personCard = new CreditCard();
        personCard.SetBinding(BindableObject.BindingContextProperty, "PersonCard");
        singleCardLayout.Children.Add(personCard);
        cardsLayout.Children.Add(singleCardLayout);

        grid.Children.Add(cardsLayout);

        // Terms acceptance
        var termsLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
        Grid.SetRow(termsLayout, 8);
        termsLayout.Children.Add(CreateTermsLabel("IsVisible"));
        termsLayout.Children.Add(CreateTermsSwitch("IsVisible"));
        termsLayout.Children.Add(CreateTermsLabel("IsVisibleRenew"));
        termsLayout.Children.Add(CreateTermsSwitch("IsVisibleRenew"));
        grid.Children.Add(termsLayout);

        var buyButton = new Button
        {
            TextColor = Colors.White,
            Text = AppResources.oryx_buy_package
        };
        buyButton.SetBinding(VisualElement.IsVisibleProperty, "IsVisible");
        buyButton.SetBinding(Button.CommandProperty, "BuyPackageCommand");
        buyButton.SetBinding(VisualElement.OpacityProperty, new Binding("IsEnabled", converter: boolToOpacityConverter));
        buyButton.SetValue(VisualElement.BackgroundProperty, FindResource("jalleria_blue"));
        Grid.SetRow(buyButton, 9);
        grid.Children.Add(buyButton);

        var driveAngelTitleLabel = new Label
        {
            Text = AppResources.drive_angel_title,
            Margin = new Thickness(0, 30, 0, 10),
            Style = FindResource("Text12") as Style,
            TextColor = Colors.Black
        };
        Grid.SetRow(driveAngelTitleLabel, 10);
        grid.Children.Add(driveAngelTitleLabel);

        var driveAngelButton = new SfButton
        {
            Background = Brush.White,
            StrokeThickness = 1,
            Text = AppResources.drive_angel_button
        };
        driveAngelButton.SetValue(SfButton.TextColorProperty, FindResource("jalleria_blue"));
        driveAngelButton.SetBinding(SfButton.CommandProperty, "DriveAngelCommand");
        Grid.SetRow(driveAngelButton, 11);
        grid.Children.Add(driveAngelButton);

        Content = new ScrollView { Content = grid };

        Label CreateTermsLabel(string visibilityPath)
        {
            var termsLabel = new Label
            {
                Style = FindResource("Text12") as Style,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 0, 0, 10)
            };
            termsLabel.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);

            var termsLink = new Span
            {
                Text = AppResources.oryx_terms_and_conditions,
                TextDecorations = TextDecorations.Underline
            };
            termsLink.SetValue(Span.TextColorProperty, FindResource("jalleria_blue"));
            termsLabel.FormattedText = new FormattedString
            {
                Spans =
                {
                    new Span { Text = AppResources.oryx_accept_terms },
                    new Span { Text = " " },
                    termsLink
                }
            };

            var termsTap = new TapGestureRecognizer();
            termsTap.SetBinding(TapGestureRecognizer.CommandProperty, "ClickCommand");
            termsLabel.GestureRecognizers.Add(termsTap);
            return termsLabel;
        }

        Switch CreateTermsSwitch(string visibilityPath)
        {
            var termsSwitch = new Switch { Margin = new Thickness(0, 0, 0, 10) };
            termsSwitch.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
            termsSwitch.SetBinding(Switch.IsToggledProperty, "IsEnabled");
            return termsSwitch;
        }
    }

    /// <summary>
    /// Looks in the page's own resources first, then the application's. Returns null when
    /// neither has the key, so the "as Style" casts leave the style unset.
    /// </summary>
    private object FindResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
            return value;

        Application.Current.Resources.TryGetValue(key, out value);
        return value;
    }

    /// <summary>
    /// Wired to the tap on the second number's label.
    /// </summary>
    private async void OnLabelTapped2(object sender, EventArgs e)
    {
        try
        {
            var uri = new Uri("tel:+38920000000");
            // A failed dial launch is caught and ignored.
            await Launcher.Default.OpenAsync(uri);
        }
        catch (Exception ex)
        {

        }
    }

	/// <summary>
	/// Builds the carousel's item view. The DataTemplate calls LoadDataTemplate for each item it
	/// renders, so every card gets its own CreditCard.
	/// </summary>
	private sealed class CreditCardItemTemplate
	{
		internal object LoadDataTemplate()
		{
			var creditCard = new CreditCard();
			// Path "." binds the card's context to the whole list item, not one of its
			// properties.
			creditCard.SetBinding(BindableObject.BindingContextProperty, new Binding("."));

			var layout = new StackLayout();
			layout.Children.Add(creditCard);
			return layout;
		}
	}
}
