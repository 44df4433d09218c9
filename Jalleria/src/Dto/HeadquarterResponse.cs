/*
 * Wraps SalePlaceDto for two response shapes: a list under "Headquarters" and a single detail
 * under "Headquarter".
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Jalleria.Dto;

public class HeadquarterWrapper {
    [JsonProperty("Headquarters")]
    public List<SalePlaceDto> Headquarters { get; set; }
}

public class SalePlaceDetailsWrapper {
    [JsonProperty("Headquarter")]
    public SalePlaceDto Headquarter { get; set; }
}
