/*
 * Widget row for one issue stage action: canceled and processing dates, the person or user group
 * meant to process it with a display name, who processed it, and the action and stage ids.
 */
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow;

public class IssueWorkflowStageActionWidgetDataDto
{
    public Guid Id { get; set; }
    public DateTime? CanceledDate { get; set; }
    public DateTime? ProcessingDate { get; set; }
    public Guid? ToBeProcessById { get; set; }
    public Guid? ToBeProcessByAnyMemberOfUserGroupId { get; set; }
    public string ToBeProcessByName { get; set; }
    public Guid? ProcessedByPersonId { get; set; }
    public string ProcessedByPersonFullName { get; set; }
    public Guid? WorkflowStageActionId { get; set; }
    public string WorkflowStageActionName { get; set; }
    public Guid? WorkflowStageId { get; set; }
}
