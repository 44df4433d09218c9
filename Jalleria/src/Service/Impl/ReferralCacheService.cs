namespace Jalleria.Service.Impl
{
    public class ReferralCacheService : IReferralCacheService
    {
        /// <summary>
        /// Loaded as soon as a text was cached; an empty text counts as loaded.
        /// </summary>
        public bool IsLoaded => CachedReferalText != null;

        public string CachedReferalText { get; set; }
    }
}
