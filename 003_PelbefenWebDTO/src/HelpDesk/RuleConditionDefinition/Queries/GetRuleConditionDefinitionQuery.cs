/*
 * Single-item query that adds no members to its base and declares an empty parameterless
 * constructor.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Queries
{
    public class GetRuleConditionDefinitionQuery : BaseQuery
    {
        public GetRuleConditionDefinitionQuery () { }
    }
}
