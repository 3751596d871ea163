/*
 * Records a workflow form to be filled for an issue at a workflow stage. ToBeFillById, naming a
 * person, is the only required key, and CreatedDate is required. FillingDate and CanceledDate stay
 * null until set.
 */
using System;
using Pelbefen.DataAccess.Entities.Models.Workflow;
namespace Pelbefen.DataAccess.Entities.Models;

public class IssueWorkflowFormEF : HorizonEntityBase
{
    public Guid? IssueId { get; set; }
    public IssueEF Issue { get; set; }
    public Guid? WorkflowFormId { get; set; }
    public WorkflowFormEF WorkflowForm { get; set; }
    public Guid? WorkflowStageId { get; set; }
    public WorkflowStageEF WorkflowStage { get; set; }
    public DateTime? FillingDate { get; set; }
    public DateTime CreatedDate { get; set; }
    public DateTime? CanceledDate { get; set; }
    public Guid ToBeFillById { get; set; }
    public PersonEF ToBeFillBy { get; set; }
}
