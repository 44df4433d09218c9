/*
 * Tests login on the phone host: field checks before the server, server errors, and a PIN or
 * fingerprint set as second factor from the menu. It also covers registration in steps, the
 * password reset and the language flags. Helpers at the end chain the usual steps; SetPin and
 * SetFingerprint both go through ChooseSecondFactor, and Keypad taps one digit button at a time.
 * State is read back from secure storage, the server store or the current page's view model.
 * Restart shows what the login offers after the app starts again.
 */
using Jalleria.Service;
using Jalleria.ViewModels;
using Jalleria.ViewModels.Register;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using PhoneHost;
using Xunit;

namespace Jalleria.Tests;

/// <summary>
/// Signing in: password, PIN and fingerprint, the second factor's setup, registration, the
/// forgotten password and the enroll link.
/// </summary>
public class SignInTests
{
    /// <summary>
    /// The PIN is entered twice when set; the mismatch test varies only its last digit.
    /// </summary>
    private const string Pin = "1345";

    [Fact]
    public void AfterARestartTheLoginPageGreetsTheLastUser()
    {
        using var phone = Phone.StartNew();
        phone.SignIn();

        // After the restart, the login page greets the last user with initials and first name.
        var login = phone.Restart();

        Assert.StartsWith("== LoginView", login);
        Assert.Contains("\"АД\"", login);
        Assert.Contains("\", Ана\"", login);
    }

    /// <summary>
    /// Rows: an empty email and one without a domain mark the email field, and an empty password
    /// marks the password field. No row creates a server session.
    /// </summary>
    [Theory]
    [InlineData("", PhoneSteps.Password, true, false)]
    [InlineData("ana.demoska", PhoneSteps.Password, true, false)]
    [InlineData(PhoneSteps.Email, "", false, true)]
    public void BadFieldsStopTheLoginBeforeTheServer(string email, string password, bool emailError, bool passwordError)
    {
        using var phone = Phone.StartNew();

        Assert.StartsWith("== LoginView", phone.SignIn(email, password));
        var login = ViewModel<LoginViewModel>(phone);
        Assert.Equal(emailError, login.HasEmailError);
        Assert.Equal(passwordError, login.HasPasswordError);
        Assert.Empty(phone.Server.Store.Sessions);
    }

    [Fact]
    public void AWrongPasswordShowsTheServersErrorAndStoresNoToken()
    {
        using var phone = Phone.StartNew();

        var screen = phone.SignIn(password: "Wrong1234");

        Assert.StartsWith("== LoginView", screen);
        Assert.Contains("toast:", screen);
        // The server's raw error code must not reach the screen; the toast carries the message.
        Assert.DoesNotContain("error_201_", screen);
        Assert.Null(Stored("AccessToken"));
    }

    [Fact]
    public void APinSetInTheMenuSignsInAfterARestart()
    {
        using var phone = Phone.StartNew();
        phone.SignIn();
        SetPin(phone);
        // Contains, not Equal: the stored value only has to include the PIN's digits.
        Assert.Contains(Pin, Stored("Pin"));

        // Once a PIN is set, the restart opens the PIN page instead of the password form.
        Assert.StartsWith("== LoginPinView", phone.Restart());
        var home = Keypad(phone, Pin);

        Assert.StartsWith("== HomeView", home);
        Assert.Contains("**** 1111", home);
    }

    [Fact]
    public void TwoDifferentPinsStoreNothingAndGoBackToTheChoice()
    {
        using var phone = Phone.StartNew();
        phone.SignIn();
        ChooseSecondFactor(phone, "switch IsPin");
        Keypad(phone, Pin);
        // The second entry differs, so the two PINs do not match.
        Keypad(phone, "1346");

        // Accepting the message returns to the second-factor choice.
        Assert.StartsWith("== TwoFactorAuthentication", phone.Run("accept"));
        Assert.Null(Stored("Pin"));
    }

