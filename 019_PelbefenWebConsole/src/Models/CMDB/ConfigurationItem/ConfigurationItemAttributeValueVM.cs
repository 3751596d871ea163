/*
 * Configuration-item variant of AttributeValueVM with no members of its own; the DTO constructor
 * passes the DTO straight to the base.
 */
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;

namespace Pelbefen.Web.Console.Models.CMDB.ConfigurationItem;

public class ConfigurationItemAttributeValueVM : AttributeValueVM
{
    public ConfigurationItemAttributeValueVM()
    { }

    public ConfigurationItemAttributeValueVM(AttributeValueDto v)
        : base(v)
    { }
}
