using Jalleria.Utilities;
using Jalleria.Utilities.Helpers;
using Jalleria.ViewModels;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Popup;
 
namespace Jalleria.Views.Authentication;

public partial class LoginView : ContentPage
{
    /// <summary>
    /// The factory runs once per displayed row, and bindings resolve against that row's item, which
    /// must expose FlagResource, DisplayLabel and IsSelected.
    /// </summary>
    DataTemplate loadDataTemplate = new DataTemplate(() => {

        StackLayout stackLayout = new StackLayout();
        stackLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
        stackLayout.Margin = new Thickness(0, 10, 0, 0);
        Image image = new Image();
        image.StyleId = "image";
        image.SetBinding(Image.SourceProperty, new Binding("FlagResource"));
        image.VerticalOptions = LayoutOptions.Center;
        image.WidthRequest = 40;
        image.HeightRequest = 40;
        image.HorizontalOptions = LayoutOptions.Start;
        stackLayout.Children.Add(image);
        Label label = new Label();
        label.SetBinding(Label.TextProperty, new Binding("DisplayLabel"));
        label.Margin = new Thickness(10);
        label.FontAttributes = FontAttributes.Bold;
        label.FontSize = 14;
        label.LineBreakMode = LineBreakMode.TailTruncation;
        // The expanding label takes the spare width and pushes the check mark to the row's end.
        // Long names end in an ellipsis instead of wrapping.
        label.HorizontalOptions = LayoutOptions.StartAndExpand;
        label.VerticalOptions = LayoutOptions.Center;
        stackLayout.Children.Add(label);
        Image selectedIcon = new Image();
        selectedIcon.Source = ImageSource.FromFile("check.png");
        selectedIcon.VerticalOptions = LayoutOptions.Center;
        // The check mark follows IsSelected only if the item raises property-change notifications.
        selectedIcon.SetBinding(Image.IsVisibleProperty, new Binding("IsSelected"));
        selectedIcon.WidthRequest = 30;
        selectedIcon.HeightRequest = 30;
        selectedIcon.HorizontalOptions = LayoutOptions.End;
        stackLayout.Children.Add(selectedIcon);
        stackLayout.Orientation = Microsoft.Maui.Controls.StackOrientation.Horizontal;
        return stackLayout;
    });
}
