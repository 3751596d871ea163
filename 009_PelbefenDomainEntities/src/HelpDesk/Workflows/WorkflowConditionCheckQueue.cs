namespace Pelbefen.Domain.Entities.HelpDesk.Workflows
{
    using Domain.Entities.HelpDesk;
    using Domain.Entities.Common;
    using System;

    public class WorkflowConditionCheckQueue : BaseModel
    {
        /// <summary>
        /// Creates a new instance of the WorkflowConditionCheckQueue.
        /// </summary>
        public WorkflowConditionCheckQueue()
        {
            // A new Guid is assigned at construction, so an entry has an Id before it is saved.
            this.Id = Guid.NewGuid();
        }

        /// <summary>
        /// Gets or sets the status of this queue entry.
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the operation should continue
        /// iterating until a result other than false is produced.
        /// </summary>
        public bool CheckUntilTrue { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the queue should continue
        /// processing until the Last Check Result becomes false.
        /// </summary>
        public bool CheckUntilFalse { get; set; }

        /// <summary>
        /// Gets or sets the result of the last periodic check, where <c>true</c> indicates
        /// success and <c>false</c> indicates failure.
        /// </summary>
        public bool? LastCheckResult { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether periodic checks are enabled.
        /// </summary>
        public bool PeriodicCheckEnabled { get; set; }

        /// <summary>
        /// Gets or sets the date and time when the entity was created.
        /// </summary>
        public DateTime CreatedDate { get; set; }

        /// <summary>
        /// Gets or sets the date and time of the most recent check.
        /// </summary>
        public DateTime? LastCheckDate { get; set; }

        /// <summary>
        /// Gets or sets the unique identifier of the issue associated with this record.
        /// </summary>
        public Guid? IssueId { get; set; }

        /// <summary>
        /// Gets or sets the unique identifier of the workflow condition that governs this node.
        /// </summary>
        public Guid? WorkflowConditionId { get; set; }

        /// <summary>
        /// Gets or sets the unique identifier for the workflow node associated with this item.
        /// </summary>
        public Guid? WorkflowNodeId { get; set; }
    }
}
