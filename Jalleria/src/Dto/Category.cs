/*
 * Reads the category tree from JSON. CategoryWrapper holds the "Categories" array, and each
 * CategoryDto carries a Subcategories object whose "Subcategory" list holds entries that each have
 * their own CategoryId.
 */
using System.Collections.Generic;
using AutoMapper;
using Jalleria.Models.SalePlaces;
using Newtonsoft.Json;

namespace Jalleria.Dto;

public class CategoryWrapper
{
    [JsonProperty("Categories")]
    public List<CategoryDto> Categories { get; set; }
}

public class CategoryDto : IMapFrom<Category>
{
    /// <summary>
    /// This is a public field rather than a property, and Newtonsoft binds it to "image" all the
    /// same.
    /// </summary>
    [JsonProperty("image")]
    public string _image;

    /// <summary>
    /// Without an attribute the JSON key is the member name itself, and the same holds for
    /// Subcategories and ShowImage below.
    /// </summary>
    public int CategoryId { get; set;}

    [JsonProperty("id")]
    public int Id { get; set; }
    [JsonProperty("category")]
    public string Name { get; set; }
    public Subcategories Subcategories { get; set; }
    /// <summary>
    /// Stays true unless the JSON supplies a value for it.
    /// </summary>
    public bool ShowImage { get; set; } = true;
}

public class Subcategories : IMapFrom<SubCategories>
{
    [JsonProperty("Subcategory")]
    public List<Subcategory> Subcategory { get; set; }
}

public class Subcategory : IMapFrom<SubCategory>
{
    [JsonProperty("id")]
    public int Id { get; set; }
    [JsonProperty("category_id")]
    public int CategoryId { get; set; }
    [JsonProperty("name")]
    public string Name { get; set; }
}
