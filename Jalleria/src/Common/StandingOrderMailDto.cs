namespace Jalleria.Common
{
    /// <summary>
    /// A standing-order request mail; the request itself is sent as a SendEmailRequestDto.
    /// </summary>
    public class StandingOrderMailDto
    {
    }
}
