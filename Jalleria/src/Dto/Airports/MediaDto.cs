namespace Jalleria.Dto.Airports;

/// <summary>
/// A picture of a lounge.
/// </summary>
public class MediaDto
{
    public string Url { get; set; }
}
