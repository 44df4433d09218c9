namespace MobileApi
{
    using System = global::System;

    public partial class swaggerClient
    {
        /// <summary>
        /// Sends the person an SMS code that activates a card that has never been used.
        /// </summary>
        public System.Threading.Tasks.Task GenerateActivationCodeAsync(GenerateActivationCodeRequestDto body)
            => PostAsync<object>("api/Card/GenerateActivationCode", body);

        /// <summary>
        /// Activates the card with the code the last GenerateActivationCodeAsync sent.
        /// </summary>
        public System.Threading.Tasks.Task ActivateCardAsync(ActivateCardRequestDto body)
            => PostAsync<object>("api/Card/ActivateCard", body);
    }

    /// <summary>
    /// Names the person and the card to activate.
    /// </summary>
    public class GenerateActivationCodeRequestDto : ClientDataRequestDto
    {
        [Newtonsoft.Json.JsonProperty("last4Card", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required]
        public string Last4Card { get; set; } = default!;
    }

    /// <summary>
    /// The person, the code they received and the card it activates.
    /// </summary>
    public class ActivateCardRequestDto : VerifyRequestDto
    {
        [Newtonsoft.Json.JsonProperty("last4Card", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required]
        public string Last4Card { get; set; } = default!;
    }
}
