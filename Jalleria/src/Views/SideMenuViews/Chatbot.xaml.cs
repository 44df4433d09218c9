namespace Jalleria.Views.SideMenuViews;

/// <summary>
/// The electronic assistant: the issuer's chat page in a web view.
/// </summary>
public partial class Chatbot : ContentPage
{
    public Chatbot()
    {
        InitializeComponent();
    }
}
