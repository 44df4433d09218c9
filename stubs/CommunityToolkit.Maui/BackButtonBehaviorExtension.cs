// Stand-in for the BackButtonBehavior markup extension of CommunityToolkit.Maui (not served here):
// it makes MAUI's own Shell BackButtonBehavior.
namespace CommunityToolkit.Maui.Extensions;

public class BackButtonBehaviorExtension : IMarkupExtension<BackButtonBehavior>
{
    public bool IsEnabled { get; set; } = true;

    public bool IsVisible { get; set; } = true;

    public BackButtonBehavior ProvideValue(IServiceProvider serviceProvider) => new() { IsEnabled = IsEnabled, IsVisible = IsVisible };

    object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
}
