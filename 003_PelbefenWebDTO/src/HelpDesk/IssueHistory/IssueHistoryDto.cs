/*
 * Record of one change to an issue, storing old and new values both as text and as nullable IDs,
 * who created, modified or removed the entry and when, and the attribute, rule, rule action or
 * workflow node tied to it as loaded DTOs.
 */
using System;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.UserIdentity;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.RuleActionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleDefinition;
using Pelbefen.Web.DTO.HelpDesk.Workflow;

namespace Pelbefen.Web.DTO.HelpDesk.IssueHistory;

public class IssueHistoryDto : BaseDto
{
    public Guid Id { get; set; }
    public int HistoryType { get; set; }
    public Guid IssueId { get; set; }
    public Guid? AttributeDefinitionId { get; set; }
    /// <summary>
    /// Old and new values appear twice, as text and as IDs, so one entry can hold either a plain
    /// value or a reference to another record.
    /// </summary>
    public string OldValueText { get; set; }
    public string NewValueText { get; set; }
    public Guid? OldValueId { get; set; }
    public Guid? NewValueId { get; set; }
    public DateTime? CreatedDate { get; set; }
    public DateTime? RemovedDate { get; set; }
    public DateTime? ModifiedAt { get; set; }
    public Guid? CreatedById { get; set; }
    public Guid? RemovedById { get; set; }
    public Guid? ModifiedById { get; set; }
    

    public IssueDto Issue { get; set; }
    public AttributeDefinitionDto AttributeDefinition { get; set; }
    public UserIdentityDto CreatedBy { get; set; }
    public UserIdentityDto RemovedBy { get; set; }
    public UserIdentityDto ModifiedBy { get; set; }
    public RuleDefinitionDto RuleDefinition { get; set; }
    public RuleActionDefinitionDto RuleAction { get; set; }
    public WorkflowNodeDto WorkflowNode { get; set; }
}
