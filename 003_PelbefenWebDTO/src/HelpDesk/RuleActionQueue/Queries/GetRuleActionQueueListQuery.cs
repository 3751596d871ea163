/*
 * List query for queue entries with an optional action code filter.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.RuleActionQueue.Queries
{
    public class GetRuleActionQueueListQuery : BaseListQuery
    {
        public int? ActionCode { get; set; }
    }
}
