/*
 * Gathers the text keys that name configuration entries, plus two fixed Guid values, in one static
 * class with no methods. Each member only supplies a fixed value. Changing a member's string
 * changes which key it names; renaming the member leaves the key as it was. The agent keys and the
 * few keys right after them are const, as are four later keys; every other member is static
 * readonly. That choice decides whether callers in other assemblies pick up a changed value
 * without being rebuilt. Nothing is reassigned after type initialization, so callers need no
 * particular order of calls.
 */
using System;

namespace Pelbefen.Shared
{
    /// <summary>
    /// Being static, the class cannot be instantiated or inherited, and every member is a public
    /// field fixed by its initializer. Most members hold a string equal to their own name, but
    /// several do not (DomainAccountsSSOOn, SLAUpdateMinuts, AnonymousPortalLogin, the
    /// identification parameters and one blocking-category key). When tracing where a setting is
    /// used, search for the string text as well as the member name.
    /// </summary>
    public static class ConfigurationKey
    {
        #region AgentDesktop
        public const string AgentDesktopPassword = "AgentDesktopPassword";
        public const string AgentDesktopAllowLegacyPasswordAuthentication = "AgentDesktopAllowLegacyPasswordAuthentication";

        /// <summary>
        /// Versions are kept in three parallel forms: a general one, a Linux Deb one and a Linux
        /// Tar one. The FileResourceId keys below repeat the same three forms, so a further package
        /// form would need a key in both groups to keep them matched.
        /// </summary>
        public const string AgentVersionCurrent = "AgentVersionCurrent";
        public const string AgentLinuxDebVersionCurrent = "AgentLinuxDebVersionCurrent";
        public const string AgentLinuxTarVersionCurrent = "AgentLinuxTarVersionCurrent";

        public const string AgentVersionFileResourceId = "AgentVersionFileResourceId";
        public const string AgentLinuxDebVersionFileResourceId = "AgentLinuxDebVersionFileResourceId";
        public const string AgentLinuxTarVersionFileResourceId = "AgentLinuxTarVersionFileResourceId";

        /// <summary>
        /// General agent keys group by a second word after the Agent prefix: UI, Connection,
        /// Service, Worktime and Diagnostics. Keep the same order of words when adding one, so that
        /// related keys sort and read together.
        /// </summary>
        public const string AgentGeneralUIEnabled = "AgentGeneralUIEnabled";
        public const string AgentGeneralUIStartupNotification = "AgentGeneralUIStartupNotification";
        public const string AgentGeneralConnectionServerPingInterval = "AgentGeneralConnectionServerPingInterval";
        public const string AgentGeneralServiceProcessKillPrevention = "AgentGeneralServiceProcessKillPrevention";
        public const string AgentGeneralServiceUninstallPrevention = "AgentGeneralServiceUninstallPrevention";
        public const string AgentGeneralServiceTurnOffPrevention = "AgentGeneralServiceTurnOffPrevention";
        /// <summary>
        /// Automatic restart and automatic shutdown each use the same three keys (Enabled, Interval
        /// and Time), so the two features are configured the same way.
        /// </summary>
        public const string AgentGeneralWorktimeAutomaticRestartEnabled = "AgentGeneralWorktimeAutomaticRestartEnabled";
        public const string AgentGeneralWorktimeAutomaticRestartInterval = "AgentGeneralWorktimeAutomaticRestartInterval";
        public const string AgentGeneralWorktimeAutomaticRestartTime = "AgentGeneralWorktimeAutomaticRestartTime";
        public const string AgentGeneralWorktimeAutomaticShutdownEnabled = "AgentGeneralWorktimeAutomaticShutdownEnabled";
        public const string AgentGeneralWorktimeAutomaticShutdownInterval = "AgentGeneralWorktimeAutomaticShutdownInterval";
        public const string AgentGeneralWorktimeAutomaticShutdownTime = "AgentGeneralWorktimeAutomaticShutdownTime";
        public const string AgentGeneralDiagnosticsDebugMode = "AgentGeneralDiagnosticsDebugMode";

        /// <summary>
        /// The scan groups are not uniform. Hardware and Software scans have only Interval and
        /// Time. File scans add Enabled and a Mask. Process scans have Enabled, Interval and a
        /// BlackList but no Time. System resources have only an Interval. Check which keys exist
        /// before assuming a group has a matching key.
        /// </summary>
        public const string AgentManagementHardwareScanInterval = "AgentManagementHardwareScanInterval";
        public const string AgentManagementHardwareScanTime = "AgentManagementHardwareScanTime";
        public const string AgentManagementSoftwareScanInterval = "AgentManagementSoftwareScanInterval";
        public const string AgentManagementSoftwareScanTime = "AgentManagementSoftwareScanTime";
        public const string AgentManagementFileScanEnabled = "AgentManagementFileScanEnabled";
        public const string AgentManagementFileScanInterval = "AgentManagementFileScanInterval";
        public const string AgentManagementFileScanTime = "AgentManagementFileScanTime";
        public const string AgentManagementFileScanMask = "AgentManagementFileScanMask";
        public const string AgentManagementProcessScanEnabled = "AgentManagementProcessScanEnabled";
        public const string AgentManagementProcessScanInterval = "AgentManagementProcessScanInterval";
        public const string AgentManagementProcessScanBlackList = "AgentManagementProcessScanBlackList";
        public const string AgentManagementSystemResourcesScanInterval = "AgentManagementSystemResourcesScanInterval";

