/*
 * Records one person's approval request on an issue, with optional links to a workflow node and
 * stage, a security token, and forms for accepting or rejecting. The decision, cancellation and
 * removal times are nullable, while the creation date is required.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Users;
using System;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Shared;

namespace Pelbefen.Domain.Entities.HelpDesk
{
    public class IssueApproval : BaseModel
    {
        public IssueApproval()
        {
            // A new Guid is assigned on construction, so each instance has its own key before it
            // is persisted; an object initializer that sets Id overrides it.
            Id = Guid.NewGuid();
        }

        public bool? ApprovalResult { get; set; }

        public DateTime? ApprovedOrRejectedDate { get; set; }

        public DateTime CreatedDate { get; set; }

        public DateTime? CanceledDate { get; set; }

        public DateTime? RemovedDate { get; set; }

        public bool CancelOthersPendingAfterApproveOrReject { get; set; }

        public Guid ApprovalById { get; set; }
        public Person ApprovalBy { get; set; }

        public Guid? IssueId { get; set; }
        public Issue Issue { get; set; }

        /// <summary>The workflow node this approval was issued from (when created through a Workflow).</summary>
        public Guid? WorkflowApprovalId { get; set; }
        public WorkflowApproval WorkflowApproval { get; set; }

        /// <summary>The workflow stage this approval was issued from (when created through a Workflow).</summary>
        public Guid? WorkflowStageId { get; set; }
        public WorkflowStage WorkflowStage { get; set; }

        /// <summary>
        /// ConfigurationItems and Assets are held as plain strings, not as related entities.
        /// </summary>
        public string ConfigurationItems { get; set; }
        public string Assets { get; set; }

        public Guid? SecurityTokenId { get; set; }
        public SecurityToken SecurityToken { get; set; }

        public Guid? AcceptanceFormId { get; set; }
        public FormDefinition AcceptanceForm { get; set; }

        public Guid? RejectionFormId { get; set; }
        public FormDefinition RejectionForm { get; set; }

        public Guid? CreatedByUserId { get; set; }

        /// <summary>
        /// Lets several approvals from the same workflow node be told apart by iteration.
        /// </summary>
        public int WorkflowNodeApprovalIterationNumber { get; set; }
    }
}
