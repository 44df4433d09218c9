namespace Jalleria.Service
{
    /// <summary>
    /// Keeps the invite-a-friend text for the app's lifetime once it was fetched.
    /// </summary>
    public interface IReferralCacheService
    {
        bool IsLoaded { get; }
        string CachedReferalText { get; set; }
    }
}