        /// <summary>
        /// The service desk group has one address key and three desktop-icon keys: whether the icon
        /// is shown, its name, and an auto-login flag.
        /// </summary>
        public const string AgentServiceDeskDesktopIconEnabled = "AgentServiceDeskDesktopIconEnabled";
        public const string AgentServiceDeskAddress = "AgentServiceDeskAddress";
        public const string AgentServiceDeskDesktopIconName = "AgentServiceDeskDesktopIconName";
        public const string AgentServiceDeskDesktopIconAutoLogin = "AgentServiceDeskDesktopIconAutoLogin";

        /// <summary>
        /// Desktop preview, remote desktop, file transfer and MSI installation each pair an Enabled
        /// key with a Confirmation key. Msra pairs Enabled with InvitationGenerationConfirmation
        /// instead. The remote command line has only Enabled, and the VNC entry is a lone ShowIcon
        /// flag.
        /// </summary>
        public const string AgentRemoteManagementDesktopPreviewEnabled = "AgentRemoteManagementDesktopPreviewEnabled";
        public const string AgentRemoteManagementDesktopPreviewConfirmation = "AgentRemoteManagementDesktopPreviewConfirmation";
        public const string AgentRemoteManagementRemoteDesktopEnabled = "AgentRemoteManagementRemoteDesktopEnabled";
        public const string AgentRemoteManagementRemoteDesktopConfirmation = "AgentRemoteManagementRemoteDesktopConfirmation";
        public const string AgentRemoteManagementVNCShowIcon = "AgentRemoteManagementVNCShowIcon";
        public const string AgentRemoteManagementMsraEnabled = "AgentRemoteManagementMsraEnabled";
        public const string AgentRemoteManagementMsraInvitationGenerationConfirmation = "AgentRemoteManagementMsraInvitationGenerationConfirmation";
        public const string AgentRemoteManagementFileTransferEnabled = "AgentRemoteManagementFileTransferEnabled";
        public const string AgentRemoteManagementFileTransferConfirmation = "AgentRemoteManagementFileTransferConfirmation";
        public const string AgentRemoteManagementRemoteCommandLineEnabled = "AgentRemoteManagementRemoteCommandLineEnabled";
        public const string AgentRemoteManagementMsiInstallationEnabled = "AgentRemoteManagementMsiInstallationEnabled";
        public const string AgentRemoteManagementMsiInstallationConfirmation = "AgentRemoteManagementMsiInstallationConfirmation";
        /// <summary>
        /// This key carries the AgentGeneral prefix even though it sits among the remote management
        /// keys. Its string still equals its member name.
        /// </summary>
        public const string AgentGeneralChatEnabled = "AgentGeneralChatEnabled";
        /// <summary>
        /// The two IAmtVPro keys differ only by the word Bios, so each one names a separate entry.
        /// </summary>
        public const string AgentRemoteManagementIAmtVProPassword = "AgentRemoteManagementIAmtVProPassword";
        public const string AgentRemoteManagementIAmtVProBiosPassword = "AgentRemoteManagementIAmtVProBiosPassword";

        /// <summary>
        /// The authentication server module uses four keys (Enabled, Port, SupportedDomains,
        /// BaseAddress). The network scanner module uses two (Enabled, Networks). Both sets share
        /// the AgentModules prefix.
        /// </summary>
        public const string AgentModulesAuthenticationServerEnabled = "AgentModulesAuthenticationServerEnabled";
        public const string AgentModulesAuthenticationServerPort = "AgentModulesAuthenticationServerPort";
        public const string AgentModulesAuthenticationServerSupportedDomains = "AgentModulesAuthenticationServerSupportedDomains";
        public const string AgentModulesAuthenticationServerBaseAddress = "AgentModulesAuthenticationServerBaseAddress";
        public const string AgentModulesNetworkScannerEnabled = "AgentModulesNetworkScannerEnabled";
        public const string AgentModulesNetworkScannerNetworks = "AgentModulesNetworkScannerNetworks";

        public const string AgentDesktopConfigurationPriority = "AgentDesktopConfigurationPriority";
        #endregion
        /// <summary>
        /// This key is outside the region but still const, like the chat, AI and protocol
        /// attachment keys that follow. Its value is therefore also compiled into calling
        /// assemblies.
        /// </summary>
        public const string Enable2FactorAuthenticationUsers = "Enable2FactorAuthenticationUsers";

        public const string ChatGPTApiEnabled = "ChatGPTApiEnabled";
        public const string ChatGPTAgentOnly = "ChatGPTAgentOnly";
        public const string ChatbotEnabled = "ChatbotEnabled";
        public const string ChatGPTApiKey = "ChatGPTApiKey";
        /// <summary>
        /// The PelbefenAI_ keys keep their underscore in the stored string, unlike the
        /// identification parameter keys further down, where the underscore appears only in the
        /// member name.
        /// </summary>
        public const string PelbefenAI_Provider = "PelbefenAI_Provider";
        public const string PelbefenAI_Model = "PelbefenAI_Model";
        public const string PelbefenAI_Endpoint = "PelbefenAI_Endpoint";

        public const string ServiceDeskAutomaticAddingGeneratedProtocolsAsIssueAttachmentsEnabled = "ServiceDeskAutomaticAddingGeneratedProtocolsAsIssueAttachmentsEnabled";

        /// <summary>
        /// From here on, members are static readonly unless marked const. Such a field is read from
        /// this assembly at run time, so a changed value reaches callers without recompiling them.
        /// It cannot, however, be used where C# requires a compile-time constant, such as a switch
        /// case label or an attribute argument.
        /// </summary>
        public static readonly string ApiRouteMap = "ApiRouteMap";
        public static readonly string BaseURL = "BaseURL";
        public static readonly string Logo = "Logo";
        public static readonly string MenuLogo = "MenuLogo";
        public static readonly string MenuLogoAlt = "MenuLogoAlt";
        public static readonly string LoginBackground = "LoginBackground";
        public static readonly string LoginBackgroundFullScreen = "LoginBackgroundFullScreen";

