/*
 * Signs the demo client in and checks that home lists both cards by their last four digits.
 */
using PhoneHost;
using Xunit;

namespace Jalleria.Tests;

public class StartTests
{
    [Fact]
    public void TheDemoClientLogsInAndSeesHerCardsOnHome()
    {
        using var phone = Phone.StartNew();
        Assert.StartsWith("== LoginView", phone.Screen);

        var home = phone.SignIn();

        Assert.StartsWith("== HomeView", home);
        Assert.Contains("**** 1111", home);
        Assert.Contains("**** 4444", home);
    }
}
