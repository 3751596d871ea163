/*
 * Condition command that holds one string of Cc recipient emails. Required fails it when it is
 * null, empty or only whitespace.
 */
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands
{
    public class CreateIssueRecipientEmailCcConditionCommand : CreateConditionCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public string RecipientEmailsCc { get; set; }
    }
}
