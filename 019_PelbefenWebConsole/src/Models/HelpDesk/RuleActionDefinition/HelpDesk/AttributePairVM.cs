/*
 * Pairs a person attribute id with an issue attribute id; both are optional.
 */
namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk
{
    public class AttributePairVM
    {
        public Guid? PersonAttributeId { get; set; }
        public Guid? IssueAttributeId { get; set; }
    }
}
