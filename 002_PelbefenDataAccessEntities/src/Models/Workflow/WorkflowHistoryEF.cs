/*
 * Entity Framework entity for one workflow history entry, made at a set time for a required stage
 * and workflow. Optional keys add the stage action, the node reached, the node before it, the
 * person who approved or rejected, and the issue. NodeResult is nullable, so an entry can carry no
 * true or false result.
 */
using Pelbefen.DataAccess.Entities.ModelPartials;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.DataAccess.Entities.Models.Workflow
{
    public class WorkflowHistoryEF : HorizonEntityBase
    {
        public DateTime CreatedDate { get; set; }
        public bool? NodeResult { get; set; }

        [ForeignKey(nameof(Stage))]
        public Guid StageId { get; set; }
        public WorkflowStageEF Stage { get; set; }

        [ForeignKey(nameof(StageAction))]
        public Guid? StageActionId { get; set; }
        public WorkflowStageActionEF? StageAction { get; set; }

        [ForeignKey(nameof(Node))]
        public Guid? NodeId { get; set; }
        public WorkflowNodeEF? Node { get; set; }

        /// <summary>
        /// Node and PreviousNode both point to the workflow node type. Each attribute names the
        /// navigation its key backs, so the two keys are not confused.
        /// </summary>
        [ForeignKey(nameof(PreviousNode))]
        public Guid? PreviousNodeId { get; set; }
        public WorkflowNodeEF? PreviousNode { get; set; }

        [ForeignKey(nameof(ApprovedOrRejectedBy))]
        public Guid? ApprovedOrRejectedById { get; set; }
        public PersonEF? ApprovedOrRejectedBy { get; set; }

        [ForeignKey(nameof(Workflow))]
        public Guid WorkflowId { get; set; }
        public WorkflowEF Workflow { get; set; }

        [ForeignKey(nameof(Issue))]
        public Guid? IssueId { get; set; }
        public IssueEF? Issue { get; set; }
    }
}
