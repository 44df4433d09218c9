namespace MobileApi
{
    using System = global::System;

    public partial class swaggerClient
    {
        /// <summary>
        /// Starts registration: finds the person by EMBG and the last four digits of a card and
        /// sends a code by SMS to the person's phone. A person already registered answers 400.
        /// </summary>
        public System.Threading.Tasks.Task<SignUpResponseDto> SignUpAsync(SignUpRequestDto body)
            => PostAsync<SignUpResponseDto>("api/SignUp/SignUp", body);

        /// <summary>
        /// Checks the SMS code of the registration; a wrong or expired code answers 400.
        /// </summary>
        public System.Threading.Tasks.Task VerifyAsync(VerifyRequestDto body)
            => PostAsync<object>("api/SignUp/Verify", body);

        /// <summary>
        /// Ends registration: with the code sent to the chosen e-mail, that e-mail and the password
        /// become the person's sign-in.
        /// </summary>
        public System.Threading.Tasks.Task SetPasswordAsync(SetPasswordRequestDto body)
            => PostAsync<object>("api/SignUp/SetPassword", body);

        /// <summary>
        /// Mails a password reset to a registered e-mail; an unknown e-mail answers 400.
        /// </summary>
        public System.Threading.Tasks.Task ResetPasswordAsync(ResetPasswordRequestDto body)
            => PostAsync<object>("api/Authentication/ResetPassword", body);
    }

    public class SetPasswordRequestDto
    {
        [Newtonsoft.Json.JsonProperty("personId", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required]
        public string PersonId { get; set; } = default!;

        [Newtonsoft.Json.JsonProperty("email", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required]
        public string Email { get; set; } = default!;

        /// <summary>
        /// The code sent to the e-mail
        /// </summary>
        [Newtonsoft.Json.JsonProperty("otp", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required]
        public string Otp { get; set; } = default!;

        [Newtonsoft.Json.JsonProperty("password", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required]
        public string Password { get; set; } = default!;
    }

    public class ResetPasswordRequestDto
    {
        [Newtonsoft.Json.JsonProperty("email", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required]
        public string Email { get; set; } = default!;
    }
}
