/*
 * View model for issue-handling settings. Most members are flags for checks run before closing an
 * issue, rules for work log entries and when to reopen the issue change form. Alongside them sit a
 * numbering mask, default ad hoc approval form ids and notification template ids for info panels.
 * Two lists of user-group ids sit beside the closing checks whose names they repeat.
 */
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings
{
    public class IssueGeneralConfigurationVM
    {
        [Display(Name = "Suggest present day work log completion before closing")]
        public bool SuggestPresentDayWorkLogCompletionBeforeClosing { get; set; }


        [Display(Name = "Disable worklog work date update in issue")]
        public bool DisableWorkLogWorkDateUpdateInIssue { get; set; }


        /// <summary>
        /// The unit is minutes, as the property name says; the label omits it.
        /// </summary>
        [Display(Name = "SLA update interval")]
        public int SLAUpdateMinuts { get; set; }


        [Display(Name = "Check assignee condition before closing")]
        public bool CheckAssigneeConditionBeforeClosing { get; set; }


        [Display(Name = "Check open child issue condition before closing")]
        public bool CheckOpenChildIssueConditionBeforeClosing { get; set; }


        [Display(Name = "Check work log completion before closing")]
        public bool CheckWorkLogCompletionBeforeClosing { get; set; }


        [Display(Name = "Allow work log entry exceeding issue duration")]
        public bool AllowWorkLogEntryExceedingIssueDuration { get; set; }


        /// <summary>
        /// Nullable, unlike SLAUpdateMinuts, so the field can be left without a value.
        /// </summary>
        [Display(Name = "Worklog max continous work entry (minutes)")]
        public int? WorkLogMaxContinousWorkEntryMinutesClosing { get; set; }


        /// <summary>
        /// An enum from Pelbefen.Shared, so the form posts one of its member values.
        /// </summary>
        [Display(Name = "Worklog entry worktime mask")]
        public WorkLogEntryWorkTimeMask WorkLogEntryWorkTimeMask { get; set; }


        [Display(Name = "Worklog entry required worklog type")]
        public bool WorkLogEntryRequiredWorkLogType { get; set; }


        [Display(Name = "Ability to enter work time to billing")]
        public bool AbilityToEnterWorkTimeToBilling { get; set; }


        [Display(Name = "Ability to change organization contract billing rate unit multiplier")]
        public bool AbilityToChangeOrganizationContractBillingRateUnitMultiplier { get; set; }


        [Display(Name = "Completion of the change issue form before do action is required")]
        public bool CompletionOfIssueChangeFormBeforeDoActionIsRequired { get; set; }


        [Display(Name = "Show issue change form after set issue status")]
        public bool ShowIssueChangeFormAfterSetIssueStatus { get; set; }


        [Display(Name = "Show issue change form after set issue priority")]
        public bool ShowIssueChangeFormAfterSetIssuePriority { get; set; }


        [Display(Name = "Show issue change form after set issue assignee group")]
        public bool ShowIssueChangeFormAfterSetIssueAssigneeGroup { get; set; }


        [Display(Name = "Show issue change form after set issue assignee person")]
        public bool ShowIssueChangeFormAfterSetIssueAssigneePerson { get; set; }


        [Display(Name = "Check approval condition before closing")]
        public bool CheckApprovalConditionBeforeClosing { get; set; }


        /// <summary>
        /// The label speaks of an assigned reporter while the name says reporter assignment;
        /// binding uses the name.
        /// </summary>
        [Display(Name = "Required assigned reporter to issue before issue closing")]
        public bool CheckReporterAssignmentBeforeClosing { get; set; }


        /// <summary>
        /// The label says checklist items while the name says task templates; views and binding
        /// refer to the name, not the label.
        /// </summary>
        [Display(Name = "Require completion of all checklist items before issue closing")]
        public bool CheckNotCompletedTaskTemplatesBeforeClosing { get; set; }


        [Display(Name = "Auto refresh issue list")]
        public bool AutoRefreshIssueList { get; set; }


        [Display(Name = "Update categories in entire configuration after changed")]
        public bool UpdateCategoriesInEntireConfigurationAfterChanged { get; set; }


        [Display(Name = "Update knowledge base categories in entire configuration after changed")]
        public bool UpdateKnowledgeBaseCategoriesInEntireConfigurationAfterChanged { get; set; }


        [Display(Name = "Issue number mask")]
        public string IssueNumberMask { get; set; }


        [Display(Name = "Inherit the permissions of substituted person")]
        public bool InheritThePermissiosOfSubstitutedPerson { get; set; }


        /// <summary>
        /// Nullable Guids, so no default acceptance or rejection form needs to be selected.
        /// </summary>
        [Display(Name = "Default selected ad hoc approval acceptance form")]
        public Guid? DefaultSelectedAdHocApprovalAcceptanceFormId { get; set; }


        [Display(Name = "Default selected ad hoc approval rejection form")]
        public Guid? DefaultSelectedAdHocApprovalRejectionFormId { get; set; }


        [Display(Name = "Automatic adding generated protocols as ticket attachments")]
        public bool AutomaticAddingGeneratedProtocolsAsIssueAttachmentsEnabled { get; set; }


        /// <summary>
        /// Although labelled as info panels, these four ids are notification template ids; each is
        /// nullable, so any of them may be left unset.
        /// </summary>
        [Display(Name = "Info panel after ticket creation instead of redirect (for agent)")]
        public Guid? ShowInfoPanelOnIssueCreateInsteadOfRedirectForAgentNotificationTemplateId { get; set; }

        [Display(Name = "Info panel after ticket creation instead of redirect (for non-agent)")]
        public Guid? ShowInfoPanelOnIssueCreateInsteadOfRedirectForNonAgentNotificationTemplateId { get; set; }


        [Display(Name = "Info panel after confirming ticket approval")]
        public Guid? ShowInfoPanelOnAcceptIssueApprovalNotificationTemplateId { get; set; }


        [Display(Name = "Info panel after rejecting ticket approval")]
        public Guid? ShowInfoPanelOnRejectIssueApprovalNotificationTemplateId { get; set; }

        /// <summary>
        /// User-group ids matching SuggestPresentDayWorkLogCompletionBeforeClosing by name;
        /// initialised so a new instance never holds null.
        /// </summary>
        public List<Guid> ExcludeUserGroupsFromSuggestPresentDayWorkLogCompletionBeforeClosing { get; set; } = new();

        /// <summary>
        /// Same for CheckWorkLogCompletionBeforeClosing; also starts empty rather than null.
        /// </summary>
        public List<Guid> ExcludeUserGroupsFromCheckWorkLogCompletionBeforeClosing { get; set; } = new();
    }

}
