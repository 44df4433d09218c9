/*
 * Code-behind for an About page whose tap handlers open store and social links through Launcher,
 * and whose close handler pops the page off the Shell navigation stack. Each link handler builds
 * its Uri inline and writes any caught exception message to the console rather than showing it.
 */
using System;

namespace Jalleria.Views.SideMenuViews;

public partial class About : ContentPage 
{
	public About()
	{
		InitializeComponent();
    }


    private void Store_Tapped(object sender, EventArgs e)
    {
        try
        {
            Uri storeUri = new Uri("https://play.google.com/store/apps/details?id=com.example.cardapp&hl=en_US");
            // The Play Store link is the default and only iOS replaces it with the App Store link,
            // so every other platform opens the Play Store page.
            if(DeviceInfo.Current.Platform == DevicePlatform.iOS)
            {
               storeUri = new Uri("https://apps.apple.com/us/app/example-card-app/id1000000000#?platform=iphone");
            }
            Launcher.OpenAsync(storeUri);
        }
        catch (Exception ex)
        {
            Console.WriteLine("Error opening Store URL: " + ex.Message);
        }
    }

    private void Twitter_Tapped(object sender, EventArgs e)
    {
        try
        {
            Launcher.OpenAsync(new Uri("https://twitter.com/examplecard"));
        }
        catch (Exception ex)
        {
            Console.WriteLine("Error opening Twitter URL: " + ex.Message);
        }
    }

    private void Facebook_Tapped(object sender, EventArgs e)
    {
        try
        {
            Launcher.OpenAsync(new Uri("https://www.facebook.com/examplecard"));
        }
        catch (Exception ex)
        {
            Console.WriteLine("Error opening Facebook URL: " + ex.Message);
        }
    }

    private void Instagram_Tapped(object sender, EventArgs e)
    {
        try
        {
            Launcher.OpenAsync(new Uri("https://www.instagram.com/examplecard/"));
        }
        catch (Exception ex)
        {
            Console.WriteLine("Error opening Instagram URL: " + ex.Message);
        }
    }

    private void Close_OnClicked(object sender, EventArgs e)
    {
        // Popping returns to whichever page pushed this one onto the current Shell's stack.
        Shell.Current.Navigation.PopAsync();
    }
}