    [Fact]
    public void FiveWrongPinsRemoveThePinAndLeaveTheLoginPage()
    {
        using var phone = Phone.StartNew();
        phone.SignIn();
        SetPin(phone);
        phone.Restart();

        // Trials 1 to 4 stay on the PIN page.
        for (var trial = 1; trial < 5; trial++)
            Assert.StartsWith("== LoginPinView", Keypad(phone, "0000"));
        // The PIN is still stored after four wrong entries.
        Assert.NotNull(Stored("Pin"));
        // The fifth wrong entry removes the PIN, and even a restart then offers only the password
        // login.
        Assert.StartsWith("== LoginView", Keypad(phone, "0000"));
        Assert.Null(Stored("Pin"));
        Assert.StartsWith("== LoginView", phone.Restart());
    }

    [Fact]
    public void TheFingerprintReplacesThePinAndSignsInAfterARestart()
    {
        using var phone = Phone.StartNew();
        phone.SignIn();
        SetPin(phone);
        // Choosing the fingerprint after a PIN removes the Pin key and keeps Biometric.
        SetFingerprint(phone);
        Assert.NotNull(Stored("Biometric"));
        Assert.Null(Stored("Pin"));

        // The restart shows a fingerprint prompt, and "finger ok" answers it.
        Assert.Contains("fingerprint:", phone.Restart());
        var home = phone.Run("finger ok");

        Assert.StartsWith("== HomeView", home);
        Assert.Contains("**** 1111", home);
    }

    [Fact]
    public void AFingerprintSignInTheServerRefusesForgetsTheFingerprint()
    {
        using var phone = Phone.StartNew();
        phone.SignIn();
        SetFingerprint(phone);
        // Changing the password on the server makes the stored credentials fail.
        phone.Server.Store.People.Single(p => p.Email == PhoneSteps.Email).Password = "Changed1234";

        Assert.Contains("fingerprint:", phone.Restart());

        Assert.StartsWith("== LoginView", phone.Run("finger ok"));
        Assert.Null(Stored("Biometric"));
    }

    [Fact]
    public void ClearingBothSwitchesRemovesTheSecondFactor()
    {
        using var phone = Phone.StartNew();
        phone.SignIn();
        SetPin(phone);

        // With a PIN set, toggling IsPin turns off the only active switch; accepting then goes
        // home with both keys removed.
        ChooseSecondFactor(phone, "switch IsPin");
        Assert.StartsWith("== HomeView", phone.Run("accept"));

        Assert.Null(Stored("Pin"));
        Assert.Null(Stored("Biometric"));
        Assert.StartsWith("== LoginView", phone.Restart());
    }

    [Fact]
    public void ANewUserRegistersWithBothCodesAndThenLogsIn()
    {
        using var phone = Phone.StartNew();
        RegisterUpToThePassword(phone);
        phone.Do("type", "entry Password", "Marko2024");
        phone.Do("type", "entry ConfirmPassword", "Marko2024");

        // Registering ends on the login page, and the new user's card 0002 shows after signing in.
        Assert.StartsWith("== LoginView", phone.Do("tap", "RegisterCommand"));
        Assert.Contains("**** 0002", phone.SignIn("marko.new@mail.example", "Marko2024"));
    }

    /// <summary>
    /// Rows: an empty id marks its field, and card "2" marks the card field. The last two rows pass
    /// both field checks, yet no row gets a code sent.
    /// </summary>
    [Theory]
    [InlineData("", "0002", true, false)]
    [InlineData("2208985450031", "2", false, true)]
    [InlineData("2208985450031", "0009", false, false)]
    [InlineData("1505990455012", "1111", false, false)]
    public void RegistrationNeedsAnUnregisteredPersonsEmbgAndCard(string embg, string card, bool embgError, bool cardError)
    {
        using var phone = Phone.StartNew();

        Assert.StartsWith("== RegisterStep1View", StartRegistration(phone, embg, card));
        var step = ViewModel<RegisterStep1ViewModel>(phone);
        Assert.Equal(embgError, step.HasEmbgError);
        Assert.Equal(cardError, step.HasCardNumberError);
        Assert.Empty(phone.Server.Store.OtpsSent);
    }

