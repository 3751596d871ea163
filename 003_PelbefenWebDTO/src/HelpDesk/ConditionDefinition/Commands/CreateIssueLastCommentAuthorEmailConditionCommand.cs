/*
 * Condition command that holds one email string for an issue's last comment author. Required
 * rejects a null, empty or whitespace-only value.
 */
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands
{
    public class CreateIssueLastCommentAuthorEmailConditionCommand: CreateConditionCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public string LastCommentAuthorEmail { get; set; }
    }
}
