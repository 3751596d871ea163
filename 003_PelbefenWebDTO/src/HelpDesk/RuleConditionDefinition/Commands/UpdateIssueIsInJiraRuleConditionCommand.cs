/*
 * Update payload that adds a boolean Value to the shared condition fields, false on a new
 * instance.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common.Commands;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueIsInJiraRuleConditionCommand : UpdateConditionCommand {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public bool Value { get; set; }
    }
}