        /// <summary>
        /// The _alt suffix makes a second key for each of four images. MenuLogoAlt_alt adds the
        /// suffix to a name that already ends in Alt, which gives a fourth separate key rather than
        /// a duplicate of MenuLogoAlt.
        /// </summary>
        public static readonly string Logo_alt = "Logo_alt";
        public static readonly string LoginBackground_alt = "LoginBackground_alt";
        public static readonly string MenuLogo_alt = "MenuLogo_alt";
        public static readonly string MenuLogoAlt_alt = "MenuLogoAlt_alt";

        /// <summary>
        /// Theme and MenuColor are plain keys with no prefix, so their strings are short and
        /// general. Any new key whose text matched one of them would name the same entry.
        /// </summary>
        public static readonly string Theme = "Theme";
        public static readonly string MenuColor = "MenuColor";
        public static readonly string License = "License";
        public static readonly string LicenseUse = "LicenseUse";
        public static readonly string GUSApiUserKey = "GUSApiUserKey";
        public static readonly string RedmineAdminApiKey = "RedmineAdminApiKey";
        public static readonly string RedmineAdminApiKeyName = "RedmineAdminApiKeyName";
        public static readonly string RedmineApiBaseURL = "RedmineApiBaseURL";
        public static readonly string Favicon = "Favicon";
        public static readonly string HideNotifficationsForClient = "HideNotifficationsForClient";
        public static readonly string HideNavigationSearch = "HideNavigationSearch";
        public static readonly string PageTitle = "PageTitle";
        public static readonly string CreateAnonymousIssuesFromLoginPage = "CreateAnonymousIssuesFromLoginPage";
        /// <summary>
        /// Localization is a key of its own and also the opening text of the three keys below it.
        /// Attachment and AnonymousPortal follow the same pattern later, so matching keys by
        /// leading text would catch the whole family, not only the bare key.
        /// </summary>
        public static readonly string Localization = "Localization";
        public static readonly string LocalizationUserAvalaibleLanguages = "LocalizationUserAvalaibleLanguages";
        public static readonly string LocalizationApplicationDefaultLanguage = "LocalizationApplicationDefaultLanguage";
        public static readonly string LocalizationInstallationLanguage = "LocalizationInstallationLanguage";

        public static readonly string Attachment = "Attachment";
        /// <summary>
        /// These three keys look alike. AttachmentIssueMaxAttachmentSize and
        /// AttachmentIssueMaxAttachmentsSize differ by a single letter s and name two different
        /// entries, so choosing the wrong member silently reads the other setting.
        /// </summary>
        public static readonly string AttachmentIssueMaxAttachmentCount = "AttachmentIssueMaxAttachmentCount";
        public static readonly string AttachmentIssueMaxAttachmentSize = "AttachmentIssueMaxAttachmentSize";
        public static readonly string AttachmentIssueMaxAttachmentsSize = "AttachmentIssueMaxAttachmentsSize";
        public static readonly string AttachmentLimitExceededInfoText = "AttachmentLimitExceededInfoText";
        public static readonly string AttachmentAllowedFileExtensions = "AttachmentAllowedFileExtensions";
        public static readonly string AttachmentAllowedFileContentTypes = "AttachmentAllowedFileContentTypes";

        public static readonly string MainMenuTitle = "MainMenuTitle";
        public static readonly string IsPriorityMatrixOn = "IsPriorityMatrixOn";
        public static readonly string CategoryIdsExcludedFromPriorityMatrix = "CategoryIdsExcludedFromPriorityMatrix";

        public static readonly string AutomaticAuthentication = "AutomaticAuthentication";
        /// <summary>
        /// The stored key is DomainAccountsSSO, without the trailing On in the member name.
        /// </summary>
        public static readonly string DomainAccountsSSOOn = "DomainAccountsSSO";
        /// <summary>
        /// Google, Microsoft, Saml and OpenIdConnect each have a flag key and a CredentialId key.
        /// In every case the second key is the first key's text with CredentialId appended.
        /// </summary>
        public static readonly string GoogleAccountAuthorization = "GoogleAccountAuthorization";
        public static readonly string GoogleAccountAuthorizationCredentialId = "GoogleAccountAuthorizationCredentialId";
        public static readonly string MicrosoftAccountAuthorization = "MicrosoftAccountAuthorization";
        public static readonly string MicrosoftAccountAuthorizationCredentialId = "MicrosoftAccountAuthorizationCredentialId";
        public static readonly string SamlAccountAuthorization = "SamlAccountAuthorization";
        public static readonly string SamlAccountAuthorizationCredentialId = "SamlAccountAuthorizationCredentialId";
        public static readonly string OpenIdConnectAccountAuthorization = "OpenIdConnectAccountAuthorization";
        public static readonly string OpenIdConnectAccountAuthorizationCredentialId = "OpenIdConnectAccountAuthorizationCredentialId";
        public static readonly string AutomaticDomainAccountAuthentication = "AutomaticDomainAccountAuthentication";
        public static readonly string AutomaticDomainAccountAuthenticationWithAgent = "AutomaticDomainAccountAuthenticationWithAgent";

        /// <summary>
        /// The asset auto-number key sits next to three display or naming mask keys.
        /// ConfigurationItemListDisplayValueMask follows the same ListDisplayValueMask pattern as
        /// AssetListDisplayValueMask, and PersonListDisplayValueMask further down uses it too.
        /// </summary>
        public static readonly string LastAssetAutoNumber = "LastAssetAutoNumber";
        public static readonly string AssetMask = "AssetMask";
        public static readonly string AssetNameValueMask = "AssetNameValueMask";
        public static readonly string AssetListDisplayValueMask = "AssetListDisplayValueMask";
        public static readonly string ConfigurationItemListDisplayValueMask = "ConfigurationItemListDisplayValueMask";

