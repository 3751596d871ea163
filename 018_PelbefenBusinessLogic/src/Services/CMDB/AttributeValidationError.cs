using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.CMDB;

/// <summary>
/// Pairs one attribute with the kind of validation failure it produced.
/// </summary>
public class AttributeValidationError
{
    public Guid AttributeId { get; set; }
    public AttributeDefinition.AttributeValidationErrorType ErrorType { get; set; }
}
