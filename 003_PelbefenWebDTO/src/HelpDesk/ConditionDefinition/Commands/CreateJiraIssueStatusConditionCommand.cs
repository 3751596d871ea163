/*
 * Condition command that carries status Guids in JiraIssueStatusIds. Required rejects null but
 * accepts an empty list.
 */
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands
{
    public class CreateJiraIssueStatusConditionCommand : CreateConditionCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<Guid> JiraIssueStatusIds { get; set; }
    }
}
