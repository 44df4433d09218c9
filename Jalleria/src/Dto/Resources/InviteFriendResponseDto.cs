/*
 * Response that carries a single text value and nothing else.
 */
namespace Jalleria.Dto.Resources;

public class InviteFriendResponseDto
{
    public string Text { get; set; }
}
