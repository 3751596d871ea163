/*
 * A workflow form that one person must fill for an issue, shaped like IssueApprovalDto: created,
 * filled and canceled dates, plus id and nested DTO pairs for the person, issue, workflow form and
 * stage.
 */
using System;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.HelpDesk.Issue;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow;

public class IssueWorkflowFormDto : Common.BaseDto
{
    public Guid Id { get; set; }
    public DateTime? FillingDate { get; set; }
    public DateTime CreatedDate { get; set; }
    public DateTime? CanceledDate { get; set; }
    /// <summary>
    /// Non-nullable, while the issue, workflow form and stage links are optional.
    /// </summary>
    public Guid ToBeFillById { get; set; }
    public PersonDto ToBeFillBy { get; set; }
    public Guid? IssueId { get; set; }
    public IssueDto Issue { get; set; }
    public Guid? WorkflowFormId { get; set; }
    public WorkflowFormDto WorkflowForm { get; set; }
    public Guid? WorkflowStageId { get; set; }
    public WorkflowStageDto WorkflowStage { get; set; }
}
