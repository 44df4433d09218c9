/*
 * Describes an ATM or branch location, with its coordinates kept as text. The caller fills in
 * Distance and DistanceDescription.
 */
using Jalleria.Models.Enums;
using System;
namespace Jalleria.Models
{
    public class AtmBranch
    {
        public string Name { get; set; }
        public string Address { get; set; }
        public TypeAtmBranch TypeId { get; set; }
        public int Installments { get; set; }
        public string Description { get; set; }
        public Int64 BankId { get; set; }
        public string CityName { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        /// <summary>
        /// BankId 12 gives the path images/banks/bank12.png. The query holds DateTime.Now.Ticks, so
        /// each read yields a new URL.
        /// </summary>
        public string ImageUrl
        {
            get
            {
                return "https://media.example/" + "images/banks/bank" + BankId + ".png?" + DateTime.Now.Ticks;
            }
        }
        public double Distance { get; set; }
        public string DistanceDescription { get; set; }
    }
}
