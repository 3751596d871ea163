/*
 * Update payload that adds a required field name string to the shared condition fields.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueAssigneeIsLoggedUserConditionCommand : UpdateConditionCommand {
        /// <summary>
        /// Null, empty and whitespace-only strings are rejected.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public string FieldName { get; set; }
    }
}
