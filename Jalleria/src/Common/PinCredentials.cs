namespace Jalleria.Common
{
    /// <summary>
    /// Stored as JSON under the "Pin" secure-storage key: the login response JSON with the PIN
    /// that unlocks it.
    /// </summary>
    public class PinCredentials
    {
        public string Token { get; set; }
        public string Pin { get; set; }
    }
}
