/*
 * Sends personal data and OTP requests to the mobile API as UTF-8 JSON POSTs through a named
 * HttpClient and turns the replies into models. The constructor reads the stored AccessToken once
 * and adds it as a bearer header, so every later call on the instance carries that token. Each
 * call returns null, or false, on a non-success status instead of throwing. GetPersonalData and
 * UpdatePersonalData take PersonId from the stored token, and a successful update calls
 * GetPersonalData to return the saved state.
 */
using AutoMapper;
using Jalleria.Dto;
using Jalleria.Dto.ChangePersonalData;
using Jalleria.Dto.Clients;
using Jalleria.Dto.SendEmailOtp;
using Jalleria.Dto.SignUp;
using Jalleria.Models;
using Jalleria.Models.Cards;
using Jalleria.Models.CybeRo;
using Jalleria.Models.Models;
using MobileApi;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Maui.Storage;

namespace Jalleria.MobileApi
{
    public class MobileApiService : IMobileApiService
    {
        /// <summary>
        /// Headers set as defaults on this client go out with every request this instance sends.
        /// </summary>
        private readonly HttpClient _httpClient;
        private readonly IMapper _mapper;

        public MobileApiService(IHttpClientFactory httpClientFactory, IMapper mapper)
        {
            _httpClient = httpClientFactory.CreateClient("MobileApi");

            // The token is read synchronously here, and the stored value is JSON for
            // LoginJwtResponseDto rather than the bare JWT.
            var token = SecureStorage.GetAsync("AccessToken").Result;

            // When nothing is stored, no Authorization header is added and requests go out without
            // one.
            if (token != null)
            {
                var accessToken = JsonConvert.DeserializeObject<LoginJwtResponseDto>(token);
                // The header is set only once, so a token stored after construction does not reach
                // this instance.
                _httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + accessToken.Jwt);
            }

            _mapper = mapper;
        }

        /// <summary>
        /// The deserialized reply goes through the mapper to the same type, and a non-success
        /// status gives null.
        /// </summary>
        public async Task<SendEmailOtpFromPersonIdResponse> GetOtp(SendEmailOtpFromPersonIdRequest sendEmailOtpFromPersonIdRequest)
        {
            var content = new StringContent(JsonConvert.SerializeObject(sendEmailOtpFromPersonIdRequest), Encoding.UTF8, "application/json");

            var response = await _httpClient.PostAsync("https://api.example/SignUp/SendEmailOtpFromPersonId", content);

            if (response.IsSuccessStatusCode)
            {
                var result = JsonConvert.DeserializeObject<SendEmailOtpFromPersonIdResponse>(await response.Content.ReadAsStringAsync());
                return _mapper.Map<SendEmailOtpFromPersonIdResponse>(result);
            }
            return null;
        }

        public async Task<PersonalDataUpdate> GetPersonalData()
        {
            // A stored token is needed here, because PersonId comes from its JSON and not from the
            // caller.
            var personId = JsonConvert.DeserializeObject<LoginJwtResponseDto>(await SecureStorage.GetAsync("AccessToken")).PersonId;

            var request = new PersonalDataRequestDto
            {
                PersonId = personId
            };
            var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

            var response = await _httpClient.PostAsync("https://api.example/Client/GetPersonalData", content);

            if (response.IsSuccessStatusCode)
            {
                var result = JsonConvert.DeserializeObject<PersonalDataResponseDto>(await response.Content.ReadAsStringAsync());
                // The mapping turns the PersonalDataResponseDto into the editable
                // PersonalDataUpdate.
                return _mapper.Map<PersonalDataUpdate>(result);
            }
            return null;



        }

        public async Task<SendEmailOtpResponseDto> SendEmailOtp(SendEmailOtpRequestDto sendEmailOtpRequestDto)
        {
            var content = new StringContent(JsonConvert.SerializeObject(sendEmailOtpRequestDto), Encoding.UTF8, "application/json");

            var response = await _httpClient.PostAsync("https://api.example/SignUp/SendEmailOtp", content);

            if (response.IsSuccessStatusCode)
            {
                var result = JsonConvert.DeserializeObject<SendEmailOtpResponseDto>(await response.Content.ReadAsStringAsync());
                return _mapper.Map<SendEmailOtpResponseDto>(result);
            }
            return null;



        }

        /// <summary>
        /// Only the status decides the result: success gives true and anything else gives false.
        /// The reply body is not read.
        /// </summary>
        public async Task<bool> SendOtpCodePersonalData(SendOtpPersonalDataRequestDto sendOtpPersonalDataRequestDto)
        {
            var token = await SecureStorage.GetAsync("AccessToken");

            var content = new StringContent(JsonConvert.SerializeObject(sendOtpPersonalDataRequestDto), Encoding.UTF8, "application/json");
            var response = await _httpClient.PostAsync("https://api.example/SignUp/SendOtpPersonalData", content);

            if (response.IsSuccessStatusCode)
            {

                return true;
            }
            return false;
        }

        public async Task<PersonalDataUpdate> UpdatePersonalData(PersonalDataUpdate personalData)
        {
            var token = await SecureStorage.GetAsync("AccessToken");

            var personId = JsonConvert.DeserializeObject<LoginJwtResponseDto>(token).PersonId;

            // Salary is set aside and nulled for the mapping because the request needs a decimal,
            // not text; the caller's data get it back.
            string salary = personalData.Salary;
            personalData.Salary = null;

            var requestDto = _mapper.Map<PersonalDataUpdateRequestDto>(personalData);        
            personalData.Salary = salary;
            // For example, "2500" is sent as 2500, while null or "" is sent as 0.
            if (!string.IsNullOrEmpty(salary))
            {
                // Text that is not a number, e.g. "12a", fails the update like a refused one.
                if (!Decimal.TryParse(salary, out var parsedSalary))
                    return null;
                requestDto.Salary = parsedSalary;
            }
            else
            {
                requestDto.Salary = 0;
            }
               
            // PersonId always comes from the stored token and replaces whatever the mapping
            // produced.
            requestDto.PersonId = personId;
            // Null optional fields get fixed values before sending: the extra address line becomes
            // empty and the country id becomes "807".
            if(requestDto.HomeAddressAdditional == null)
            {
                requestDto.HomeAddressAdditional = "";
            }
            if (requestDto.IDAddressCountryID == null)
            {
                requestDto.IDAddressCountryID = "807";
            }

            var content = new StringContent(JsonConvert.SerializeObject(requestDto), Encoding.UTF8, "application/json");
            var response = await _httpClient.PostAsync("https://api.example/Client/UpdatePersonalData", content);

            if (response.IsSuccessStatusCode)
            {
                // Success triggers a second request, so the result is the data the server saved.
                // If that read fails, null comes back even though the update went through.
                return await GetPersonalData();
            }
            return null;
        }
    }
}
