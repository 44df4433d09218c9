/*
 * Holds one transaction's details under readable names, and its Mapping method registers how
 * AutoMapper fills them from the response fields.
 */
using AutoMapper;
using MobileApi;
using System;

namespace Jalleria.Models.Models
{
    public class TransactionDetailsModel : IMapFrom<TransactionDetailsResponseDto>
    {
        public DateTimeOffset TransactionDate { get; set; }
        public string LocationName { get; set; }
        public double Amount { get; set; }
        public string MaskedCardNumber { get; set; }
        public string ProductType { get; set; }
        public string Group { get; set; }

        /// <summary>
        /// Each target takes a source field with a different name, for example Amount from IZNOS
        /// and Group from Grupa. Renaming either side therefore means changing the matching
        /// ForMember line, or that member is no longer filled from its source.
        /// </summary>
        public void Mapping(MappingProfile profile)
        {
            profile
                .CreateMap<TransactionDetailsResponseDto, TransactionDetailsModel>()
                .ForMember(d => d.TransactionDate, opt => opt.MapFrom(s => s.TRANS_DATE))
                .ForMember(d => d.LocationName, opt => opt.MapFrom(s => s.Name_Location))
                .ForMember(d => d.Amount, opt => opt.MapFrom(s => s.IZNOS))
                .ForMember(d => d.MaskedCardNumber, opt => opt.MapFrom(s => s.Masked_Card_Number))
                .ForMember(d => d.ProductType, opt => opt.MapFrom(s => s.Product_Kind))
                .ForMember(d => d.Group, opt => opt.MapFrom(s => s.Grupa));
        }
    }
}
