using System.Collections.Generic;
using Jalleria.Models.Airports;

namespace Jalleria.Dto.Airports;

/// <summary>
/// Matches the "cities" root of the cities response.
/// </summary>
public class CityWrapper
{
    public List<CityResultDto> Cities { get; set; }
}

public class CityResultDto : IMapFrom<ResultCity>
{
    public CityDto City { get; set; }
}

public class CityDto : IMapFrom<City>
{
    public string Name { get; set; }
}
