/*
 * Link between a rule and an action, with an integer OrderIndex giving its position.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.HelpDesk.RuleActionRelation
{
    public class RuleActionRelationDto : BaseDto
    {
        public Guid Id { get; set; }

        public Guid RuleId { get; set; }

        public Guid ActionId { get; set; }

        public int OrderIndex { get; set; }
    }
}
