/*
 * Update payload that adds an unvalidated double threshold value to the shared condition fields.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueReporterOrganizationNumericConditionCommand : UpdateConditionCommand {
        public double ThresholdValue { get; set; }
    }
}
