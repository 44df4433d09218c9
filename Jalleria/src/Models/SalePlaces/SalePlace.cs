using Jalleria.Common;
using Jalleria.Dto;
using System;

namespace Jalleria.Models.SalePlaces
{
    public class SalePlace
    {
        public Int64 Id { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string Name { 
            get
            {
                return (IsWebAddress()) ? _name.ToLower() : _name;
            }
            set
            {
                _name = value;
            }
        }
         
        private string _name { get; set; }
        public string Installments { get; set; }
        public string Description { get; set; }
        public int HasSale { get; set; }
        public string City { get; set; }
        public string Address
        {
            get 
            {
                return (IsWebAddress()) ? "" : _address;
            }
            set
            {
                _address = value;
            }
        }
        private string _address { get; set; }
        public string Phone { get; set; }
        public int Rank { get; set; }
        public Int64 HeadquarterId { get; set; }
        public RelatedSalePlaces RelatedSalePlaces { get; set; }
        public string _categoryImage { get; set; }
        public string CategoryImage { 
            get
            {
                return "https://media.example/" + "images/categories/" + _categoryImage + "?" + DateTime.Now.Ticks;
            }
        }
        public string Image { get; set; }
        public string Interest { get; set; }
        public string Postponed { get; set; }
        public string WebUrl
        {
            get
            {
                // A name that already starts with a scheme is an address as it is.
                return Name.StartsWith("http") ? Name : "http://" + Name;
            }
        }
        public string Discount { get; set; }

        public bool HasActions
        {
            get { return HasSale != 0; }
        }
        public bool HasDiscount
        {
            get { return Discount == "1"; }
        }
        public bool HasInstallments
        {
            // "0" and blank text mean there are no installments.
            get { return !String.IsNullOrWhiteSpace(Installments) && Installments != "0"; }
        }
        public bool HasPostponed
        {
            get { return Postponed == "1"; }
        }
        public bool HasInstallmentsWithoutFee
        {
            get { return Interest == "1"; }
        }
        public bool HasChips
        {
            get
            {
                // True when any single offer flag holds; for example, Interest "1" alone is
                // enough.
                return HasDiscount  || HasInstallments || HasPostponed || HasInstallmentsWithoutFee;
            }
        }

        public bool IsWebAddress()
        {
            return _name?.ToLower()?.StartsWith("www.") == true || _name?.ToLower()?.StartsWith("http") == true; 
        }
        public double Distance { get; set; }
        public string DistanceDescription
        {

            get
            {
                // The text reflects Distance at the time of reading, and the formatting is left to
                // Coordinates.DistanceDescription.
                return Coordinates.DistanceDescription(Distance);
            }
        }


    }
}