        /// <summary>
        /// Confirmation uses two keys, a days value and an IsOn flag. The flag is named with an
        /// IsOn suffix rather than the Enabled suffix used by many other keys.
        /// </summary>
        public static readonly string IssueConfirmationDays = "IssueConfirmationDays";
        public static readonly string IssueConfirmationIsOn = "IssueConfirmationIsOn";

        /// <summary>
        /// In these five members the underscore exists only in the member name; each string drops
        /// it. For example, WindowsAgentIdentification_Params holds
        /// WindowsAgentIdentificationParams. MobileAgentIdentification_Params further down follows
        /// the same rule.
        /// </summary>
        public static readonly string WindowsAgentIdentification_Params = "WindowsAgentIdentificationParams";
        public static readonly string WindowsAgentIdentification_ExcludedServiceTags = "WindowsAgentIdentificationExcludedServiceTags";
        public static readonly string WindowsAgentIdentification_ExcludedHddSNs = "WindowsAgentIdentificationExcludedHddSNs";
        public static readonly string WindowsAgentIdentification_ExcludedNetworkNames = "WindowsAgentIdentificationExcludedNetworkNames";
        public static readonly string WindowsAgentIdentification_ExcludedMotherBoardSNs = "WindowsAgentIdentificationExcludedMotherBoardSNs";

        public static readonly string IssueCategoryDescriptionIsOn = "IssueCategoryDescriptionIsOn";

        /// <summary>
        /// Each of the two work log completion checks has a partner key. The partner is formed by
        /// putting ExcludeUserGroupsFrom in front of the check's full name; this one and
        /// CheckWorkLogCompletionBeforeClosing below both follow that pattern.
        /// </summary>
        public static readonly string SuggestPresentDayWorkLogCompletionBeforeClosing = "SuggestPresentDayWorkLogCompletionBeforeClosing";
        public static readonly string ExcludeUserGroupsFromSuggestPresentDayWorkLogCompletionBeforeClosing = "ExcludeUserGroupsFromSuggestPresentDayWorkLogCompletionBeforeClosing";
        public static readonly string DisableWorkLogWorkDateUpdateInIssue = "DisableWorkLogWorkDateUpdateInIssue";
        public static readonly string WorkLogMaxContinousWorkEntryMinutesClosing = "WorkLogMaxContinousWorkEntryMinutesClosing";
        public static readonly string WorkLogEntryWorkTimeMask = "WorkLogEntryWorkTimeMask";

        public static readonly string WorkLogEntryRequiredWorkLogType = "WorkLogEntryRequiredWorkLogType";
        public static readonly string AbilityToEnterWorkTimeToBilling = "AbilityToEnterWorkTimeToBilling";
        public static readonly string AbilityToChangeOrganizationContractBillingRateUnitMultiplier = "AbilityToChangeOrganizationContractBillingRateUnitMultiplier";
        public static readonly string AllowWorkLogEntryExceedingIssueDuration = "AllowWorkLogEntryExceedingIssueDuration";

        /// <summary>
        /// The stored key is SLAUpdateInterval, not the member name SLAUpdateMinuts.
        /// </summary>
        public static readonly string SLAUpdateMinuts = "SLAUpdateInterval";

        public static readonly string IssueImpactUrgencyIsVisible = "IssueImpactUrgencyIsVisible";
        public static readonly string IssueDescriptionTooltipIsVisible = "IssueDescriptionTooltipIsVisible";
        public static readonly string IssueGridRowClickGoToDetails = "IssueGridRowClickGoToDetails";

        /// <summary>
        /// All six keys here share the Check…BeforeClosing form. A seventh of the same form,
        /// CheckApprovalConditionBeforeClosing, is declared further down, apart from this group.
        /// </summary>
        public static readonly string CheckAssigneeConditionBeforeClosing = "CheckAssigneeConditionBeforeClosing";
        public static readonly string CheckOpenChildIssueConditionBeforeClosing = "CheckOpenChildIssueConditionBeforeClosing";
        public static readonly string CheckWorkLogCompletionBeforeClosing = "CheckWorkLogCompletionBeforeClosing";
        public static readonly string ExcludeUserGroupsFromCheckWorkLogCompletionBeforeClosing = "ExcludeUserGroupsFromCheckWorkLogCompletionBeforeClosing";
        public static readonly string CheckReporterAssignmentBeforeClosing = "CheckReporterAssignmentBeforeClosing";
        public static readonly string CheckNotCompletedTaskTemplatesBeforeClosing = "CheckNotCompletedTaskTemplatesBeforeClosing";

        public static readonly string IsResetPasswordOn = "IsResetPasswordOn";
        public static readonly string StoreUserPasswordAsMd5 = "StoreUserPasswordAsMd5";
        /// <summary>
        /// The two create-issue keys differ only by Agent versus NonAgent. The approval keys below
        /// differ only by Accept versus Reject. Every one of the four ends in
        /// NotificationTemplateId.
        /// </summary>
        public static readonly string ShowInfoPanelOnIssueCreateInsteadOfRedirectForAgentNotificationTemplateId = "ShowInfoPanelOnIssueCreateInsteadOfRedirectForAgentNotificationTemplateId";
        public static readonly string ShowInfoPanelOnIssueCreateInsteadOfRedirectForNonAgentNotificationTemplateId = "ShowInfoPanelOnIssueCreateInsteadOfRedirectForNonAgentNotificationTemplateId";

