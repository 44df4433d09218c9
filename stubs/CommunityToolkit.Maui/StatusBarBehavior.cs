// Stand-in for StatusBarBehavior of CommunityToolkit.Maui (not served here). There is no status
// bar here, so it keeps its settings and does nothing.
using CommunityToolkit.Maui.Core;

namespace CommunityToolkit.Maui.Behaviors;

public class StatusBarBehavior : Behavior<Page>
{
    public Color StatusBarColor { get; set; }

    public StatusBarStyle StatusBarStyle { get; set; }
}
