using Jalleria.Dto.Clients;

namespace Jalleria.Dto.ChangePersonalData;

/// <summary>
/// The changed data of one person, confirmed by the one-time code sent to them.
/// </summary>
public class PersonalDataUpdateRequestDto : PersonalDataResponseDto
{
    public string PersonId { get; set; }
    public string OtpCode { get; set; }
}
