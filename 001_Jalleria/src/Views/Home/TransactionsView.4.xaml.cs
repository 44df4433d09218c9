using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Jalleria.Views.Home;

public partial class TransactionsView : ContentPage
{
    private sealed partial class fg
    {
        /// <summary>
        /// Builds a new view tree on each call, so rows never share controls.
        /// </summary>
        internal object LoadDataTemplate()
        {
            var accentColor = Color.FromArgb("#D34B07");

            // The arrow and stackLayout4 share the grid's single cell, so the arrow is drawn over
            // the right end of the row.
            var grid = new Grid
            {
                HeightRequest = 50,
                BackgroundColor = Color.FromArgb("#F7F7F7")
            };

            var image = new Image
            {
                Source = ImageSource.FromFile("arrow_edit.png"),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Fill,
                Aspect = Aspect.AspectFit,
                Margin = new Thickness(0)
            };
            // The bound "editable" value is used directly as opacity, so it must be a number from
            // 0 to 1.
            image.SetBinding(VisualElement.OpacityProperty, new Binding("editable"));
            grid.Children.Add(image);

            var stackLayout4 = new StackLayout();

            var stackLayout3 = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            stackLayout3.SetBinding(View.MarginProperty, new Binding("NextBillItemInstallment", converter: FindResource("NullToMarginConverter") as IValueConverter));

            var stackLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(20.0, 0.0, 0.0, 0.0)
            };

            var label = new Label
            {
                VerticalTextAlignment = TextAlignment.Center
            };
            label.SetBinding(Label.TextProperty, new Binding("MerchantName"));
            stackLayout.Children.Add(label);
            stackLayout3.Children.Add(stackLayout);

            var stackLayout2 = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0.0, 0.0, 25.0, 0.0)
            };

            var label2 = new Label
            {
                FontSize = 12.0,
                VerticalOptions = LayoutOptions.Center,
                FontFamily = "Montserrat_Bold",
                TextColor = accentColor
            };
            label2.SetBinding(Label.TextProperty, new Binding("Prefix"));
            stackLayout2.Children.Add(label2);

            var label3 = new Label
            {
                FontSize = 12.0,
                VerticalOptions = LayoutOptions.Center,
                TextColor = accentColor,
                FontFamily = "Montserrat_Bold"
            };
            // Shows whole numbers with the culture's group separator, so 1234567 shows as
            // "1,234,567" and 1234.6 rounds to "1,235". The trailing 0 makes a zero amount show as
            // "0" rather than an empty string.
            label3.SetBinding(Label.TextProperty, new Binding("TransactionAmount", stringFormat: "{0:###,###,0}"));
            stackLayout2.Children.Add(label3);

            // Fixed two-space gap between the amount and the currency.
            var label4 = new Label
            {
                Text = "  "
            };
            stackLayout2.Children.Add(label4);

            var label5 = new Label
            {
                FontSize = 12.0,
                VerticalOptions = LayoutOptions.Center,
                TextColor = accentColor,
                FontFamily = "Montserrat_Bold"
            };
            label5.SetBinding(Label.TextProperty, new Binding("TransactionCurrency"));
            stackLayout2.Children.Add(label5);

            var label6 = new Label
            {
                FontSize = 12.0,
                VerticalOptions = LayoutOptions.Center,
                TextColor = accentColor,
                FontFamily = "Montserrat_Bold"
            };
            label6.SetBinding(Label.TextProperty, new Binding("InstallmentsText"));
            stackLayout2.Children.Add(label6);

            stackLayout3.Children.Add(stackLayout2);
            stackLayout4.Children.Add(stackLayout3);

            var frame = new Frame
            {
                Margin = new Thickness(20.0, 0.0, 0.0, 5.0),
                Style = FindResource("Frame4") as Style,
                WidthRequest = 60.0,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(0.0),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 15.0,
                BackgroundColor = accentColor
            };
            // The badge shows or hides according to what the converter returns for Installments.
            frame.SetBinding(VisualElement.IsVisibleProperty, new Binding("Installments", converter: FindResource("ZeroToVisibilityConverter") as IValueConverter));

            var label7 = new Label
            {
                Style = FindResource("Text6") as Style,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };

            var span = new Span();
            span.SetBinding(Span.TextProperty, new Binding("Installments"));
            // Separates the installment count from the localized label, as in "3 " followed by the
            // label.
            var span2 = new Span { Text = " " };
            var span3 = new Span { Text = global::Jalleria.Resources.AppResources.rati };

            var formattedString = new FormattedString();
            formattedString.Spans.Add(span);
            formattedString.Spans.Add(span2);
            formattedString.Spans.Add(span3);
            label7.FormattedText = formattedString;

            frame.Content = label7;
            stackLayout4.Children.Add(frame);
            grid.Children.Add(stackLayout4);
            return grid;
        }

        private object FindResource(string key)
        {
            // Page resources are checked before application resources, so a page key shadows an
            // app key of the same name. A missing key returns null, and the "as" casts at the call
            // sites then give a null converter or style rather than throwing.
            if (root is VisualElement element && element.Resources.TryGetValue(key, out var pageValue))
                return pageValue;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                return appValue;
            return null;
        }
    }
}
