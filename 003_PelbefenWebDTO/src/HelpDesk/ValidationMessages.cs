namespace Pelbefen.Web.DTO.HelpDesk;

/// <summary>
/// Validation messages; {0} is the field's display name, {1} the length limit.
/// </summary>
public static class ValidationMessages
{
    public const string Required = "You should fill out a {0}.";

    public const string MaxLengthExceeded = "The {0} shouldn't have more than {1} characters.";
}
