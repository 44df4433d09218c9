/*
 * Builds a hub page entirely in code: a title bar with notification and news icons, an
 * auto-playing banner rotator, two sections of gradient tiles and a referral popup, each bound by
 * property path to the injected view model. The constructor sets the binding context, then runs
 * the hand-written InitializeComponent, which uses small factory helpers for labels and tiles and
 * fetches styles and converters through FindAppResource. OnAppearing refreshes the view-model data
 * each time the page shows, and the refer button opens the popup.
 */
using Jalleria.Resources;
using Jalleria.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using Newtonsoft.Json;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Core.Rotator;
using Syncfusion.Maui.Popup;
using Syncfusion.Maui.Rotator;

namespace Jalleria.Views.CybeRoInfo;

public partial class CybeRoInfo : ContentPage
{
	/// <summary>
	/// Each hub tile gradient runs from one of the two start colours at the top to this shared end
	/// colour at the bottom.
	/// </summary>
	private static readonly Color TealGradientStart = Color.FromArgb("#017078");
	/// <summary>
	/// Teal starts the general tiles and navy starts the privileges tiles, so the two sections
	/// differ only at the top of each gradient.
	/// </summary>
	private static readonly Color NavyGradientStart = Color.FromArgb("#031A6E");
	private static readonly Color GradientEnd = Color.FromArgb("#009CA6");

	private readonly CybeRoInfoViewModel _viewModel;
	private SfRotator rotator;
	/// <summary>
	/// Both are assigned inside InitializeComponent; ClickToShowPopup_Clicked dereferences popup,
	/// so it depends on the constructor having finished.
	/// </summary>
	private SfPopup popup;

	public CybeRoInfo(CybeRoInfoViewModel viewModel)
	{
		// Set before InitializeComponent so every tile's command binding resolves against the
		// view model as it is built.
		BindingContext = _viewModel = viewModel;
        InitializeComponent();
    }

	/// <summary>
	/// Reloads on every appearance: the promotions badge, the unseen notifications count, the
	/// referral text and the referral QR code. Only the notifications count lets its errors out
	/// (no stored token, no answer), so it alone is caught here.
	/// </summary>
	protected override async void OnAppearing()
	{
		base.OnAppearing();
		await _viewModel.SetNotSeenActions();
		try
		{
			await _viewModel.GetPushNotifications();
		}
		catch (Exception ex)
		{
			Console.WriteLine(ex);
		}
		await _viewModel.SetReferalText();
		await _viewModel.GenerateReferralQRCode();
	}

	private void ClickToShowPopup_Clicked(object sender, EventArgs e)
	{
		popup.Show();
	}

	/// <summary>
	/// Builds the tree from the bottom up and assigns Content last: the header goes in row 0 of the
	/// root and the menu in row 1, all inside a ScrollView. In the menu grid, rows 1 to 4 hold the
	/// titles and tiles, row 0 holds only the popup host because no row is set on it, and row 5
	/// stays empty.
	/// </summary>
	private void InitializeComponent()
	{
		// Title bar: notifications and news
		var notificationsLayout = new AbsoluteLayout
		{
			HeightRequest = 30,
			WidthRequest = 30,
			Margin = new Thickness(0, 0, 10, 0)
		};
		var notificationsTap = new TapGestureRecognizer();
		notificationsTap.SetBinding(TapGestureRecognizer.CommandProperty, "NavigateToNotificationsCommand");
		notificationsLayout.GestureRecognizers.Add(notificationsTap);

		var notificationsImage = new Image { Source = ImageSource.FromFile("notifications_svg") };
		AbsoluteLayout.SetLayoutBounds(notificationsImage, new Rect(0, 0, 1, 1));
		AbsoluteLayout.SetLayoutFlags(notificationsImage, AbsoluteLayoutFlags.All);
		notificationsLayout.Children.Add(notificationsImage);

		var unseenFrame = new Frame
		{
			BackgroundColor = Colors.Red,
			CornerRadius = 10,
			HeightRequest = 20,
			WidthRequest = 20,
			Padding = new Thickness(0),
			IsClippedToBounds = true
		};
		AbsoluteLayout.SetLayoutBounds(unseenFrame, new Rect(1, 0, 10, 10));
		AbsoluteLayout.SetLayoutFlags(unseenFrame, AbsoluteLayoutFlags.PositionProportional);
		unseenFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("UnseenPushNotificatons", converter: (IValueConverter)FindAppResource("ZeroToVisibilityConverter")));

