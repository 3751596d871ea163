/*
 * Reporter organization condition create command extended with a WorkflowId.
 */
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

public class CreateIssueReporterOrganizationWorkflowConditionCommand : CreateIssueReporterOrganizationConditionCommand
{
    /// <summary>
    /// Identifier of the target workflow, with no validation attribute.
    /// </summary>
    public Guid WorkflowId { get; set; }
}
