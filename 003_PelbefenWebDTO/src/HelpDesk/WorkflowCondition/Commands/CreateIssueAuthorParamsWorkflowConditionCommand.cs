/*
 * Author params condition create command with an added WorkflowId; unlike most siblings here, that
 * property has no Required attribute.
 */
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

public class CreateIssueAuthorParamsWorkflowConditionCommand : CreateIssueAuthorParamsConditionCommand
{
    /// <summary>
    /// Identifier of target Workflow
    /// </summary>
    public Guid WorkflowId { get; set; }
}