		var unseenLabel = new Label
		{
			HorizontalTextAlignment = TextAlignment.Center,
			VerticalTextAlignment = TextAlignment.Center,
			FontSize = 12,
			FontAttributes = FontAttributes.Bold,
			TextColor = Colors.White
		};
		unseenLabel.SetBinding(Label.TextProperty, "UnseenPushNotificatons");
		unseenFrame.Content = unseenLabel;
		notificationsLayout.Children.Add(unseenFrame);

		var newsLayout = new AbsoluteLayout
		{
			HeightRequest = 40,
			WidthRequest = 40,
			Margin = new Thickness(10, 0, 20, 0)
		};
		var newsTap = new TapGestureRecognizer();
		newsTap.SetBinding(TapGestureRecognizer.CommandProperty, "NavigateToNewsCommand");
		newsLayout.GestureRecognizers.Add(newsTap);

		var newsImage = new Image { Source = ImageSource.FromFile("notifications_unclicked_svg") };
		AbsoluteLayout.SetLayoutBounds(newsImage, new Rect(0, 0, 1, 1));
		AbsoluteLayout.SetLayoutFlags(newsImage, AbsoluteLayoutFlags.All);
		newsLayout.Children.Add(newsImage);

		var titleView = new StackLayout
		{
			Orientation = StackOrientation.Horizontal,
			HorizontalOptions = LayoutOptions.EndAndExpand
		};
		titleView.Children.Add(notificationsLayout);
		titleView.Children.Add(newsLayout);
		Shell.SetTitleView(this, titleView);

		// Banner carousel and referral button
		rotator = new SfRotator
		{
			NavigationDirection = NavigationDirection.Horizontal,
			Background = Brush.Transparent,
			HeightRequest = 300,
			EnableAutoPlay = true,
			NavigationDelay = 3000,
			Margin = new Thickness(0),
			NavigationStripPosition = NavigationStripPosition.Bottom,
			DotPlacement = DotsPlacement.OutSide,
			ItemTemplate = new DataTemplate(LoadRotatorItemTemplate)
		};
		rotator.SetBinding(SfRotator.ItemsSourceProperty, "ImageCollection");

		var referButton = new SfButton
		{
			Text = AppResources.preporacaj_na_prijatel,
			Style = (Style)FindAppResource("AuthSubmitButton")
		};
		referButton.Clicked += ClickToShowPopup_Clicked;

		var referLayout = new StackLayout
		{
			Orientation = StackOrientation.Horizontal,
			HorizontalOptions = LayoutOptions.CenterAndExpand,
			Padding = new Thickness(10, 10, 10, 5)
		};
		referLayout.Children.Add(referButton);

		var headerLayout = new StackLayout();
		Grid.SetRow(headerLayout, 0);
		headerLayout.Children.Add(rotator);
		headerLayout.Children.Add(referLayout);

