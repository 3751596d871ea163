/*
 * Updates a reporter-organization bit condition straight from UpdateConditionCommand and carries
 * only the new flag.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;

public class UpdateIssueReporterOrganizationBitSLAConditionCommand : UpdateConditionCommand
{
    /// <summary>
    /// A bool is never null, so false passes [Required].
    /// </summary>
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public bool Value { get; set; }
}
