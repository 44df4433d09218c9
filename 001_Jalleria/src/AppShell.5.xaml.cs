using Jalleria.Helpers;
using Jalleria.Services;
using Jalleria.Views.Authentication;
using Jalleria.Views.Deliver;
using Jalleria.Views.Driver;
using Jalleria.Views.SideMenuViews;

namespace Jalleria;

public partial class AppShell : Shell
{
    public AppShell()
    {
        // Builds the locked flyout and its per-entry template from the XAML.
        InitializeComponent();
    }
}
