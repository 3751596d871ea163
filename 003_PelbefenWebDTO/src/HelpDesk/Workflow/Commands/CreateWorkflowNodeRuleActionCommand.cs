/*
 * Adds a rule-action node to a workflow: which rule action to run and with which invoke mode.
 */
using System;
using Pelbefen.Shared;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow.Commands
{
    public class CreateWorkflowNodeRuleActionCommand : CreateWorkflowNodeCommand
    {
        public Guid RuleActionId { get; set; }
        public WorkflowNodeInvokeMode InvokeMode { get; set; }
    }
}
