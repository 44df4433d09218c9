/*
 * Reads sale places from JSON into SalePlaceDto, which is marked with IMapFrom<SalePlace>. Related
 * places sit under "SalePlaces", where RelatedSalePlaces turns either one JSON object or a JSON
 * array into a list of the SalePlace model.
 */
using AutoMapper;
using Jalleria.Models.SalePlaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace Jalleria.Dto;

public class SalePlaceDto : IMapFrom<SalePlace>
{
    [JsonProperty("id")]
    public long Id { get; set; }
    [JsonProperty("name")]
    public string Name { get; set; }

    private string _name { get; set; }
    
    /// <summary>
    /// The key is spelled "instalments", and the value is kept as a string.
    /// </summary>
    [JsonProperty("instalments")]
    public string Installments { get; set; }
    
    /// <summary>
    /// A JSON null is skipped when reading, and a null value is left out when writing.
    /// </summary>
    [JsonProperty("description", NullValueHandling = NullValueHandling.Ignore)]
    public string Description { get; set; }
    
    [JsonProperty("image")]
    public string Image { get; set; }
    
    [JsonProperty("hasSale")]
    public int HasSale { get; set; }
    
    [JsonProperty("city")]
    public string City { get; set; }
    
    [JsonProperty("address")]
    public string Address { get; set; }

    private string _address { get; set; }

    [JsonProperty("phone")]
    public string Phone { get; set; }
    
    [JsonProperty("rank")]
    public int Rank {get; set;}

    
        
    public long HeadquarterId { get; set; }
    [JsonProperty("categoryImage")]
    public string _categoryImage { get; set; }
    [JsonProperty("latitude")]
    public string Latitude { get; set; }
    [JsonProperty("longitude")]
    public string Longitude { get; set; }
    [JsonProperty("interest")]
    public string Interest { get; set; }
    [JsonProperty("postponed")]
    public string Postponed { get; set; }
    [JsonProperty("discount")]
    public string Discount { get; set; }
    [JsonProperty("SalePlaces")]
    public RelatedSalePlaces RelatedSalePlaces { get; set; }
}

public class RelatedSalePlaces
{
    private object _item;
    [JsonProperty("item")]
    public object Item
    {
        get => _item;
        set
        {
            // For an object-typed property, Newtonsoft hands over a JObject or a JArray. Any other
            // value, including null or a list that is already built, falls through both branches
            // and keeps the old item.
            JToken token = value as JToken;
            if (token is JArray)
            {
                _item = token.ToObject<List<SalePlace>>();
            }
            else if (token is JObject)
            {
                // A single {"id": 1} becomes a one-element list, so readers of Item get a list
                // from either JSON shape.
                _item = new List<SalePlace> { token.ToObject<SalePlace>() };
            }
        }
    }
}
