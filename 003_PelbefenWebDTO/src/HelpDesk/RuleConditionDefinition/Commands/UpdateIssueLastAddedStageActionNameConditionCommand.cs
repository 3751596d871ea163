/*
 * Update payload that adds a required action name string to the shared condition fields.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueLastAddedStageActionNameConditionCommand : UpdateConditionCommand {
        /// <summary>
        /// Null, empty and whitespace-only action names fail Required.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public string ActionName { get; set; }
    }
}
