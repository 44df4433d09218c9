/*
 * Wraps the mobile API's HTTP endpoints: each public method names one path and hands its request
 * to PostAsync, which serializes it with Newtonsoft.Json, posts it, and either reads the answer
 * into the response type or turns the status into an exception. ReadObject does the reading for
 * both success and 400 bodies, so a body that is not valid JSON surfaces as an ApiException
 * carrying the status whenever it is read. The request and response classes declared alongside map
 * each property to a camel-case JSON key; request properties here are marked required, response
 * properties optional.
 */
namespace MobileApi
{
    using System = global::System;

    /// <summary>
    /// Client of the mobile API. Each call posts its request as JSON to
    /// {BaseUrl}api/&lt;Area&gt;/&lt;Action&gt; and reads the JSON answer. A 400 answer carries a
    /// <see cref="BadResponseDto"/> and raises <see cref="ApiException{TResult}"/>; any other
    /// non-success status raises <see cref="ApiException"/>.
    /// </summary>
    public partial class swaggerClient
    {
        /// <summary>
        /// Supplied by the caller and shared by every call, so any default headers set on it go out
        /// with each request.
        /// </summary>
        private readonly System.Net.Http.HttpClient _httpClient;
        /// <summary>
        /// Default Newtonsoft settings, static so every instance serializes requests and reads
        /// answers the same way; changing them affects all clients at once.
        /// </summary>
        private static readonly Newtonsoft.Json.JsonSerializerSettings _settings = new Newtonsoft.Json.JsonSerializerSettings();

        /// <summary>
        /// Neither argument is checked; a null baseUrl fails only at the first call, when PostAsync
        /// trims it.
        /// </summary>
        public swaggerClient(string baseUrl, System.Net.Http.HttpClient httpClient)
        {
            BaseUrl = baseUrl;
            _httpClient = httpClient;
        }

        /// <summary>
        /// Read afresh on each call, so changing it redirects later calls; trailing slashes are
        /// trimmed, so a base of "base/" and one of "base" both give "base/api/Client/GetData".
        /// </summary>
        public string BaseUrl { get; set; }

        /// <summary>
        /// Signs in with e-mail and password; wrong credentials answer 400 ("Bad Credentials").
        /// </summary>
        public System.Threading.Tasks.Task<LoginJwtResponseDto> LoginAsync(LoginRequestDto body)
            => PostAsync<LoginJwtResponseDto>("api/Authentication/Login", body, "Bad Credentials");

        /// <summary>
        /// The person's name and current cards.
        /// </summary>
        public System.Threading.Tasks.Task<ClientDataResponseDto> GetDataAsync(ClientDataRequestDto body)
            => PostAsync<ClientDataResponseDto>("api/Client/GetData", body);

        public System.Threading.Tasks.Task<PiechartSpendGapResponseDto> GetPiechartSpendGapAsync(PiechartSpendGapRequestDto body)
            => PostAsync<PiechartSpendGapResponseDto>("api/Card/GetPiechartSpendGap", body);

        /// <summary>
        /// The object type argument makes PostAsync skip reading the body, so the task just
        /// completes on any success status.
        /// </summary>
        public System.Threading.Tasks.Task SendLimitRequestAsync(LimitRequestDto body)
            => PostAsync<object>("api/Card/SendLimitRequest", body);

        public System.Threading.Tasks.Task UpdateOnlineInstallmentsAsync(OnlineInstallmentsRequestDto body)
            => PostAsync<object>("api/Card/UpdateOnlineInstallments", body);

        /// <summary>
        /// Blocks the card (Blockade true) or unblocks it (Blockade false).
        /// </summary>
        public System.Threading.Tasks.Task BlockCardAsync(BlockadeCardRequestDto body)
            => PostAsync<object>("api/Card/BlockCard", body);

        public System.Threading.Tasks.Task<GetCardLimitsResponseDto> GetCardLimitsAsync(GetCardLimitsRequestDto body)
            => PostAsync<GetCardLimitsResponseDto>("api/Card/GetCardLimits", body);

        public System.Threading.Tasks.Task UpdateCardLimitsAsync(UpdateCardLimitsRequestDto body)
            => PostAsync<object>("api/Card/UpdateCardLimits", body);