        public static readonly string ShowInfoPanelOnAcceptIssueApprovalNotificationTemplateId = "ShowInfoPanelOnAcceptIssueApprovalNotificationTemplateId";
        public static readonly string ShowInfoPanelOnRejectIssueApprovalNotificationTemplateId = "ShowInfoPanelOnRejectIssueApprovalNotificationTemplateId";
        public static readonly string IsRedmineUsersSynchronizationOn = "IsRedmineUsersSynchronizationOn";
        public static readonly string IsAssigningSlaBasedOnOrganizationSupportContractOn = "IsAssigningSlaBasedOnOrganizationSupportContractOn";

        /// <summary>
        /// The mobile agent keys carry the MobileAgent prefix. Two FCM pairs exist side by side:
        /// one prefixed MobileServiceDeskNotification and one bare. They are four distinct keys.
        /// </summary>
        public static readonly string WebApiBaseURL = "WebApiBaseURL";
        public static readonly string HelixApiURL = "HelixApiURL";
        public static readonly string HelixApiTLSEnabled = "HelixApiTLSEnabled";
        public static readonly string MobileAgentApkURL = "MobileAgentApkURL";
        public static readonly string MobileAgentLogin = "MobileAgentLogin";
        public static readonly string MobileAgentPassword = "MobileAgentPassword";
        public static readonly string MobileAgentResetPasswordToken = "MobileAgentResetPasswordToken";
        public static readonly string MobileAgentRegisterCodeLocale = "MobileAgentRegisterCodeLocale";
        public static readonly string MobileAgentRegisterCodeTimeZone = "MobileAgentRegisterCodeTimeZone";
        public static readonly string MobileAgentRegisterCodeSystemAppsEnabled = "MobileAgentRegisterCodeSystemAppsEnabled";
        public static readonly string MobileAgentIdentification_Params = "MobileAgentIdentificationParams";
        public static readonly string MobileAgentCurrentVersionCode = "MobileAgentCurrentVersionCode";
        public static readonly string MobileAgentAutomaticUpdate = "MobileAgentAutomaticUpdate";
        public static readonly string MobileAgentAutomaticUpdateChangedTopic = "MobileAgentAutomaticUpdateChangedTopic";
        public static readonly string MobileServiceDeskNotificationFCMSenderId = "MobileServiceDeskNotificationFCMSenderId";
        public static readonly string MobileServiceDeskNotificationFCMServerKey = "MobileServiceDeskNotificationFCMServerKey";
        public static readonly string FCMSenderId = "FCMSenderId";
        public static readonly string FCMServerKey = "FCMServerKey";

        public static readonly string ProtocolPhisicalPath = "ProtocolPhisicalPath";
        /// <summary>
        /// Marking a field Obsolete without a message and without the error flag makes every
        /// reference compile with a warning rather than an error. Code using it still builds, and
        /// the key string is unchanged.
        /// </summary>
        [Obsolete]
        public static readonly string SaveProtocolOnDisk = "SaveProtocolOnDisk";
        [Obsolete]
        public static readonly string SaveFileResourceOnDisk = "SaveFileResourceOnDisk";

        public static readonly string IssueSaveButtonColor = "IssueSaveButtonColor";
        public static readonly string IssueCancelButtonColor = "IssueCancelButtonColor";
        public static readonly string IssueCategoryTextColor = "IssueCategoryTextColor";
        public static readonly string PossibilityToSetIssueStatusInComment = "PossibilityToSetIssueStatusInComment";
        public static readonly string PossibilityToAddCommentToCloseIssue = "PossibilityToAddCommentToCloseIssue";
        public static readonly string PossibilityToAddCommentToCloseIssueAsInternalEntry = "PossibilityToAddCommentToCloseIssueAsInternalEntry";
        public static readonly string ShowIssueCommentsExpanded = "ShowIssueCommentsExpanded";

        public static readonly string ShowIssueCommentsFromSubIssues = "ShowIssueCommentsFromSubIssues";
        public static readonly string ShowIssueCommentsFromSubIssuesForUser = "ShowIssueCommentsFromSubIssuesForUser";
        public static readonly string ShowArticlesInCategories = "ShowArticlesInCategories";

        public static readonly string PossibilityToSelectIssueCommentType = "PossibilityToSelectIssueCommentType";
        public static readonly string CompletionOfIssueChangeFormBeforeDoActionIsRequired = "CompletionOfIssueChangeFormBeforeDoActionIsRequired";

        public static readonly string ShowIssueChangeFormAfterSetIssueStatus = "ShowIssueChangeFormAfterSetIssueStatus";
        public static readonly string ShowIssueChangeFormAfterSetIssuePriority = "ShowIssueChangeFormAfterSetIssuePriority";
        public static readonly string ShowIssueChangeFormAfterSetIssueAssigneeGroup = "ShowIssueChangeFormAfterSetIssueAssigneeGroup";
        public static readonly string ShowIssueChangeFormAfterSetIssueAssigneePerson = "ShowIssueChangeFormAfterSetIssueAssigneePerson";

        public static readonly string AutoRefreshIssueList = "AutoRefreshIssueList";

        public static readonly string CheckApprovalConditionBeforeClosing = "CheckApprovalConditionBeforeClosing";

        /// <summary>
        /// This key and the three keys just below are const, unlike their static readonly
        /// neighbours. Their values are copied into callers at compile time, so changing one
        /// requires rebuilding the assemblies that use it.
        /// </summary>
        public const string IssueApprovalSecurityTokenLifetimeInMinutes = "IssueApprovalSecurityTokenLifetimeInMinutes";

