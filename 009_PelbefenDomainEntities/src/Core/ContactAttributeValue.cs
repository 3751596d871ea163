/*
 * Attribute value row tied to Contact through the generic base.
 */
using Pelbefen.Domain.Entities.CMDB.Attributes;

namespace Pelbefen.Domain.Entities.Core;
public class ContactAttributeValue : AttributeValue<Contact>
{
}
