/*
 * Holds one cashback entry for a merchant: amounts as doubles with the cashback currency, and date
 * and time kept as separate strings.
 */
using AutoMapper;
using MobileApi;

namespace Jalleria.Models.Models
{
    public class MerchantSumCashbackModel : IMapFrom<MerchantSumCashback>
    {
        public int Rb { get; set; }

        public string MerchantName { get; set; }

        public string CashbackCurrency { get; set; }

        public double CashbackAmount { get; set; }

        public string Date { get; set; }

        public string Time { get; set; }

        public string Eventno { get; set; }

        public double TransactionAmount { get; set; }
    }
}
