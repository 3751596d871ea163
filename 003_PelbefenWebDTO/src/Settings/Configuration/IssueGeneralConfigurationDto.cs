/*
 * Converts a flat string dictionary of issue settings into typed properties and back. FromValues
 * reads each key and turns its text into a boolean, integer, enum, nullable GUID or GUID list.
 * When a key is absent it falls back to a value chosen per property. GetValues walks the
 * properties and yields a key/value pair for each one, formatted the way FromValues parses it. The
 * two methods share nothing but the properties. Most keys come from ConfigurationKey, but three
 * are string literals that both methods must spell identically.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelbefen.Shared;

namespace Pelbefen.Web.DTO.Settings.Configuration;

/// <summary>
/// Inherits GetValues from ConfigurationModelDto and overrides it, so callers can flatten this type
/// the same way as the other configuration types.
/// </summary>
public class IssueGeneralConfigurationDto : ConfigurationModelDto
{
    /// <summary>
    /// Stored as one semicolon-separated string of GUIDs. Starting with an empty list means
    /// string.Join in GetValues has a list to join even when the instance was not built by
    /// FromValues.
    /// </summary>
    public List<Guid> ExcludeUserGroupsFromSuggestPresentDayWorkLogCompletionBeforeClosing { get; set; } = new List<Guid>();

    /// <summary>
    /// Persisted the same way as the list above: GUIDs joined and split on ";".
    /// </summary>
    public List<Guid> ExcludeUserGroupsFromCheckWorkLogCompletionBeforeClosing { get; set; } = new List<Guid>();

    /// <summary>
    /// Like every bool here, this reads as true only from the exact text "True" and is written back
    /// with bool.ToString(), which produces "True" or "False".
    /// </summary>
    public bool SuggestPresentDayWorkLogCompletionBeforeClosing { get; set; }

    public bool DisableWorkLogWorkDateUpdateInIssue { get; set; }

    public bool CheckAssigneeConditionBeforeClosing { get; set; }

    public bool CheckOpenChildIssueConditionBeforeClosing { get; set; }

    public bool AllowWorkLogEntryExceedingIssueDuration { get; set; }

    public bool CheckWorkLogCompletionBeforeClosing { get; set; }

    /// <summary>
    /// Null means no value. GetValues writes null as an empty string, which FromValues' TryParse
    /// rejects, so null survives a save and reload.
    /// </summary>
    public int? WorkLogMaxContinousWorkEntryMinutesClosing { get; set; }

    /// <summary>
    /// Stored as its integer value, not its name. Missing or unparseable text becomes 0.
    /// </summary>
    public WorkLogEntryWorkTimeMask WorkLogEntryWorkTimeMask { get; set; }

    public bool WorkLogEntryRequiredWorkLogType { get; set; }

    public bool AbilityToEnterWorkTimeToBilling { get; set; }

    public bool AbilityToChangeOrganizationContractBillingRateUnitMultiplier { get; set; }

    /// <summary>
    /// FromValues falls back to 5 when the key is absent.
    /// </summary>
    public int SLAUpdateMinuts { get; set; }


    public bool CompletionOfIssueChangeFormBeforeDoActionIsRequired { get; set; }

    public bool ShowIssueChangeFormAfterSetIssueStatus { get; set; }

    public bool ShowIssueChangeFormAfterSetIssuePriority { get; set; }

    public bool ShowIssueChangeFormAfterSetIssueAssigneeGroup { get; set; }

    public bool ShowIssueChangeFormAfterSetIssueAssigneePerson { get; set; }

    public bool AutoRefreshIssueList { get; set; }

    public bool CheckApprovalConditionBeforeClosing { get; set; }

    public bool CheckReporterAssignmentBeforeClosing { get; set; }

    public bool CheckNotCompletedTaskTemplatesBeforeClosing { get; set; }

    public bool UpdateCategoriesInEntireConfigurationAfterChanged { get; set; }
    public bool UpdateKnowledgeBaseCategoriesInEntireConfigurationAfterChanged { get; set; }

    public bool InheritThePermissiosOfSubstitutedPerson { get; set; }

    /// <summary>
    /// FromValues sets this to an empty string when its key is absent.
    /// </summary>
    public string IssueNumberMask { get; set; }

    /// <summary>
    /// Stored under a literal key equal to the property name, not a ConfigurationKey constant. Null
    /// when the key is missing or the text is not a valid GUID.
    /// </summary>
    public Guid? DefaultSelectedAdHocApprovalAcceptanceFormId { get; set; }

    public Guid? DefaultSelectedAdHocApprovalRejectionFormId { get; set; }

    /// <summary>
    /// Persisted under the literal key
    /// "ServiceDeskAutomaticAddingGeneratedProtocolsAsIssueAttachmentsEnabled", whose prefix
    /// differs from the property name. FromValues and GetValues must both use that exact text.
    /// </summary>
    public bool AutomaticAddingGeneratedProtocolsAsIssueAttachmentsEnabled { get; set; }

    /// <summary>
    /// This and the next three template identifiers parse like the form identifiers above: null
    /// unless the stored text is a valid GUID.
    /// </summary>
    public Guid? ShowInfoPanelOnIssueCreateInsteadOfRedirectForAgentNotificationTemplateId { get; set; }

    public Guid? ShowInfoPanelOnIssueCreateInsteadOfRedirectForNonAgentNotificationTemplateId { get; set; }

    public Guid? ShowInfoPanelOnAcceptIssueApprovalNotificationTemplateId { get; set; }

    public Guid? ShowInfoPanelOnRejectIssueApprovalNotificationTemplateId { get; set; }

    /// <summary>
    /// Builds a new instance from stored text; the dictionary itself is only read. Booleans compare
    /// against true.ToString(), so only "True" gives true, while "true", "1" or a missing key give
    /// false. Most absent keys fall back without throwing. The Parse calls (SLAUpdateMinuts and the
    /// two group lists) still throw on text that is present but malformed.
    /// </summary>
    public static IssueGeneralConfigurationDto FromValues(Dictionary<string, string> values)
    {
        // Inside this initializer, int.Parse throws FormatException for present non-numeric SLA
        // text such as "abc". Only an absent key takes the "5" default, so "10" gives 10 and a
        // missing key gives 5.
        IssueGeneralConfigurationDto issueGeneralConfigurationDto = new IssueGeneralConfigurationDto
        {
            SuggestPresentDayWorkLogCompletionBeforeClosing = values.GetValueOrDefault(ConfigurationKey.SuggestPresentDayWorkLogCompletionBeforeClosing) == true.ToString(),
            DisableWorkLogWorkDateUpdateInIssue = values.GetValueOrDefault(ConfigurationKey.DisableWorkLogWorkDateUpdateInIssue) == true.ToString(),
            CheckAssigneeConditionBeforeClosing = values.GetValueOrDefault(ConfigurationKey.CheckAssigneeConditionBeforeClosing) == true.ToString(),
            CheckOpenChildIssueConditionBeforeClosing = values.GetValueOrDefault(ConfigurationKey.CheckOpenChildIssueConditionBeforeClosing) == true.ToString(),
            CheckWorkLogCompletionBeforeClosing = values.GetValueOrDefault(ConfigurationKey.CheckWorkLogCompletionBeforeClosing) == true.ToString(),
            AllowWorkLogEntryExceedingIssueDuration = values.GetValueOrDefault(ConfigurationKey.AllowWorkLogEntryExceedingIssueDuration) == true.ToString(),
            SLAUpdateMinuts = int.Parse(values.GetValueOrDefault(ConfigurationKey.SLAUpdateMinuts, "5"))
        };
        // A missing key gives "", which splits into nothing and yields an empty list.
        // RemoveEmptyEntries drops blank pieces, so "a;;b" yields two pieces. Each piece then goes
        // through Guid.Parse, which throws on text that is not a GUID.
        issueGeneralConfigurationDto.ExcludeUserGroupsFromSuggestPresentDayWorkLogCompletionBeforeClosing = values.GetValueOrDefault(ConfigurationKey.ExcludeUserGroupsFromSuggestPresentDayWorkLogCompletionBeforeClosing, "").Split(";", StringSplitOptions.RemoveEmptyEntries).Select(x => Guid.Parse(x)).ToList();
        issueGeneralConfigurationDto.ExcludeUserGroupsFromCheckWorkLogCompletionBeforeClosing = values.GetValueOrDefault(ConfigurationKey.ExcludeUserGroupsFromCheckWorkLogCompletionBeforeClosing, "").Split(";", StringSplitOptions.RemoveEmptyEntries).Select(x => Guid.Parse(x)).ToList();
        // The "null" default is just text TryParse cannot read. So a missing key, an empty string
        // or "abc" all give null, while "90" gives 90.
        issueGeneralConfigurationDto.WorkLogMaxContinousWorkEntryMinutesClosing = int.TryParse(values.GetValueOrDefault(ConfigurationKey.WorkLogMaxContinousWorkEntryMinutesClosing, "null"), out var maxContinousMinutes) ? maxContinousMinutes : null;
        // Casts the parsed integer straight to the enum. For example "3" becomes
        // (WorkLogEntryWorkTimeMask)3, and a missing or unreadable value becomes 0.
        issueGeneralConfigurationDto.WorkLogEntryWorkTimeMask = (WorkLogEntryWorkTimeMask)(int.TryParse(values.GetValueOrDefault(ConfigurationKey.WorkLogEntryWorkTimeMask, "0"), out var workTimeMask) ? workTimeMask : 0);
        // The same exact-"True" test as the booleans in the initializer, applied to the remaining
        // flags.
        issueGeneralConfigurationDto.WorkLogEntryRequiredWorkLogType = values.GetValueOrDefault(ConfigurationKey.WorkLogEntryRequiredWorkLogType) == true.ToString();
        issueGeneralConfigurationDto.AbilityToEnterWorkTimeToBilling = values.GetValueOrDefault(ConfigurationKey.AbilityToEnterWorkTimeToBilling) == true.ToString();
        issueGeneralConfigurationDto.AbilityToChangeOrganizationContractBillingRateUnitMultiplier = values.GetValueOrDefault(ConfigurationKey.AbilityToChangeOrganizationContractBillingRateUnitMultiplier) == true.ToString();
        issueGeneralConfigurationDto.CompletionOfIssueChangeFormBeforeDoActionIsRequired = values.GetValueOrDefault(ConfigurationKey.CompletionOfIssueChangeFormBeforeDoActionIsRequired) == true.ToString();
        issueGeneralConfigurationDto.ShowIssueChangeFormAfterSetIssueStatus = values.GetValueOrDefault(ConfigurationKey.ShowIssueChangeFormAfterSetIssueStatus) == true.ToString();
        issueGeneralConfigurationDto.ShowIssueChangeFormAfterSetIssuePriority = values.GetValueOrDefault(ConfigurationKey.ShowIssueChangeFormAfterSetIssuePriority) == true.ToString();
        issueGeneralConfigurationDto.ShowIssueChangeFormAfterSetIssueAssigneeGroup = values.GetValueOrDefault(ConfigurationKey.ShowIssueChangeFormAfterSetIssueAssigneeGroup) == true.ToString();
        issueGeneralConfigurationDto.ShowIssueChangeFormAfterSetIssueAssigneePerson = values.GetValueOrDefault(ConfigurationKey.ShowIssueChangeFormAfterSetIssueAssigneePerson) == true.ToString();
        issueGeneralConfigurationDto.AutoRefreshIssueList = values.GetValueOrDefault(ConfigurationKey.AutoRefreshIssueList) == true.ToString();
        issueGeneralConfigurationDto.CheckApprovalConditionBeforeClosing = values.GetValueOrDefault(ConfigurationKey.CheckApprovalConditionBeforeClosing) == true.ToString();
        issueGeneralConfigurationDto.CheckReporterAssignmentBeforeClosing = values.GetValueOrDefault(ConfigurationKey.CheckReporterAssignmentBeforeClosing) == true.ToString();
        issueGeneralConfigurationDto.CheckNotCompletedTaskTemplatesBeforeClosing = values.GetValueOrDefault(ConfigurationKey.CheckNotCompletedTaskTemplatesBeforeClosing) == true.ToString();
        issueGeneralConfigurationDto.UpdateCategoriesInEntireConfigurationAfterChanged = values.GetValueOrDefault(ConfigurationKey.UpdateCategoriesInEntireConfigurationAfterChanged) == true.ToString();
        issueGeneralConfigurationDto.UpdateKnowledgeBaseCategoriesInEntireConfigurationAfterChanged = values.GetValueOrDefault(ConfigurationKey.UpdateKnowledgeBaseCategoriesInEntireConfigurationAfterChanged) == true.ToString();
        issueGeneralConfigurationDto.InheritThePermissiosOfSubstitutedPerson = values.GetValueOrDefault(ConfigurationKey.InheritThePermissiosOfSubstitutedPerson) == true.ToString();
        // Reads the literal key that GetValues writes, not a ConfigurationKey constant.
        issueGeneralConfigurationDto.AutomaticAddingGeneratedProtocolsAsIssueAttachmentsEnabled = values.GetValueOrDefault("ServiceDeskAutomaticAddingGeneratedProtocolsAsIssueAttachmentsEnabled") == true.ToString();
        // An absent key gives an empty string; a present key holding null stays null.
        issueGeneralConfigurationDto.IssueNumberMask = values.GetValueOrDefault(ConfigurationKey.IssueNumberMask, string.Empty);
        // The is-string pattern turns a missing key (null) into false before TryParse runs. Any
        // unparseable text also yields null, including the empty string GetValues writes for a
        // null identifier.
        issueGeneralConfigurationDto.DefaultSelectedAdHocApprovalAcceptanceFormId = ((values.GetValueOrDefault("DefaultSelectedAdHocApprovalAcceptanceFormId") is string acceptanceFormText && Guid.TryParse(acceptanceFormText, out var acceptanceFormId)) ? new Guid?(acceptanceFormId) : null);
        issueGeneralConfigurationDto.DefaultSelectedAdHocApprovalRejectionFormId = ((values.GetValueOrDefault("DefaultSelectedAdHocApprovalRejectionFormId") is string rejectionFormText && Guid.TryParse(rejectionFormText, out var rejectionFormId)) ? new Guid?(rejectionFormId) : null);
        // These four template identifiers follow the same null-or-valid-GUID rule through
        // ConfigurationKey constants.
        issueGeneralConfigurationDto.ShowInfoPanelOnIssueCreateInsteadOfRedirectForAgentNotificationTemplateId = ((values.GetValueOrDefault(ConfigurationKey.ShowInfoPanelOnIssueCreateInsteadOfRedirectForAgentNotificationTemplateId) is string agentTemplateText && Guid.TryParse(agentTemplateText, out var agentTemplateId)) ? new Guid?(agentTemplateId) : null);
        issueGeneralConfigurationDto.ShowInfoPanelOnIssueCreateInsteadOfRedirectForNonAgentNotificationTemplateId = ((values.GetValueOrDefault(ConfigurationKey.ShowInfoPanelOnIssueCreateInsteadOfRedirectForNonAgentNotificationTemplateId) is string nonAgentTemplateText && Guid.TryParse(nonAgentTemplateText, out var nonAgentTemplateId)) ? new Guid?(nonAgentTemplateId) : null);
        issueGeneralConfigurationDto.ShowInfoPanelOnAcceptIssueApprovalNotificationTemplateId = ((values.GetValueOrDefault(ConfigurationKey.ShowInfoPanelOnAcceptIssueApprovalNotificationTemplateId) is string acceptTemplateText && Guid.TryParse(acceptTemplateText, out var acceptTemplateId)) ? new Guid?(acceptTemplateId) : null);
        issueGeneralConfigurationDto.ShowInfoPanelOnRejectIssueApprovalNotificationTemplateId = ((values.GetValueOrDefault(ConfigurationKey.ShowInfoPanelOnRejectIssueApprovalNotificationTemplateId) is string rejectTemplateText && Guid.TryParse(rejectTemplateText, out var rejectTemplateId)) ? new Guid?(rejectTemplateId) : null);
        // Each call returns a new instance.
        return issueGeneralConfigurationDto;
    }

    /// <summary>
    /// Convert DTO to flat list of [key, value] pairs
    /// </summary>
    public override IEnumerable<ConfigurationDto> GetValues()
    {
        // This is an iterator, so nothing runs until the sequence is enumerated, and each
        // enumeration reads the property values as they are at that moment. It yields 34 pairs in
        // this fixed order, one per property. Bools format as "True" or "False", which is exactly
        // what FromValues tests for.
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.SuggestPresentDayWorkLogCompletionBeforeClosing,
            Value = SuggestPresentDayWorkLogCompletionBeforeClosing.ToString()
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.DisableWorkLogWorkDateUpdateInIssue,
            Value = DisableWorkLogWorkDateUpdateInIssue.ToString()
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.CheckAssigneeConditionBeforeClosing,
            Value = CheckAssigneeConditionBeforeClosing.ToString()
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.CheckOpenChildIssueConditionBeforeClosing,
            Value = CheckOpenChildIssueConditionBeforeClosing.ToString()
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.CheckWorkLogCompletionBeforeClosing,
            Value = CheckWorkLogCompletionBeforeClosing.ToString()
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.AllowWorkLogEntryExceedingIssueDuration,
            Value = AllowWorkLogEntryExceedingIssueDuration.ToString()
        };
        // Nullable ToString gives "" when there is no value: null writes "" and 90 writes "90".
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.WorkLogMaxContinousWorkEntryMinutesClosing,
            Value = WorkLogMaxContinousWorkEntryMinutesClosing.ToString()!
        };
        // Written as the underlying integer, for example "3", because FromValues reads it with
        // int.TryParse and would not accept an enum name.
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.WorkLogEntryWorkTimeMask,
            Value = ((int)WorkLogEntryWorkTimeMask).ToString()
        };
        // Written as plain digits, which int.Parse in FromValues reads back.
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.SLAUpdateMinuts,
            Value = SLAUpdateMinuts.ToString()
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.CompletionOfIssueChangeFormBeforeDoActionIsRequired,
            Value = CompletionOfIssueChangeFormBeforeDoActionIsRequired.ToString()
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.ShowIssueChangeFormAfterSetIssueStatus,
            Value = ShowIssueChangeFormAfterSetIssueStatus.ToString()
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.ShowIssueChangeFormAfterSetIssuePriority,
            Value = ShowIssueChangeFormAfterSetIssuePriority.ToString()
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.ShowIssueChangeFormAfterSetIssueAssigneeGroup,
            Value = ShowIssueChangeFormAfterSetIssueAssigneeGroup.ToString()
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.ShowIssueChangeFormAfterSetIssueAssigneePerson,
            Value = ShowIssueChangeFormAfterSetIssueAssigneePerson.ToString()
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.AutoRefreshIssueList,
            Value = AutoRefreshIssueList.ToString()
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.CheckApprovalConditionBeforeClosing,
            Value = CheckApprovalConditionBeforeClosing.ToString()
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.CheckReporterAssignmentBeforeClosing,
            Value = CheckReporterAssignmentBeforeClosing.ToString()
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.CheckNotCompletedTaskTemplatesBeforeClosing,
            Value = CheckNotCompletedTaskTemplatesBeforeClosing.ToString()
        };
        // Joins the GUIDs with ";", the separator FromValues splits on. An empty list writes "",
        // which reads back as an empty list.
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.ExcludeUserGroupsFromSuggestPresentDayWorkLogCompletionBeforeClosing,
            Value = string.Join(";", ExcludeUserGroupsFromSuggestPresentDayWorkLogCompletionBeforeClosing.Select((Guid x) => x.ToString()))
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.ExcludeUserGroupsFromCheckWorkLogCompletionBeforeClosing,
            Value = string.Join(";", ExcludeUserGroupsFromCheckWorkLogCompletionBeforeClosing.Select((Guid x) => x.ToString()))
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.UpdateCategoriesInEntireConfigurationAfterChanged,
            Value = UpdateCategoriesInEntireConfigurationAfterChanged.ToString()
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.UpdateKnowledgeBaseCategoriesInEntireConfigurationAfterChanged,
            Value = UpdateKnowledgeBaseCategoriesInEntireConfigurationAfterChanged.ToString()
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.InheritThePermissiosOfSubstitutedPerson,
            Value = InheritThePermissiosOfSubstitutedPerson.ToString()
        };
        // Written as is, so a null mask yields a null Value.
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.IssueNumberMask,
            Value = IssueNumberMask
        };
        // A null Guid? formats as "", which FromValues turns back into null. The key text must
        // match the literal used in FromValues.
        yield return new ConfigurationDto
        {
            Key = "DefaultSelectedAdHocApprovalAcceptanceFormId",
            Value = DefaultSelectedAdHocApprovalAcceptanceFormId.ToString() ?? ""
        };
        yield return new ConfigurationDto
        {
            Key = "DefaultSelectedAdHocApprovalRejectionFormId",
            Value = DefaultSelectedAdHocApprovalRejectionFormId.ToString() ?? ""
        };
        // Must stay in step with the literal key read in FromValues.
        yield return new ConfigurationDto
        {
            Key = "ServiceDeskAutomaticAddingGeneratedProtocolsAsIssueAttachmentsEnabled",
            Value = AutomaticAddingGeneratedProtocolsAsIssueAttachmentsEnabled.ToString()
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.WorkLogEntryRequiredWorkLogType,
            Value = WorkLogEntryRequiredWorkLogType.ToString()
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.AbilityToEnterWorkTimeToBilling,
            Value = AbilityToEnterWorkTimeToBilling.ToString()
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.AbilityToChangeOrganizationContractBillingRateUnitMultiplier,
            Value = AbilityToChangeOrganizationContractBillingRateUnitMultiplier.ToString()
        };
        // A null identifier writes "" here, just as the form identifiers do.
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.ShowInfoPanelOnIssueCreateInsteadOfRedirectForAgentNotificationTemplateId,
            Value = ShowInfoPanelOnIssueCreateInsteadOfRedirectForAgentNotificationTemplateId.ToString()
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.ShowInfoPanelOnIssueCreateInsteadOfRedirectForNonAgentNotificationTemplateId,
            Value = ShowInfoPanelOnIssueCreateInsteadOfRedirectForNonAgentNotificationTemplateId.ToString()
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.ShowInfoPanelOnAcceptIssueApprovalNotificationTemplateId,
            Value = ShowInfoPanelOnAcceptIssueApprovalNotificationTemplateId.ToString()
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.ShowInfoPanelOnRejectIssueApprovalNotificationTemplateId,
            Value = ShowInfoPanelOnRejectIssueApprovalNotificationTemplateId.ToString()
        };
    }
}
