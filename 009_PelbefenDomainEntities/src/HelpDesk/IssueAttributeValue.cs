/*
 * Binds the generic attribute value type to issues and adds no members.
 */
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.HelpDdesk;

namespace Pelbefen.Domain.Entities.HelpDesk
{
    public class IssueAttributeValue : AttributeValue<Issue>
    {

    }
}