        /// <summary>
        /// Transactions of the account between the two dates, oldest first.
        /// </summary>
        public System.Threading.Tasks.Task<TransactionResponseDto> GetTransactionsAsync(TransactionRequestDto body)
            => PostAsync<TransactionResponseDto>("api/Transaction/GetTransactions", body);

        /// <summary>
        /// Success depends only on the HTTP status; ReturnTextMessage is handed back as read, not
        /// checked.
        /// </summary>
        public System.Threading.Tasks.Task<ChangeTransactionInstallmentsResponseDto> ChangeTransactionInstallmentsAsync(ChangeTransactionInstallmentsRequestDto body)
            => PostAsync<ChangeTransactionInstallmentsResponseDto>("api/Transaction/ChangeTransactionInstallments", body);

        public System.Threading.Tasks.Task<NextBillCostsResponseDto> GetNextBillCostsAsync(NextBillCostsRequestDto body)
            => PostAsync<NextBillCostsResponseDto>("api/Bill/GetNextBillCosts", body);

        public System.Threading.Tasks.Task<PaymentResponseDto> GetPaymentsAsync(PaymentRequestDto body)
            => PostAsync<PaymentResponseDto>("api/Payment/GetPayments", body);

        /// <summary>
        /// Sends an e-mail; 400 and 401 both answer with a <see cref="BadResponseDto"/>.
        /// </summary>
        public System.Threading.Tasks.Task SendAsync(SendEmailRequestDto body)
            => PostAsync<object>("api/Email/Send", body, unauthorizedIsBadResponse: true);

        /// <summary>
        /// Takes a plain BaseRequestDTO, so only the person and account go in the body.
        /// </summary>
        public System.Threading.Tasks.Task<MerchantSumCashbackResponseDto> GetMerchantSumCashbackAsync(BaseRequestDTO body)
            => PostAsync<MerchantSumCashbackResponseDto>("api/Cashback/GetMerchantSumCashback", body);

        public System.Threading.Tasks.Task PullCashbackAsync(BaseRequestDTO body)
            => PostAsync<object>("api/Cashback/PullCashback", body);

        /// <summary>
        /// Opens a support ticket; 400 and 401 both answer with a <see cref="BadResponseDto"/>.
        /// </summary>
        public System.Threading.Tasks.Task CreateAsync(CreateTicketRequestDto body)
            => PostAsync<object>("api/Ticket/Create", body, unauthorizedIsBadResponse: true);

        /// <summary>
        /// Buys an Oryx package for the account.
        /// </summary>
        public System.Threading.Tasks.Task BuyAsync(OryxRequestDto body)
            => PostAsync<object>("api/Oryx/Buy", body);

        /// <summary>
        /// Posts the body and reads the answer as TResult; object means the answer has no body.
        /// </summary>
        private async System.Threading.Tasks.Task<TResult> PostAsync<TResult>(string path, object body, string badRequestMessage = "Bad Request", bool unauthorizedIsBadResponse = false)
        {
            // Newtonsoft throws a JsonSerializationException here, before anything is sent, when a
            // property marked Required.Always is null, e.g. a LoginRequestDto without a password.
            var json = Newtonsoft.Json.JsonConvert.SerializeObject(body, _settings);
            // Disposed when PostAsync returns, after the post has completed.
            using var content = new System.Net.Http.StringContent(json, System.Text.Encoding.UTF8, "application/json");
            // TrimEnd plus one slash joins base and path with exactly one slash; the response is
            // disposed on leaving, after its text has been read.
            using var response = await _httpClient.PostAsync(BaseUrl.TrimEnd('/') + "/" + path, content);
            // Read before the status check so error bodies reach the exceptions too.
            var responseText = await response.Content.ReadAsStringAsync();
            var status = (int)response.StatusCode;

            if (response.IsSuccessStatusCode)
            {
                // TResult object marks calls without an answer body: they return null without
                // parsing, so even a non-JSON success body is accepted.
                return typeof(TResult) == typeof(object) ? default : ReadObject<TResult>(responseText, status);
            }
            // 401 counts as a bad response only for callers that ask for it (SendAsync and
            // CreateAsync); any other 401 drops to the generic exception below, e.g. a 401 from
            // GetDataAsync gives a plain ApiException with status 401.
            if (status == 400 || (status == 401 && unauthorizedIsBadResponse))
            {
                // If the 400 body is not valid JSON, ReadObject throws its own ApiException first,
                // so callers catching ApiException<BadResponseDto> will not see it.
                throw new ApiException<BadResponseDto>(status == 400 ? badRequestMessage : "Unauthorized", status, responseText, ReadObject<BadResponseDto>(responseText, status), null);
            }
            // Any other non-success status, e.g. 404 or 500, ends here with no parsed body.
            throw new ApiException("The HTTP status code of the response was not expected (" + status + ").", status, responseText, null);
        }

