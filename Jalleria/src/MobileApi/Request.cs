namespace MobileApi
{
    using Newtonsoft.Json;
    using System.ComponentModel.DataAnnotations;

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.18.2.0 (NJsonSchema v10.8.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public class Request
    {
        [JsonProperty("identifier", Required = Newtonsoft.Json.Required.Always)]
        [Required(AllowEmptyStrings = true)]
        [StringLength(64)]
        public string Identifier { get; set; } = default!;

        /// <summary>
        /// 0 - normal (clien registration form) &lt;br/&gt;
        /// 1 - minimal (client with incomplete address and &lt;&lt; PersonalID &gt;&gt; is available)
        /// </summary>
        [JsonProperty("typePackage", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int TypePackage { get; set; }

        /// <summary>
        /// ' - a imported client was not found in MP DB &lt;br/&gt;
        /// N - new client &lt;br/&gt;
        /// O - preparing to become a client (there is an application which is being processed but is not yet invoiced) &lt;br/&gt;
        /// P - not a client anymore, data processing needs to be restricted &lt;br/&gt;
        /// R - a imported client was found in MP DB
        /// 
        /// </summary>
        [JsonProperty("status", Required = Newtonsoft.Json.Required.Always)]
        [Required(AllowEmptyStrings = true)]
        [RegularExpression("^['XNOPR]{1}$")]
        public string Status { get; set; } = default!;

        [JsonProperty("additionalIdentifier", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [StringLength(32)]
        public string AdditionalIdentifier { get; set; }

        [JsonProperty("assistanceStart", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string AssistanceStart { get; set; }

        [JsonProperty("assistanceEnd", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string AssistanceEnd { get; set; }

        [JsonProperty("annulDate", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string AnnulDate { get; set; }

        [JsonProperty("chassisNumber", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [StringLength(17)]
        public string ChassisNumber { get; set; }

        [JsonProperty("registrationNumber", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [StringLength(16)]
        public string RegistrationNumber { get; set; }

        [JsonProperty("vehicleMake", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [StringLength(64)]
        public string VehicleMake { get; set; }

        [JsonProperty("vehicleModel", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [StringLength(128)]
        public string VehicleModel { get; set; }

        [JsonProperty("vehicleType", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [StringLength(128)]
        public string VehicleType { get; set; }

        [JsonProperty("vehicleColor", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [StringLength(64)]
        public string VehicleColor { get; set; }

        [JsonProperty("vehicleFuelType", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [StringLength(64)]
        public string VehicleFuelType { get; set; }

        /// <summary>
        /// used with sea transport
        /// </summary>
        [JsonProperty("seaVehicleName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [StringLength(128)]
        public string SeaVehicleName { get; set; }

        /// <summary>
        /// used with sea transport
        /// </summary>
        [JsonProperty("seaVehicleMake", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [StringLength(128)]
        public string SeaVehicleMake { get; set; }

        [JsonProperty("deviceMake", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [StringLength(64)]
        public string DeviceMake { get; set; }

        [JsonProperty("deviceModel", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [StringLength(64)]
        public string DeviceModel { get; set; }

        [JsonProperty("imei", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [StringLength(15)]
        public string Imei { get; set; }

        [JsonProperty("devicePhoneNumber", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [StringLength(64)]
        public string DevicePhoneNumber { get; set; }

        /// <summary>
        /// F - personal (private) subject &lt;br/&gt;
        /// P - company
        /// </summary>
        [JsonProperty("typeSubject", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [RegularExpression("^[FP]{1}$")]
        public string TypeSubject { get; set; }

        [JsonProperty("name", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [StringLength(64)]
        public string Name { get; set; }

        [JsonProperty("surname", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [StringLength(64)]
        public string Surname { get; set; }

        /// <summary>
        /// M - male &lt;br/&gt;
        /// Z - female
        /// </summary>
        [JsonProperty("sex", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [RegularExpression("^[MZ]{1}$")]
        public string Sex { get; set; }

        /// <summary>
        /// used for &lt;&lt; alpha-check &gt;&gt; of the PersonalID
        /// </summary>
        [JsonProperty("birthDate", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string BirthDate { get; set; }

        [JsonProperty("phoneNumber", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [StringLength(32)]
        public string PhoneNumber { get; set; }

        [JsonProperty("mobilePhoneNumber", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [StringLength(32)]
        public string MobilePhoneNumber { get; set; }

        [JsonProperty("email", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [StringLength(100)]
        public string Email { get; set; }

        [JsonProperty("personalID", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [StringLength(32)]
        public string PersonalID { get; set; }

        [JsonProperty("companyName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [StringLength(64)]
        public string CompanyName { get; set; }

        [JsonProperty("address", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [StringLength(100)]
        public string Address { get; set; }

        [JsonProperty("houseNumber", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [StringLength(8)]
        public string HouseNumber { get; set; }

        [JsonProperty("city", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [StringLength(100)]
        public string City { get; set; }

        [JsonProperty("postalCode", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [StringLength(50)]
        public string PostalCode { get; set; }

        [JsonProperty("country", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [StringLength(100)]
        public string Country { get; set; }
    }
}
