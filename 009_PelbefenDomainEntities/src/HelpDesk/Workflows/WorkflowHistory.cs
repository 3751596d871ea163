namespace Pelbefen.Domain.Entities.HelpDesk.Workflows
{
    using Domain.Entities.Users;
    using Domain.Entities.HelpDdesk;
    using System;
    using Domain.Entities.Common;

    public class WorkflowHistory : BaseModel
    {
        /// <summary>
        /// Creates a new instance of the WorkflowHistory class.
        /// </summary>
        public WorkflowHistory()
        {
            // The Id is set at construction, like the queue entry.
            this.Id = Guid.NewGuid();
        }

        /// <summary>
        /// Not set by the constructor; callers must assign it.
        /// </summary>
        public DateTime CreatedDate { get; set; }

        /// <summary>
        /// Indicates whether the current action, approval, condition, or any other type of node
        /// has passed. This should be null until it reaches the node of type
        /// condition, as the node type condition should always run first.
        /// </summary>
        public bool? NodeResult { get; set; }

        /// <summary>
        /// If the WorkflowNode is a stage, this field should remain empty, which will indicate that the
        /// node is a stage.
        /// If the WorkflowNode is not a stage, but an action, it will try to verify that the same
        /// WorkflowStage exists in the issue workflow, if it does, nothing will be recorded, if the
        /// WorkflowStage doesn't match, it should record the new stage.
        /// </summary>
        public Guid StageId { get; set; }
        public WorkflowStage Stage { get; set; }

        /// <summary>
        /// WorkflowStageAction that can be applied in the current stage. It would have an empty value if
        /// the WorkflowNode is of the type Stage or approval.
        /// </summary>
        public Guid? StageActionId { get; set; }
        public WorkflowStageAction StageAction { get; set; }

        public Guid? NodeId { get; set; }
        public WorkflowNode Node { get; set; }

        /// <summary>
        /// Indicates the previous node connection which was checked in order to
        /// reach this step. (This is the previous Id for the historic record).
        /// </summary>
        public Guid? PreviousNodeId { get; set; }
        public WorkflowNode PreviousNode { get; set; }

        /// <summary>
        /// If the current history record/step requires an Approval and have it
        /// already, this field should be populated with the id of the Approver.
        /// </summary>
        public Guid? ApprovedOrRejectedById { get; set; }
        public Person ApprovedOrRejectedBy { get; set; }

        /// <summary>
        /// WorkflowId is required, unlike IssueId, so a history row always belongs to a workflow
        /// but may lack an issue.
        /// </summary>
        public Guid WorkflowId { get; set; }
        public Workflow Workflow { get; set; }

        public Guid? IssueId { get; set; }
        public Issue Issue { get; set; }
    }
}
