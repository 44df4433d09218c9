/*
 * Holds a service category as an Id with a code and description.
 */
namespace Jalleria.Models.Ticket
{
    public class ServiceCategoryDto
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
