using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

/// <summary>
/// Workflow-scoped variant of the document-to-person condition; WorkflowId carries no validation
/// attribute.
/// </summary>
public class CreateExistsDocumentToPersonRelationWorkflowConditionCommand : CreateConditionCommand
{
    /// <summary>
    /// Type of <see cref="Enums.HelpDesk.PersonAssignToIssueInContext"/>.
    /// </summary>
    public int? PersonAssignToIssueInContext { get; set; }

    /// <summary>
    /// Identifier of target document type
    /// </summary>
    public Guid? DocumentTypeId { get; set; }

    /// <summary>
    /// Control for desired result.
    /// Can be used for inverting logic: "If does not exist"
    /// </summary>
    public bool ResultValue { get; set; }
    /// <summary>
    /// Identifier of the target <see cref="Workflow.WorkflowDto"/>
    /// </summary>
    public Guid WorkflowId { get; set; }
}
