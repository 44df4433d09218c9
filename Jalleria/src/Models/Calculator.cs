/*
 * Pairs a calculator name with its Url, with nullable warnings disabled here.
 */
#nullable disable
namespace Jalleria.Models
{
    public class Calculator
    {
        public string Name { get; set; }
        public string Url { get; set; }
    }
}
