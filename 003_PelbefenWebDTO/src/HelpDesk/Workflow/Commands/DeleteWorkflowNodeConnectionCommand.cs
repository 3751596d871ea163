/*
 * Names the connection to delete by its FromId and ToId, not by one id.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow.Commands
{
    public class DeleteWorkflowNodeConnectionCommand : Command
    {
        public Guid FromId { get; set; }
        public Guid ToId { get; set; }
    }
}
