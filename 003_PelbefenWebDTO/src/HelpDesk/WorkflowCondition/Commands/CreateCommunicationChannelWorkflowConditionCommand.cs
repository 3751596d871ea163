/*
 * Workflow-scoped form of the communication channel condition create command: it inherits its base
 * members and adds a WorkflowId marked Required.
 */
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

public class CreateCommunicationChannelWorkflowConditionCommand : CreateCommunicationChannelConditionCommand
{
    /// <summary>
    /// Identifier of target Workflow
    /// </summary>
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public Guid WorkflowId { get; set; }
}
