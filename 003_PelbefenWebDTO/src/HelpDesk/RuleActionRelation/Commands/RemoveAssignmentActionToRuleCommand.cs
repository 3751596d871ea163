/*
 * Delete request for one action's assignment to a rule. It names both ids on top of DeleteCommand,
 * plus an optional parent condition.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.RuleActionRelation.Commands
{
    public class RemoveAssignmentActionToRuleCommand : DeleteCommand
    {
        [Required(ErrorMessage = MessageConstant.RequiredMessage)]
        public Guid RuleId { get; set; }

        [Required(ErrorMessage = MessageConstant.RequiredMessage)]
        public Guid ActionId { get; set; }

        public Guid? ParentConditionId { get; set; }
    }
}
