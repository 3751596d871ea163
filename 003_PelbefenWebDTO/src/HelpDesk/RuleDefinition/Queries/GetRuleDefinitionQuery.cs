/*
 * Single-item query for a rule definition, adding nothing to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.RuleDefinition.Queries;

public class GetRuleDefinitionQuery : BaseQuery
{
}
