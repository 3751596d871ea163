/*
 * Condition data that adds only a required FieldName to CreateConditionCommand.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands
{
    public class CreateIssueApprovalConditionCommand
        : CreateConditionCommand
    {

        /// <summary>
        /// For strings, Required rejects empty and whitespace-only values as well as null.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public string FieldName { get; set; }
    }
}
