namespace MobileApi
{
    public partial class swaggerClient
    {
        /// <summary>
        /// The details of one of the person's transactions, found by its event number.
        /// </summary>
        public System.Threading.Tasks.Task<TransactionDetailsResponseDto> GetTransactionDetailsAsync(TransactionDetailsRequestDto body)
            => PostAsync<TransactionDetailsResponseDto>("api/Transaction/GetTransactionDetails", body);
    }

    /// <summary>
    /// TransactionDetailsRequestDto
    /// </summary>
    public class TransactionDetailsRequestDto
    {
        [Newtonsoft.Json.JsonProperty("personId", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required]
        public string PersonId { get; set; } = default!;

        [Newtonsoft.Json.JsonProperty("eventno", Required = Newtonsoft.Json.Required.Always)]
        public double Eventno { get; set; }
    }
}
