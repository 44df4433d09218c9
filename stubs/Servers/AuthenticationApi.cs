// Stand-in for the mobile API's registration and password-reset calls (api/SignUp/...,
// api/Authentication/ResetPassword): a person who has cards but no password yet registers with the
// EMBG, a card's last four digits, an SMS code and a code sent to the chosen e-mail.
using System.Net.Mail;
using System.Text.RegularExpressions;

namespace Servers;

internal static class AuthenticationApi
{
    /// <summary>
    /// At least eight characters with an upper-case letter, a lower-case letter and a digit.
    /// </summary>
    private static readonly Regex PasswordFormat = new(@"^(?=.*\p{Lu})(?=.*\p{Ll})(?=.*\d).{8,}$");

    public static void Map(WebApplication app, Store store)
    {
        app.MapPost("/api/SignUp/SignUp", (SignUpRequest request) =>
        {
            var person = store.People.FirstOrDefault(p => p.Embg == request.Embg && p.Cards.Any(c => c.Pan == request.CardNumber));
            if (person == null)
                return MobileApi.Problem("Embg", "01");
            if (person.Password != null)
                return MobileApi.Problem("Embg", "02");
            store.SendOtp(person, "sms", person.CellPhoneNumber, "registration");
            return Results.Ok(new { personID = person.PersonId, cellPhoneNumber = person.CellPhoneNumber, email = person.Email });
        });

        app.MapPost("/api/SignUp/Verify", (VerifyRequest request) =>
        {
            var person = store.Person(request.PersonId);
            return person != null && store.UseOtp(person, request.Otp) ? Results.Ok() : MobileApi.Problem("Otp", "01");
        });

        // The code is the latest one sent, to the e-mail that becomes the sign-in e-mail.
        app.MapPost("/api/SignUp/SetPassword", (SetPasswordRequest request) =>
        {
            var person = store.Person(request.PersonId);
            if (person == null || person.Password != null)
                return MobileApi.Problem("PersonId", "01");
            if (!PasswordFormat.IsMatch(request.Password ?? ""))
                return MobileApi.Problem("Password", "02");
            if (!MailAddress.TryCreate(request.Email, out _) || store.People.Any(p => p != person && string.Equals(p.Email, request.Email, StringComparison.OrdinalIgnoreCase)))
                return MobileApi.Problem("Email", "03");
            if (!store.UseOtp(person, request.Otp))
                return MobileApi.Problem("Otp", "04");
            person.Email = request.Email;
            person.Password = request.Password;
            return Results.Ok();
        });

        app.MapPost("/api/Authentication/ResetPassword", (ResetPasswordRequest request) =>
        {
            var person = store.People.FirstOrDefault(p => p.Password != null && string.Equals(p.Email, request.Email, StringComparison.OrdinalIgnoreCase));
            if (person == null)
                return MobileApi.Problem("Email", "01");
            store.SendOtp(person, "e-mail", person.Email, "password reset");
            return Results.Ok();
        });
    }

    private sealed record SignUpRequest(string Embg, string CardNumber);
    private sealed record VerifyRequest(string PersonId, string Otp);
    private sealed record SetPasswordRequest(string PersonId, string Email, string Otp, string Password);
    private sealed record ResetPasswordRequest(string Email);
}
