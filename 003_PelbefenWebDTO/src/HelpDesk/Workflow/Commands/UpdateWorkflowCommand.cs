/*
 * Update payload for a workflow: name, description, active flag, layout string, the stage-action
 * service flag and parameters.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow.Commands
{
    public class UpdateWorkflowCommand : UpdateCommand
    {
        public string Name { get; set; }

        public bool IsActive { get; set; }

        public string Description { get; set; }
        
        public string Layout { get; set; }
        
        public bool IsIssueServiceByWorkflowStageActions { get; set; }
        
        /// <summary>
        /// Parameters come as one nested DTO, not as flat fields.
        /// </summary>
        public WorkflowParametersDto Parameters { get; set; }
    }
}
