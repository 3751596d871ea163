/*
 * List query for rule action definitions with optional rule, module, business object and action
 * code filters, each null when unset.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.RuleActionDefinition.Queries
{
    public class GetRuleActionDefinitionListQuery : BaseListQuery
    {
        public Guid? AssignedToRuleId { get; set; }

        public int? Module { get; set; }

        public int? BusinessObject { get; set; }

        public int? ActionCode { get; set; }
    }
}
