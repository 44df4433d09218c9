namespace MobileApi
{
    using System = global::System;

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.18.2.0 (NJsonSchema v10.8.0.0 (Newtonsoft.Json v11.0.0.0))")]
    public class OnlineInstallmentsRequestDto
    {
        [Newtonsoft.Json.JsonProperty("personId", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required]
        public string PersonId { get; set; }
        
        [Newtonsoft.Json.JsonProperty("accountId", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required]
        public string AccountId { get; set; }
        
        [Newtonsoft.Json.JsonProperty("last4Card", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required]
        public string Last4Card { get; set; }
        
        [Newtonsoft.Json.JsonProperty("installments", Required = Newtonsoft.Json.Required.Always)]
        public bool Installments { get; set; }
    }
}
