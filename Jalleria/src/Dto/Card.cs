/*
 * Reads a card list from JSON: CardWrapper takes the array under "Cards", and each element becomes
 * a CardDto marked with IMapFrom<Card>.
 */
using System.Collections.Generic;
using AutoMapper;
using Jalleria.Models;
using Newtonsoft.Json;

namespace Jalleria.Dto;

public class CardWrapper
{
    [JsonProperty("Cards")]
    public List<CardDto> Cards { get; set; }
}

public class CardDto : IMapFrom<Card>
{
    [JsonProperty("id")]
    public long Id { get; set; }
    [JsonProperty("name")]
    public string Name { get; set; }
    [JsonProperty("description")]
    public string Description { get; set; }
    [JsonProperty("co_branded")]
    public long CoBranded { get; set; }
    [JsonProperty("applyUrl")]
    public string ApplyUrl { get; set; }
    [JsonProperty("order")]
    public int Order { get; set; }
    /// <summary>
    /// This property is public despite its underscore name, so Newtonsoft fills it from "imageUrl";
    /// the second image below works the same way from "image2Url".
    /// </summary>
    [JsonProperty("imageUrl")]
    public string _imageUrl { get; set; }
    [JsonProperty("image2Url")]
    public string _image2Url { get; set; }
}