        /// <summary>
        /// The two ad hoc approval keys differ only by Acceptance versus Rejection, so each one
        /// names its own form identifier.
        /// </summary>
        public const string DefaultSelectedAdHocApprovalAcceptanceFormId = "DefaultSelectedAdHocApprovalAcceptanceFormId";
        public const string DefaultSelectedAdHocApprovalRejectionFormId = "DefaultSelectedAdHocApprovalRejectionFormId";

        /// <summary>
        /// These two keys differ only by the words KnowledgeBase, so issue categories and knowledge
        /// base categories each get their own flag.
        /// </summary>
        public static readonly string UpdateCategoriesInEntireConfigurationAfterChanged = "UpdateCategoriesInEntireConfigurationAfterChanged";
        public static readonly string UpdateKnowledgeBaseCategoriesInEntireConfigurationAfterChanged = "UpdateKnowledgeBaseCategoriesInEntireConfigurationAfterChanged";

        public const string ItemStyles = "ItemStyles";

        public static readonly string DocumentCustomMenuCategoryName = "DocumentCustomMenuCategoryName";
        public static readonly string DocumentCustomMenuListName = "DocumentCustomMenuListName";
        public static readonly string DocumentTreatAsRegister = "DocumentTreatAsRegister";

        public static readonly string SyvafenApiUserName = "SyvafenApiUserName";
        public static readonly string SyvafenApiUserPassword = "SyvafenApiUserPassword";
        public static readonly string SyvafenApiBaseURL = "SyvafenApiBaseURL";

        public static readonly string DellApiClientId = "DellApiClientId";
        public static readonly string DellApiClientSecret = "DellApiClientSecret";

        /// <summary>
        /// There is one general warehouse document counter plus five typed counters: GRN, IGRN,
        /// IGIN, IT and ST. Each typed counter has a matching Mask key below, and the general
        /// counter has no mask key.
        /// </summary>
        public static readonly string LastWarehouseDocumentAutoNumber = "LastWarehouseDocumentAutoNumber";
        public static readonly string LastWarehouseDocumentGRNAutoNumber = "LastWarehouseDocumentGRNAutoNumber";
        public static readonly string LastWarehouseDocumentIGRNAutoNumber = "LastWarehouseDocumentIGRNAutoNumber";
        public static readonly string LastWarehouseDocumentIGINAutoNumber = "LastWarehouseDocumentIGINAutoNumber";
        public static readonly string LastWarehouseDocumentITAutoNumber = "LastWarehouseDocumentITAutoNumber";
        public static readonly string LastWarehouseDocumentSTAutoNumber = "LastWarehouseDocumentSTAutoNumber";
        public static readonly string WarehouseDocumentGRNMask = "WarehouseDocumentGRNMask";
        public static readonly string WarehouseDocumentIGRNMask = "WarehouseDocumentIGRNMask";
        public static readonly string WarehouseDocumentIGINMask = "WarehouseDocumentIGINMask";
        public static readonly string WarehouseDocumentITMask = "WarehouseDocumentITMask";
        public static readonly string WarehouseDocumentSTMask = "WarehouseDocumentSTMask";

        /// <summary>
        /// The SMSPlusGate keys share one prefix: an Enabled flag, a service id, a login, a
        /// password and a certificate name.
        /// </summary>
        public static readonly string SMSPlusGateEnabled = "SMSPlusGateEnabled";
        public static readonly string SMSPlusGateServiceId = "SMSPlusGateServiceId";
        public static readonly string SMSPlusGateUserLogin = "SMSPlusGateUserLogin";
        public static readonly string SMSPlusGateUserPassword = "SMSPlusGateUserPassword";
        public static readonly string SMSPlusGateCertificateName = "SMSPlusGateCertificateName";

        /// <summary>
        /// The four Inheriting…WhenAssigningAssetEnabled keys differ only by what is inherited: org
        /// structure, loc structure, location and cost center. The two AssetsReturnTo…Enabled keys
        /// are paired with the AssetsReturnTo…DefaultValue keys declared a few members further
        /// down.
        /// </summary>
        public static readonly string InheritingPersonOrgStructureWhenAssigningAssetEnabled = "InheritingPersonOrgStructureWhenAssigningAssetEnabled";
        public static readonly string InheritingPersonLocStructureWhenAssigningAssetEnabled = "InheritingPersonLocStructureWhenAssigningAssetEnabled";
        public static readonly string InheritingPersonLocationWhenAssigningAssetEnabled = "InheritingPersonLocationWhenAssigningAssetEnabled";
        public static readonly string InheritingPersonCostCenterWhenAssigningAssetEnabled = "InheritingPersonCostCenterWhenAssigningAssetEnabled";
        public static readonly string AssetsReturnToOrgStructureEnabled = "AssetsReturnToOrgStructureEnabled";
        public static readonly string AssetsReturnToLocStructureEnabled = "AssetsReturnToLocStructureEnabled";
        public static readonly string AssetInheritingUsedByPersonToChildAssetsEnabled = "AssetInheritingUsedByPersonToChildAssetsEnabled";
        public static readonly string OpenDetailsAfterCreateAsset = "OpenDetailsAfterCreateAsset";
        public static readonly string ValidateRequiredAssetAttributesOnAssigningAssetEnabled = "ValidateRequiredAssetAttributesOnAssigningAssetEnabled";

