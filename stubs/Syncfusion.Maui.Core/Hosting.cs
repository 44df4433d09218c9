// Stand-in for the Syncfusion.Maui.Core.Hosting start-up call (not served here). The controls here
// are built from MAUI's own views, so there are no handlers to register.
namespace Syncfusion.Maui.Core.Hosting;

public static class CoreHostBuilderExtensions
{
    public static MauiAppBuilder ConfigureSyncfusionCore(this MauiAppBuilder builder) => builder;
}
