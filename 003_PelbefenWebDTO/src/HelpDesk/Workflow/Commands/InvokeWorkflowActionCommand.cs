/*
 * Asks to run one workflow action, ActionId, against one issue, IssueId.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow.Commands
{
    public class InvokeWorkflowActionCommand : Command
    {
        public Guid IssueId { get; set; }
        public Guid ActionId { get; set; }
    }
}
