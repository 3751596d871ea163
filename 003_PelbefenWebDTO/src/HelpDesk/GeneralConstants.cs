namespace Pelbefen.Web.DTO.HelpDesk;

/// <summary>
/// Validation messages; {0} is the field's display name.
/// </summary>
public static class GeneralConstants
{
    public const string YouShouldFillOutAMessage = "You should fill out a {0}.";
}
