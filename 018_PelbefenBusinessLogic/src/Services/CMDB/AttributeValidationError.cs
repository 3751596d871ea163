/*
 * Pairs the id of an attribute with the kind of validation failure found for it.
 */
using Pelbefen.Shared;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared.AttributeDefinition;

namespace Pelbefen.BusinessLogic.Services.CMDB;

public class AttributeValidationError
{
    public Guid AttributeId { get; set; }
    public AttributeValidationErrorType ErrorType { get; set; }
}
