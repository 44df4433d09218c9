using Jalleria.Views.Shipping;
using Microsoft.Extensions.DependencyInjection;

namespace Jalleria.Views.Home;

public partial class HomeView
{
    private sealed partial class el
    {
    }
}
