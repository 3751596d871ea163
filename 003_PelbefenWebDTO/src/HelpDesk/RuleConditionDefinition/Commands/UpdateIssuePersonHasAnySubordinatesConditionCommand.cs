/*
 * Update payload that adds the integer PersonAssignToIssueInContext to the shared condition
 * fields. One subclass reuses it.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssuePersonHasAnySubordinatesConditionCommand : UpdateConditionCommand {
        public int PersonAssignToIssueInContext { get; set; }
    }
}
