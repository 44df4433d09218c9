namespace Jalleria.Dto.DiscoverServiceDtos;

/// <summary>
/// Client-credentials token of the lounge API. It counts as valid until a minute before
/// expires_in seconds have passed since it was read.
/// </summary>
public class LoginResponse
{
    private readonly DateTime _receivedAt = DateTime.UtcNow;

    public string access_token { get; set; }
    public int expires_in { get; set; }

    public bool IsValid()
    {
        return !string.IsNullOrEmpty(access_token) && DateTime.UtcNow < _receivedAt.AddSeconds(expires_in - 60);
    }
}
