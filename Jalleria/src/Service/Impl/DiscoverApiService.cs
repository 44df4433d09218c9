/*
 * Fetches lounge, city and country lists from a remote lounge API over one named HttpClient and
 * turns the replies into app models. Each of the three Get methods first makes sure a token is
 * held. It calls Login when the cached LoginResponse is missing or reports itself not valid, then
 * sets that token as a Bearer header on the shared client before its GET. Login switches the same
 * client's Authorization header to Basic credentials for the token POST, so the Get methods must
 * set Bearer again after it. A non-success status comes back as null rather than as an exception.
 */
using AutoMapper;
using Jalleria.Dto.Airports;
using Jalleria.Dto.DiscoverServiceDtos;
using Jalleria.Models.Airports;
using Jalleria.Service;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace Jalleria.Service.Impl
{
    public class DiscoverApiService : IDiscoverApiService
    {

        private readonly HttpClient _httpClient;
        private readonly IMapper _mapper;
        /// <summary>
        /// Token cache shared by all three Get methods. It lives as long as this service instance
        /// and is replaced only when it is missing or not valid.
        /// </summary>
        private LoginResponse loginResponse;
        public DiscoverApiService(IHttpClientFactory httpClientFactory, IMapper mapper)
        {
            // The paths in the calls below are relative, so they resolve against the base address
            // this named client carries.
            _httpClient = httpClientFactory.CreateClient("DiscoverApi");
            // Added once here, so the plan header goes on every request from this client,
            // including the token POST.
            _httpClient.DefaultRequestHeaders.Add("X-DFS-API-PLAN", "DCILOUNGES_PROD");
          
            _mapper = mapper;
        }
        public async Task<List<Airport>> GetAirports(string country, string city)
        {
            if (loginResponse == null || !loginResponse.IsValid())
            {
                loginResponse = await Login();
            }

            // Set the Authorization header for the client
            _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", loginResponse.access_token);

            // Country and city are escaped, so values with spaces or '&' reach the query as values;
            // a missing one goes as empty.
            HttpResponseMessage response = await _httpClient.GetAsync("dci-lounges/v2/lounges?country=" + Uri.EscapeDataString(country ?? "") + "&city=" + Uri.EscapeDataString(city ?? ""));
            // A non-success status gives null, and the view model treats null the same as an empty
            // list.
            if (response.IsSuccessStatusCode)
            {
                string responseBody = await response.Content.ReadAsStringAsync();
                try
                {

                    // Any exception from parsing or from the loop below, such as a missing Result
                    // list or a null Facilities string, is caught and turns into null.
                    LoungeWrapper loungeWrapper = JsonConvert.DeserializeObject<LoungeWrapper>(responseBody);
                    List<Airport> airports = new List<Airport>();
                    foreach (var lounge in loungeWrapper.Result)
                    {
                        Airport airport = new Airport();
                        airport.Name = lounge.AirportName;
                        airport.GuestCurr = lounge.GuestCurrency;
                        airport.GuestFeeRate = lounge.GuestFeeRate;
                        airport.Provider = lounge.Provider;
                        airport.Lounge = lounge.LoungeName;
                        airport.MemberCurr = lounge.MemberCurrency;
                        airport.MemberFeeRate = lounge.MemberFeeRate;
                        airport.AdditionalInformation = lounge.Additional;
                        airport.Hours = lounge.OpeningHours;
                        airport.Media = lounge.Media;
                        airport.LoungeStatus = lounge.LoungeStatus;
                        airport.Point = lounge.Point;
                        airport.Conditions = lounge.Conditions;
                        airport.Location = lounge.Location;
                        airport.LoungeName = lounge.LoungeName;
                        // Facilities is one comma-separated string. For example, "A,TEL,B" splits
                        // to A, TEL and B, and the filter below drops TEL, leaving A and B. Parts
                        // are not trimmed, so " TEL" with a leading space would be kept.
                        var strLista = lounge.Facilities.Split(",").ToList();

                        airport.Amenities = strLista.Where(x => x != "TEL" && x != "INTERNT").ToList();
                        airports.Add(airport);
                    }
                    return airports;
                }
                catch (Exception ex)
                {
                    return null;
                }
            }
            return null;
        }

        public async Task<List<City>> GetCities(string country)
        {
            if (loginResponse == null || !loginResponse.IsValid())
            {
                loginResponse = await Login();
            }

            // Set the Authorization header for the client
            _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", loginResponse.access_token);

            HttpResponseMessage response = await _httpClient.GetAsync("dci-lounges/v2/cities?country=" + Uri.EscapeDataString(country ?? ""));
            if (response.IsSuccessStatusCode)
            {
                // Unlike GetAirports, there is no try/catch here, so a malformed body throws to
                // the caller instead of giving null.
                var cityWrapper = JsonConvert.DeserializeObject<CityWrapper>(await response.Content.ReadAsStringAsync());

                // Each entry is mapped to ResultCity through AutoMapper, and only its City is
                // kept, in the order the API returned them.
                return cityWrapper.Cities.Select(x => _mapper.Map<ResultCity>(x)).Select(x => x.City).ToList();
            }
            return null;
        }

        public async Task<List<Country>> GetCountries()
        {
            if (loginResponse == null || !loginResponse.IsValid())
            {
                loginResponse = await Login();
            }

            // Set the Authorization header for the client
            _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", loginResponse.access_token);

            HttpResponseMessage response = await _httpClient.GetAsync("dci-lounges/v2/countries");
            if (response.IsSuccessStatusCode)
            {
                var countryWrapper = JsonConvert.DeserializeObject<CountryWrapper>(await response.Content.ReadAsStringAsync());

                // Same shape as GetCities: each entry in Counties maps to Result, and only its
                // Country is kept.
                return countryWrapper.Counties.Select(x => _mapper.Map<Result>(x)).Select(x => x.Country).ToList();
            }
            return null;
        }

        public async Task<LoginResponse> Login()
        {
            // OAuth2 client-credentials grant body, sent form-encoded.
            var form = new StringContent("grant_type=client_credentials&scope=DCILOUNGES", Encoding.UTF8, "application/x-www-form-urlencoded");

            string credentials = Base64Encode("YOUR_CLIENT_ID:YOUR_CLIENT_SECRET");
            // The Basic header replaces any Bearer header on the shared client and stays there
            // until the next Get call overwrites it.
            _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", credentials);

            // Make a POST request to the endpoint
            HttpResponseMessage response = await _httpClient.PostAsync("auth/oauth/v2/token", form);

            // Check if the request was successful
            if (response.IsSuccessStatusCode)
            {
                string resultString = await response.Content.ReadAsStringAsync();
                // The parsed token goes back to the calling Get method, which caches it in
                // loginResponse; a non-success status returns null instead.
                return JsonConvert.DeserializeObject<LoginResponse>(resultString);

            }
            return null;
        }
        string Base64Encode(string plainText)
        {
            // Base64 of the UTF-8 bytes, the encoding HTTP Basic authentication uses for an
            // id:secret pair.
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(plainText));
        }

    }
}
