using Jalleria.Dto.SendEmailOtp;

namespace Jalleria.Dto.SignUp;

/// <summary>
/// Same contact details and code as for a sign-up e-mail code.
/// </summary>
public class SendEmailOtpFromPersonIdResponse : SendEmailOtpResponseDto
{
}
