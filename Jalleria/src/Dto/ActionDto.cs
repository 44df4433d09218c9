/*
 * Carries one promotion as it comes in JSON and binds snake_case keys such as date_start to
 * properties, with dates and installments kept as strings. Its property names match those of
 * Models.Action, _image included, and it declares IMapFrom<Models.Action>.
 */
using Jalleria.Models;
using Newtonsoft.Json;

namespace Jalleria.Dto
{
    public class ActionDto : IMapFrom<Models.Action>
    {
        [JsonProperty("id")]
        public int Id { get; set; }
        [JsonProperty("title")]
        public string Title { get; set; }
        [JsonProperty("subtitle")]
        public string Subtitle { get; set; }
        [JsonProperty("date_start")]
        public string DateStart { get; set; }
        [JsonProperty("date_end")]
        public string DateEnd { get; set; }
        [JsonProperty("installments")]
        public string Installments { get; set; }
        [JsonProperty("image")]
        public string _image { get; set; }
        [JsonProperty("details_title")]
        public string DetailsTitle { get; set; }
        [JsonProperty("details_description")]
        public string DetailsDescription { get; set; }
    }
}
