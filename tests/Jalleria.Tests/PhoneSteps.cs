using System.Text.RegularExpressions;
using PhoneHost;
using Xunit.Sdk;

namespace Jalleria.Tests;

/// <summary>
/// A user's steps on the stand-in phone, naming elements by what the screen shows of them instead
/// of by their number.
/// </summary>
internal static class PhoneSteps
{
    public const string Email = "ana.demoska@mail.example";
    public const string Password = "Demo1234!";

    /// <summary>Runs "<paramref name="verb"/> N [text]" on the first numbered element whose line contains <paramref name="element"/>.</summary>
    public static string Do(this Phone phone, string verb, string element, string text = null)
    {
        var line = phone.Screen.Split('\n').FirstOrDefault(line => Regex.IsMatch(line, @"^\s*\d+\. ") && line.Contains(element))
            ?? throw new XunitException($"no \"{element}\" on the screen:\n{phone.Screen}");
        var number = line.Trim().Split('.')[0];
        return phone.Run(text == null ? $"{verb} {number}" : $"{verb} {number} {text}");
    }

    /// <summary>Logs in from the login page with the demo client's (or the given) e-mail and password.</summary>
    public static string SignIn(this Phone phone, string email = Email, string password = Password)
    {
        phone.Do("type", "entry Email", email);
        phone.Do("type", "entry Password", password);
        return phone.Do("tap", "LoginCommand");
    }
}
