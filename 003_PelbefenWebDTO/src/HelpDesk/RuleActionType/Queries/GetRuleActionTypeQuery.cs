/*
 * Single rule action type query; it adds nothing to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.RuleActionType.Queries
{
    public class GetRuleActionTypeQuery : BaseQuery
    {
    }
}
