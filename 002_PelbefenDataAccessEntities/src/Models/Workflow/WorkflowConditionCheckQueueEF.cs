/*
 * Entity Framework entity for a queued condition check, tied through optional keys to an issue, a
 * workflow condition and a workflow node. It records an integer status, whether to keep checking
 * until the result is true or until it is false, and whether periodic checking is on. The last
 * result and last check time stay null until the first check.
 */
using Pelbefen.DataAccess.Entities.ModelPartials;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.DataAccess.Entities.Models.Workflow
{
    public class WorkflowConditionCheckQueueEF : HorizonEntityBase
    {
        public int Status { get; set; }
        public bool CheckUntilTrue { get; set; }
        public bool CheckUntilFalse { get; set; }
        public bool? LastCheckResult { get; set; }
        public bool PeriodicCheckEnabled { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime? LastCheckDate { get; set; }

        [ForeignKey(nameof(Issue))]
        public Guid? IssueId { get; set; }
        public IssueEF? Issue { get; set; }

        [ForeignKey(nameof(WorkflowCondition))]
        public Guid? WorkflowConditionId { get; set; }
        public WorkflowConditionEF? WorkflowCondition { get; set; }

        [ForeignKey(nameof(WorkflowNode))]
        public Guid? WorkflowNodeId { get; set; }
        public WorkflowNodeEF? WorkflowNode { get; set; }


    }
}