    [Fact]
    public void AWrongCodeKeepsTheRegistrationOnItsStep()
    {
        using var phone = Phone.StartNew();
        StartRegistration(phone, "2208985450031", "0002");

        // A wrong SMS code keeps step 2 and sets its error.
        phone.Do("type", "entry Otp", Wrong(LastCode(phone)));
        Assert.StartsWith("== RegisterStep2View", phone.Do("tap", "VerifyOtpCommand"));
        Assert.True(ViewModel<RegisterStep2ViewModel>(phone).HasOtpError);

        // The right code moves on, and a wrong email code then keeps the email confirmation step
        // with its error.
        phone.Do("type", "entry Otp", LastCode(phone));
        phone.Do("tap", "VerifyOtpCommand");
        phone.Do("tap", "SendCodeCommand");
        phone.Do("type", "entry Code", Wrong(LastCode(phone)));
        Assert.StartsWith("== RegisterStepEmailConfirmationView", phone.Do("tap", "VerifyCodeCommand"));
        Assert.True(ViewModel<RegisterStepEmailConfirmationViewModel>(phone).HasCodeError);
    }

    /// <summary>
    /// Rows: an all-lowercase password fails the format, and a mismatched confirmation marks only
    /// the confirmation.
    /// </summary>
    [Theory]
    [InlineData("marko2024", "marko2024", true, false)]
    [InlineData("Marko2024", "Marko2025", false, true)]
    public void TheNewPasswordNeedsItsFormatTwice(string password, string confirmation, bool passwordError, bool confirmationError)
    {
        using var phone = Phone.StartNew();
        RegisterUpToThePassword(phone);
        phone.Do("type", "entry Password", password);
        phone.Do("type", "entry ConfirmPassword", confirmation);

        Assert.StartsWith("== RegisterStep3View", phone.Do("tap", "RegisterCommand"));
        var step = ViewModel<RegisterStep3ViewModel>(phone);
        Assert.Equal(passwordError, step.HasPasswordError);
        Assert.Equal(confirmationError, step.HasConfirmPasswordError);
    }

    [Fact]
    public void AForgottenPasswordIsResetByEmail()
    {
        using var phone = Phone.StartNew();
        phone.Do("tap", "NavigateToForgetPasswordCommand");
        phone.Do("type", "entry Email", PhoneSteps.Email);
        phone.Do("tap", "ResetPasswordCommand");

        // Accepting the reset message returns to login, and exactly one code went to that address.
        Assert.StartsWith("== LoginView", phone.Run("accept"));
        var sent = Assert.Single(phone.Server.Store.OtpsSent);
        Assert.Equal(PhoneSteps.Email, sent.To);
    }

    /// <summary>
    /// Rows: an address without a domain sets the field error and no alert. A well-formed but
    /// unregistered one gets an alert and no field error. Neither sends a code.
    /// </summary>
    [Theory]
    [InlineData("ana.demoska", true)]
    [InlineData("nobody@mail.example", false)]
    public void APasswordResetNeedsARegisteredEmail(string email, bool emailError)
    {
        using var phone = Phone.StartNew();
        phone.Do("tap", "NavigateToForgetPasswordCommand");
        phone.Do("type", "entry Email", email);
        var screen = phone.Do("tap", "ResetPasswordCommand");

        Assert.StartsWith("== ForgetPasswordView", screen);
        Assert.Equal(!emailError, screen.Contains("alert:"));
        Assert.Equal(emailError, ViewModel<ForgetPasswordViewModel>(phone).HasEmailError);
        Assert.Empty(phone.Server.Store.OtpsSent);
    }

