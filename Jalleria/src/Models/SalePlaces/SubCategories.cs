/*
 * Wraps the list of SubCategory items that Category reads through SalePlaceSubCategories.
 */
using System.Collections.Generic;

namespace Jalleria.Models.SalePlaces
{
    public class SubCategories
    {
        public List<SubCategory> Subcategory { get; set; }
    }
}