		// General section
		var menuGrid = new Grid
		{
			RowDefinitions =
			{
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Auto)
			}
		};

		var generalTitleLayout = new StackLayout
		{
			Orientation = StackOrientation.Horizontal,
			HorizontalOptions = LayoutOptions.StartAndExpand,
			Padding = new Thickness(0)
		};
		Grid.SetRow(generalTitleLayout, 1);
		generalTitleLayout.Children.Add(CreateSectionTitle(AppResources.opsto, new Thickness(10, 0, 0, 10)));
		menuGrid.Children.Add(generalTitleLayout);

		var generalLayout = new StackLayout
		{
			HorizontalOptions = LayoutOptions.CenterAndExpand,
			Orientation = StackOrientation.Horizontal
		};
		Grid.SetRow(generalLayout, 2);

		var cashLayout = new StackLayout();
		cashLayout.Children.Add(CreateHubButton("NavigateToAtmBranchesCommand", "hub_podigni_gotovina.png", TealGradientStart));
		var cashLabel = CreateHubLabel();
		cashLabel.WidthRequest = 75;
		cashLabel.Text = AppResources.podigni_gotovina;
		cashLayout.Children.Add(cashLabel);
		generalLayout.Children.Add(cashLayout);

		var salePlacesLayout = new StackLayout { HorizontalOptions = LayoutOptions.Center };
		salePlacesLayout.Children.Add(CreateHubButton("NavigateToSalePlaceCategoriesCommand", "hub_prodazni_mesta.png", TealGradientStart));
		var salePlacesLabel = CreateHubLabel();
		salePlacesLabel.WidthRequest = 75;
		salePlacesLabel.SetBinding(Label.TextProperty, "SaleplaceTitle");
		salePlacesLayout.Children.Add(salePlacesLabel);
		generalLayout.Children.Add(salePlacesLayout);

		var cardsLayout = new StackLayout { HorizontalOptions = LayoutOptions.Center };
		cardsLayout.Children.Add(CreateHubButton("NavigateToCardsCommand", "hub_karticki.png", TealGradientStart));
		var cardsLabel = CreateHubLabel();
		cardsLabel.WidthRequest = 70;
		cardsLabel.Text = AppResources.karticki;
		cardsLayout.Children.Add(cardsLabel);
		generalLayout.Children.Add(cardsLayout);

		var cashbackLayout = new StackLayout
		{
			HorizontalOptions = LayoutOptions.Center,
			Margin = new Thickness(2)
		};
		Grid.SetColumn(cashbackLayout, 1);
		cashbackLayout.Children.Add(CreateHubButton("NavigateToCashbackCommand", "cashback.png", TealGradientStart));
		var cashbackLabel = CreateHubLabel();
		cashbackLabel.Text = AppResources.cashback_merchants_title;
		cashbackLayout.Children.Add(cashbackLabel);
		generalLayout.Children.Add(cashbackLayout);

		menuGrid.Children.Add(generalLayout);

		// Privileges section
		var privilegesTitleLayout = new StackLayout
		{
			Orientation = StackOrientation.Horizontal,
			HorizontalOptions = LayoutOptions.StartAndExpand,
			Padding = new Thickness(0)
		};
		Grid.SetRow(privilegesTitleLayout, 3);
		privilegesTitleLayout.Children.Add(CreateSectionTitle(AppResources.privilegii, new Thickness(10, 10, 0, 10)));
		menuGrid.Children.Add(privilegesTitleLayout);

		var privilegesGrid = new Grid
		{
			HorizontalOptions = LayoutOptions.Center,
			RowDefinitions =
			{
				new RowDefinition(GridLength.Star),
				new RowDefinition(GridLength.Star)
			},
			ColumnDefinitions =
			{
				new ColumnDefinition(GridLength.Auto),
				new ColumnDefinition(GridLength.Auto),
				new ColumnDefinition(GridLength.Auto),
				new ColumnDefinition(GridLength.Auto)
			}
		};
		Grid.SetRow(privilegesGrid, 4);

		var promotionsLayout = new StackLayout();
		Grid.SetColumn(promotionsLayout, 0);
		var promotionsBadge = new Syncfusion.Maui.Core.SfBadgeView
		{
			HorizontalOptions = LayoutOptions.Center,
			Background = Brush.Transparent,
			BadgeSettings = new Syncfusion.Maui.Core.BadgeSettings
			{
				FontSize = 10,
				Type = Syncfusion.Maui.Core.BadgeType.None,
				Background = Brush.Red,
				Stroke = Colors.White,
				StrokeThickness = 2,
				TextColor = Colors.White,
				FontAttributes = FontAttributes.Bold
			},
			Content = CreateHubButton("NavigateToActionsCommand", "hub_povolnosti.png", NavyGradientStart)
		};
		promotionsBadge.SetBinding(View.MarginProperty, new Binding("BadgeText", converter: (IValueConverter)FindAppResource("BadgeMarginConverter")));
		promotionsBadge.SetBinding(Syncfusion.Maui.Core.SfBadgeView.BadgeTextProperty, "BadgeText");
		promotionsLayout.Children.Add(promotionsBadge);
		var promotionsLabel = CreateHubLabel();
		promotionsLabel.Margin = new Thickness(0, 5, 0, 0);
		promotionsLabel.Text = AppResources.promocii;
		promotionsLabel.HorizontalTextAlignment = TextAlignment.Start;
		promotionsLayout.Children.Add(promotionsLabel);
		privilegesGrid.Children.Add(promotionsLayout);

		var airportsLayout = new StackLayout { HorizontalOptions = LayoutOptions.Center };
		Grid.SetColumn(airportsLayout, 1);
		airportsLayout.Children.Add(CreateHubButton("NavigateToAirportsCommand", "hub_aerodromski_saloni.png", NavyGradientStart));
		var airportsLabel = CreateHubLabel();
		airportsLabel.Text = AppResources.aerodromi;
		airportsLayout.Children.Add(airportsLabel);
		privilegesGrid.Children.Add(airportsLayout);

		var assistanceLayout = new StackLayout { HorizontalOptions = LayoutOptions.Center };
		Grid.SetColumn(assistanceLayout, 2);
		assistanceLayout.Children.Add(CreateHubButton("NavigateToOryxCommand", "hub_dcasistencija.png", NavyGradientStart));
		var assistanceLabel = CreateHubLabel();
		assistanceLabel.Text = AppResources.oryx_title;
		assistanceLayout.Children.Add(assistanceLabel);
		privilegesGrid.Children.Add(assistanceLayout);

		var carRentalLayout = new StackLayout { HorizontalOptions = LayoutOptions.Center };
		Grid.SetColumn(carRentalLayout, 3);
		carRentalLayout.Children.Add(CreateHubButton("NavigateToAvisCommand", "hub_car.png", NavyGradientStart));
		var carRentalLabel = CreateHubLabel();
		carRentalLabel.WidthRequest = 70;
		carRentalLabel.Text = "Car Rental";
		carRentalLayout.Children.Add(carRentalLabel);
		privilegesGrid.Children.Add(carRentalLayout);

		menuGrid.Children.Add(privilegesGrid);

		// Referral popup
		popup = new SfPopup
		{
			AutoSizeMode = PopupAutoSizeMode.Height,
			ShowCloseButton = true,
			HeaderTitle = AppResources.preporacaj_na_prijatel,
			PopupStyle = new PopupStyle
			{
				PopupBackground = new SolidColorBrush(Color.FromArgb("#EDEEF0")),
				CornerRadius = new CornerRadius(10),
				OverlayColor = new SolidColorBrush(Color.FromArgb("#55000000")),
				HeaderFontFamily = "Montserrat_Bold",
				HeaderFontSize = 22
			},
			ContentTemplate = new DataTemplate(LoadPopupContentTemplate)
		};
		var popupLayout = new StackLayout();
		popupLayout.Children.Add(popup);
		menuGrid.Children.Add(popupLayout);

		var menuContainer = new Grid { VerticalOptions = LayoutOptions.Center };
		Grid.SetRow(menuContainer, 1);
		menuContainer.Children.Add(menuGrid);

		var rootGrid = new Grid
		{
			RowDefinitions =
			{
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Star)
			}
		};
		rootGrid.Children.Add(headerLayout);
		rootGrid.Children.Add(menuContainer);

		Content = new ScrollView { Content = rootGrid };
	}

	/// <summary>
	/// One banner slide: the image of a CarouselModel.
	/// </summary>
	private object LoadRotatorItemTemplate()
	{
		// AspectFit keeps the whole banner visible inside the 300-high rotator, leaving empty
		// bands when the aspect ratios differ.
		var image = new Image { Aspect = Aspect.AspectFit };
		image.SetBinding(Image.SourceProperty, "Image");
		return image;
	}

	/// <summary>
	/// The referral popup: the invite text, the QR code of the referral link and a button that
	/// shares the link.
	/// </summary>
	private object LoadPopupContentTemplate()
	{
		var referalTextLabel = new Label
		{
			Style = (Style)FindAppResource("Text1"),
			HorizontalTextAlignment = TextAlignment.Center,
			Margin = new Thickness(10)
		};
		referalTextLabel.SetBinding(Label.TextProperty, "ReferalText");

		var qrCodeImage = new Image
		{
			HeightRequest = 200,
			WidthRequest = 200,
			HorizontalOptions = LayoutOptions.Center
		};
		qrCodeImage.SetBinding(Image.SourceProperty, "QrCodeImage");

		var shareButton = new SfButton
		{
			Text = AppResources.spodeli_link,
			Style = (Style)FindAppResource("AuthSubmitButton"),
			Margin = new Thickness(10)
		};
		shareButton.SetBinding(SfButton.CommandProperty, "ShareUriCommand");

		var layout = new StackLayout { Padding = new Thickness(10) };
		layout.Children.Add(referalTextLabel);
		layout.Children.Add(qrCodeImage);
		layout.Children.Add(shareButton);
		return layout;
	}

	private static Label CreateSectionTitle(string text, Thickness margin)
	{
		// FontSize and Margin are set locally, so they win over any values the Text1 style sets.
		return new Label
		{
			Text = text,
			FontSize = 17,
			Style = (Style)FindAppResource("Text1"),
			Margin = margin
		};
	}

	private static Label CreateHubLabel()
	{
		return new Label
		{
			FontSize = 11,
			Margin = new Thickness(0),
			Style = (Style)FindAppResource("Text1"),
			HorizontalTextAlignment = TextAlignment.Center
		};
	}

	/// <summary>
	/// The command is bound by path against the page's binding context, so nothing fires until a
	/// view model exposing that command is assigned.
	/// </summary>
	private static SfButton CreateHubButton(string commandPath, string image, Color gradientStart)
	{
		// ImageAlignment Bottom with ImageSize 50 places a 50-unit icon at the foot of the tile.
		// Size and other looks come from the HomeButtonSize style, or stay at their defaults if
		// that key is missing.
		var button = new SfButton
		{
			StrokeThickness = 0,
			Style = (Style)FindAppResource("HomeButtonSize"),
			ImageSource = ImageSource.FromFile(image),
			ShowIcon = true,
			ImageAlignment = Syncfusion.Maui.Core.Alignment.Bottom,
			ImageSize = 50,
			Background = new LinearGradientBrush
			{
				EndPoint = new Point(0, 1),
				GradientStops =
				{
					new GradientStop(gradientStart, 0),
					new GradientStop(GradientEnd, 1)
				}
			}
		};
		button.SetBinding(SfButton.CommandProperty, commandPath);
		return button;
	}

	/// <summary>
	/// Returns null when there is no current application or the key is missing. Callers cast the
	/// result straight to a Style or converter, so a missing key leaves that property null instead
	/// of throwing.
	/// </summary>
	private static object FindAppResource(string key)
	{
		// Resources is read only once an application exists, and TryGetValue returns false for a
		// missing key where an indexer lookup would throw.
		if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var value))
		{
			return value;
		}
		return null;
	}
}
