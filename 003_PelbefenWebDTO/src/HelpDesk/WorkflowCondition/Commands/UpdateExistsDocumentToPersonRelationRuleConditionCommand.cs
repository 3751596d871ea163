using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

/// <summary>
/// Updates the document-to-person condition. The owning rule or workflow id is absent, so the owner
/// cannot change.
/// </summary>
public class UpdateExistsDocumentToPersonRelationRuleConditionCommand : UpdateConditionCommand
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
}
