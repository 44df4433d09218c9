/*
 * Talks to the push-notifications endpoint through the "ZallazoApi" named HTTP client, using
 * Newtonsoft.Json for the bodies. It posts click feedback as JSON. It also reads either all of a
 * person's notifications or the details of one campaign. Both read methods return null on a
 * non-success status instead of throwing, and they deserialize the body only when the status is a
 * success.
 */
using AutoMapper;
using Jalleria.Dto.PushNotifications;
using Jalleria.Models.PushNotifications;
using Newtonsoft.Json;
using System;
using System.Text;
using System.Text.Json;


namespace Jalleria.Service.Impl
{
    public class ZallazoService : IZallazoService
    {
        private readonly HttpClient _httpClient;
        private readonly IMapper _mapper;

        public ZallazoService(IHttpClientFactory httpClientFactory, IMapper mapper)
        {
            // Named client; the relative PushNotificationsApi.aspx paths resolve against the base
            // address registered for "ZallazoApi".
            _httpClient = httpClientFactory.CreateClient("ZallazoApi");
            _mapper = mapper;
        }

        public async Task SendPushNotificationClickFeedback(PushNotificationFeedbackRequest pushNotificationFeedbackRequest)
        {
            var data = new StringContent(JsonConvert.SerializeObject(pushNotificationFeedbackRequest), Encoding.UTF8, "application/json");

            // The returned response is kept in a local and not inspected further.
            var response = await _httpClient.PostAsync("PushNotificationsApi.aspx", data);
        }

        public async Task<PushNotificationsPersonResponse> GetPushNotificationsAsync(string personId)
        {

            // Without a CampaignId, the reply is read as the person-level response.
            var response = await _httpClient.GetAsync($"PushNotificationsApi.aspx?PersonId={personId}");
            if (response.IsSuccessStatusCode)
                return JsonConvert.DeserializeObject<PushNotificationsPersonResponse>(await response.Content.ReadAsStringAsync());
            else
                return null;
        }

        public async Task<PushNotificationDetails> GetPushNotificationsForCampaignAsync(string personId, string campaignId)
        {
            // This is the same endpoint with CampaignId added, and the body is read as a single
            // PushNotificationDetails rather than the person-level response.
            var response = await _httpClient.GetAsync($"PushNotificationsApi.aspx?PersonId={personId}&CampaignId={campaignId}");
            if (response.IsSuccessStatusCode)
                return JsonConvert.DeserializeObject<PushNotificationDetails>(await response.Content.ReadAsStringAsync());
            else
                return null;
        }
    }
}
