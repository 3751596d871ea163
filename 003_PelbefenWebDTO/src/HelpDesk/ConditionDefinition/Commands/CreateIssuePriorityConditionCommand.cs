/*
 * Condition command that lists issue priority Guids. Required rejects a null list but lets an
 * empty list pass.
 */
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands
{
    public class CreateIssuePriorityConditionCommand : CreateConditionCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<Guid> IssuePriorityIds { get; set; }
    }
}
