/*
 * Input for attaching several actions to a rule, optionally under a condition.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.RuleActionRelation.Commands
{
    public class AssignActionsToRuleCommand : CreateCommand
    {
        [Required(ErrorMessage = MessageConstant.RequiredMessage)]
        public Guid RuleId { get; set; }

        /// <summary>
        /// Required rejects only a null list; an empty list passes this check.
        /// </summary>
        [Required(ErrorMessage = MessageConstant.RequiredMessage)]
        public List<Guid> ActionIds { get; set; }

        public Guid? ConditionId { get; set; }

        public bool RunOnTrue { get; set; }
    }
}
