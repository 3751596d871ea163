/*
 * Builds the list of rule condition types a user can pick from in a modal, chosen by module,
 * business object and whether the rule belongs to a workflow. The full constructor fills
 * ConditionTypes through a switch on the module, nesting checks on forWorkflow and businessObject
 * only where a module needs them. Every branch assigns a list, and the list is empty where nothing
 * applies, so callers never see null after that constructor. The parameterless constructor only
 * sets the partial view name and leaves ConditionTypes null. The user's pick comes back in
 * SelectedConditionTypeId, whose Required check rejects an empty choice.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Helpdesk;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleCondition
{
    public class SelectRuleConditionTypeVM : ModalContentVM
    {
        /// <summary>
        /// Filled only by the full constructor; each entry wraps one RuleConditionType value and is
        /// built with the same localizer that was passed in.
        /// </summary>
        public List<RuleConditionTypeVM> ConditionTypes { get; set; }
        /// <summary>
        /// Nullable so that an unanswered form binds to null, which the Required attribute then
        /// reports with the "Condition type is required!" message instead of silently accepting
        /// zero.
        /// </summary>
        [Display(Name = "Condition type"), Required(ErrorMessage = "Condition type is required!")]
        public int? SelectedConditionTypeId { get; set; }
        public MHModule Module { get; set; }
        public int? BusinessObject { get; set; }
        /// <summary>
        /// Leaves ConditionTypes null and Module at its default, and uses the same partial view
        /// name as the full constructor's default, so an instance built this way has no list to
        /// show until one is assigned.
        /// </summary>
        public SelectRuleConditionTypeVM() : base("RuleConditions/SelectConditionType") { }
        /// <summary>
        /// contentPartialViewName lets a caller render a different partial with the same
        /// list-building logic; forWorkflow matters only in the HelpDesk case, and businessObject
        /// only in the HelpDesk and CostControl cases.
        /// </summary>
        public SelectRuleConditionTypeVM(IStringLocalizer localizer, MHModule module, int? businessObject, string contentPartialViewName = "RuleConditions/SelectConditionType", bool forWorkflow = false) : base(contentPartialViewName)
        {
            // Module is stored before the switch, so it is set even when the switch takes the
            // default branch and the list is empty.
            this.Module = module;
            // Each case assigns ConditionTypes exactly once before its break, so the last
            // assignment in a case is the list the modal gets.
            switch (module)
            {
                // HelpDesk chooses among three lists: the workflow list when forWorkflow is true,
                // the RMA list when it is false and businessObject is 7, and the general issue
                // list otherwise.
                case MHModule.HelpDesk:
                    // forWorkflow is tested before businessObject, so a workflow rule gets this
                    // list for any businessObject; for example, HelpDesk with businessObject 7 and
                    // forWorkflow true yields this list, not the three RMA types.
                    if (forWorkflow)
                    {
                        // Shares most entries with the general HelpDesk list below but leaves out,
                        // among others, HasFlag, HasBoundMeeting, the warning counts, the ledger,
                        // approval and secondary-assignee checks, IsNotEmail and IsNotParent. It
                        // also adds IsCreatedInTime, which the general list lacks. A new issue
                        // condition has to be added to each of these lists where it should appear,
                        // because nothing copies entries between them.
                        this.ConditionTypes = new List<RuleConditionTypeVM>
                        {
                            new RuleConditionTypeVM(RuleConditionType.Any, localizer),
                            new RuleConditionTypeVM(RuleConditionType.HasSla,localizer),
                            new RuleConditionTypeVM(RuleConditionType.HasLinkedResolutionSessions,localizer),
                            new RuleConditionTypeVM(RuleConditionType.IsIssueOfCategory,localizer),
                            new RuleConditionTypeVM(RuleConditionType.HasStatus, localizer),
                            new RuleConditionTypeVM(RuleConditionType.HasAssigneeGroup,localizer),
                            new RuleConditionTypeVM(RuleConditionType.HasAssigneePerson, localizer),
                            new RuleConditionTypeVM(RuleConditionType.HasAuthor, localizer),
                            new RuleConditionTypeVM(RuleConditionType.HasInheritedProperty, localizer),
                            new RuleConditionTypeVM(RuleConditionType.NoOfCommentsIs, localizer),
                            new RuleConditionTypeVM(RuleConditionType.HasAnyComment, localizer),
                            new RuleConditionTypeVM(RuleConditionType.HasNoRecurrence, localizer),
                            new RuleConditionTypeVM(RuleConditionType.HasRecurrenceUnitOfTime, localizer),
                            new RuleConditionTypeVM(RuleConditionType.NoOfCommentsPerPersonAre, localizer),
                            new RuleConditionTypeVM(RuleConditionType.NoOfReopensAre, localizer),
                            new RuleConditionTypeVM(RuleConditionType.NoOfWorkCycles, localizer),
                            new RuleConditionTypeVM(RuleConditionType.WorkTimeIs, localizer),
                            new RuleConditionTypeVM(RuleConditionType.WorkTimeIsGreaterThanXPercentOfSla, localizer),
                            new RuleConditionTypeVM(RuleConditionType.DeadlineIsGreaterThanXPercentOfSla, localizer),
                            new RuleConditionTypeVM(RuleConditionType.HasPropertyValue, localizer),
                            new RuleConditionTypeVM(RuleConditionType.MeetsCriteria, localizer),
                            new RuleConditionTypeVM(RuleConditionType.HasInProgressBy, localizer),
                            new RuleConditionTypeVM(RuleConditionType.HasWorkedBy, localizer),
                            new RuleConditionTypeVM(RuleConditionType.IsEmail, localizer),
                            new RuleConditionTypeVM(RuleConditionType.IsIssueType, localizer),
                            new RuleConditionTypeVM(RuleConditionType.BreachSla, localizer),
                            new RuleConditionTypeVM(RuleConditionType.Severity, localizer),
                            new RuleConditionTypeVM(RuleConditionType.HasPropertyValueInAttachment, localizer),
                            new RuleConditionTypeVM(RuleConditionType.HasPropertyValueInSubIssue, localizer),
                            new RuleConditionTypeVM(RuleConditionType.HasPropertyValueInParentIssue, localizer),
                            new RuleConditionTypeVM(RuleConditionType.HasBoundAssetsOfCategory, localizer),
                            new RuleConditionTypeVM(RuleConditionType.HasBoundAssetsOfCategoryInCmdb, localizer),
                            new RuleConditionTypeVM(RuleConditionType.HasBoundAssetsOfCategoryAndWithPropertyValue, localizer),
                            new RuleConditionTypeVM(RuleConditionType.HasBoundAssetsOfCategoryInCmdbAndWithPropertyValue, localizer),
                            new RuleConditionTypeVM(RuleConditionType.HasRequestTemplateParameter, localizer),
                            new RuleConditionTypeVM(RuleConditionType.HasLinkedIssuesMeetingCondition, localizer),
                            new RuleConditionTypeVM(RuleConditionType.HasLinkedKnowledgeBasePost, localizer),
                            new RuleConditionTypeVM(RuleConditionType.HasSynchronizationId, localizer),
                            new RuleConditionTypeVM(RuleConditionType.HasSubissuesMeetingConditions, localizer),
                            new RuleConditionTypeVM(RuleConditionType.HasTag, localizer),
                            new RuleConditionTypeVM(RuleConditionType.HasAnyExternalIssue, localizer),
                            new RuleConditionTypeVM(RuleConditionType.WasCreatedInTime, localizer),
                            new RuleConditionTypeVM(RuleConditionType.IsParent, localizer),
                            new RuleConditionTypeVM(RuleConditionType.HasLinkedIssueOfTheType, localizer),
                            new RuleConditionTypeVM(RuleConditionType.OccursWithinTimeBounds, localizer),
                            new RuleConditionTypeVM(RuleConditionType.IsCreatedInTime, localizer),
                            new RuleConditionTypeVM(RuleConditionType.HasJiraIssueOfStatus, localizer)
                        };
                    }
                    else
                    {
                        // A null int? never equals 7, so a missing businessObject falls to the
                        // general issue list just like any other value except 7.
                        if (businessObject == 7)
                        {
                            // These RMA types appear in no other list built here, so they can be
                            // offered only through HelpDesk, non-workflow, business object 7.
                            this.ConditionTypes = new List<RuleConditionTypeVM>
                            {
                                new RuleConditionTypeVM(RuleConditionType.RmaPropertyValue,localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasRmaInProgressBy, localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasRmaWorkedBy,localizer)
                            };
                        }
                        else
                        {
                            // The general HelpDesk list for non-workflow rules; the order in this
                            // initializer is the order of ConditionTypes, and it differs from the
                            // workflow list, e.g. HasNoRecurrence sits with the other recurrence
                            // checks here but right after HasAnyComment there.
                            this.ConditionTypes = new List<RuleConditionTypeVM>
                            {
                                new RuleConditionTypeVM(RuleConditionType.Any, localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasSla,localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasLinkedResolutionSessions,localizer),
                                new RuleConditionTypeVM(RuleConditionType.IsIssueOfCategory,localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasStatus, localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasAssigneeGroup,localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasAssigneePerson, localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasAuthor, localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasInheritedProperty, localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasFlag, localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasBoundMeeting, localizer),
                                new RuleConditionTypeVM(RuleConditionType.NoOfCommentsIs, localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasAnyComment, localizer),
                                new RuleConditionTypeVM(RuleConditionType.NoOfWarningsIssued, localizer),
                                new RuleConditionTypeVM(RuleConditionType.NoOfMajorWarningsIssued, localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasAnyWarningAssigned, localizer),
                                new RuleConditionTypeVM(RuleConditionType.NoOfCommentsPerPersonAre, localizer),
                                new RuleConditionTypeVM(RuleConditionType.WasCommentedWith, localizer),
                                new RuleConditionTypeVM(RuleConditionType.NoOfReopensAre, localizer),
                                new RuleConditionTypeVM(RuleConditionType.NoOfWorkCycles, localizer),
                                new RuleConditionTypeVM(RuleConditionType.WorkTimeIs, localizer),
                                new RuleConditionTypeVM(RuleConditionType.WorkTimeIsGreaterThanXPercentOfSla,localizer),
                                new RuleConditionTypeVM(RuleConditionType.DeadlineIsGreaterThanXPercentOfSla, localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasPropertyValue, localizer),
                                new RuleConditionTypeVM(RuleConditionType.MeetsCriteria, localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasBeenInStatus, localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasWorkedBy, localizer),
                                new RuleConditionTypeVM(RuleConditionType.IsEmail, localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasInProgressBy,localizer),
                                new RuleConditionTypeVM(RuleConditionType.IsIssueType,localizer),
                                new RuleConditionTypeVM(RuleConditionType.WasCreatedInTime, localizer),
                                new RuleConditionTypeVM(RuleConditionType.IsNotEmail, localizer),
                                new RuleConditionTypeVM(RuleConditionType.BreachSla, localizer),
                                new RuleConditionTypeVM(RuleConditionType.Severity, localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasPropertyValueInAttachment,localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasPropertyValueInSubIssue, localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasPropertyValueInParentIssue, localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasAttachmentWithName, localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasBoundAssetsOfCategory, localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasBoundAssetsOfCategoryInCmdb, localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasBoundAssetsOfCategoryAndWithPropertyValue, localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasBoundAssetsOfCategoryInCmdbAndWithPropertyValue, localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasRequestTemplateParameter, localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasNoRecurrence, localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasRecurrenceUnitOfTime, localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasRecurrenceArgument, localizer),
                                new RuleConditionTypeVM(RuleConditionType.RecurrenceUnitOfTimeIs, localizer),
                                new RuleConditionTypeVM(RuleConditionType.RecurrenceArgumentIs, localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasLinkedAssetPeriodic, localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasLinkedIssuesMeetingCondition, localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasLinkedResolutionSessionOfType, localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasLinkedKnowledgeBasePost, localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasLedgerIncome, localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasLedgerExpense, localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasSecondaryAssignee, localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasAnySecondaryAssignee, localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasApprovals, localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasApprovalsFromAllApprovers, localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasJiraIssueOfStatus, localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasJiraLinkedIssue, localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasSynchronizationId, localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasSubissuesMeetingConditions, localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasTag, localizer),
                                new RuleConditionTypeVM(RuleConditionType.IsParent, localizer),
                                new RuleConditionTypeVM(RuleConditionType.IsNotParent, localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasAnyExternalIssue, localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasRedmineIssueOfSubject, localizer),
                                new RuleConditionTypeVM(RuleConditionType.HasLinkedIssueOfTheType, localizer),
                                new RuleConditionTypeVM(RuleConditionType.OccursWithinTimeBounds, localizer),
                                new RuleConditionTypeVM(RuleConditionType.WasNotAcknowledgedTimes, localizer)
                            };
                        }
                    }
                    // C# forbids falling from one non-empty case into the next, so each case ends
                    // with its own break.
                    break;
                case MHModule.AssetManagement:
                    // AssetManagement ignores both businessObject and forWorkflow, so every call
                    // for this module gets the same list of asset conditions.
                    this.ConditionTypes = new List<RuleConditionTypeVM>
                    {
                        new RuleConditionTypeVM(RuleConditionType.HasAssetType, localizer),
                        new RuleConditionTypeVM(RuleConditionType.HasState, localizer),
                        new RuleConditionTypeVM(RuleConditionType.HasAssetUserGroup, localizer),
                        new RuleConditionTypeVM(RuleConditionType.HasAssetUser, localizer),
                        new RuleConditionTypeVM(RuleConditionType.HasAssetFlag, localizer),
                        new RuleConditionTypeVM(RuleConditionType.HasAssetLinkedResolutionSessions, localizer),
                        new RuleConditionTypeVM(RuleConditionType.HasAssetPropertyValue, localizer),
                        new RuleConditionTypeVM(RuleConditionType.HasCategory, localizer),
                        new RuleConditionTypeVM(RuleConditionType.IsParentAsset, localizer),
                        new RuleConditionTypeVM(RuleConditionType.AssetRecurrenceUnitOfTimeIs, localizer),
                        new RuleConditionTypeVM(RuleConditionType.IsAnyoneSignedYesterdayForDailySafetyToolboxTalk, localizer),
                        new RuleConditionTypeVM(RuleConditionType.HasAssetSynchronizationId, localizer)
                    };
                    break;
                case MHModule.Inventory:
                    // Inventory offers the same three line-based conditions whatever
                    // businessObject and forWorkflow are.
                    this.ConditionTypes = new List<RuleConditionTypeVM>
                    {
                        new RuleConditionTypeVM(RuleConditionType.HasAnyLine, localizer),
                        new RuleConditionTypeVM(RuleConditionType.HasAnyLineInState, localizer),
                        new RuleConditionTypeVM(RuleConditionType.HasPropertyValueInAnyLine, localizer)
                    };
                    break;
                case MHModule.Jobplanner:
                    // Jobplanner likewise ignores businessObject and forWorkflow and offers these
                    // job-level conditions on every call.
                    this.ConditionTypes = new List<RuleConditionTypeVM>
                    {
                        new RuleConditionTypeVM(RuleConditionType.HasAnyRecurrence, localizer),
                        new RuleConditionTypeVM(RuleConditionType.HasAnyMaintenanceStep, localizer),
                        new RuleConditionTypeVM(RuleConditionType.HasJobLinkedResolutionSessions, localizer),
                        new RuleConditionTypeVM(RuleConditionType.HasAnyMaintenanceStepWithPropertyValue, localizer),
                        new RuleConditionTypeVM(RuleConditionType.JobOccursWithinTimeBounds, localizer)
                    };
                    break;
                case MHModule.CostControl:
                    // CostControl is the only module besides HelpDesk that branches on
                    // businessObject: 9 yields one overhead-cost condition, 10 yields three ledger
                    // conditions, and anything else, null included, yields none.
                    if(businessObject == 9)
                    {
                        this.ConditionTypes = new List<RuleConditionTypeVM>
                        {
                            new RuleConditionTypeVM(RuleConditionType.HasOverheadCostType, localizer)
                        };
                    }
                    else if(businessObject == 10)
                    {
                        // HasLedgerFlag and the issue-ledger-record checks appear only in this
                        // list, while HasLedgerIncome and HasLedgerExpense belong to the general
                        // HelpDesk list instead.
                        this.ConditionTypes = new List<RuleConditionTypeVM>
                        {
                            new RuleConditionTypeVM(RuleConditionType.HasLedgerFlag, localizer),
                            new RuleConditionTypeVM(RuleConditionType.HasAnyIssueLedgerRecord, localizer),
                            new RuleConditionTypeVM(RuleConditionType.HasAnyIssueLedgerRecordOfTheType, localizer)
                        };
                    }
                    else
                    {
                        // An empty list rather than null keeps ConditionTypes assigned for
                        // callers; for example, CostControl with businessObject null or 8 ends
                        // here and the modal has nothing to offer.
                        this.ConditionTypes = new List<RuleConditionTypeVM>();
                    }
                    break;
                case MHModule.TelecomManagement:
                    // TelecomManagement offers device-monitoring conditions regardless of
                    // businessObject and forWorkflow.
                    this.ConditionTypes = new List<RuleConditionTypeVM>
                    {
                        new RuleConditionTypeVM (RuleConditionType.HasDeviceMonitoringFlag, localizer),
                        new RuleConditionTypeVM(RuleConditionType.HasDeviceSynchronizationId, localizer),
                        new RuleConditionTypeVM(RuleConditionType.HasMonitoringDevicesWithParametersForLastTime, localizer)
                    };
                    break;
                default:
                    // Any other MHModule value gets an empty list instead of null, which completes
                    // the guarantee that the full constructor always leaves ConditionTypes
                    // assigned.
                    this.ConditionTypes = new List<RuleConditionTypeVM>();
                    break;
            }
        }
    }
}
