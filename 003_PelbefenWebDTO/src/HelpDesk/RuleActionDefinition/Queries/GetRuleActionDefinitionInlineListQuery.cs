/*
 * Inline list query for rule action definitions, filtered by optional module, business object and
 * view definition.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.RuleActionDefinition.Queries
{
    public class GetRuleActionDefinitionInlineListQuery : BaseListQuery
    {
        public int? Module { get; set; }

        public int? BusinessObject { get; set; }

        public Guid? ViewDefinitionId { get; set; }
    }
}
