/*
 * List query for rule action types with optional module, business object and hidden-flag filters.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.RuleActionType.Queries
{
    public class GetRuleActionTypeListQuery : BaseListQuery
    {
        public int? Module { get; set; }

        public int? BusinessObject { get; set; }

        public bool? ShowHidden { get; set; }
    }
}
