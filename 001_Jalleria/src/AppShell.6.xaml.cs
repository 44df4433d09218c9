using Jalleria.NewPattern;
using Jalleria.Resources;

namespace Jalleria
{
    public partial class AppShell : Shell
    {
        public AppShell()
        {
            InitializeComponent();
            // This is set after InitializeComponent, so it replaces any item template the XAML
            // defines.
            ItemTemplate = CreateItemTemplate();
            Routing.RegisterRoute(nameof(MyPin), typeof(MyPin));
            Routing.RegisterRoute(nameof(DPayServicesSearchView), typeof(DPayServicesSearchView));
            Routing.RegisterRoute(nameof(AuthorizationPage), typeof(AuthorizationPage));
            Routing.RegisterRoute(nameof(PatternLog), typeof(PatternLog));
        }

        private DataTemplate CreateItemTemplate()
        {
            // The factory runs once per menu item, so each entry gets its own views and bindings.
            return new DataTemplate(() =>
            {
                var icon = new Image { VerticalOptions = LayoutOptions.Center };
                icon.SetBinding(Image.SourceProperty, "Icon");

                var titleStyle = new Style(typeof(Label))
                {
                    BasedOn = FindResource("Text13") as Style
                };
                // The log-out entry turns red only when its Title exactly equals
                // AppResources.odjava for the current culture, so a title that differs from that
                // resource text keeps the default color.
                var logoutTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("Title"),
                    Value = AppResources.odjava
                };
                logoutTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.FromArgb("#E53935") });
                titleStyle.Triggers.Add(logoutTrigger);

                var title = new Label
                {
                    Margin = new Thickness(30, 0, 0, 0),
                    FontAttributes = FontAttributes.Bold,
                    VerticalOptions = LayoutOptions.Center,
                    Style = titleStyle
                };
                title.SetBinding(Label.TextProperty, "Title");

                var row = new StackLayout { Padding = new Thickness(7), Orientation = StackOrientation.Horizontal };
                row.Children.Add(icon);
                row.Children.Add(title);

                var divider = new BoxView { Style = FindResource("Divider1") as Style };

                var container = new StackLayout { Orientation = StackOrientation.Vertical };
                container.Children.Add(row);
                container.Children.Add(divider);
                return container;
            });
        }

        /// <summary>
        /// This checks the shell's own resources before the application's and returns null when
        /// neither has the key. The callers' "as Style" then gives null, and the label or divider
        /// falls back to default styling.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
