/*
 * Update payload that adds a boolean Value to the shared condition fields, false on a new
 * instance.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueHasRelatedIssueConditionCommand : UpdateConditionCommand {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public bool Value { get; set; }
    }
}
