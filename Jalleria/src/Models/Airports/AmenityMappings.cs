/*
 * Maps short amenity codes to the names shown to users. Lookups use the default exact,
 * case-sensitive string comparison. An unknown code makes the indexer throw, so TryGetValue suits
 * codes that may be missing.
 */
using System.Collections.Generic;

namespace Jalleria.Models.Airports
{
    public static class AmenityMappings
    {
        public static readonly Dictionary<string, string> DisplayNames = new()
        {
            { "AIRCON", "Air Conditioning" },
            { "ALCOHOL", "Alcoholic Beverages" },
            { "CONF", "Conference Facilities" },
            { "DISABLE", "Disabled Access" },
            { "NOSMOKE", "Non-smoking" },
            { "REFRESH", "Food & Drinks" },
            { "TV", "Television" },
            { "WIFI", "Wi-Fi" },
            { "NEWSMAG", "Newspapers & Magazines" },
            { "FLTINFO", "Flight Information Monitor" },
            { "SHOWER ", "Shower Facilities" }
        };
    }
}