        /// <summary>
        /// The three ShowAsset…InAssetDetails keys differ only in the middle word: UsedBy,
        /// ManagedBy and InventoryNo.
        /// </summary>
        public static readonly string ShowAssetUsedByInAssetDetails = "ShowAssetUsedByInAssetDetails";
        public static readonly string ShowAssetManagedByInAssetDetails = "ShowAssetManagedByInAssetDetails";
        public static readonly string ShowAssetInventoryNoInAssetDetails = "ShowAssetInventoryNoInAssetDetails";
        public static readonly string AssetsReturnToOrgStructureDefaultValue = "AssetsReturnToOrgStructureDefaultValue";
        public static readonly string AssetsReturnToLocStructureDefaultValue = "AssetsReturnToLocStructureDefaultValue";
        public static readonly string InheritingAccessPermissionRelationsForPersonFromUserGroupsEnabled = "InheritingAccessPermissionRelationsForPersonFromUserGroupsEnabled";

        /// <summary>
        /// The member name says Tickets, but the stored key says Issues. The next member keeps
        /// Tickets in its string, so the two keys share only the text CategoryIdsWithBlockingMulti.
        /// The next key also keeps an underscore in its string.
        /// </summary>
        public static readonly string CategoryIdsWithBlockingMultiTicketsByTheSameReporter = "CategoryIdsWithBlockingMultiIssuesByTheSameReporter";
        public static readonly string CategoryIdsWithBlockingMultiTicketsByTheSameReporter_WithoutFillQuestionnaire = "CategoryIdsWithBlockingMultiTicketsByTheSameReporter_WithoutFillQuestionnaire";

        /// <summary>
        /// The three permission form keys differ in their verb (Revoking, Updating, Granting) and
        /// in whether they mention owned or not-owned permissions.
        /// </summary>
        public static readonly string AutoCompletePermissionsForReporterInIssueRevokingPermissionsFormEnabled = "AutoCompletePermissionsForReporterInIssueRevokingPermissionsFormEnabled";
        public static readonly string ShowOnlyOwnedPermissionsInIssueUpdatingPermissionsFormEnabled = "ShowOnlyOwnedPermissionsInIssueUpdatingPermissionsFormEnabled";
        public static readonly string ShowOnlyNotOwnedPermissionsInIssueGrantingPermissionsFormEnabled = "ShowOnlyNotOwnedPermissionsInIssueGrantingPermissionsFormEnabled";

        public static readonly string AllowAssigningOnlyOneAssignee = "AllowAssigningOnlyOneAssignee";

        public static readonly string AnonymousPortal = "AnonymousPortal";
        public static readonly string AnonymousPortalEnabled = "AnonymousPortalEnabled";

        /// <summary>
        /// The stored key is AnonymousPortalUsername, not the member name AnonymousPortalLogin.
        /// </summary>
        public static readonly string AnonymousPortalLogin = "AnonymousPortalUsername";
        public static readonly string AnonymousPortalPassword = "AnonymousPortalPassword";

        /// <summary>
        /// VNC has two separate port keys, one for the viewer and one for the listening viewer,
        /// plus an address override. VNC and WebRtc each have their own EnableConnection flag.
        /// </summary>
        public static readonly string RemoteConnectionVncViewerPort = "RemoteConnectionVncViewerPort";
        public static readonly string RemoteConnectionVncListeningViewerPort = "RemoteConnectionVncListeningViewerPort";
        public static readonly string RemoteConnectionVncOverrideBaseConsoleAddress = "RemoteConnectionVncOverrideBaseConsoleAddress";
        public static readonly string RemoteConnectionVncEnableConnection = "RemoteConnectionVncEnableConnection";
        public static readonly string RemoteConnectionWebRtcEnableConnection = "RemoteConnectionWebRtcEnableConnection";

        /// <summary>
        /// STUN has only a Url key, while TURN has a Url plus Username and Credential keys. That
        /// matches the ICE server fields WebRTC uses, where credentials apply to TURN servers.
        /// </summary>
        public static readonly string RemoteConnectionWebRtcStunUrl = "RemoteConnectionWebRtcStunUrl";
        public static readonly string RemoteConnectionWebRtcTurnUrl = "RemoteConnectionWebRtcTurnUrl";
        public static readonly string RemoteConnectionWebRtcTurnUsername = "RemoteConnectionWebRtcTurnUsername";
        public static readonly string RemoteConnectionWebRtcTurnCredential = "RemoteConnectionWebRtcTurnCredential";

        public static readonly string SecurityConfigurationFileEncryptPasswords = "SecurityConfigurationFileEncryptPasswords";

        public static readonly string OpenAutomaticallyDocumentDetailsAfterAddingNew = "OpenAutomaticallyDocumentDetailsAfterAddingNew";

        /// <summary>
        /// The Jira keys cover a base URL, a username and password, a Tempo bearer token and
        /// account field id, and a cloud flag. The MeshCommander keys that follow split the base
        /// URL and the port into separate keys.
        /// </summary>
        public static readonly string JiraApiBaseUrl = "JiraApiBaseUrl";
        public static readonly string JiraApiUsername = "JiraApiUsername";
        public static readonly string JiraApiPassword = "JiraApiPassword";
        public static readonly string JiraTempoBearerToken = "JiraTempoBearerToken";
        public static readonly string JiraTempoAccountFieldId = "JiraTempoAccountFieldId";
        public static readonly string JiraIsCloud = "JiraIsCloud";
        public static readonly string MeshCommanderBaseUrl = "MeshCommanderBaseUrl";
        public static readonly string MeshCommanderPort = "MeshCommanderPort";
        public static readonly string MeshCommanderEnableIntegration = "MeshCommanderEnableIntegration";

