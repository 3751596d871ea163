/*
 * Rule-action node update that mirrors the create command: the rule action and its invoke mode.
 */
using System;
using Pelbefen.Shared;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;

public class UpdateWorkflowNodeRuleActionCommand : UpdateWorkflowNodeCommand
{
    public Guid RuleActionId { get; set; }
    public WorkflowNodeInvokeMode InvokeMode { get; set; }
}
