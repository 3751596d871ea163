/*
 * Update payload that adds an unvalidated Values string to the shared condition fields.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueAuthorCCConditionCommand : UpdateConditionCommand {
        public string Values { get; set; }
    }
}
