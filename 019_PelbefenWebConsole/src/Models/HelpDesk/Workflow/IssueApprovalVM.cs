/*
 * The class is filled from one of two sources that share no setup. The DTO constructor fills the
 * read-only row fields, and the issue-id constructor or model binding fills the request fields
 * that GetCreateIssueApprovalCommand reads. Fields of the role that was not used keep their
 * defaults, so a row built from a DTO has no approver flags set.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using Pelbefen.Web.DTO.HelpDesk.Workflow;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.HelpDesk.Workflow
{
    /// <summary>
    /// One issue approval: the display row flattened from the DTO with names translated into the
    /// requested language, and the form that asks for approvals of an issue (its approvers and
    /// forms), which is also the stored parameters of the add-approval rule action.
    /// </summary>
    public class IssueApprovalVM : ModalContentVM
    {
        public Guid? Id { get; set; }
        public bool? ApprovalResult { get; set; }
        public DateTime? ApprovedOrRejectedDate { get; set; }
        public DateTime? CanceledDate { get; set; }
        /// <summary>
        /// This is the only non-nullable date, so on a request form it stays DateTime.MinValue.
        /// </summary>
        public DateTime CreatedDate { get; set; }
        public Guid? IssueId { get; set; }
        public string IssueNumber { get; set; }
        public string IssueSubject { get; set; }
        public string IssueCategoryName { get; set; }
        public string IssueStatusName { get; set; }

        public Guid? IssueTypeId { get; set; }
        public string ApprovalPersonName { get; set; }
        public Guid ApprovalPersonId { get; set; }
        public Guid? WorkflowStageId { get; set; }
        public List<string> ConfigurationItems { get; set; }
        public List<string> Assets { get; set; }

        /// <summary>
        /// These approver flags, the three id lists and the two form ids are what
        /// GetCreateIssueApprovalCommand sends.
        /// </summary>
        public bool IssueAuthorManager { get; set; }
        public bool IssueReporterManager { get; set; }
        public bool IssueAssigneePersons { get; set; }
        public bool IssueLastAssignedPerson { get; set; }
        public bool IssueAssigneeGroup { get; set; }
        public List<Guid>? PersonIds { get; set; }
        public List<Guid>? UserGroupIds { get; set; }
        public List<Guid>? PersonsRelatedToCIRelationTypeIds { get; set; }
        public Guid? AcceptanceFormId { get; set; }
        public Guid? RejectionFormId { get; set; }

        /// <summary>
        /// An empty approval, for a new rule action's parameters and for JSON deserialization.
        /// </summary>
        public IssueApprovalVM()
        {
        }

        /// <summary>
        /// The form asking for approvals of the issue.
        /// </summary>
        public IssueApprovalVM(Guid issueId)
        {
            IssueId = issueId;
        }

        /// <summary>
        /// IssueId!.Value throws InvalidOperationException when IssueId is null, so call this only
        /// after the issue-id constructor has run or after binding has set IssueId. The id lists
        /// are handed over by reference, so the command and this model share them.
        /// </summary>
        public CreateIssueApprovalCommand GetCreateIssueApprovalCommand() => new()
        {
            IssueId = IssueId!.Value,
            IssueAuthorManager = IssueAuthorManager,
            IssueReporterManager = IssueReporterManager,
            IssueAssigneePersons = IssueAssigneePersons,
            IssueLastAssignedPerson = IssueLastAssignedPerson,
            IssueAssigneeGroup = IssueAssigneeGroup,
            PersonIds = PersonIds,
            UserGroupIds = UserGroupIds,
            PersonsRelatedToCIRelationTypeIds = PersonsRelatedToCIRelationTypeIds,
            AcceptanceFormId = AcceptanceFormId,
            RejectionFormId = RejectionFormId
        };

        /// <summary>
        /// Every issue value goes through ?., so an approval without an issue, category or status
        /// leaves those fields null instead of throwing. Category and status names are translated
        /// into the requested language through GetText.
        /// </summary>
        public IssueApprovalVM(IssueApprovalDto approval, LanguageCode languageCode)
        {
            Id = approval.Id;
            IssueId = approval.Issue?.Id;
            IssueNumber = approval.Issue?.Number;
            IssueSubject = approval.Issue?.Subject;
            IssueCategoryName = approval.Issue?.IssueCategory?.Name?.GetText(languageCode);
            IssueStatusName = approval.Issue?.IssueStatus?.Name?.GetText(languageCode);
            IssueTypeId = approval.Issue?.IssueTypeId;
            ApprovalResult = approval.ApprovalResult;
            ApprovedOrRejectedDate = approval.ApprovedOrRejectedDate;
            CreatedDate = approval.CreatedDate;
            CanceledDate = approval.CanceledDate;
            ApprovalPersonName = approval.ApprovalBy?.FullName;
            // The approver id is copied even when ApprovalBy is null, which leaves
            // ApprovalPersonName null next to a set id.
            ApprovalPersonId = approval.ApprovalById;
            WorkflowStageId = approval.WorkflowStageId;
            // The string is split on ';' and empty entries are dropped. For example "CI-1;;CI-2;"
            // yields ["CI-1", "CI-2"]. Unlike the issue fields, ConfigurationItems and Assets are
            // read without a null check, so the DTO must supply a string for both.
            ConfigurationItems = new List<string>(approval.ConfigurationItems.Split(';', StringSplitOptions.RemoveEmptyEntries));
            Assets = new List<string>(approval.Assets.Split(';', StringSplitOptions.RemoveEmptyEntries));
        }
    }
}