        /// <summary>
        /// Shared by success and 400 bodies; only Newtonsoft's JsonException is wrapped, keeping
        /// the status and raw text, while other exceptions pass through unchanged.
        /// </summary>
        private static T ReadObject<T>(string responseText, int status)
        {
            try
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(responseText, _settings);
            }
            catch (Newtonsoft.Json.JsonException exception)
            {
                throw new ApiException("Could not deserialize the response body.", status, responseText, exception);
            }
        }

        /// <summary>
        /// Declared inside swaggerClient, so outside code names it
        /// swaggerClient.CreateTicketRequestDto; all four fields must be non-null for serialization
        /// to succeed.
        /// </summary>
        public class CreateTicketRequestDto
        {
            [Newtonsoft.Json.JsonProperty("service", Required = Newtonsoft.Json.Required.Always)]
            [System.ComponentModel.DataAnnotations.Required]
            public string Service { get; set; }

            [Newtonsoft.Json.JsonProperty("incident", Required = Newtonsoft.Json.Required.Always)]
            [System.ComponentModel.DataAnnotations.Required]
            public string Incident { get; set; }

            [Newtonsoft.Json.JsonProperty("subject", Required = Newtonsoft.Json.Required.Always)]
            [System.ComponentModel.DataAnnotations.Required]
            public string Subject { get; set; }

