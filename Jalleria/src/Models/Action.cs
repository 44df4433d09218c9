/*
 * Holds one promotion for display and derives what the view needs from its raw fields: an HTML
 * page for the detail screen and flags for the top bar. HasTopBar combines HasNew, which is set
 * from outside, with HasInstallments and HasFee. HasFee is always false, so only the first two
 * decide it.
 */
using Jalleria.Common;
using System;
namespace Jalleria.Models
{
    public class Action
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public string DateStart { get; set; }
        public string DateEnd { get; set; }
        public string Installments { get; set; }
        public string _image { get; set; }
        /// <summary>
        /// Image reads and writes the public _image property, so a value set through either name is
        /// the same value.
        /// </summary>
        public string Image
        {
            get { return _image; }
            set
            {
                if (_image != value)
                {                                       
                    _image = value;
                }
            }
        }
        public string DetailsTitle { get; set; }
        public string DetailsDescription { get; set; }

        /// <summary>
        /// A promotion without DetailsDescription shows its image and title only.
        /// </summary>
        public string Html
        {
            get 
            {
                // The image fills the full width. DetailsDescription is inserted as raw HTML, with
                // every target="_blank" attribute text taken out first.
                return "<html><meta name='viewport' content='initial-scale=1, maximum-scale=1, user-scalable=no, width=device-width'>" + "<head>" 
                + "<style>img {width: 100%; height: auto;} h1 {color:#0069aa;font-size: 18px;} body {padding:0px; margin: 0;} .content {color:#666;font-family: Verdana, Geneva, sans-serif;font-size: 13px;padding:15px 15 15px 15px;}></style></head><body>"
                + "<img src='" + Image + "'/>"
                + "<div class=\"content\"><h3>" + DetailsTitle + "</h3>" 
                +  DetailsDescription?.Replace("target=\"_blank\"", "") + "</div>"
                + "</body>";
            }
        }

        public bool HasNew { get; set; }
        public bool HasInstallments
        {
            get
            {
                // "3" gives true, while null, "", "  " or "0" give false.
                return !String.IsNullOrWhiteSpace(Installments) && Installments != "0";
            }
        }
        public bool HasFee
        {
            get
            {
                return false;
            }
        }
        public bool HasTopBar 
        {
            get
            {
                return HasNew || HasInstallments || HasFee;
            }
        }
    }
}
