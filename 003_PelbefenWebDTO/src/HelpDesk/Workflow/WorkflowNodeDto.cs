/*
 * One node of a workflow graph. It refers to its content through optional id and DTO pairs for a
 * stage, stage action, approval, condition, rule action and form, and it belongs to a workflow. It
 * reaches its children through ChildConnections, whose entries hold WorkflowNodeDto references at
 * both ends.
 */
using System;
using System.Collections.Generic;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.HelpDesk.RuleActionDefinition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow;

public class WorkflowNodeDto : Common.BaseDto
{
    public Guid Id { get; set; }
    /// <summary>
    /// Name and description each come in three forms: an Old string, a translation id with its
    /// TranslationDto, and a Translated string.
    /// </summary>
    public string NameOld { get; set; }
    public Guid? NameId { get; set; }
    public TranslationDto Name { get; set; }
    public string NameTranslated { get; set; }
    public string DescriptionOld { get; set; }
    public Guid? DescriptionId { get; set; }
    public TranslationDto Description { get; set; }
    public string DescriptionTranslated { get; set; }

    public Guid? StageId { get; set; }
    public WorkflowStageDto Stage { get; set; }
    public Guid? StageActionId { get; set; }
    public WorkflowStageActionDto StageAction { get; set; }
    public Guid? ApprovalId { get; set; }
    public WorkflowApprovalDto Approval { get; set; }
    public Guid? ConditionId { get; set; }
    public WorkflowConditionDto Condition { get; set; }
    public Guid? RuleActionId { get; set; }
    public RuleActionDefinitionDto RuleAction { get; set; }
    public Guid? WorkflowId { get; set; }
    public WorkflowDto Workflow { get; set; }
    public Guid? FormId { get; set; }
    public WorkflowFormDto Form { get; set; }
    /// <summary>
    /// No initializer, so this stays null unless filled; each connection holds node DTOs at both
    /// ends, so filling them can make the object graph refer back to this node.
    /// </summary>
    public List<WorkflowNodeConnectionDto> ChildConnections { get; set; }
    /// <summary>
    /// Optional coordinates, the same X and Y pair that CreateWorkflowNodeCommand sends.
    /// </summary>
    public double? X { get; set; }
    public double? Y { get; set; }
    public WorkflowNodeInvokeMode InvokeMode { get; set; }
}
