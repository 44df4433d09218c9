/*
 * Holds card limits in daily and period pairs, each for purchase and for cash. Counts are integers
 * and amounts are doubles, and the class is declared mappable from CardLimits.
 */
using AutoMapper;
using MobileApi;

namespace Jalleria.Models.Cards
{
    public class CardLimitModel : IMapFrom<CardLimits>
    {
        public int Daily_purchase_count { get; set; }

        public int Daily_cash_count { get; set; }

        public int Period_purchase_count { get; set; }

        public int Period_cash_count { get; set; }

        public double Period_cash_amount { get; set; }

        public double Period_purchase_amount { get; set; }

        public double Daily_cash_amount { get; set; }

        public double Daily_purchase_amount { get; set; }
    }
}
