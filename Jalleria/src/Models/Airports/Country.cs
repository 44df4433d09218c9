/*
 * Result wraps a single Country, which holds only its name.
 */
namespace Jalleria.Models.Airports;

public class Country
{
    public string Name { get; set; }
}

public class Result
{
    public Country Country { get; set; }
}
