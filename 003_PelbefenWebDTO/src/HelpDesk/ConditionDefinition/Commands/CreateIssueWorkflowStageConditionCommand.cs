/*
 * Condition command that lists issue workflow stage Guids. Required rejects a null list, though
 * not an empty one.
 */
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands
{
    public class CreateIssueWorkflowStageConditionCommand: CreateConditionCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<Guid> IssueWorkflowStageIds { get; set; }
    }
}
