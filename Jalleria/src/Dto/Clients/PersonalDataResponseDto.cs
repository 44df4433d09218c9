/*
 * Holds one person's stored personal data as flat properties. It implements
 * IMapFrom<PersonalDataUpdate>, and PersonalDataUpdateRequestDto inherits every property, so a
 * field added here also becomes part of the update request.
 */
using Jalleria.Models;

namespace Jalleria.Dto.Clients;

/// <summary>
/// A person's data as the server keeps it; the names match PersonalDataUpdate, and Salary is a
/// number here, null when not given.
/// </summary>
public class PersonalDataResponseDto : IMapFrom<PersonalDataUpdate>
{
    public int FLID { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string Passport { get; set; }
    /// <summary>
    /// Validity dates are plain strings, so their format is whatever the server sends and nothing
    /// here parses it.
    /// </summary>
    public string PassportValidity { get; set; }
    public string IDcard { get; set; }
    public string IDcardValidity { get; set; }
    public string IDIssuer { get; set; }
    public string IDAddressStreet { get; set; }
    public string IDAddressZIP { get; set; }
    public string IDAddressCity { get; set; }
    public string IDAddressCountryID { get; set; }
    public string HomeAddressStreet { get; set; }
    public string HomeAddressZIP { get; set; }
    public string HomeAddressCity { get; set; }
    public string HomeAddressAdditional { get; set; }
    public string HomeAddressCountryID { get; set; }
    public string HomePhoneNumber { get; set; }
    public string CellPhoneNumber { get; set; }
    public string Email { get; set; }
    /// <summary>
    /// Text, not a bool, like StatetementPEP below.
    /// </summary>
    public string ConsentDirectMarketing { get; set; }
    public string Company { get; set; }
    public string CompanyPhoneNumber { get; set; }
    public string CompanyAddressStreet { get; set; }
    public string CompanyAddressZIP { get; set; }
    public string CompanyAddressCity { get; set; }
    public string StatetementPEP { get; set; }
    /// <summary>
    /// Nullable so a missing salary stays apart from a salary of zero.
    /// </summary>
    public decimal? Salary { get; set; }
}
