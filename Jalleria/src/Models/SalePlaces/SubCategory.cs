/*
 * Holds a subcategory's Id and Name together with a CategoryId.
 */
namespace Jalleria.Models.SalePlaces
{
    public class SubCategory
    {
        public int Id { get; set; }
        public int CategoryId { get; set; }
        public string Name { get; set; }
    }
}
