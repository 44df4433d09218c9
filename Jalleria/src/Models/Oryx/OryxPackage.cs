/*
 * Describes an offered package with its price, discount, installments and promotion text.
 * HasPromotion is true when that text is non-empty, and Active starts as an empty string.
 */
using Jalleria.Common;
using Microsoft.Maui.Controls;
using System;

namespace Jalleria.Models.Oryx
{
    public class OryxPackage
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }

        public string _image { get; set; }
        public string Image
        {
            get
            {
                // Image has no setter, so _image must be set with the bare file name. The ticks
                // query makes each read a new URL.
                return "https://media.example/" + "uploads/" + _image + "?" + DateTime.Now.Ticks;
            }
        }
        public double Price { get; set; }
        public double Discount { get; set; }
        public int Installments { get; set; }
        public int TypePackage { get; set; }
        public string PromotionDescription { get; set; }
        public string Active { get; set; } = "";
        public bool HasPromotion
        {
            get
            {
                return !string.IsNullOrEmpty(PromotionDescription);
            }
        }
        public string _termsUrl { get; set; }
        /// <summary>
        /// The setter stores the value unchanged and the getter adds the uploads prefix. Assign
        /// only the bare path, because writing back a value that was read would add the prefix
        /// twice.
        /// </summary>
        public string TermsUrl
        {
            get
            {
                return "https://media.example/" + "uploads/" + _termsUrl;
            }
            set
            {
                _termsUrl = value;
            }
        }
        public string image_source { get; set; }
    }
}
