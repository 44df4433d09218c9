namespace Jalleria.Service
{
    public interface IMyJalleriaWebAppService
    {
        /// <summary>
        /// Gives the invite-a-friend text for the given language.
        /// </summary>
        Task<string> GetInviteFriendText(string language);
    }
}
