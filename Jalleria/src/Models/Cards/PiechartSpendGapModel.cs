/*
 * Holds two doubles, Revenue and UperSealing, and is declared mappable from
 * PiechartSpendGapResponseDto.
 */
using AutoMapper;
using MobileApi;

namespace Jalleria.Models.Cards
{
    public class PiechartSpendGapModel : IMapFrom<PiechartSpendGapResponseDto>
    {
        public double Revenue { get; set; }
        public double UperSealing { get; set; }

    }
}