        /// <summary>
        /// Issues and issue changes each have a plain counter and a ByYear counter. Only issues
        /// have a number mask key in this class, and the inventory sheet header counter stands
        /// alone.
        /// </summary>
        public static readonly string LastInventorySheetHeaderAutoNumber = "LastInventorySheetHeaderAutoNumber";
        public static readonly string IssueNumberMask = "IssueNumberMask";
        public static readonly string LastIssueAutoNumber = "LastIssueAutoNumber";
        public static readonly string LastIssueAutoNumberByYear = "LastIssueAutoNumberByYear";
        public static readonly string LastIssueChangeAutoNumber = "LastIssueChangeAutoNumber";
        public static readonly string LastIssueChangeAutoNumberByYear = "LastIssueChangeAutoNumberByYear";

        public static readonly string InheritThePermissiosOfSubstitutedPerson = "InheritThePermissiosOfSubstitutedPerson";

        public static readonly string CurrentYear = "CurrentYear";

        /// <summary>
        /// The three ELRENO keys differ only in their middle words and all end in CategoryIds.
        /// </summary>
        public static readonly string ELRENOEnovaIncidentCategoryIds = "ELRENOEnovaIncidentCategoryIds";
        public static readonly string ELRENOEnovaRequestCategoryIds = "ELRENOEnovaRequestCategoryIds";
        public static readonly string ELRENOSecurityIncidentCategoryIds = "ELRENOSecurityIncidentCategoryIds";

        public static readonly string LastIssueAssigneePersonAggregationTime = "LastIssueAssigneePersonAggregationTime";
        public static readonly string LastIssueStatusAggregationTime = "LastIssueStatusAggregationTime";

        /// <summary>
        /// These are the only non-string members. Because a Guid cannot be const in C#, each is
        /// static readonly and is parsed from its literal once, during type initialization.
        /// AgentDesktop shares its name with the region above, but it holds a Guid value, not a key
        /// string.
        /// </summary>
        public static readonly Guid AgentDesktop = new Guid("53AD8596-3AC4-467C-8D73-2EB17BCCEC2D");
        public static readonly Guid AgentDesktop_User = new Guid("F248B242-1D3B-4F6A-9FA5-99015B5C32A6");

        public static readonly string PersonListDisplayValueMask = "PersonListDisplayValueMask";

        public static readonly string AllowedUserAccountsWithAdministrativePrivilegesMaskList = "AllowedUserAccountsWithAdministrativePrivilegesMaskList";

        /// <summary>
        /// The password policy keys keep the UserLogin_PasswordPolicy_ prefix, underscores
        /// included, in their strings. Minimum and maximum length are separate keys, as are the
        /// minimum counts for each character class.
        /// </summary>
        public static readonly string UserLogin_PasswordPolicy_MinPasswordLength = "UserLogin_PasswordPolicy_MinPasswordLength";
        public static readonly string UserLogin_PasswordPolicy_MaxPasswordLength = "UserLogin_PasswordPolicy_MaxPasswordLength";
        public static readonly string UserLogin_PasswordPolicy_MinUpperCase = "UserLogin_PasswordPolicy_MinUpperCase";
        public static readonly string UserLogin_PasswordPolicy_MinLowerCase = "UserLogin_PasswordPolicy_MinLowerCase";
        public static readonly string UserLogin_PasswordPolicy_MinNumeric = "UserLogin_PasswordPolicy_MinNumeric";
        public static readonly string UserLogin_PasswordPolicy_MinSymbols = "UserLogin_PasswordPolicy_MinSymbols";
        public static readonly string UserLogin_PasswordPolicy_MinLetters = "UserLogin_PasswordPolicy_MinLetters";
        public static readonly string UserLogin_PasswordPolicy_SearchInTopPopularPasswords = "UserLogin_PasswordPolicy_SearchInTopPopularPasswords";
        public static readonly string UserLogin_PasswordPolicy_ForcePasswordChangeOnFirstLogin = "UserLogin_PasswordPolicy_ForcePasswordChangeOnFirstLogin";

        public static readonly string ShowProtocolAsPDF = "ShowProtocolAsPDF";

        public static readonly string ShowIssueStatusAggregationTimeColumnsOnGrid = "ShowIssueStatusAggregationTimeColumnsOnGrid";

        public static readonly string CRUApiKey = "CRUApiKey";
        public static readonly string CRUEnvironment = "CRUEnvironment";

        /// <summary>
        /// The two UseNew…UserAccessLevel keys, one for issues and one for issue categories, are
        /// declared apart, the second at the end of the class. The interval keys beside the first
        /// name their unit in the member, one in minutes and one in seconds.
        /// </summary>
        public static readonly string UseNewIssueUserAccessLevel = "UseNewIssueUserAccessLevel";
        public static readonly string IssueUserAccessCalculationMinuts = "IssueUserAccessCalculationMinuts";
        public static readonly string IssueUserAccessCheckQueueSeconds = "IssueUserAccessCheckQueueSeconds";
        public static readonly string CalculateConfirmedIssueUserAccessLevel = "CalculateConfirmedIssueUserAccessLevel";

        public static readonly string ProgetMDMBaseAddress = "ProgetMDMBaseAddress";

        public static readonly string AllowedHTMLTags = "AllowedHTMLTags";

        public static readonly string UseOnlyDueDateSLA = "UseOnlyDueDateSLA";

        /// <summary>
        /// The three asset tree view keys cover whether the view is shown, whether it is the
        /// default, and whether filtering includes related assets.
        /// </summary>
        public static readonly string ShowAssetTreeView = "ShowAssetTreeView";
        public static readonly string UseAssetTreeViewAsDefault = "UseAssetTreeViewAsDefault";
        public static readonly string FilterWithRelatedAssetsOnAssetTreeView = "FilterWithRelatedAssetsOnAssetTreeView";

        public static readonly string InheritIssueCategoryTags = "InheritIssueCategoryTags";
        public static readonly string UseNewIssueCategoryUserAccessLevel = "UseNewIssueCategoryUserAccessLevel";
    }
}
