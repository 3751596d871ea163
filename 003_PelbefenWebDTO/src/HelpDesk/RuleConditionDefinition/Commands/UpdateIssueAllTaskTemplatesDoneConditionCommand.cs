/*
 * Update payload that adds a boolean Value to the shared condition fields. One subclass reuses it
 * unchanged.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueAllTaskTemplatesDoneConditionCommand: UpdateConditionCommand {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public bool Value { get; set; }
    }
}
