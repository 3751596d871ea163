/*
 * Single queue entry query with a non-nullable ActionCode that is 0 when omitted.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.RuleActionQueue.Queries
{
    public class GetRuleActionQueueQuery : BaseQuery
    {
        public int ActionCode { get; set; }
    }
}
