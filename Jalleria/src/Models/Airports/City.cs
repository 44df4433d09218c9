/*
 * ResultCity wraps a single City, which holds only its name.
 */
namespace Jalleria.Models.Airports;

public class City
{
    public string Name { get; set; }
}

public class ResultCity
{
    public City City { get; set; }
}