    [Fact]
    public void TheEnrollLinkOpensTheApplication()
    {
        using var phone = Phone.StartNew();

        Assert.Contains("opened: https://apply.cardservices.example/classic-card", phone.Do("tap", "EnrollCommand"));
    }

    [Fact]
    public void AFlagOnTheLoginPageSwitchesTheLanguage()
    {
        using var phone = Phone.StartNew();
        // Opens the flag popup and keeps the lines of the flag buttons in screen order.
        var flags = phone.Do("tap", "ClickToShowPopup_Clicked").Split('\n').Where(line => line.Contains("OnLanguageImageButtonClicked")).ToList();

        // The second flag's element number is the text before its dot; tapping it sets the
        // language to SQ.
        Assert.StartsWith("== LoginView", phone.Run("tap " + flags[1].Trim().Split('.')[0]));
        Assert.Equal("SQ", phone.Services.GetRequiredService<ILocalizationService>().GetLanguage().LocalizationLabel);
    }

    /// <summary>
    /// Returns the screen after the sign-up command.
    /// </summary>
    private static string StartRegistration(Phone phone, string embg, string card)
    {
        phone.Do("tap", "NavigateToRegisterCommand");
        phone.Do("type", "entry Embg", embg);
        phone.Do("type", "entry CardNumber", card);
        return phone.Do("tap", "SignUpCommand");
    }

    /// <summary>Registers a new client with both codes, up to the password step.</summary>
    private static void RegisterUpToThePassword(Phone phone)
    {
        // The same id and card 0002 serve every registration test.
        StartRegistration(phone, "2208985450031", "0002");
        phone.Do("type", "entry Otp", LastCode(phone));
        phone.Do("tap", "VerifyOtpCommand");
        phone.Do("type", "entry Email", "marko.new@mail.example");
        phone.Do("tap", "SendCodeCommand");
        phone.Do("type", "entry Code", LastCode(phone));
        phone.Do("tap", "VerifyCodeCommand");
    }

    /// <summary>Opens the second factor from the menu, flips <paramref name="toggle"/> and goes on.</summary>
    private static string ChooseSecondFactor(Phone phone, string toggle)
    {
        // "menu" opens the shell menu, from which the second-factor page is reached.
        phone.Run("menu");
        phone.Do("tap", "SecondFactorAuth_OnClicked");
        phone.Do("toggle", toggle);
        return phone.Do("tap", "NextCommand");
    }

    private static void SetPin(Phone phone)
    {
        // The PIN is typed twice to confirm it, and the accept closes the result.
        ChooseSecondFactor(phone, "switch IsPin");
        Keypad(phone, Pin);
        Keypad(phone, Pin);
        phone.Run("accept");
    }

    private static void SetFingerprint(Phone phone)
    {
        // The fingerprint prompt is answered and the result accepted.
        ChooseSecondFactor(phone, "switch IsBiometric");
        phone.Run("finger ok");
        phone.Run("accept");
    }

    private static string Keypad(Phone phone, string digits)
    {
        // Returns an empty string for no digits; otherwise the screen after the last digit.
        var screen = "";
        foreach (var digit in digits)
            screen = phone.Do("tap", $"button \"{digit}\"");
        return screen;
    }

    /// <summary>
    /// [^1] takes the most recent code the server sent.
    /// </summary>
    private static string LastCode(Phone phone) => phone.Server.Store.OtpsSent[^1].Code;

    /// <summary>
    /// Any code that differs from the given one.
    /// </summary>
    private static string Wrong(string code) => code == "000000" ? "111111" : "000000";

    /// <summary>
    /// Reads secure storage directly and blocks on Result; the value is null when the key is
    /// absent.
    /// </summary>
    private static string Stored(string key) => SecureStorage.Default.GetAsync(key).Result;

    /// <summary>
    /// Casts the current page's binding context on the UI thread; the cast fails if another page is
    /// shown.
    /// </summary>
    private static T ViewModel<T>(Phone phone) => phone.Invoke(() => (T)Shell.Current.CurrentPage.BindingContext);
}
