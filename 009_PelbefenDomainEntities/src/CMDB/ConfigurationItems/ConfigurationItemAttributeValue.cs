/*
 * Attribute value row bound to ConfigurationItem; it adds no members to the generic AttributeValue
 * base.
 */
using Pelbefen.Domain.Entities.CMDB.Attributes;

namespace Pelbefen.Domain.Entities.CMDB.ConfigurationItems
{
    public class ConfigurationItemAttributeValue : AttributeValue<ConfigurationItem>
    {

    }
}
