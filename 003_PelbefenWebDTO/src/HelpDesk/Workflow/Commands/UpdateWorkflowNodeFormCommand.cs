/*
 * Form node update: which form definition to use and which person parameters.
 */
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;

public class UpdateWorkflowNodeFormCommand : UpdateWorkflowNodeCommand
{
    public Guid FormDefinitionId { get; set; }
    public WorkflowNodePersonParametersDto PersonParameters { get; set; }
}
