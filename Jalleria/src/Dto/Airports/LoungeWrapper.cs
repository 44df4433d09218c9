using System.Collections.Generic;

namespace Jalleria.Dto.Airports;

/// <summary>
/// Matches the "result" root of the lounges response.
/// </summary>
public class LoungeWrapper
{
    public List<LoungeDto> Result { get; set; }
}

/// <summary>
/// One lounge as received; Facilities is one comma-separated list of amenity codes and Point
/// holds the two coordinates.
/// </summary>
public class LoungeDto
{
    public string AirportName { get; set; }
    public string LoungeName { get; set; }
    public string Location { get; set; }
    public string Provider { get; set; }
    public string MemberCurrency { get; set; }
    public string MemberFeeRate { get; set; }
    public string GuestCurrency { get; set; }
    public string GuestFeeRate { get; set; }
    public string Additional { get; set; }
    public string OpeningHours { get; set; }
    public string LoungeStatus { get; set; }
    public string Conditions { get; set; }
    public string Facilities { get; set; }
    public List<MediaDto> Media { get; set; }
    public List<double> Point { get; set; }
}
