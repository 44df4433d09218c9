/*
 * Describes one airport lounge offer as text: its location, member and guest fees with their
 * currencies, hours, status and conditions. Amenities and Media start as empty lists, so they are
 * not null unless a null is assigned. Point has no initializer and stays null until it is set.
 */
using System.Collections.Generic;
using Jalleria.Dto.Airports;

namespace Jalleria.Models.Airports
{
    public class Airport
    {
        public string Country { get; set; }
        public string City { get; set; }
        public string Name { get; set; }
        public string Lounge { get; set; }
        public string LoungeName { get; set; }
        public string Location { get; set; }
        public List<string> Amenities { get; set; } = new();
        public string MasterId { get; set; }
        public string Provider { get; set; }
        public string MemberCurr { get; set; }
        public string MemberFeeRate { get; set; }
        public string GuestCurr { get; set; }
        public string GuestFeeRate { get; set; }
        public string AdditionalInformation { get; set; }
        public string Hours { get; set; }
        public string LoungeStatus { get; set; }
        public string Conditions { get; set; }
        public List<MediaDto> Media { get; set; } = new();
        public List<double> Point { get; set; }
    }
}
