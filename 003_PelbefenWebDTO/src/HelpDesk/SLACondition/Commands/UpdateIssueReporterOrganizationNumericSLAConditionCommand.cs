/*
 * Reporter-organization numeric update that carries a new threshold on top of
 * UpdateConditionCommand.
 */
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;

public class UpdateIssueReporterOrganizationNumericSLAConditionCommand : UpdateConditionCommand
{
    /// <summary>
    /// It has no [Required]; if omitted, it stays 0.
    /// </summary>
    public double ThresholdValue { get; set; }
}