            [Newtonsoft.Json.JsonProperty("description", Required = Newtonsoft.Json.Required.Always)]
            [System.ComponentModel.DataAnnotations.Required]
            public string Description { get; set; }
        }
    }

    /// <summary>
    /// A non-success answer of the mobile API: its status code and body.
    /// </summary>
    public partial class ApiException : System.Exception
    {
        public int StatusCode { get; private set; }

        public string Response { get; private set; }

        /// <summary>
        /// Only the first 512 characters of the body go into the message, e.g. a 2000-character
        /// body is cut to 512, while Response keeps the full text; a null body reads "(null)".
        /// </summary>
        public ApiException(string message, int statusCode, string response, System.Exception innerException)
            : base(message + "\n\nStatus: " + statusCode + "\nResponse: \n" + (response == null ? "(null)" : response.Substring(0, System.Math.Min(response.Length, 512))), innerException)
        {
            StatusCode = statusCode;
            Response = response;
        }
    }

    /// <summary>
    /// A non-success answer whose body was read as TResult.
    /// </summary>
    public partial class ApiException<TResult> : ApiException
    {
        /// <summary>
        /// The error body as ReadObject parsed it; PostAsync only builds this type with
        /// BadResponseDto.
        /// </summary>
        public TResult Result { get; private set; }

        public ApiException(string message, int statusCode, string response, TResult result, System.Exception innerException)
            : base(message, statusCode, response, innerException)
        {
            Result = result;
        }
    }

    /// <summary>
    /// Error body: each key names a field or rule, each value holds error codes such as "01".
    /// </summary>
    public class BadResponseDto
    {
        /// <summary>
        /// Each field is optional: a key missing from the body leaves it null rather than failing
        /// the read.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("title", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Title { get; set; }

        [Newtonsoft.Json.JsonProperty("status", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? Status { get; set; }

        /// <summary>
        /// Null when the body has no errors key, so check it before looking up a field.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("errors", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.IDictionary<string, System.Collections.Generic.ICollection<string>> Errors { get; set; }
    }

    public class LoginRequestDto
    {
        [Newtonsoft.Json.JsonProperty("email", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required]
        public string Email { get; set; } = default!;

        [Newtonsoft.Json.JsonProperty("password", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required]
        public string Password { get; set; } = default!;
    }

    /// <summary>
    /// The signed-in person: the bearer token (Jwt), the person's id, name and cards.
    /// </summary>
    public class LoginJwtResponseDto : ClientDataResponseDto
    {
        /// <summary>
        /// Optional like every response field, so a login answer without a jwt key deserializes
        /// with Jwt null rather than failing.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("jwt", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Jwt { get; set; }

        [Newtonsoft.Json.JsonProperty("personId", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string PersonId { get; set; }

        [Newtonsoft.Json.JsonProperty("refLink", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string RefLink { get; set; }
    }

    /// <summary>
    /// Base of GenerateActivationCodeRequestDto and PiechartSpendGapRequestDto, which add to or
    /// reuse its single required personId.
    /// </summary>
    public class ClientDataRequestDto
    {
        [Newtonsoft.Json.JsonProperty("personId", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required]
        public string PersonId { get; set; } = default!;
    }

    /// <summary>
    /// LoginJwtResponseDto extends this, so the login answer carries the same name and card list as
    /// GetDataAsync.
    /// </summary>
    public class ClientDataResponseDto
    {
        [Newtonsoft.Json.JsonProperty("personName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string PersonName { get; set; }

        [Newtonsoft.Json.JsonProperty("personCards", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<PersonCard> PersonCards { get; set; }
    }

    /// <summary>
    /// Names the person, as ClientDataRequestDto does.
    /// </summary>
    public class PiechartSpendGapRequestDto : ClientDataRequestDto
    {
    }

    /// <summary>
    /// Names the person and one of their accounts.
    /// </summary>
    public class BaseRequestDTO
    {
        /// <summary>
        /// Used on its own by the cashback calls and as the base of LimitRequestDto and
        /// BlockadeCardRequestDto.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("personId", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required]
        public string PersonId { get; set; } = default!;

        [Newtonsoft.Json.JsonProperty("accountId", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required]
        public string AccountId { get; set; } = default!;
    }

    /// <summary>
    /// LimitAmount is a value type, so it is always written and a limit of 0 goes out as 0.
    /// </summary>
    public class LimitRequestDto : BaseRequestDTO
    {
        /// <summary>
        /// Requested credit limit
        /// </summary>
        [Newtonsoft.Json.JsonProperty("limitAmount", Required = Newtonsoft.Json.Required.Always)]
        public long LimitAmount { get; set; }
    }

    /// <summary>
    /// Adds last4Card to the person and account; Blockade, a bool, is always written, so false is
    /// sent explicitly to unblock.
    /// </summary>
    public class BlockadeCardRequestDto : BaseRequestDTO
    {
        [Newtonsoft.Json.JsonProperty("last4Card", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required]
        public string Last4Card { get; set; } = default!;

        /// <summary>
        /// true blocks the card, false unblocks it
        /// </summary>
        [Newtonsoft.Json.JsonProperty("blockade", Required = Newtonsoft.Json.Required.Always)]
        public bool Blockade { get; set; }
    }

    /// <summary>
    /// Null, not empty, when the answer lacks the transactions key.
    /// </summary>
    public class TransactionResponseDto
    {
        [Newtonsoft.Json.JsonProperty("transactions", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<TransactionElement> Transactions { get; set; }
    }

    public class ChangeTransactionInstallmentsResponseDto
    {
        [Newtonsoft.Json.JsonProperty("returnTextMessage", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ReturnTextMessage { get; set; }
    }

    public class NextBillCostsResponseDto
    {
        [Newtonsoft.Json.JsonProperty("nextBillItems", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<NextBillItem> NextBillItems { get; set; }
    }

    public class MerchantSumCashbackResponseDto
    {
        [Newtonsoft.Json.JsonProperty("merchants", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<MerchantSumCashback> Merchants { get; set; }
    }

    public class GetCardLimitsResponseDto
    {
        /// <summary>
        /// As with the other list answers, a missing key leaves the collection null.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("cardLimits", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<CardLimits> CardLimits { get; set; }
    }
}
