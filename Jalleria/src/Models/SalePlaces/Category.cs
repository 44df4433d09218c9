/*
 * Groups sale places under a category with its subcategories and an image. ShowImage starts as
 * true.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Jalleria.Models.Enums;

namespace Jalleria.Models.SalePlaces
{
    public class Category
    {
        public int CategoryId { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public string _image;
        /// <summary>
        /// The setter stores the bare file name, and the getter adds the categories path and a
        /// ticks query.
        /// </summary>
        public string Image
        {
            get { 
                return "https://media.example/" + "images/categories/" + _image + "?" + DateTime.Now.Ticks;
            }
            set
            {
                _image = value;
            }
        }
        public SubCategories Subcategories { get; set; }
        /// <summary>
        /// Reading this while Subcategories is null throws a NullReferenceException.
        /// </summary>
        public List<SubCategory> SalePlaceSubCategories
        {
            get 
            {
                return Subcategories.Subcategory;
            }
        }

        public bool ShowImage { get; set; } = true;
    }
}
