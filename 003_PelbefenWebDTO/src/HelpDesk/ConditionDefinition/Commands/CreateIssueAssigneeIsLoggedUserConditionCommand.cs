/*
 * Condition data that adds only a required FieldName to CreateConditionCommand.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands
{
    public class CreateIssueAssigneeIsLoggedUserConditionCommand
        : CreateConditionCommand
    {
        /// <summary>
        /// Empty or whitespace-only text fails as well as null.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public string FieldName { get; set; }
    }
}
