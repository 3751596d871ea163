namespace Pelbefen.DataAccess.Entities.Models.Credentials;

/// <summary>
/// Marks a string property that is filled with a random string of Length characters, drawn from
/// the character classes switched on here, when no value is given.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public sealed class AutoGenerateRandomStringAttribute : Attribute
{
    public int Length { get; set; }
    public bool IncludeUppercase { get; set; }
    public bool IncludeLowercase { get; set; }
    public bool IncludeNumbers { get; set; }
    public bool IncludeSymbols { get; set; }
}
