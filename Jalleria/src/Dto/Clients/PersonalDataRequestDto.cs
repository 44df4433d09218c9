/*
 * Request body that names one person by PersonId.
 */
namespace Jalleria.Dto.Clients;

public class PersonalDataRequestDto
{
    public string PersonId { get; set; }
}
