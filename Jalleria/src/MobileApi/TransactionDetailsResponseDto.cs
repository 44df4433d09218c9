using System.Resources;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Diagnostics;
using System;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;

namespace MobileApi {
    /// <summary>
    /// Transaction element
    /// </summary>
    
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.18.2.0 (NJsonSchema v10.8.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public class TransactionElement
    {
        /// <summary>
        /// Transaction date
        /// </summary>
        [Newtonsoft.Json.JsonProperty("transactionDate", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string? TransactionDate { get; set; }

        /// <summary>
        /// Transaction currency
        /// </summary>
        [Newtonsoft.Json.JsonProperty("transactionCurrency", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string? TransactionCurrency { get; set; }

        /// <summary>
        /// Transaction amount
        /// </summary>
        [Newtonsoft.Json.JsonProperty("transactionAmount", Required = Newtonsoft.Json.Required.AllowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double TransactionAmount { get; set; }

        /// <summary>
        /// Installments
        /// </summary>
        [Newtonsoft.Json.JsonProperty("installments", Required = Newtonsoft.Json.Required.AllowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long Installments { get; set; }

        /// <summary>
        /// Merchant name
        /// </summary>
        [Newtonsoft.Json.JsonProperty("merchantName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string? MerchantName { get; set; }

        /// <summary>
        /// Prefix
        /// </summary>
        [Newtonsoft.Json.JsonProperty("prefix", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string? Prefix { get; set; }

        /// <summary>
        /// Transaction amount actual value
        /// </summary>
        [Newtonsoft.Json.JsonProperty("transactionAmountAbs", Required = Newtonsoft.Json.Required.AllowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double TransactionAmountAbs { get; set; }

        /// <summary>
        /// Eventno
        /// </summary>
        [Newtonsoft.Json.JsonProperty("eventno", Required = Newtonsoft.Json.Required.AllowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double Eventno { get; set; }

        [Newtonsoft.Json.JsonProperty("editable", Required = Newtonsoft.Json.Required.AllowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int editable { get; set; }

    }


    /// <summary>
    /// Transaction payment element
    /// </summary>
    
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.18.2.0 (NJsonSchema v10.8.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public class TransactionPaymentElement
    {
        /// <summary>
        /// Payment date
        /// </summary>
        [Newtonsoft.Json.JsonProperty("paymentDate", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string? PaymentDate { get; set; }

        /// <summary>
        /// Payment amount
        /// </summary>
        [Newtonsoft.Json.JsonProperty("paymentAmount", Required = Newtonsoft.Json.Required.AllowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double PaymentAmount { get; set; }

        /// <summary>
        /// Payment type
        /// </summary>
        [Newtonsoft.Json.JsonProperty("paymentType", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string? PaymentType { get; set; }

    }

    /// <summary>
    /// TransactionDetailsResponseDto
    /// </summary>
    
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.18.2.0 (NJsonSchema v10.8.0.0 (Newtonsoft.Json v11.0.0.0))")]
    public class TransactionDetailsResponseDto
    {
        /// <summary>
        /// TransDate
        /// </summary>
        [Newtonsoft.Json.JsonProperty("TransDate", Required = Newtonsoft.Json.Required.AllowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTimeOffset TRANS_DATE { get; set; }

        /// <summary>
        /// NameLocation
        /// </summary>
        [Newtonsoft.Json.JsonProperty("NameLocation", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string? Name_Location { get; set; }

        /// <summary>
        /// Iznos
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Iznos", Required = Newtonsoft.Json.Required.AllowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double IZNOS { get; set; }

        /// <summary>
        /// MaskedCardNumber
        /// </summary>
        [Newtonsoft.Json.JsonProperty("MaskedCardNumber", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string? Masked_Card_Number { get; set; }

        /// <summary>
        /// ProductKind
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ProductKind", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string? Product_Kind { get; set; }

        /// <summary>
        /// Grupa
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Grupa", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string? Grupa { get; set; }
    }

    /// <summary>
    /// PiechartSpendGapResponseDto
    /// </summary>
    
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.18.2.0 (NJsonSchema v10.8.0.0 (Newtonsoft.Json v11.0.0.0))")]
    public class PiechartSpendGapResponseDto
    {
        /// <summary>
        /// Revenue
        /// </summary>
        [Newtonsoft.Json.JsonProperty("revenue", Required = Newtonsoft.Json.Required.AllowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double Revenue { get; set; }

        /// <summary>
        /// Uper Sealing
        /// </summary>
        [Newtonsoft.Json.JsonProperty("uperSealing", Required = Newtonsoft.Json.Required.AllowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double UperSealing { get; set; }
    }



    /// <summary>
    /// TransactionRequestDto
    /// </summary>
    
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.18.2.0 (NJsonSchema v10.8.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public class TransactionRequestDto
    {
        /// <summary>
        /// Person identification number
        /// </summary>
        [Newtonsoft.Json.JsonProperty("personId", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required]
        public string PersonId { get; set; } = default!;

        /// <summary>
        /// Account identification number
        /// </summary>
        [Newtonsoft.Json.JsonProperty("accountId", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required]
        public string AccountId { get; set; } = default!;

        /// <summary>
        /// Transactions search date from
        /// </summary>
        [Newtonsoft.Json.JsonProperty("dateFrom", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTimeOffset DateFrom { get; set; }

        /// <summary>
        /// Transactions search date to
        /// </summary>
        [Newtonsoft.Json.JsonProperty("dateTo", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
        public System.DateTimeOffset DateTo { get; set; }

    }

    /// <summary>
    /// ChangeTransactionInstallmentsRequestDto
    /// </summary>
    
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.18.2.0 (NJsonSchema v10.8.0.0 (Newtonsoft.Json v11.0.0.0))")]
    public class ChangeTransactionInstallmentsRequestDto
    {
        /// <summary>
        /// AccountId
        /// </summary>
        [Newtonsoft.Json.JsonProperty("accountId", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required]
        public string AccountId { get; set; } = default!;

        /// <summary>
        /// TransactionId
        /// </summary>
        [Newtonsoft.Json.JsonProperty("transactionId", Required = Newtonsoft.Json.Required.Always)]
        public double TransactionId { get; set; }

        /// <summary>
        /// Installments
        /// </summary>
        [Newtonsoft.Json.JsonProperty("installments", Required = Newtonsoft.Json.Required.Always)]
        public int Installments { get; set; }

    }

    /// <summary>
    /// GetCardLimitsRequestDto
    /// </summary>
    
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.18.2.0 (NJsonSchema v10.8.0.0 (Newtonsoft.Json v11.0.0.0))")]
    public class GetCardLimitsRequestDto
    {
        /// <summary>
        /// AccountId
        /// </summary>
        [Newtonsoft.Json.JsonProperty("accountId", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required]
        public string AccountId { get; set; } = default!;

        /// <summary>
        /// Last4Card
        /// </summary>
        [Newtonsoft.Json.JsonProperty("last4Card", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required]
        public string Last4Card { get; set; } = default!;

        [Newtonsoft.Json.JsonProperty("debug", Required = Newtonsoft.Json.Required.AllowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int Debug { get; set; }

    }

    /// <summary>
    /// CardLimits
    /// </summary>
    
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.18.2.0 (NJsonSchema v10.8.0.0 (Newtonsoft.Json v11.0.0.0))")]
    public class CardLimits
    {
        /// <summary>
        /// Daily purchase count
        /// </summary>
        [Newtonsoft.Json.JsonProperty("daily_purchase_count", Required = Newtonsoft.Json.Required.AllowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int Daily_purchase_count { get; set; }

        /// <summary>
        /// Daily cash count
        /// </summary>
        [Newtonsoft.Json.JsonProperty("daily_cash_count", Required = Newtonsoft.Json.Required.AllowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int Daily_cash_count { get; set; }

        /// <summary>
        /// Period purchase count
        /// </summary>
        [Newtonsoft.Json.JsonProperty("period_purchase_count", Required = Newtonsoft.Json.Required.AllowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int Period_purchase_count { get; set; }

        /// <summary>
        /// Period cash count
        /// </summary>
        [Newtonsoft.Json.JsonProperty("period_cash_count", Required = Newtonsoft.Json.Required.AllowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int Period_cash_count { get; set; }

        /// <summary>
        /// Period cash amount
        /// </summary>
        [Newtonsoft.Json.JsonProperty("period_cash_amount", Required = Newtonsoft.Json.Required.AllowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double Period_cash_amount { get; set; }

        /// <summary>
        /// Period purchase amount
        /// </summary>
        [Newtonsoft.Json.JsonProperty("period_purchase_amount", Required = Newtonsoft.Json.Required.AllowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double Period_purchase_amount { get; set; }

        /// <summary>
        /// Daily cash amount
        /// </summary>
        [Newtonsoft.Json.JsonProperty("daily_cash_amount", Required = Newtonsoft.Json.Required.AllowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double Daily_cash_amount { get; set; }

        /// <summary>
        /// Daily purchase amount
        /// </summary>
        [Newtonsoft.Json.JsonProperty("daily_purchase_amount", Required = Newtonsoft.Json.Required.AllowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double Daily_purchase_amount { get; set; }
    }

    /// <summary>
    /// UpdateCardLimitsRequestDto
    /// </summary>
    
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.18.2.0 (NJsonSchema v10.8.0.0 (Newtonsoft.Json v11.0.0.0))")]
    public class UpdateCardLimitsRequestDto
    {
        /// <summary>
        /// PersonId
        /// </summary>
        [Newtonsoft.Json.JsonProperty("personId", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required]
        public string PersonId { get; set; } = default!;

        /// <summary>
        /// AccountId
        /// </summary>
        [Newtonsoft.Json.JsonProperty("accountId", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required]
        public string AccountId { get; set; } = default!;

        /// <summary>
        /// Last4Card
        /// </summary>
        [Newtonsoft.Json.JsonProperty("last4Card", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required]
        public string Last4Card { get; set; } = default!;

        /// <summary>
        /// DailyPurchaseAmount
        /// </summary>
        [Newtonsoft.Json.JsonProperty("dailyPurchaseAmount", Required = Newtonsoft.Json.Required.Always)]
        public double DailyPurchaseAmount { get; set; }

        /// <summary>
        /// DailyCashAmount
        /// </summary>
        [Newtonsoft.Json.JsonProperty("dailyCashAmount", Required = Newtonsoft.Json.Required.Always)]
        public double DailyCashAmount { get; set; }

        /// <summary>
        /// PeriodPurchaseAmount
        /// </summary>
        [Newtonsoft.Json.JsonProperty("periodPurchaseAmount", Required = Newtonsoft.Json.Required.Always)]
        public double PeriodPurchaseAmount { get; set; }

        /// <summary>
        /// PeriodCashAmount
        /// </summary>
        [Newtonsoft.Json.JsonProperty("periodCashAmount", Required = Newtonsoft.Json.Required.Always)]
        public double PeriodCashAmount { get; set; }
    }

    /// <summary>
    /// ValidatePasswordResetRequestDto
    /// </summary>
    
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.18.2.0 (NJsonSchema v10.8.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public class ValidatePasswordResetRequestDto
    {
        /// <summary>
        /// PersonId
        /// </summary>
        [Newtonsoft.Json.JsonProperty("personId", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string? PersonId { get; set; }

        /// <summary>
        /// Token
        /// </summary>
        [Newtonsoft.Json.JsonProperty("token", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string? Token { get; set; }

    }

    /// <summary>
    /// VerifyRequestDto
    /// </summary>
    
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.18.2.0 (NJsonSchema v10.8.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public class VerifyRequestDto
    {
        /// <summary>
        /// PersonId
        /// </summary>
        [Newtonsoft.Json.JsonProperty("personId", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required]
        public string PersonId { get; set; } = default!;

        /// <summary>
        /// OTP
        /// </summary>
        [Newtonsoft.Json.JsonProperty("otp", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required]
        public string Otp { get; set; } = default!;
    }
}
