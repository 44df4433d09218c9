/*
 * Holds a bank name and bank code as a settable data model.
 */
namespace Jalleria.Models
{
    public class Item
    {
        public string BankName { get; set; }
        public string BankCode { get; set; }
    }
}
