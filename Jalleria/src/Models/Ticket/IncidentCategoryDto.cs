/*
 * Pairs an Id with a code and description; ServiceCategoryId is the one field ServiceCategoryDto
 * lacks.
 */
namespace Jalleria.Models.Ticket
{
    public class IncidentCategoryDto
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public int ServiceCategoryId { get; set; }
    }
}
