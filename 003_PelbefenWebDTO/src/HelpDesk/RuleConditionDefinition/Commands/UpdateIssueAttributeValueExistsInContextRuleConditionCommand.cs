/*
 * Update payload that adds a required context type string to the shared condition fields.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueAttributeValueExistsInContextRuleConditionCommand : UpdateConditionCommand {

        /// <summary>
        /// This message is fixed text with no {0} placeholder, so it is shown exactly as written.
        /// </summary>
        [Required(ErrorMessage = "ContextType is required!")]
        public string ContextType { get; set; }
    }
}
