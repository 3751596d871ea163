/*
 * Answers the MediatR query for general issue settings by reading each stored configuration value
 * through the injected DAOContext and packing them into one IssueGeneralConfigurationDto. Handle
 * awaits every read in turn, then converts the raw values in a single object initializer. Flag
 * rows become booleans, numeric rows become ints or an enum, semicolon lists become GUID lists,
 * and id strings become nullable GUIDs. Most missing or unparsable values fall back to per-field
 * defaults, but a malformed entry in either semicolon list throws instead. The DTO is returned as
 * the only element of the result's Data list.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Configuration;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;

namespace Pelbefen.BusinessLogic.Settings.Configuration.QueryHandlers
{
    /// <summary>
    /// MediatR dispatches GetIssueGeneralConfigurationQuery to this handler; it keeps no state
    /// besides the context, so each call runs every read again through that context.
    /// </summary>
    public class GetIssueGeneralConfigurationQueryHandler : IRequestHandler<GetIssueGeneralConfigurationQuery, ICommandResult>
    {
        /// <summary>
        /// The only dependency; every setting in Handle is read through its Configuration member.
        /// </summary>
        readonly DAOContext context;

        public GetIssueGeneralConfigurationQueryHandler(DAOContext context)
        {
            this.context = context;
        }

        /// <summary>
        /// Works in two phases: first the awaited reads, each finishing before the next starts,
        /// then one synchronous mapping into the DTO. GetByKey hands back rows that the mapping
        /// inspects itself, while GetValueByKey and GetBoolValue take a fallback argument and
        /// return a string or bool directly.
        /// </summary>
        public async Task<ICommandResult> Handle(GetIssueGeneralConfigurationQuery request, CancellationToken cancellationToken)
        {
            // With no row, this flag maps to true.
            var suggestPresentDayWorkLogCompletionBeforeClosing = (await context.Configuration.GetByKey(ConfigurationKey.SuggestPresentDayWorkLogCompletionBeforeClosing)).Data;
            // With no row, this flag maps to false.
            var disableWorkLogWorkDateUpdateInIssue = (await context.Configuration.GetByKey(ConfigurationKey.DisableWorkLogWorkDateUpdateInIssue)).Data;
            // With no row, this and the next flag map to true, unlike most row-based flags here,
            // which map to false.
            var checkAssigneeConditionBeforeClosing = (await context.Configuration.GetByKey(ConfigurationKey.CheckAssigneeConditionBeforeClosing)).Data;
            var checkOpenChildIssueConditionBeforeClosing = (await context.Configuration.GetByKey(ConfigurationKey.CheckOpenChildIssueConditionBeforeClosing)).Data;
            // With no row, this flag maps to false; the same holds for the flag read on the next
            // line.
            var checkWorkLogCompletionBeforeClosing = (await context.Configuration.GetByKey(ConfigurationKey.CheckWorkLogCompletionBeforeClosing)).Data;
            var allowWorkLogEntryExceedingIssueDuration = (await context.Configuration.GetByKey(ConfigurationKey.AllowWorkLogEntryExceedingIssueDuration)).Data;
            // Read as rows. When there is no row, or its value is not a number, the field
            // becomes 5.
            var slaUpdateMinuts = (await context.Configuration.GetByKey(ConfigurationKey.SLAUpdateMinuts)).Data;
            // Mapped to a nullable int. A missing row, or a value that int.TryParse rejects, gives
            // null rather than a number; for example "90" gives 90, while "90.5" or "" gives null.
            var workLogMaxContinousWorkEntryMinutesClosing = (await context.Configuration.GetByKey(ConfigurationKey.WorkLogMaxContinousWorkEntryMinutesClosing)).Data;
            // Mapped by parsing the first row's Value as an int and casting it to
            // WorkLogEntryWorkTimeMask. The cast accepts any int, including one with no named
            // member, so "3" gives (WorkLogEntryWorkTimeMask)3. A missing row or non-numeric text
            // gives WorkLogEntryWorkTimeMask.None.
            var workLogEntryWorkTimeMask = (await context.Configuration.GetByKey(ConfigurationKey.WorkLogEntryWorkTimeMask)).Data;
            // This flag and the next six row-based flags, through
            // CheckApprovalConditionBeforeClosing, map to false when no row exists.
            var completionOfIssueChangeFormBeforeDoActionIsRequired = (await context.Configuration.GetByKey(ConfigurationKey.CompletionOfIssueChangeFormBeforeDoActionIsRequired)).Data;
            var showIssueChangeFormAfterSetIssueStatus = (await context.Configuration.GetByKey(ConfigurationKey.ShowIssueChangeFormAfterSetIssueStatus)).Data;
            var showIssueChangeFormAfterSetIssuePriority = (await context.Configuration.GetByKey(ConfigurationKey.ShowIssueChangeFormAfterSetIssuePriority)).Data;
            var showIssueChangeFormAfterSetIssueAssigneeGroup = (await context.Configuration.GetByKey(ConfigurationKey.ShowIssueChangeFormAfterSetIssueAssigneeGroup)).Data;
            var showIssueChangeFormAfterSetIssueAssigneePerson = (await context.Configuration.GetByKey(ConfigurationKey.ShowIssueChangeFormAfterSetIssueAssigneePerson)).Data;
            var autoRefreshIssueList = (await context.Configuration.GetByKey(ConfigurationKey.AutoRefreshIssueList)).Data;
            var checkApprovalConditionBeforeClosing = (await context.Configuration.GetByKey(ConfigurationKey.CheckApprovalConditionBeforeClosing)).Data;
            // The fallback passed is "FALSE", because false.ToString() is "False" and is then
            // upper-cased. Unlike the row-based flags, the mapping upper-cases both sides, so
            // "true", "True" and "TRUE" all count as true. Anything else, such as "yes" or "1",
            // counts as false.
            var checkReporterAssignmentBeforeClosing = await context.Configuration.GetValueByKey(ConfigurationKey.CheckReporterAssignmentBeforeClosing, false.ToString().ToUpper());
            // Compared in the same case-insensitive way as the previous flag, with the same
            // fallback.
            var checkNotCompletedTaskTemplatesBeforeClosing = await context.Configuration.GetValueByKey(ConfigurationKey.CheckNotCompletedTaskTemplatesBeforeClosing, false.ToString().ToUpper());
            // Holds user group ids separated by ';'. The mapping splits on ';', drops empty or
            // whitespace pieces, and parses the rest with Guid.Parse, so "A;;B;" with A and B
            // valid GUID strings yields two GUIDs. The empty fallback yields an empty list. A
            // piece that is not a valid GUID makes Guid.Parse throw, so Handle ends with that
            // exception instead of a result.
            var excludeUserGroupsFromSuggestPresentDayWorkLogCompletionBeforeClosing = await context.Configuration.GetValueByKey(ConfigurationKey.ExcludeUserGroupsFromSuggestPresentDayWorkLogCompletionBeforeClosing, "");
            // Turned into a GUID list exactly like the previous setting, with the same exception
            // on a malformed piece.
            var excludeUserGroupsFromCheckWorkLogCompletionBeforeClosing = await context.Configuration.GetValueByKey(ConfigurationKey.ExcludeUserGroupsFromCheckWorkLogCompletionBeforeClosing, "");
            // GetBoolValue already returns a bool, so this value and the next two go into the DTO
            // unchanged; the second argument is the fallback passed to it.
            var updateCategoriesInEntireConfigurationAfterChanged = await context.Configuration.GetBoolValue(ConfigurationKey.UpdateCategoriesInEntireConfigurationAfterChanged, false);
            var updateKnowledgeBaseCategoriesInEntireConfigurationAfterChanged = await context.Configuration.GetBoolValue(ConfigurationKey.UpdateKnowledgeBaseCategoriesInEntireConfigurationAfterChanged, false);
            var inheritThePermissiosOfSubstitutedPerson = await context.Configuration.GetBoolValue(ConfigurationKey.InheritThePermissiosOfSubstitutedPerson, false);
            // Copied to the DTO as a plain string, with no parsing or validation.
            var issueNumberMask = await context.Configuration.GetValueByKey(ConfigurationKey.IssueNumberMask, string.Empty);
            // Keyed by a string literal rather than a ConfigurationKey member, so the literal must
            // match the stored key exactly. The mapping turns the text into a nullable GUID with
            // Guid.TryParse: the empty fallback or any malformed text becomes null rather than an
            // error.
            var defaultSelectedAdHocApprovalAcceptanceFormId = await context.Configuration.GetValueByKey("DefaultSelectedAdHocApprovalAcceptanceFormId", "");
            // Also keyed by a literal and mapped through Guid.TryParse, so an empty or malformed
            // value becomes null.
            var defaultSelectedAdHocApprovalRejectionFormId = await context.Configuration.GetValueByKey("DefaultSelectedAdHocApprovalRejectionFormId", "");
            // The stored key carries a ServiceDesk prefix that the DTO property lacks. This is the
            // only fallback argument in Handle that is true.
            var automaticAddingGeneratedProtocolsAsIssueAttachmentsEnabled = await context.Configuration.GetBoolValue("ServiceDeskAutomaticAddingGeneratedProtocolsAsIssueAttachmentsEnabled", true);
            // Passed to the DTO unchanged, like the other GetBoolValue reads.
            var workLogEntryRequiredWorkLogType = await context.Configuration.GetBoolValue(ConfigurationKey.WorkLogEntryRequiredWorkLogType, false);
            var abilityToEnterWorkTimeToBilling = await context.Configuration.GetBoolValue(ConfigurationKey.AbilityToEnterWorkTimeToBilling, false);
            var abilityToChangeOrganizationContractBillingRateUnitMultiplier = await context.Configuration.GetBoolValue(ConfigurationKey.AbilityToChangeOrganizationContractBillingRateUnitMultiplier, false);
            // This template id and the next three are mapped through Guid.TryParse like the
            // approval form ids, so an empty fallback or malformed text gives null.
            var showInfoPanelOnIssueCreateInsteadOfRedirectForAgentNotificationTemplateId = await context.Configuration.GetValueByKey(ConfigurationKey.ShowInfoPanelOnIssueCreateInsteadOfRedirectForAgentNotificationTemplateId, "");
            var showInfoPanelOnIssueCreateInsteadOfRedirectForNonAgentNotificationTemplateId = await context.Configuration.GetValueByKey(ConfigurationKey.ShowInfoPanelOnIssueCreateInsteadOfRedirectForNonAgentNotificationTemplateId, "");
            var showInfoPanelOnAcceptIssueApprovalNotificationTemplateId = await context.Configuration.GetValueByKey(ConfigurationKey.ShowInfoPanelOnAcceptIssueApprovalNotificationTemplateId, "");
            var showInfoPanelOnRejectIssueApprovalNotificationTemplateId = await context.Configuration.GetValueByKey(ConfigurationKey.ShowInfoPanelOnRejectIssueApprovalNotificationTemplateId, "");

            // Data is a list holding exactly one DTO, and CommandStatus is OK whenever
            // construction completes. Parse problems in the other settings show up only as default
            // values, so the semicolon lists are the only part of the mapping that can throw here.
            var result = new CommandResult()
            {
                Data = new List<IssueGeneralConfigurationDto>()
                {
                    new IssueGeneralConfigurationDto()
                    {
                        // Row-based flags share one pattern: no row gives the per-field default;
                        // otherwise only the first row's Value is read. It counts as true only
                        // when it equals true.ToString(), which is "True", and the match is
                        // case-sensitive, so "true" or "TRUE" map to false.
                        SuggestPresentDayWorkLogCompletionBeforeClosing = !suggestPresentDayWorkLogCompletionBeforeClosing.Any() ? true : suggestPresentDayWorkLogCompletionBeforeClosing.First().Value == true.ToString(),
                        DisableWorkLogWorkDateUpdateInIssue = !disableWorkLogWorkDateUpdateInIssue.Any() ? false : disableWorkLogWorkDateUpdateInIssue.First().Value == true.ToString(),
                        CheckAssigneeConditionBeforeClosing = !checkAssigneeConditionBeforeClosing.Any() ? true : checkAssigneeConditionBeforeClosing.First().Value == true.ToString(),
                        CheckOpenChildIssueConditionBeforeClosing = !checkOpenChildIssueConditionBeforeClosing.Any() ? true : checkOpenChildIssueConditionBeforeClosing.First().Value == true.ToString(),
                        CheckWorkLogCompletionBeforeClosing = !checkWorkLogCompletionBeforeClosing.Any() ? false : checkWorkLogCompletionBeforeClosing.First().Value == true.ToString(),
                        WorkLogMaxContinousWorkEntryMinutesClosing = !workLogMaxContinousWorkEntryMinutesClosing.Any() || !int.TryParse(workLogMaxContinousWorkEntryMinutesClosing.First().Value, out int wlmcwem) ? null : wlmcwem,
                        WorkLogEntryWorkTimeMask = workLogEntryWorkTimeMask.Any() && int.TryParse(workLogEntryWorkTimeMask.First().Value, out int wlewtm) ? (WorkLogEntryWorkTimeMask)wlewtm : WorkLogEntryWorkTimeMask.None,
                        SLAUpdateMinuts = slaUpdateMinuts.Any() && int.TryParse(slaUpdateMinuts.First().Value, out int slaum) ? slaum : 5,
                        CompletionOfIssueChangeFormBeforeDoActionIsRequired = !completionOfIssueChangeFormBeforeDoActionIsRequired.Any() ? false : completionOfIssueChangeFormBeforeDoActionIsRequired.First().Value == true.ToString(),
                        ShowIssueChangeFormAfterSetIssueStatus = !showIssueChangeFormAfterSetIssueStatus.Any() ? false : showIssueChangeFormAfterSetIssueStatus.First().Value == true.ToString(),
                        ShowIssueChangeFormAfterSetIssuePriority = !showIssueChangeFormAfterSetIssuePriority.Any() ? false : showIssueChangeFormAfterSetIssuePriority.First().Value == true.ToString(),
                        ShowIssueChangeFormAfterSetIssueAssigneeGroup = !showIssueChangeFormAfterSetIssueAssigneeGroup.Any() ? false : showIssueChangeFormAfterSetIssueAssigneeGroup.First().Value == true.ToString(),
                        ShowIssueChangeFormAfterSetIssueAssigneePerson = !showIssueChangeFormAfterSetIssueAssigneePerson.Any() ? false : showIssueChangeFormAfterSetIssueAssigneePerson.First().Value == true.ToString(),
                        AutoRefreshIssueList = !autoRefreshIssueList.Any() ? false : autoRefreshIssueList.First().Value == true.ToString(),
                        CheckApprovalConditionBeforeClosing = !checkApprovalConditionBeforeClosing.Any() ? false : checkApprovalConditionBeforeClosing.First().Value == true.ToString(),
                        CheckReporterAssignmentBeforeClosing = checkReporterAssignmentBeforeClosing.ToUpper() == true.ToString().ToUpper(),
                        CheckNotCompletedTaskTemplatesBeforeClosing = checkNotCompletedTaskTemplatesBeforeClosing.ToUpper() == true.ToString().ToUpper(),
                        AllowWorkLogEntryExceedingIssueDuration = !allowWorkLogEntryExceedingIssueDuration.Any() ? false : allowWorkLogEntryExceedingIssueDuration.First().Value == true.ToString(),
                        WorkLogEntryRequiredWorkLogType = workLogEntryRequiredWorkLogType,
                        ExcludeUserGroupsFromSuggestPresentDayWorkLogCompletionBeforeClosing = excludeUserGroupsFromSuggestPresentDayWorkLogCompletionBeforeClosing.Split(';').Where(x => !string.IsNullOrWhiteSpace(x)).Select(x => Guid.Parse(x)).ToList(),
                        ExcludeUserGroupsFromCheckWorkLogCompletionBeforeClosing = excludeUserGroupsFromCheckWorkLogCompletionBeforeClosing.Split(';').Where(x => !string.IsNullOrWhiteSpace(x)).Select(x => Guid.Parse(x)).ToList(),
                        UpdateCategoriesInEntireConfigurationAfterChanged = updateCategoriesInEntireConfigurationAfterChanged,
                        UpdateKnowledgeBaseCategoriesInEntireConfigurationAfterChanged = updateKnowledgeBaseCategoriesInEntireConfigurationAfterChanged,
                        InheritThePermissiosOfSubstitutedPerson = inheritThePermissiosOfSubstitutedPerson,
                        IssueNumberMask = issueNumberMask,
                        DefaultSelectedAdHocApprovalAcceptanceFormId = Guid.TryParse(defaultSelectedAdHocApprovalAcceptanceFormId, out var aafid) ? aafid : (Guid?)null,
                        DefaultSelectedAdHocApprovalRejectionFormId = Guid.TryParse(defaultSelectedAdHocApprovalRejectionFormId, out var arfid) ? arfid : (Guid?)null,
                        AutomaticAddingGeneratedProtocolsAsIssueAttachmentsEnabled = automaticAddingGeneratedProtocolsAsIssueAttachmentsEnabled,
                        AbilityToEnterWorkTimeToBilling = abilityToEnterWorkTimeToBilling,
                        AbilityToChangeOrganizationContractBillingRateUnitMultiplier = abilityToChangeOrganizationContractBillingRateUnitMultiplier,
                        ShowInfoPanelOnIssueCreateInsteadOfRedirectForAgentNotificationTemplateId = Guid.TryParse(showInfoPanelOnIssueCreateInsteadOfRedirectForAgentNotificationTemplateId, out var shifictaid) ? shifictaid : (Guid?)null,
                        ShowInfoPanelOnIssueCreateInsteadOfRedirectForNonAgentNotificationTemplateId = Guid.TryParse(showInfoPanelOnIssueCreateInsteadOfRedirectForNonAgentNotificationTemplateId, out var shifictanaid) ? shifictanaid : (Guid?)null,
                        ShowInfoPanelOnAcceptIssueApprovalNotificationTemplateId = Guid.TryParse(showInfoPanelOnAcceptIssueApprovalNotificationTemplateId, out var shifiaiantid) ? shifiaiantid : (Guid?)null,
                        ShowInfoPanelOnRejectIssueApprovalNotificationTemplateId = Guid.TryParse(showInfoPanelOnRejectIssueApprovalNotificationTemplateId, out var shifiriatid) ? shifiriatid : (Guid?)null
                    }
                },
                CommandStatus = ResultStatus.OK
            };

            // Nothing in Handle catches exceptions, so a failed read or a Guid.Parse error
            // propagates to the code that sent the query instead of yielding a non-OK status.
            return result;
        }
    }
}
