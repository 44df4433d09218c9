namespace Jalleria.Dto.SignUp;

/// <summary>
/// Asks for a one-time code by e-mail for a signed-in person, sent to the given address.
/// </summary>
public class SendEmailOtpFromPersonIdRequest
{
    public string PersonId { get; set; }
    public string Email { get; set; }
}
