/*
 * Response with the person id, phone, email and Otp, all as strings.
 */
namespace Jalleria.Dto.SendEmailOtp;

public class SendEmailOtpResponseDto
{
    public string PersonID { get; set; }
    public string CellPhoneNumber { get; set;}
    public string Email { get; set;}
    public string Otp { get; set; }
}
