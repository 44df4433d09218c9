// Stand-in for the request, result and availability types of Plugin.Fingerprint (not served here).
namespace Plugin.Fingerprint.Abstractions;

public enum FingerprintAvailability
{
    Available,
    NoSensor,
    NoFingerprint
}

public class AuthenticationRequestConfiguration
{
    public AuthenticationRequestConfiguration(string title, string reason)
    {
        Title = title;
        Reason = reason;
    }

    public string Title { get; }

    public string Reason { get; }
}

public class FingerprintAuthenticationResult
{
    internal FingerprintAuthenticationResult(bool authenticated)
    {
        Authenticated = authenticated;
    }

    public bool Authenticated { get; }
}
