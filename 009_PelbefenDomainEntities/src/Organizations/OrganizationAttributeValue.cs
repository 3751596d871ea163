/*
 * Specializes AttributeValue for Organization and adds no members of its own.
 */
using Pelbefen.Domain.Entities.CMDB.Attributes;

namespace Pelbefen.Domain.Entities.Organizations;

public class OrganizationAttributeValue : AttributeValue<Organization>
{
}
