namespace Jalleria.Models.Enums
{
    /// <summary>
    /// Kind of an ATM/branch entry, sent as the number "type_id".
    /// </summary>
    public enum TypeAtmBranch
    {
        Atm = 1,
        Branch = 2
    }
}
