using System.Collections.Generic;
using Jalleria.Models.Airports;

namespace Jalleria.Dto.Airports;

/// <summary>
/// Matches the "Counties" root of the countries response; the key is spelled so.
/// </summary>
public class CountryWrapper
{
    public List<CountryResultDto> Counties { get; set; }
}

public class CountryResultDto : IMapFrom<Result>
{
    public CountryDto Country { get; set; }
}

public class CountryDto : IMapFrom<Country>
{
    public string Name { get; set; }
}
