using System;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;

/// <summary>
/// Creates a form node that sends a form definition to the chosen recipients.
/// </summary>
public class CreateWorkflowNodeFormCommand : CreateWorkflowNodeCommand
{
    /// <summary>
    /// <seealso cref="Pelbefen.Model.Core.Forms.FormDefinition.Id"/>
    /// </summary>
    public Guid FormDefinitionId { get; set; }
    /// <summary>
    /// Who to send the form to.
    /// </summary>
    public WorkflowNodePersonParametersDto PersonParameters { get; set; }
}
