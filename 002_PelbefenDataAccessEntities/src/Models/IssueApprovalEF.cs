/*
 * Records one approval request on an issue: the person asked, the outcome and its dates, and links
 * to the comment, workflow approval, stage, security token and the forms used for acceptance and
 * rejection. Issue relations attach to it through IssueApprovalRelationEF rows. Because IssueId is
 * nullable here, GetIssueId can return null for an approval.
 */
using Pelbefen.DataAccess.Entities.Models.Workflow;
using Pelbefen.DataAccess.Entities.ModelPartials;

namespace Pelbefen.DataAccess.Entities.Models
{
    using System;
    
    public partial class IssueApprovalEF : HorizonEntityBase, IIssueUpdatingComponent
    {
        /// <summary>
        /// ApprovalResult is a nullable bool, so it can hold true, false or null, and the nullable
        /// ApprovedOrRejectedDate sits beside it.
        /// </summary>
        public Nullable<bool> ApprovalResult { get; set; }
        public Nullable<System.DateTime> ApprovedOrRejectedDate { get; set; }
        public System.DateTime CreatedDate { get; set; }
        public Nullable<System.DateTime> CanceledDate { get; set; }
        public Nullable<System.DateTime> RemovedDate { get; set; }
        public bool CancelOthersPendingAfterApproveOrReject { get; set; }
        public System.Guid ApprovalById { get; set; }
        public PersonEF ApprovalBy { get; set; }
        public Nullable<System.Guid> IssueId { get; set; }
        public IssueEF Issue { get; set; }
        public Nullable<System.Guid> IssueCommentId { get; set; }
        public IssueCommentEF IssueComment { get; set; }
        public Nullable<System.Guid> WorkflowApprovalId { get; set; }
        public WorkflowApprovalEF WorkflowApproval { get; set; }
        public Nullable<System.Guid> WorkflowStageId { get; set; }
        public WorkflowStageEF WorkflowStage { get; set; }
        public  System.Collections.Generic.ICollection<IssueApprovalRelationEF> IssueApprovalRelation { get; set; }
        public Nullable<System.Guid> SecurityTokenId { get; set; }
        public SecurityTokenEF SecurityToken { get; set; }
        /// <summary>
        /// AcceptanceForm and RejectionForm both point at FormDefinitionEF. Each has its own Id
        /// property, which keeps the two links apart.
        /// </summary>
        public Nullable<System.Guid> AcceptanceFormId { get; set; }
        public FormDefinitionEF AcceptanceForm { get; set; }
        public Nullable<System.Guid> RejectionFormId { get; set; }
        public FormDefinitionEF RejectionForm { get; set; }
        public Nullable<System.Guid> CreatedByUserId { get; set; }
        public UserIdentityEF CreatedByUser { get; set; }
        public int WorkflowNodeApprovalIterationNumber { get; set; }

        /// <summary>
        /// Avoiding the usage of reflection to access the IssueId (which is the most frequently accessed PopertyInfo in this domain)
        /// </summary>
        public Guid? GetIssueId() => IssueId;
    }
}
