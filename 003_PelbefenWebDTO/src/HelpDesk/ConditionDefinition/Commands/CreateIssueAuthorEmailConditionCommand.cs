/*
 * Condition data that adds one required AuthorEmails string to CreateConditionCommand.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands
{
    public class CreateIssueAuthorEmailConditionCommand
        : CreateConditionCommand
    {

        /// <summary>
        /// Empty or whitespace-only text fails as well as null.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public string AuthorEmails { get; set; }
    }
}
