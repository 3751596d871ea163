/*
 * One display model covers the three kinds of element in an issue's workflow stage: approvals,
 * forms and stage actions. Each DTO constructor sets ElementType and copies its own fields, and
 * fields the kind does not use stay null. Status derives a state from the element type and its
 * dates. A cancel date takes precedence, then the completion signal for that kind, and otherwise
 * the element is pending.
 */
using Pelbefen.Web.DTO.HelpDesk.Workflow;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.HelpDesk.Workflow
{
    public class WorkflowStageElementVM
    {
        public WorkflowStageElementType ElementType { get; set; }

        public Guid Id { get; set; }
        public Guid? PersonId { get; set; }
        public string? PersonName { get; set; }
        public string? StageActionName { get; set; }
        public Guid? ToBeProcessById { get; set; }
        public Guid? ToBeProcessByAnyMemberOfUserGroupId { get; set; }
        public string? ToBeProcessByName { get; set; }

        public bool? ApprovalResult { get; set; }
        public DateTime? ApprovedOrRejectedDate { get; set; }

        public DateTime? CanceledDate { get; set; }

        public DateTime? FillingDate { get; set; }

        public DateTime? ProcessingDate { get; set; }

        public List<string>? ConfigurationItems { get; set; }
        public List<string>? Assets { get; set; }

        public WorkflowStageElementVM()
        {

        }

        public WorkflowStageElementVM(IssueApprovalDto a)
        {
            ElementType = WorkflowStageElementType.Approval;
            Id = a.Id;
            PersonId = a.ApprovalById;
            PersonName = a.ApprovalBy?.FullName;
            ApprovalResult = a.ApprovalResult;
            ApprovedOrRejectedDate = a.ApprovedOrRejectedDate;
            CanceledDate = a.CanceledDate;
            // Semicolon-separated strings are split with empty pieces dropped, so "a;;b;" gives
            // the list a, b.
            ConfigurationItems = new List<string>(a.ConfigurationItems.Split(";", StringSplitOptions.RemoveEmptyEntries));
            Assets = new List<string>(a.Assets.Split(";", StringSplitOptions.RemoveEmptyEntries));
        }
        public WorkflowStageElementVM(IssueWorkflowFormDto f)
        {
            ElementType = WorkflowStageElementType.Form;
            Id = f.Id;
            PersonId = f.ToBeFillById;
            PersonName = f.ToBeFillBy?.FullName;
            CanceledDate = f.CanceledDate;
            FillingDate = f.FillingDate;
        }

        public WorkflowStageElementVM(IssueWorkflowStageActionWidgetDataDto a)
        {
            ElementType = WorkflowStageElementType.StageAction;
            Id = a.Id;
            CanceledDate = a.CanceledDate;
            ProcessingDate = a.ProcessingDate;
            ToBeProcessById = a.ToBeProcessById;
            ToBeProcessByAnyMemberOfUserGroupId = a.ToBeProcessByAnyMemberOfUserGroupId;
            ToBeProcessByName = a.ToBeProcessByName;
            // For a stage action, PersonId and PersonName hold who processed it. Who it is
            // assigned to is kept in the ToBeProcess fields.
            PersonId = a.ProcessedByPersonId;
            PersonName = a.ProcessedByPersonFullName;
            StageActionName = a.WorkflowStageActionName;
        }

        /// <summary>
        /// Traced cases: an approval with result false and no cancel date is Rejected, and one with
        /// a null result is Pending. A form with a filling date is Done. Any element type other
        /// than the three checked here is Pending.
        /// </summary>
        public WorkflowStageElementStatus Status
        {
            get
            {
                if (ElementType == WorkflowStageElementType.Approval)
                {
                    if (CanceledDate.HasValue)
                        return WorkflowStageElementStatus.Canceled;

                    // Only approvals can end as Rejected. Forms and stage actions have no negative
                    // outcome.
                    if (ApprovalResult.HasValue && ApprovalResult.Value)
                        return WorkflowStageElementStatus.Done;
                    else if (ApprovalResult.HasValue && !ApprovalResult.Value)
                        return WorkflowStageElementStatus.Rejected;
                }
                else if (ElementType == WorkflowStageElementType.Form)
                {
                    if (CanceledDate.HasValue)
                        return WorkflowStageElementStatus.Canceled;

                    if (FillingDate.HasValue)
                        return WorkflowStageElementStatus.Done;
                }
                else if (ElementType == WorkflowStageElementType.StageAction)
                {
                    if (CanceledDate.HasValue)
                        return WorkflowStageElementStatus.Canceled;

                    if (ProcessingDate.HasValue)
                        return WorkflowStageElementStatus.Done;
                }

                return WorkflowStageElementStatus.Pending;
            }
        }
    }
}
