/*
 * Reads news items from JSON. NewsWrapper holds the "News" array, and each NewsDto turns its
 * stored description into a complete styled HTML page whenever Description is read.
 */
using System.Collections.Generic;
using AutoMapper;
using Jalleria.Models;
using Newtonsoft.Json;

namespace Jalleria.Dto;

public class NewsWrapper
{
    [JsonProperty("News")]
    public List<NewsDto> News { get; set; }
}

public class NewsDto : IMapFrom<News>
{
    [JsonProperty("id")]
    public int Id { get; set; }
    [JsonProperty("Title")]
    public string Title { get; set; }

    /// <summary>
    /// This member is private, so Newtonsoft skips it; the JSON "Description" value reaches it only
    /// through the public setter.
    /// </summary>
    private string _description { get; set; }
    [JsonProperty("Description")]
    public string Description
    {
        // The page is rebuilt on each read from the current Title and the stored text, so a read
        // never returns the set value unchanged. For example, Title "A" with text "<p>x</p>" gives
        // a body of "<h1>A</h1><p>x</p>".
        get
        {
            string html = "<html><meta name='viewport' content='initial-scale=1, maximum-scale=1, user-scalable=no, width=device-width'>";
            html += "<head><style>";
            html += "img {width: 100%%; height: auto;} ";
            html += "h1 {color:#0069aa;font-size: 18px;} ";
            html += "body {color:#666;font-family: Verdana, Geneva, sans-serif;font-size: 13px;padding:15px 15 15px 15px;}";
            html += "></style></head><body>";
            html += "<h1>" + Title + "</h1>";
            // Strips target="_blank" from links; a news item without a description has an empty
            // body.
            html += _description?.Replace("target=\"_blank\"", "") + "</body>";
            return html;
        }
        set
        {
            _description = value;
        }
    }

    [JsonProperty("DateAdded")]
    public string DateAdded { get; set; }
}
