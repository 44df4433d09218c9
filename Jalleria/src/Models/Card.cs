/*
 * Describes a card product with its apply link, display order and two images.
 */
using System;

namespace Jalleria.Models
{
    public class Card
    {
        public Int64 Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public Int64 CoBranded { get; set; }
        public string ApplyUrl { get; set; }
        public int Order { get; set; }
        public string _imageUrl { get; set; }
        /// <summary>
        /// ImageUrl and Image2Url wrap the public _imageUrl and _image2Url. The setter writes only
        /// when the value changes, which ends the same as a plain assignment, and it raises no
        /// change event.
        /// </summary>
        public string ImageUrl
        {
            get
            {
                return _imageUrl;
            }
            set
            {
                if (_imageUrl != value)
                {
                    _imageUrl = value;
                }
            }
        }
        public string _image2Url { get; set; }
        public string Image2Url
        {
            get
            {
                return _image2Url;
            }
            set
            {
                if (_image2Url != value)
                {
                    _image2Url = value;
                }
            }
        }
    }
}
