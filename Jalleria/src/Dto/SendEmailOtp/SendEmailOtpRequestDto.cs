/*
 * Request carrying a person's Embg, card number and email, all as strings.
 */
namespace Jalleria.Dto.SendEmailOtp;

public class SendEmailOtpRequestDto
{
    public string Embg { get; set; }
    public string CardNumber { get; set; }
    public string Email { get; set; }
}
