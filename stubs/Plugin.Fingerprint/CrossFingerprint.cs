// Stand-in for Plugin.Fingerprint (not served here): the phone's fingerprint sensor. A request
// waits until the phone says whether the finger matched.
using Plugin.Fingerprint.Abstractions;

namespace Plugin.Fingerprint;

public static class CrossFingerprint
{
    public static FingerprintSensor Current { get; } = new();
}

/// <summary>
/// The sensor. <see cref="AuthenticateAsync"/> shows its <see cref="Prompt"/> and completes when
/// <see cref="Answer"/> is called.
/// </summary>
public class FingerprintSensor
{
    private TaskCompletionSource<FingerprintAuthenticationResult> pending;

    /// <summary>
    /// Whether the phone has a sensor with an enrolled finger; it has.
    /// </summary>
    public FingerprintAvailability Availability { get; } = FingerprintAvailability.Available;

    /// <summary>
    /// The open request, or null.
    /// </summary>
    public AuthenticationRequestConfiguration Prompt { get; private set; }

    public Task<FingerprintAvailability> GetAvailabilityAsync(bool allowAlternativeAuthentication = false) => Task.FromResult(Availability);

    public Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig)
    {
        Prompt = authRequestConfig;
        pending = new TaskCompletionSource<FingerprintAuthenticationResult>();
        return pending.Task;
    }

    /// <summary>
    /// Ends the open request: the finger matched or not.
    /// </summary>
    public void Answer(bool matched)
    {
        var request = pending;
        pending = null;
        Prompt = null;
        request?.SetResult(new FingerprintAuthenticationResult(matched));
    }
}
