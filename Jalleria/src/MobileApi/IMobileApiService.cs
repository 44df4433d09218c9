/*
 * Declares the calls that fetch and change personal data and send e-mail codes; GetPersonalData
 * and UpdatePersonalData both work in PersonalDataUpdate, while SendOtpCodePersonalData answers
 * only with a bool.
 */
using Jalleria.Dto;
using Jalleria.Dto.SendEmailOtp;
using Jalleria.Dto.SignUp;
using Jalleria.Models;

namespace Jalleria.MobileApi
{
    /// <summary>
    /// E-mail codes and personal data of the signed-in person.
    /// </summary>
    public interface IMobileApiService
    {
        Task<SendEmailOtpFromPersonIdResponse> GetOtp(SendEmailOtpFromPersonIdRequest sendEmailOtpFromPersonIdRequest);
        Task<PersonalDataUpdate> GetPersonalData();
        Task<SendEmailOtpResponseDto> SendEmailOtp(SendEmailOtpRequestDto sendEmailOtpRequestDto);
        Task<bool> SendOtpCodePersonalData(SendOtpPersonalDataRequestDto sendOtpPersonalDataRequestDto);
        Task<PersonalDataUpdate> UpdatePersonalData(PersonalDataUpdate personalData);
    }
}
