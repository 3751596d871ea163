/*
 * Condition data that adds only a required FieldName to CreateConditionCommand.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands
{
    public class CreateIssueHasStageActionsTobeProcessedConditionCommand
        : CreateConditionCommand
    {

        /// <summary>
        /// Null, empty or whitespace-only text fails validation.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public string FieldName { get; set; }
    }
}
