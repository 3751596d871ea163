/*
 * Lets a model apply an attribute value sent for manipulation against its attribute definition.
 */
namespace Pelbefen.Domain.Entities.Common;

using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;

public interface IAttributeModel
{
	void UpdateAttributeValue(AttributeDefinition attributeDefeinition, AttributeValueForManipulationDto a);
}
