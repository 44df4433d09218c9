/*
 * Request pairing a cell phone number with an OTP code, both as strings.
 */
namespace Jalleria.Dto;

public class SendOtpPersonalDataRequestDto
{
    public string CellPhoneNumber { get; set; }
    public string OtpCode { get; set; }
}
