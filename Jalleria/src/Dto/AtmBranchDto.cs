/*
 * Holds one ATM or branch record read from JSON and is marked with IMapFrom<AtmBranch>. The kind
 * arrives as a TypeAtmBranch enum, while latitude and longitude stay as strings.
 */
using AutoMapper;
using Jalleria.Models;
using Jalleria.Models.Enums;
using Newtonsoft.Json;

namespace Jalleria.Dto;

public class AtmBranchDto : IMapFrom<AtmBranch>
{
    [JsonProperty("name")]
    public string Name { get; set; }
    [JsonProperty("address")]
    public string Address { get; set; }
    [JsonProperty("type_id")]
    public TypeAtmBranch TypeId { get; set; }
    [JsonProperty("installments")]
    public int Installments { get; set; }
    [JsonProperty("description")]
    public string Description { get; set; }
    [JsonProperty("bank_id")]
    public long BankId { get; set; }
    /// <summary>
    /// This key is exactly "CityName", unlike the lowercase keys around it, so the incoming JSON
    /// must use that spelling.
    /// </summary>
    [JsonProperty("CityName")]
    public string CityName { get; set; }
    [JsonProperty("latitude")]
    public string Latitude { get; set; }
    [JsonProperty("longitude")]
    public string Longitude { get; set; }
}
