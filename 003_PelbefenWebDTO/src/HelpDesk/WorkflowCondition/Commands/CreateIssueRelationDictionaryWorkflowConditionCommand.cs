using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

/// <summary>
/// Dictionary condition on a named relation field; FieldName must be non-empty.
/// </summary>
public class CreateIssueRelationDictionaryWorkflowConditionCommand : CreateDictionaryConditionCommand
{
    /// <summary>
    /// Name of the target field.
    /// </summary>
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public string FieldName { get; set; } = null!;

    /// <summary>
    /// Identifier of target Workflow.
    /// </summary>
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public Guid WorkflowId { get; set; }
}
