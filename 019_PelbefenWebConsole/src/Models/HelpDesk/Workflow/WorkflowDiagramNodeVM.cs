/*
 * Turns workflow node DTOs into diagram nodes. FromDto sets the id, name, type and position,
 * attaches the typed stage or stage-action model from WorkflowNodeVM.CreateFromDto, and adds a
 * settings summary when asked. GetNodeType decides the type from which id the DTO carries. The
 * summary and detail classes are plain carriers for what the diagram shows about a node.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.DTO.HelpDesk.Workflow;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.Workflow
{
    public class WorkflowDiagramNodeVM : DiagramNodeVM
    {
        public WorkflowNodeStageVM Stage { get; set; }
        public WorkflowNodeStageActionVM StageAction { get; set; }
        public Guid? WorkflowId { get; set; }
        public Pelbefen.Shared.Workflow.WorkflowNodeType NodeType { get; set; }
        public double? x { get; set; }
        public double? y { get; set; }
        public bool CanEdit { get; set; } = true;
        public bool CanSelect { get; set; } = true;
        public WorkflowDiagramNodeSummaryVM Summary { get; set; }

        /// <summary>
        /// Id becomes the Guid's string form, and a missing translated name becomes "", so Name is
        /// never null. GetNodeType runs inside the initializer, so a DTO with none of the six ids
        /// throws ArgumentException before any typed model is built.
        /// </summary>
        public static WorkflowDiagramNodeVM FromDto(WorkflowNodeDto dto, List<LanguageCode> avalaibleLanguages, bool withSummary = false)
        {
            WorkflowDiagramNodeVM vm = new WorkflowDiagramNodeVM()
            {
                Id = dto.Id.ToString(),
                Name = dto.NameTranslated ?? "",
                NodeType = GetNodeType(dto),
                WorkflowId = dto.WorkflowId,
                x = dto.X,
                y = dto.Y,
            };
            // CreateFromDto runs once for each part that is present, and the result is cast with
            // as. If the call returns a different subtype, the property stays null instead of
            // throwing. A DTO with both Stage and StageAction fills both properties.
            if (dto.Stage != null)
                vm.Stage = WorkflowNodeVM.CreateFromDto(dto, avalaibleLanguages) as WorkflowNodeStageVM;
            if (dto.StageAction != null)
                vm.StageAction = WorkflowNodeVM.CreateFromDto(dto, avalaibleLanguages) as WorkflowNodeStageActionVM;

            // The summary is built last because CreateSummary reads StageAction from the finished
            // node.
            if (withSummary)
                vm.Summary = CreateSummary(dto, vm, avalaibleLanguages);
            return vm;
        }
        /// <summary>
        /// Description, invoke mode and action name come straight from the DTO. The other flags and
        /// counts stay false, null or 0 unless the matching part is present. This method does not
        /// set FormName or People.
        /// </summary>
        private static WorkflowDiagramNodeSummaryVM CreateSummary(WorkflowNodeDto dto, WorkflowDiagramNodeVM node, List<LanguageCode> avalaibleLanguages)
        {
            var summary = new WorkflowDiagramNodeSummaryVM
            {
                Description = dto.DescriptionTranslated,
                WaitForResult = dto.InvokeMode == Shared.WorkflowNodeInvokeMode.WaitForResult,
                ActionName = dto.RuleAction?.Name
            };

            // The stage-action flags come from the typed model built in FromDto. HasForm is true
            // whenever a form id is set.
            if (node.StageAction != null)
            {
                summary.IsAutomatic = node.StageAction.IsAutomatic;
                summary.OnlyForAgent = node.StageAction.OnlyForAgent;
                summary.AvailableForClosedTicket = node.StageAction.AvailableForClosedTicket;
                summary.HasForm = node.StageAction.FormId.HasValue;
                summary.IssueAction = node.StageAction.IssueAction;
            }
            // The condition flags are read from the DTO itself, with no typed model built.
            if (dto.Condition != null)
            {
                var condition = dto.Condition;
                summary.PeriodicCheck = condition.PeriodicCheckEnabled;
                summary.PendingForExpectedResult = condition.PendingForExpectedResult;
            }
            if (dto.Approval != null)
            {
                // The approval model is built here by a second CreateFromDto call. If the cast to
                // WorkflowNodeApprovalVM gives null, every approval field of the summary keeps its
                // default.
                var approval = WorkflowNodeVM.CreateFromDto(dto, avalaibleLanguages) as WorkflowNodeApprovalVM;
                if (approval != null)
                {
                    summary.RequireOnlyOne = approval.RequireOnlyOneApprovalOrRejection;
                    summary.ByConfigurationItems = approval.AddApprovalsByConfigurationItems;
                    summary.HasAcceptanceForm = approval.AcceptanceFormId.HasValue;
                    summary.HasRejectionForm = approval.RejectionFormId.HasValue;
                    // A null list counts as 0. For example, null acceptance ids and three
                    // rejection ids give 0 and 3.
                    summary.AcceptanceActionCount = approval.AcceptanceRuleActionIds?.Count ?? 0;
                    summary.RejectionActionCount = approval.RejectionRuleActionIds?.Count ?? 0;
                }
            }
            return summary;
        }
        public static Pelbefen.Shared.Workflow.WorkflowNodeType GetNodeType(WorkflowNodeDto dto)
        {
            if (dto != null)
            {
                // The ids are checked in a fixed order and the first one set decides the type. A
                // DTO carrying both StageId and FormId is therefore a Stage node. When none is
                // set, the final branch throws ArgumentException.
                return dto.StageId != null ? Pelbefen.Shared.Workflow.WorkflowNodeType.Stage
                    : dto.RuleActionId != null ? Pelbefen.Shared.Workflow.WorkflowNodeType.RuleAction
                    : dto.StageActionId != null ? Pelbefen.Shared.Workflow.WorkflowNodeType.StageAction
                    : dto.ApprovalId != null ? Pelbefen.Shared.Workflow.WorkflowNodeType.Approval
                    : dto.ConditionId != null ? Pelbefen.Shared.Workflow.WorkflowNodeType.Condition
                    : dto.FormId != null ? Pelbefen.Shared.Workflow.WorkflowNodeType.Form
                    : throw new ArgumentException();
            }
            // A null DTO also ends in ArgumentException rather than a NullReferenceException.
            throw new ArgumentException();
        }


    }
    /// <summary>
    /// Flat, display-only facts about a node, filled by CreateSummary when FromDto is called with
    /// withSummary set to true.
    /// </summary>
    public class WorkflowDiagramNodeSummaryVM
    {
        public string Description { get; set; }
        public bool IsAutomatic { get; set; }
        public bool OnlyForAgent { get; set; }
        public bool AvailableForClosedTicket { get; set; }
        public bool HasForm { get; set; }
        public int? IssueAction { get; set; }

        public string ActionName { get; set; }
        public bool WaitForResult { get; set; }

        public bool PeriodicCheck { get; set; }
        public bool PendingForExpectedResult { get; set; }

        public bool RequireOnlyOne { get; set; }
        public bool ByConfigurationItems { get; set; }
        public bool HasAcceptanceForm { get; set; }
        public bool HasRejectionForm { get; set; }
        public int AcceptanceActionCount { get; set; }
        public int RejectionActionCount { get; set; }

        public string FormName { get; set; }
        public string People { get; set; }
    }
    public class WorkflowDiagramNodeDetailVM
    {
        /// <summary>
        /// A null values argument is replaced by a new empty list, so Values starts non-null. The
        /// list from the property initializer is overwritten here.
        /// </summary>
        public WorkflowDiagramNodeDetailVM(string key, string label, List<string> values = null)
        {
            Key = key;
            Label = label;
            Values = values ?? new List<string>();
        }
        public string Key { get; set; }
        public string Label { get; set; }
        public List<string> Values { get; set; } = new List<string>();
    }

}
