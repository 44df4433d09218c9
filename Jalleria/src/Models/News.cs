/*
 * Holds one news item, with DateAdded kept as text rather than a date.
 */
namespace Jalleria.Models
{
    public class News
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string DateAdded { get; set; }
    }
}
