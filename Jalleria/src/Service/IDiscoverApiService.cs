using Jalleria.Dto.DiscoverServiceDtos;
using Jalleria.Models.Airports;

namespace Jalleria.Service
{
    /// <summary>
    /// Airport lounges by country and city.
    /// </summary>
    public interface IDiscoverApiService
    {
        Task<List<Airport>> GetAirports(string country, string city);
        Task<List<City>> GetCities(string country);
        Task<List<Country>> GetCountries();
        Task<LoginResponse> Login();
    }
}
