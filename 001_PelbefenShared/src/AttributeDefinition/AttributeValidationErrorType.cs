namespace Pelbefen.Shared.AttributeDefinition;

/// <summary>
/// Why an attribute value failed validation: its value is already used (Duplication) or it does
/// not match the attribute's pattern (Regex). Sent by name as "attributeId#ErrorType".
/// </summary>
public enum AttributeValidationErrorType
{
    Duplication = 0,
    Regex = 1,
}
