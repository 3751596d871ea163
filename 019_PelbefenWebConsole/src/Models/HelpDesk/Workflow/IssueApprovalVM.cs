using Pelbefen.Shared;
using Pelbefen.Web.DTO.HelpDesk.Workflow;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.HelpDesk.Workflow
{
    /// <summary>
    /// Display row for one issue approval, flattened from the DTO with names translated into the
    /// requested language.
    /// </summary>
    public class IssueApprovalVM
    {
        public Guid? Id { get; set; }
        public bool? ApprovalResult { get; set; }
        public DateTime? ApprovedOrRejectedDate { get; set; }
        public DateTime? CanceledDate { get; set; }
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
        /// An empty approval, for a new rule action's parameters and for JSON deserialization.
        /// </summary>
        public IssueApprovalVM()
        {
        }

        public IssueApprovalVM(IssueApprovalDto approval, LanguageCode languageCode)
        {
            Id = approval.Id;
            // Issue and its category or status may be absent; each chain yields null instead of
            // throwing.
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
            ApprovalPersonId = approval.ApprovalById;
            WorkflowStageId = approval.WorkflowStageId;
            // ConfigurationItems and Assets arrive as semicolon-joined strings; empty parts are
            // dropped, so "a;;b;" gives two items. Either string being null throws here.
            ConfigurationItems = new List<string>(approval.ConfigurationItems.Split(';', StringSplitOptions.RemoveEmptyEntries));
            Assets = new List<string>(approval.Assets.Split(';', StringSplitOptions.RemoveEmptyEntries));
        }
    }
}
