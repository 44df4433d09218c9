using Jalleria.Services;
using Microsoft.Maui.Controls;
using OneSignalSDK.DotNet;
using ColorStatusBar;
using Jalleria.ViewModels.Home;
using Jalleria.Constants.Enums;
using Syncfusion.Maui.Picker;
namespace Jalleria.Views.Home;

public partial class HomeView : ContentPage
{
}
