/*
 * Pairs an optional issue attribute id with a form attribute value; unlike the action parameter
 * types, it has no action type or JSON handling of its own.
 */
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition;

public class CIRelationAttributeParamsVM
{
    public Guid? IssueAttributeId { get; set; }

    public FormAttributeValueVM Attribute { get; set; }

    public CIRelationAttributeParamsVM() { }
}
