/*
 * Describes one released app version for a platform, with its notes. Names bind through
 * System.Text.Json attributes, and the text fields start empty, so absent JSON keys leave them as
 * empty strings rather than null.
 */
using System;
using System.Text.Json.Serialization;

namespace Jalleria.Models
{
    public class AppVersion
    {
        [JsonPropertyName("id")]
        public int Id { get; set; }

        [JsonPropertyName("platform")]
        public string Platform { get; set; } = string.Empty;

        [JsonPropertyName("version")]
        public string Version { get; set; } = string.Empty;

        [JsonPropertyName("releaseDate")]
        public DateTime ReleaseDate { get; set; }

        [JsonPropertyName("notes")]
        public string Notes { get; set; } = string.Empty;
    }
}
