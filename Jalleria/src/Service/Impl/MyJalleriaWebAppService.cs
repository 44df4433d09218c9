/*
 * Fetches the invite-a-friend text for a language from the web app's resources API and returns the
 * Text field of the JSON reply.
 */
using Jalleria.Dto.Resources;
using Newtonsoft.Json;
using System;
using System.Net.Http.Json;

namespace Jalleria.Service.Impl
{
    public class MyJalleriaWebAppService : IMyJalleriaWebAppService
    {
        private readonly HttpClient _httpClient;

        public MyJalleriaWebAppService(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        public async Task<string> GetInviteFriendText(string language)
        {
            var url = $"https://webapp.example//api/Resources/GetInviteFriendText/{language}";

            var httpResponse = await _httpClient.GetAsync(url);
            // A non-success status throws HttpRequestException here instead of yielding empty
            // text.
            httpResponse.EnsureSuccessStatusCode();

            var response = JsonConvert.DeserializeObject<InviteFriendResponseDto>(await httpResponse.Content.ReadAsStringAsync());

            // A JSON null body gives a null DTO, so the result falls back to an empty string.
            return response?.Text ?? "";


        }
    }
}
