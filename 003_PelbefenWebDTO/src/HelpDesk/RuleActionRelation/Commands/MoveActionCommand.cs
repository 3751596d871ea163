/*
 * Command naming a rule, an action in it and an optional condition, with a flag for the direction
 * of the move.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.RuleActionRelation.Commands
{
    public class MoveActionCommand : Command
    {
        public Guid RuleId { get; set; }

        public Guid ActionId { get; set; }

        public Guid? ConditionId { get; set; }

        public bool DirectionFoward { get; set; }
    }
}
