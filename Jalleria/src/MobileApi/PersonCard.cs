namespace MobileApi
{
    using Newtonsoft.Json;
    using System.Linq;

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.18.2.0 (NJsonSchema v10.8.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public class PersonCard
    {
        [JsonProperty("accountID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string AccountID { get; set; }
        
        [JsonProperty("productID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ProductID { get; set; } = default!;

        private string CardImageName
        {
            get
            {
                return ProductID switch
                {
                    "P00" => "cards_jalleria_silver.png",
                    "P01" => "cards_jalleria_plum.png",
                    "P02" => "cards_cobrended_nlb.png",
                    "P03" => "cards_cobrended_tmobile.png",
                    "P04" => "cards_cobrended_eurostandard.png",
                    "P05" => "cards_jalleria_silver.png",
                    "P06" => "cards_jalleria_silver.png",
                    "P08" => "cards_cobrended_sistina.png",
                    "P09" => "cards_cobrended_kroacija.png",
                    "P10" => "cards_jalleria_black.png",
                    "6.1" => "cards_jalleria_silver.png",
                    "6.32" => "cards_cobrended_nlb.png",
                    "6.33" => "cards_cobrended_tmobile.png",
                    "6.11" => "cards_cobrended_eurostandard.png",
                    "6.4" => "cards_cobrended_sistina_chip.png",
                    "6.6" => "cards_jalleria_black.png",
                    "6.26" => "cards_jalleria_black_chip.png",
                    "6.21" => "cards_jalleria_silver_chip.png",
                    _ => "cards_jalleria_plum.png",
                };
            }
        }

        [JsonProperty("productName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ProductName { get; set; }

        public string CardDescriptionWithoutFirstWord
        {
            get
            {
                if (string.IsNullOrWhiteSpace(CardDescription))
                    return string.Empty;

                var parts = CardDescription.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);

                if (parts.Length <= 1)
                    return string.Empty;

                var rest = parts.Skip(1).ToArray();

                if (rest.Length == 1)
                    return rest[0];

                return rest[0] + "\n" + string.Join(" ", rest.Skip(1));
            }
        }

        [JsonProperty("statusID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string StatusID { get; set; }
        
        [JsonProperty("pan", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Pan { get; set; }

        [JsonProperty("availableBalance", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double AvailableBalance { get; set; }
        
        [JsonProperty("availableCashBalance", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double AvailableCashBalance { get; set; }
        
        [JsonProperty("availableCashBackBalance", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double AvailableCashBackBalance { get; set; }
        
        [JsonProperty("debtBalance", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double DebtBalance { get; set; }
        
        [JsonProperty("lastBill", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double LastBill { get; set; }
        
        [JsonProperty("minimumPayment", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double MinimumPayment { get; set; }
        
        [JsonProperty("limit", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double Limit { get; set; }
        
        [JsonProperty("dCkluc", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string DCkluc { get; set; }
        
        [JsonProperty("activationRequired", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ActivationRequired { get; set; }
        
        [JsonProperty("deblokade", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Deblokade { get; set; }
        
        [JsonProperty("firstActivation", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string FirstActivation { get; set; }

        [JsonProperty("cardDescription", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CardDescription { get; set; }
       
        public string CardHolderName { get; set; }

        /// <summary>
        /// broj na rati
        /// </summary>
        [JsonProperty("onlineInstallmetns", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int OnlineInstallments { get; set; }

        public string PanDisplay => "**** **** **** " + Pan;
        public string CardImageUrl => "https://assets.example/uploads/cards/" + CardImageName;

        public bool IsBlocked { get; set; }
        public bool IsActive => StatusID == "00";
        public bool IsExpired => StatusID == "02";
        public bool IsNotExpired => StatusID != "02";
        public bool IsVisible => ActivationRequired != "n" || Deblokade != "n" || FirstActivation != "n";
        public bool FirstActivationBool => FirstActivation == "y" && Deblokade == "n" && ActivationRequired == "n";
        public bool CardOpacity => FirstActivationBool == true || (FirstActivation == "n" && Deblokade == "y" && ActivationRequired == "n");

        public bool IsPieChartSpendGapVisible =>
            ProductID == "6.24" || ProductID == "6.4" || ProductID == "6.21" || ProductID == "P00" || ProductID == "P08" || ProductID == "6.1";
    }
}
