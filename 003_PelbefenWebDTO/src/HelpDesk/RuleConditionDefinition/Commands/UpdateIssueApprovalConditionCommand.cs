/*
 * Update payload that adds a required field name string to the shared condition fields.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common.Commands;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueApprovalConditionCommand : UpdateConditionCommand {
        /// <summary>
        /// Null, empty and whitespace-only names all fail Required.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public string FieldName { get; set; }
    }
}
