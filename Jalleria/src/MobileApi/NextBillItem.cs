namespace MobileApi
{
    using System = global::System;

    /// <summary>
    /// Details of subsequent bill items
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.18.2.0 (NJsonSchema v10.8.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public class NextBillItem
    {
        [Newtonsoft.Json.JsonProperty("nextBillItemDate", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string NextBillItemDate { get; set; }
        
        [Newtonsoft.Json.JsonProperty("nextBillItemAmount", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double NextBillItemAmount { get; set; }
        
        [Newtonsoft.Json.JsonProperty("nextBillItemCurrency", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string NextBillItemCurrency { get; set; }
        
        [Newtonsoft.Json.JsonProperty("nextBillItemInstallment", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string NextBillItemInstallment { get; set; }
        
        [Newtonsoft.Json.JsonProperty("nextBillItemDescription", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string NextBillItemDescription { get; set; }
        
        [Newtonsoft.Json.JsonProperty("rb", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int Rb { get; set; }
    }
}
