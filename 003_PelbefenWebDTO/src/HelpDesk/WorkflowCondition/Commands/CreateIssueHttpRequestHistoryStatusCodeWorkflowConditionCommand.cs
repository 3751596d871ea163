/*
 * Extends the HTTP request history status code create command from the rule condition namespace
 * with a WorkflowId that has no Required attribute.
 */
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

public class CreateIssueHttpRequestHistoryStatusCodeWorkflowConditionCommand: CreateIssueHttpRequestHistoryStatusCodeConditionCommand
{
    /// <summary>
    /// Identifier of <see cref="Workflow.WorkflowDto"/>
    /// </summary>
    public Guid WorkflowId { get; set; }
}
