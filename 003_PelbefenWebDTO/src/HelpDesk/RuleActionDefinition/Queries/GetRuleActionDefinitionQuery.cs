/*
 * Single rule action definition query; it adds nothing to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.RuleActionDefinition.Queries
{
    public class GetRuleActionDefinitionQuery : BaseQuery
    {
    }
}
