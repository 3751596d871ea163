/*
 * Runs ordered, resumable data-initialization steps for every horizon (the DralaDex records) and
 * records how far each horizon has got. SeedDataForAllHorizonsAsync lists the horizons from the
 * system context and creates a default one when none exist. It reads each horizon's license to
 * choose an edition and then calls SeedDataForHorizonAsync. That method settles the installation
 * language, loads or creates the horizon's DataSeeding progress record, and picks the steps that
 * come after the last recorded step name. It runs each of those steps in its own context, saving
 * progress after each one, and then runs the persistent steps on every call. The static seeder
 * arrays are shared by every instance and every horizon, and their order is the order in which
 * steps run.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.BusinessLogic.Common.Models.DataSeeding.Informer;
using Pelbefen.BusinessLogic.Common.Models.DataSeeding.Persistent;
using Pelbefen.BusinessLogic.Services.Other;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Contexts;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Shared;
using Pelbefen.Shared.License;
namespace Pelbefen.BusinessLogic.Common.Services
{
    using Pelbefen.Domain.Entities;
    /// <summary>
    /// Holds no per-horizon state of its own. Progress lives in each horizon's DataSeeding record,
    /// and the seeder instances live in static arrays. One instance can therefore seed any number
    /// of horizons, one after another.
    /// </summary>
    public class DataSeedingService
    {
        /// <summary>
        /// Source of every context used here: the system context that lists horizons, and
        /// per-horizon contexts that are created with or without an explicit language.
        /// </summary>
        private readonly DAOContextFactory contextFactory;
        /// <summary>
        /// Receives one line per horizon and one line per seeder run, so the log shows which step
        /// was running when a failure happened.
        /// </summary>
        private readonly ILogger logger;
        /// <summary>
        /// Passed only to persistent seeders that implement IDataSeederWithDependencies. Ordinary
        /// pending seeders never receive it.
        /// </summary>
        private readonly IServiceProvider serviceProvider;
        /// <summary>
        /// Optional and may be null. It is read only for the "InstallationLanguage" key, and only
        /// when a horizon has no stored installation language yet.
        /// </summary>
        private readonly IConfiguration configuration;

        /// <summary>
        /// Steps that run after the pending steps on every call for every horizon, whatever the
        /// progress record says, in this order. Their names are never written to DataSeeding.
        /// Because the array is static, the same three instances serve every horizon and every
        /// call, so any state a seeder keeps in its fields carries over between horizons.
        /// </summary>
        private static IDataSeeder[] persistentDataSeeders = new IDataSeeder[] {
            new ApiPermissionDataSeeder(),
            new ApiRoleDataSeeder(),
            new BearerSigningKeyDataSeeder(),
        };
        /// <summary>
        /// Ordered steps for the Pelbefen edition, and the fallback for unknown editions. Order is
        /// significant: several comments below name steps that must run earlier, and progress is
        /// kept as the name of the last step applied. Append new steps at the end only.
        /// </summary>
        private static IDataSeeder[] pelbefenDataSeeders = new IDataSeeder[] {
            new InitialDataSeeder(),
            new InitialUsersDataSeeder(),
            new CITypeDataSeeder(),
            new InitialCIRelationDataSeeder(),
            new DefaultAttributeDefinitionsDataSeeder(),
            new AssetCITypeDefaultFormsDataSeeder(),
            new ConfigurationItemDataSeeder(),
            new IssueTypeDataSeeder(),
            new IssueCategoryDataSeeder(),
            new IssueRelationContextDataSeeder(),
            new EventDefinitionDataSeeder(),
            new OrganizationTypeDataSeeder(),
            new HelpDeskDataSeeder(),
            new AssentMamagementDataSeeder(),
            new CostCenterAttributeDefinitionDataSeeder(),
            new FormDefinitionDataSeeder(),
            new KnowledgeBasePostDataSeeder(),
            new FileRepositoryDataSeeder(),
            new DashboardDataSeeder(),
            new InitSLADefinition(),
            // new InitRuleNewDataSeeder(), -- left out: the class stands nowhere in the tree and which initial rules it seeded can't be told (no later step reads them)
            new InitMobileRulesDataSeeder(),
            new InitAssetManagementRulesDataSeeder(),
            new InitWorkflowSeeder(),
            new AssetManagementDashboardDataSeeder(),
            new IssueDetailsDashboardDataSeeder(),
            new PersonAbsenceDataSeeder(),
            new AgentTypeDataSeeder(),
            new InitialPermissionsDataSeeder(),
            new MobileAgentConfigurationSeeder(),
            new ProtocolsDataSeeder(),
            new AssetCITypeViewDefinitionDataSeeder(),
            new AssetRelatedListViewDefinitionDataSeeder(),
            new AssetManagementEventDefinitionDataSeeder(),
            new TaskTemplatePermissionsDataSeeder(),
            new DocumentRuleDataSeeder(),
            new TranslationsDataSeeder(),
            new UserTranslationsDataSeeder(),
            new IssueCategoryTranslationsDataSeeder(),
            new AssetAttributesDataSeeder(), //Przenoszenie do osobnego service managera CI
            new AnnouncementTranslationsDataSeeder(),
            new UpdateProtocolsDataSeeder(),
            new FormsDataSeeder(),
            new SimpleNotificationTemplateDataSeeder(),
            new HelpdeskProtocolsDataSeeder(),
            new FormDefinitionConditionDataSeeder(),
            new ConfirmIssueFormDataSeeder(),
            new SLAContractDataSeeder(),
            new OrganizationSLAContractDataSeeder(),
            new PersonAttributesDataSeeder(),
            new RequestPermissionDataSeeder(),
            new IssueWorklogDataSeeder(),
            new IssueQuestionnairePermissionDataSeeder(),
            new IssueAttributesDataSeeder(),
            new UpdateAssetServiceCompanyAttributeDataSeeder(),
            new OrderIssueCategoryDataSeeder(),
            new IssueObserverPermissionDataSeeder(),
            new CIAttributesDataSeeder(),
            new UpdateHelpdeskProtocolDataSeeder(),
            new IssueDetailsPermissionsDataSeeder(),
            new AssetCiTypeTranslationDataSeeder(),
            new AssetCITypeFullPathNameDataSeeder(),
            new DefaultConditionalGroupDataSeeder2(),
            new UpdateProtocolsModelsDataSeeder(),
            new PersonCardProtocolDataSeeder(),
            new UpdateCategoryEventDataSeeder(),
            new ObserverGroupPermissionDataSeeder(),
            new IssueCommentAttributeDataSeeder(),
            new MobileAgentResetPasswordTokenSeeder(),
            new IssueTypeAttributeDataSeeder(),
            new IssueApprovalPermissionDataSeeder(),
            new ObserverEventDataSeeder(),
            new AddIssueApprovalEventDataSeeder(),
            new CIRelationTypeFormDefinitionDataSeeder(),
            new RemoveIssueApprovalPermissionDataSeeder(),
            new UpdateIssueEventDataSeeder(),
            new IssueCreatedDateAttributeDataSeeder(),
            new IssueApprovalListPermissionDataSeeder(),
            new IssueViewsCommentEditPermission(),
            new UserTranslationsDataSeeder_IssueType(),
            new UserTranslationsDataSeeder_PersonAbsenceType(),
            new PersonAttributeDefinitionsDataSeeder(),
            new UserRegistrationFormDataSeeder(),
            new CILocationStructureAttributeDataSeeder(),
            new CIDisabledAttributeDefinitionDataSeeder(),
            new AssetClientTemplateViewDefinitionsDataSeeder(),
            new IssueDashboardMigratorDataSeeder(),
            new ManagementRulePermissionDataSeeder(),
            new DataAccessLevelMigratorDataSeeder(),
            new DataAccessLevelMigratorDataSeederReapply(),
            new IssueDashboardTypeCodeMigratorDataSeeder(),
            new UserConditionalGroupMigratorDataSeeder(),
            new AssetsDataSyncConfigDataSeeder(),
            new ReservationDataSeeder(),
            new TagAndReservationsPermissionDataSeeder(),
            new IssueTypeStatusDataSeeder(),
            new TagPermissionDataSeeder(),
            new ReservationDashboardAndFormDataSeeder(),
            new DictionaryOrderIndexDataSeeder(),
            new AssetColorAttributeDataSeeder(), // IGR-3244: po seederze AssetCITypeFullPathNameDataSeeder
            new TagPermissionDataSeeder2(),
            new PersonLoginActivateEventDefinitionDataSeeder(),
            new GlobalSearchWidgetDefinitionDataSeeder(), // IGR-2304
            new CancelIssueSLAPermissionDataSeeder(),
            new EditIssueSLAPermissionDataSeeder(),
            new DocumentProtocolsPermissionsDataSeeder(),
            new DocumentDetailsDashboardDataSeeder(),
            new DocumentTypeViewDataSeeder(), //IGR-6228: InitRuleNewDataSeeder
            new AssetTypeAttributeDefinitionDataSeeder(),
            new ClientPermissionViewDefinitionDataSeeder(),
            new DocumentDetailsDasboardAttributesWidgetDataSeeder(),
            new DocumentDetailsDashboardDataSeeder2(),
            new UserPortalAccessesAndPermissionsDataSeeder(),
            new DocumentAttributeDefinitionDataSeeder(),
            new DocumentRelationContextDataSeeder(),
            new DocumentAttributeDefinitionDataSeeder_Department(),
            new IssueTypeProblemDataSeeder(),
            new DocumentDetailsDashboardDataSeeder_HistoryWidget(),
            new DocumentAttributeDefinitionDataSeeder_UpdateContractingContact(),
            new DocumentRelationContextDataSeeder_ContractingOrganizationContact(),
            new DocumentContractDataSeeder(),
            new DocumentTypeClientViewDataSeeder(),
            new AssetAttributesDataSeeder_DistibutorOrganization(),
            new IssueAttributesDataSeeder_Tags(),
            new Document_MigrateValuesToDecimal(),
            new EventDefinitionStructuresDataSeeder(),
            new ITMRulesDataSeeder(),
            new OrganizationType_PESELAndPhysicalPersonDataSeeder(),
            new MobileAgentAutomaticUpdateChangedTopicDataSeeder(),
            new ProductIssueAttributesDataSeeder(),
            new IssueCategoryFullPathNameConverterDataSeeder(),
            new KBArticleListIssueAttributesDataSeeder(), // IGR-5764
            new ProductPermissionsDataSeeder(), // IGR-6825
            new WarehousePermissionsDataSeeder(),
            new DralaDexIsEnabledDataSeeder(),
            new DocumentRelationContext_ContractingOrganizationDataSeeder(),
            new DocumentAttributeDefinition_ContractingOrganizationMultiselectDataSeeder(),
            new AnonymousIssueFormDataSeeder(),
            new AnonymousIssueCategoryAndAnonymousUserDataSeeder(),
            new AnonymousIssueFormConditionDataSeeder(),
            new WorklogTypeDataSeeder(),
            new AnonymousPortalRoleDataSeeder(),
            new AnonymousPortalUserDataSeeder(),
            new AnonymousPortalDashboardDataSeeder(),
            new PelbefenLicenseUseUpdateDataSeeder(),
            new DocumentDashboardDataSeeder(),
            new MailFilterDataSeeder(),
            new AssetArchivingLiquidation(),
            new WarehouseIssueProtocolDataSeeder(),
            new WarehouseProtocolsDataSeeder(),
            new IssueReporterLocationStructureAttributeDataSeeder(),
            new AssetManagementMainPermissionsDataSeeder(),
            new AssetOrganizationAttributeDataSeeder(),
            new InitCMDBEventDefinitionDataSeeder(),
            new UserPortalGridEditDataSeeder(),
            new AssetProductAttributeDataSeeder(),
            new FullAccessToUserConditionalGroupsPermission_ChangeParentToFullAccessToManage(),
            new IssueIssueAttributeDefinition_AvalaibleForForm(),
            new DocumentColorAttributeDataSeeder(), // IGR-6228: InitRuleNewDataSeeder
            new UpdatedDocumentEventDefinitionDataSeeder(),
            new IssueWarehouseGoodsFromIssuePermissionDataSeeder(),
            new SamsungKnoxDataSyncConfigDataSeeder(),
            new DocumentProcessingActivitiyAttributeDataSeeder(),
            new AssetListPermissionsDataSeeder(), // IGR-7012
            new AssetRelatedAssetListPermissionsDataSeeder(),
            new AssetRelatedAssetListAttributeDataSeeder(),
            new IssueAccessPermissionListWidgetDataSeeder(),
            new ChangeIssueTypeDataSeeder(), // IGR-7122
            new AssetViewAccessPermissionDataSeeder(), // IGR-7151
            new AssetVendorModelsImportDataSeeder(),
            new AddIssueWorkflowFormEventDataSeeder(), // IGR-7348
            new IssueReporterAttributeDefaultValueDataSeeder(), // IGR-7436
            new AssetTypeDataAccessLevelDataSeeder(),// IGR-7500
            new IssueCommentDataTypeUpdateDataSeeder(), // IGR-7503
            new AddDocumentActionOnClickEventDataSeeder(), // IGR-7649
            new IssueContactRelationContextDataSeeder(), // IGR-7632
            new PersonAbsenceClientPermissionDataSeeder(),
            new AssetCITypePermissionGroup(), // IGR-7759
            new UpdateIsAgentDataSeeder(),
            new AssetCITypeVMHostDataSeeder(),
            new CIDataSyncVirtualizationConfigDataSeeder(),
            new UserPortalAccessesKnBasesReservationAndroidDataSeeder(), // IGR-8072 potrzebuje UserPortalAccessesAndPermissionsDataSeeder
            new DocumentAttributesPositionNoDataSeeder(),
            new PrintoutConditionalGroupDataSeeder(),
            new MenuCustomActionConditionalGroupDataSeeder(),
            new ReportDefinitionsInitialDataSeeder(),
            new AssetCITypeUserGroupDataSeeder(),
            new DictionaryValueFullPathValueDataSeeder(),
            new EventDefinitionNewProblemDataSeeder(),
            new DocumentAttributesValidToPhoneNumberDataSeeder(),
            new PermissionAddWarehouseSupplierDataSeeder(),
            new IssueStatusSetAvailableForCommentForAll(),
            new PermissionsAddNewCIDataSeeder(), // IGR-8417
            new DeactivatePersonDataSeeder(),
            new AttributeDefinitionCIRelationPermissionActionTypeDataSeeder(),
            new AttributeDefinitionDocumentInValidDataSeeder(),
            new AgentDesktopConfigurationDataSeeder(),
            new EventDefinitionRegisteredNewIssueDataSeeder(), //IGR-8200
            new AgentDesktopConfigurationMsraDataSeeder(),
            new LicensesDataSeeder(), // IGR-8303
            new AttributeDefinitionAssetExpiryDateDataSeeder(),
            new EventDefinitionFilledIssueQuestionnaireDataSeeder(),
            new PermissionsAssetProtocolsDataSeeder(),
            new AttributeDefinitionIssueSuspendedToDateDataSeeder(),
            new PermissionsAddNewCIRelationDataSeeder(), // IGR-7812
            new AttributeDefinitionAssetLocationDataSeeder(),
            new RuleActionTypeDataSeeder(), // IGR-8320
            new IssueCommentTypesPermissionsDataSeeder(), // IGR-8199
            new Enable2FactorAuthenticationUsersDataSeeder(),
            new PermissionsEditRemoveCIRelationDataSeeder(), // IGR-7335
            new AttributeDefinitionAssetSupportDateDataSeeder(),
            new DashboardIncreseColumnAndRowCountDataSeeder(),
            new PersonUserLoginLastLoginDateUpdateDataSeeder(),
            new RuleActionTypeRemoveAssigneeGroupAndObserversDataSeeder(),
            new NotificationTemplateIssueAssetCIRelationListDataSeeder(),
            new PermissionAccessToConfigurationItemDetailsDataSeeder(),
            new UIViewDefinitionLicenseInventoriesGridTemplateDataSeeder(), // IGR-6228: InitRuleNewDataSeeder, LicensesDataSeeder
            new DefaultConfigurationGroupDataSeeder(),
            new UIViewDefinitionLicenseInventoriesGridTemplateDataSeeder(),
            new PersonSystemCodeUpdateDataSeeder(),
            new AssetCITypeUpdateWorkstationToComputerDataSeeder(),
            new AssetCITypeAddNewServerTypeDataSeeder(),
            new CIRelationTypeUsesIsUsedByDataSeeder(),
            new PersonDataAccessLevelDataSeeder(), // IGR-4971
            new FixEventDefinitionTranslationDataSeeder(),
            new ReportDefinitionContractReportsDataSeeder(),
            new PersonDataAccessLevelReaplyDataSeeder(),
            new DocumentRelationUpdatePersonFirstLastNameDataSeeder(),
            new SetDefaultCodeOnDefaultAssetClientTemplateDataSeeder(),
            new EventDefinitionAssetInventoryNoUpdated(),
            new RuleDefinitionAssetInventoryNoITMUpdateDataSeeder(),
            new AssetStateArchivedDataSeeder(), // IGR-6663 zawiera translację
            new RuleDefinitionAssetArchivingDataSeeder(),
            new UIViewDefinitionLiquidatedArchivedAssetsDataSeeder(),
            new AttributeDefinitionCIRelationOrganizationalLocationStructureDataSeeder(),
            new SetDefaultCodeOnDefaultAssetClientTemplateDataSeederFix(),
            new MigrateTaskSchedulerDefinitionsDataSeeder(),
            new AssetStateTranslationDateSeeder(),
            new UIViewDefinitionPersonAssetsHistoryDataSeeder(),
            new AttributeDefinitionDocumentLocationStructureDataSeeder(),
            new RuleActionTypeLiquidateArchiveAssetDataSeeder(),
            new RuleActionDefinitionLiquidateArchiveAssetDataSeeder(),
            new EventDefinitionUpdateAssetStateRestoreDataSeeding(),
            new RuleDefinitionDefaultLiquidateArchiveRestoreAssetDataSeeder(),
            new RuleActionTypeAddUserToDomainGroupBasedOnCIRelationDataSeeder(),
            new CreateMissingCommunicationChannelsDataSeeder(),
            new CreateMissingCommunicationChannels2DataSeeder(), // IGR-3682
            new RemovePortalSwitchDuplicatedAssetsViewsDataSeeder(),
            new AIPromptDefinitionDefaultListDataSeeder(),
            new PermissionPossibilityToRemoveIssueAssigneeGroupAssignmentDataSeeder(),
            new PermissionPossibilityToAddIssueCommentsAsInternalEntryDataSeeder(),
            new PermissionPossibilityToEditViewDefinitionsDataSeeder(),
            new AssetCITypeImageDataSeeder(),
            new FormDefinitionDefaultIssueResumingFormDataSeeder(),
            new PermissionsAccessToPreviewPersonRelatedItemListDataSeeder(),
            new PossibilityToRemoveIssueCommentsPermissionDataSeeder(), // IGR-9118
            new PersonSystemCodeUpdateDataSeeder2(),
            new AttributeDefinitionDocumentBarcodeAndReferenceNumberDataSeeder(),
            new RuleActionTypeTranslationVerificationDataSeeder(), // IGR-3918
            new AttributeDefinitionAssetLiquidatedBySetAvailableForFormDataSeeder(), // IGR-4949
            new AttributeDefinitionAssetArchivingBySetAvailableForFormDataSeeder(), // IGR-4949
            new CIDataSyncVirtualizationConfigCompleteDataSeeder(),
            new RuleActionTypeRemoveUserFromDomainGroupBasedOnCIRelationDataSeeder(), // IGR-9599
            new IssueCategoryTranslationsDataSeederReapply(), // IGR-10196 powtórzenie seedera
            new AttributeDefinitionAssetCostCenterDataSeeder(), // IGR 9624
            new AttributeDefinitionPersonEmploymentEndDateDataSeeder(),
            new AttributeDefinitionPersonDeputiesDataSeeder(),
            new PermissionsAccessToAccessToDocumentsUserPortalDataSeeder(),
            new AttributeDefinitionPersonContactsDataSeeder(),
            new EventDefinitionAddedTaskToIssueDataSeeding(),
            new AssetCITypeNetworkDatastoreClusterDataSeeder(), // IGR-9994
            new CIDataSyncVWareConfigNetworkDatastoreClusterDataSeeder(), // IGR-9994
            new CIRelationTypeContainsIsLocatedDataSeeder(),
            new MDRebootRuleActionDataSeeder(), // IGR-9217
            new AssetDisplayValueSetDefaultDataSeeder(), // IGR-11660
            new IssueRelationAssetAttributeIdUpdateToDefault(), // IGR-11660
            new ContactDataAccessLevelDataSeeder(), // IGR-10237
            new AttributeDefinitionLastSeenDateDataSeeder(), //IGR-10567
            new PermissionToDiagnosticsDataSeeder(),
            new AttributeDefinitionIMSINoDataSeeder(),
            new AttributeDefinitionPersonNationalIdNumberDataSeeder(), // IGR-10600
            new IssueTypeIconUpdateDataSeeder(),
            new IssueTypeChangeDataSeeder(),
            new EventDefinitionGeneratedAssetsProtocolDataSeeder(),
            new EventDefinitionBeforeRegisteredNewIssueDataSeeder(),
            new RuleDefinitionActionCountDataSeeder(),
            new RuleActionTypeImportUsersFromDeveloperSystemDataSeeder(),
            new AssetReceiptConfirmationAttributeDataSeeder(),
            new PermissionPossibilityToEditViewDefinitionColumnsDataSeeder(),
            new AttributeDefinitionOrganizationRegonKrsDataSeeder(),
            new PersonDisplayValueSetDefaultDataSeeder(), // IGR-11660
            new AttributeDefinitionPersonIdentificationNumberDataSeeder(), // IGR-10789
            new ConfigurationItemDisplayValueSetDefaultDataSeeder(), // IGR-11660
            new DisableOrganizationFormAttributeDataSeeder(), // IGR-4322
            new AssetEventDefinitionSelectInDetailsSeeder(),// IGR-11717
            new WorkflowStageActionSetTrueToOnlyForAgentDataSeeder(), // IGR-11735
            new AttributeDefinitionIssueWorkflowStageDataSeeder(), // IGR-11660
            new CIDeploymentDateAttributeDataSeeder(),
            new CMDBMetricsReportForITSystemDataSeeder(),
            new AvailableForFormSetForMissingIssueAttributesDataSeeder(),
            new ServiceDeskConfigurationPermissionDataSeeder(),
            new PelbefenIssueCommentTransferActionDataSeeder(),
            new MobileDevicePermissionDataSeeder(),
            new PelbefenIssueTransferActionDataSeeder(), // IGR-13690
            new MobileDeviceTasksPermissionDataSeeder(),
            new PredefinedAssetReportDuplicateDataSeeder(),
            new IssueWorkflowActionWidgetDefinitonDataSeeder(),
            new ClientQuickAccessWidgetNewChangeDescriptionTextDataSeeder(), // IGR-14402
            new DashboardIssueCategoryQuickAccessDataSeeder(),
            new InitialReportDefinitionTypeDataSeeder(),
            new AssignReportDefinitionTypeRelationDataSeeder(),
            new DataSourcesDataAccessLevelDataSeeder(),
            new DataSourceDefinitionsPermissionDataSeeder(),
            new UserConditionalGroupSystemCodeDataSeeder(),
            new OrganizationAndWidgetDefinitionDataAccessLevelDataSeeder(),
            new SLAConditionPermissionDataSeeder(),
            new PersonRelationPermissionsDataSeeder(),
            new AttributeIssueReporterPhoneNumberDataSeeder(),
            new ReportDefinitionTypeIssueSummarySLADataSeeder(),
            new EventDefinitionIssueWorkflowStageActionDataSeeder(),
            new GitLabProjectsActionTypeDataSeeder(),
            new RuleActionTypeDispatchTicketToSubTicketsByConfigurationItemsDataSeeder(), // IGR-14276
            new DeleteIssueCategoriesWithDeletedParent(),
            new IssueOrganizationAttribiuteDataSeeder(), // IGR-14089
            new ReportDefinitionTypeBrivolixCustomIssueSummaryDataSeeder(),
            new CMDBMainPermissionDataSeeder(),
            new EventDefinitionIssueCommentMentionsDataSeeder(),
            new AttributeDefinitionFaxNumberPersonEmploymentPersonNotesDataSeeder(),
            new DefaultRuleDefinitionsForNotificationToMentionedPersonDataseeder(), // IGR-14192
            new FillDisplayNameUserGourpDataSeeder(),
            new ChangeWidgetRelatedIssuesNameDataSeeder(),
            new EventDefinitionRemovedAssetDataSeeder(),
            new RuleDefinitionITMDefaultAssetRemovedDataSeeder(),
            new NewServicedeskNotificationTemplateDataSeeder(),
            new AttributeIssueForReservationDataSeeder(), // IGR-16141
            new RuleActionTypeSetRemoveAssetLocationStructureDataSeeder(),
            new RenameAssetReceiptConfirmationAttributeDataSeeder(), // IGR-16470
            new IssueLocationStructureOrganizationalStructureDataSeeder(),
            new EventDefinitionRegisteredNewUserAccountDataSeeder(),
            new ConfigurationItemAssetsDisplayValueSetDefaultDataSeeder(),
            new ConfigurationItemPersonsDisplayValueSetDefaultDataSeeder(),
            new IssueRelatedPersonsWithNoContextSetAttributeIdDataSeeder(),
            new EventDefinitionUpdatedAssetNameDataSeeder(), //IGR-16694
            new RuleDefinitionITMDefaultAssetNameUpdateDataSeeder(), // IGR 16694
            new ReportTypeIssueQuestionnaireFillDataSeeder(),
            new ReportTypeIssueQuestionnaireValueDataSeeder(),
            new RuleActionTypeAddPersonAbsenceBasedOnIssueDataSeeder(),
            new MobileDeviceUpdateConfigurationActionPermissionDataSeeder(), // IGR-17723
            new RemoveRuleActionPermissionDataSeeder(),
            new ReportTypeDocumentLanveNoSummaryDataSeeder(),
            new RemoveRuleActionManagementPermissionDataSeeder(),
            new PersonIsVIPAttributeDataSeeder(),
            new IssueServiceRecipientAttributeDataSeeder(),
            new ClientFullAccessToPersonListPermisionDataSeeder(), // IGR-18340
            new PermissionDesktopAgentsInitDataSeeder(),            // IGR-18440
            new EventDefinitionLiquidatedAgentDataSeeder(),
            new RuleDefinitionITMDefaultForAgentLiquidateDataSeeder(),
            new UserLoginPasswordPolicyConfigurationDataSeeder(),
            new DefaultAttributeAssetReceiptConfirmationDateDataSeeder(),
            new EventDefinitionAssetReceiptConfirmationDataSeeder(),
            new RuleActionTypeSetIssueRelatedAssetsStateDataSeeder(),
            new ALNEBEXOracleAssetSynchronizationRuleActionDataSeeder(), // IGR-20086
            new PhysicalInventoryAndLicensePermissionDatSeeder(),
            new AgentAttributesDataSeeder(), // IGR-20673
            new KaseyaDataSyncConfigDataSeeder(), // IGR-20278
            new IssueReporterUserGroupAttributeDefinitionDataSeeder(),
            new RuleActionTypeSendGoogleChatMessageDataSeeder(),
            new PermissionCredentialsDataSeeder(),
            new WorkLogTypeListPermissionsDataSeeder(),
            new KnowledgeBasePostRatingPermissionDataSeeder(), // IGR-21030
            new RuleActionTypeSendMicrosoftTeamsMessageDataSeeder(),
            new AbsenceDataAccessLevelDataSeeder(), // IGR-20933
            new EventDefinitionRuleActionMissingBusinessObjectDataSeeder(), // IGR-21438
            new KnowledgebasePostRatingEventDefinitionDataSeeder(), // IGR-21351
            new SendKnowledgebasePostEmailRuleActionTypeDataSeeder(),
            new KnowledgeBasePostRelationContextDataSeeder(), // IGR-21071
            new KnowledgeBasePostPersonAssignmentPermissionDataSeeder(), // IGR-20931
            new InitialKnowledgeBasePostStatusDataSeeder(), // IGR-20931
            new KnowledgeBasePostPersonAssignEventDefinitionDataSeeder(), // IGR-20931
             new KnowledgebasePostStatusRuleActionTypesDataSeeder(), // IGR-20931
             new EventDefinitionKnowledgeBasePostStatusUpdateDataSeeder(), // IGR-20931
             new KnowledgeBasePostMarkFavouritePermissionDataSeeder(),
             new EventDefinitionAssignedOrUpdatedIssueSLADataSeeder(),
             new RuleActionTypeAssignPersonToAssetsBasedOnIssueDataSeeder(),
             new EditRolePermissionsPermissionDataSeeder(), // IGR-21748
             new RuleActionTypeSynchronizeUsersWithGoogleWorkspaceDataSeeder(), // IGR-20672
             new KnowledgeBasePostDateAttributeDefinitionDataSeeder(), // IGR-21755
             new EventDefinitionPublishedArchivedDeletedKnowledgeBasePostDataSeeder(), // IGR-21759
             new InitialDefaultKnowledgeBaseRuleDefinitionsDataSeeder(), // IGR-21759
             new RuleActionTypeSetIssueRelatedKnowledgeBasePostStatusDataSeeder(), // IGR-21759
             new AddRulesWorkflowsKnowledgeBaseMissingPermissionsDataSeeder(),
             new KnowledgeBaseTranslationsDataSeeder1(), // IGR-21755
             new KnowledgeBaseTranslationsDataSeeder2(), // IGR-21755
             new AttributeDefinitionIssueKnowledgeBasePostDataSeeder(), // IGR-21850
             new AddIssueFromKnowledgeBasePostPermissionDataSeeder(),
             new PersonDutyPermissionsDataSeeder(), // IGR-22024
             new DashboardPersonDutiesWidgetDataSeeder(),
             new EventDefinitionEditedAssetDataSeeder(), // IGR-21908
             new UIConfigurationResetVMHostCIViewDataSeeder(),
             new AttributeDefinitionPersonExternalKeyDataSeeder(),
             new UnconfirmIssuePermissionDataSeeder(),
             new EventDefinitionAddedSubIssueToIssueDataSeeding(),
             new UserLoginPasswordEncryptionMethodDataSeeding(),
             new OrganizationDetailsPermissionDataSeeder(),
             new RuleActionTypeSetOrganizationToRelatedAssetsDataSeeder(),
             new RuleActionTypeAddIssueWorkTimeDataSeeder(),
             new AssetAttachmentsAtrributeAwaiableForFormDataSeeder(),
             new MissingOrganizationDetailsPermissionsDataSeeder(),
             new IssueWorkTimeAttributeDefinitionDataSeeder(),
             new RuleActionTypeSynchronizeUsersWithMicrosoftGraphDataSeeder(),
             new AttributeDefinitionPersonImageDataSeeder(),
             new WorkLogTypeMissingFullPathNameDataSeeder(),
             new AttributeDefinitionContactWWWAddressDataSeeder(),
             new AttributeAndFormDefinitionLocationStructureDataSeeder(),
             new IssueLocationStructureIssueOrganizationalStructureAvailableForFormDataSeeder(),
             new AttributeDefinitionIssueWorkLogTypeDataSeeder(),
             new RuleActionTypeSetJiraIssueLabelsDataSeeder(), //IGR-25003
             new JiraTransferEventAssignPersonSynchronizeActionsDataSeeder(),
             new RuleActionTypeSetWorkflowStageDataSeeder(),
             new AttributeDefinitionPersonUserLoginDataSeeder(),
             new AttributeDefinitionOrganizationContactsDataSeeder(),
             new AttributeDefinitionIssueWorkLogCreatedDateDataSeeder(),
             new AttributeDefinitionLocationStructureTypeAndCodeDataSeeder(), // IGR-26193
             new PersonLogoutPermissionDataSeeder(), // IGR-26284
             new ReportDefinitionTypeDORLARIAServiceDataSeeder(),
             new AttributeDefinitionPersonOrganizationPersonDataSeeder(),
             new AttributeDefinitionLocationStructureTypeUpdateDataSeeder(), // IGR-26817
             new AbsenceTypeDataAccessLevelDataSeeder(), // IGR-27170
             new HelpdeskDataFileImportPermissionDataSeeder(),
             new AttributeDefinitionAssetLoanEndDateDataSeeder(),
             new ForwardEmailOnErrorNotificationTemplateDataSeeder(),
             new IssueCommentTypeSystemDefinitionDataSeeder(),
             new TaskTemplatePlainTextDataSeeder(), // IGR-27113
             new AttributeAndFormDefinitionProductDataSeeder(),
             new AssetManagementFormsAndSelectCommentTypePermissionDataSeeder(),
             new RuleActionTypeVeltatiaSetIssueLocationAndInvNoDataSeeder(),
             new AssetCITypeFormMigrationDataSeeder(), // 24914 wymaga utworzenia uprawnień AttributeAndFormDefinitionLocationStructureDataSeeder
             new FileRepositoryTypeDataSeeder(),
             new FileRepositoryDefaultDataSeeder(),
             new PhysicalInventoryAssetStatesInitialDataSeeder(),
             new ReportTypeIssueWorkTimeGroupedByPersonInTimeChangeTranslationDataSeeder(),
             new RuleActionTypeSetDocumentStatusDataSeeder(),
             new AttributeAndFormDefinitionLicenseInventoryDataSeeder(), // IGR-1223
             new FileRepositoryS3DataSeeder(),
             new AddCIPersonAttributeToAssetCITypeFormDataSeeder(), // IGR-1485
             new AddPermissionClientFullAccessToProtocolListDataSeeder(), // IGR-30558
             new ProtocolDataAccessLevelDataSeeder(),
             new ReportTypeIssueWorkTimeGroupedByPersonChangeTranslationDataSeeder(),
             new AttributeDefinitionDocumentAsstesDataSeeder(), // IGR-28182
             new UsersManagementFileImportPermissionDataSeeder(), // IGR-28627
             new ReportDefinitionTypeTALBEDEXSlaResolution(), //IGR-29554
             new ChangeWWWNotificiationNameDataSeeder(), // IGR-29652
             new AttributeDefinitionPersonLanguageDataSeeder(), // IGR-29600
             new ReportTypeWorkTimeGroupedPerPersonPerWorkTypeDataSeeder(), // IGR-31586
             new ReportTypeWorkLogsFillMissingOrderIndexDataSeeder(),
             new AttributeAndFormDefinitionOrganizationPersonDataSeeder(), // IGR-30964
             new EventDefinitionTranslationDataSeeder(), // IGR-29600
             new FileRepositoryS3ChangeNameDataSeeder(),
             new SendCIEmailRuleActionTypeDataSeeder(),
             new ConvertGeneralConfigurationInlineImagesToResourcesDataSeeder(), // IGR-33573, IGR-13441
             new AddWorflowStageActionToIssueRuleActionTypeDataSeeder(),
             new PermissionPossibilityToEditConfigurationItemDataSeeder(), // IGR-33610
             new PermissionAccessToPreviewConfigurationItemHistoryDataSeeder(),
             new UIViewDefinitionLiquidatedArchivedCIDataSeeder(),
             new ArchiveAndLiquidateCIForArchivedAndLiquidatedAssetDataSeeder(),
             new EventDefinitionRemoveIssueApprovalDataSeeder(),
             new AttributeDefinitionIssueServiceRecipientLocOrgStructureDataSeeder(),
             new AssetReturnConfirmationAttributeDataSeeder(), // IGR-36615
             new EventDefinitionAssetReturnConfirmationDataSeeder(), // IGR-37390
             new DefaultAttributeAssetReturnConfirmationDateDataSeeder(),
             new ReportTypeWorkTimeAddColumnsDataSeeder(), // IGR-34556
             new RuleActionTypeAISetIssueCategoryDataSeeder(), // IGR-31862
             new GenerateIssueRelatedPersonProtocolActionRuleActionTypeDataSeeder(),
             new AttributeDefinitionContactAndOrganizationExternalKeyDataSeeder(),//IGR-40071
             new ProductTypeFormMigrationDataSeeder(), //IGR-40253
             new MobileServiceDeskNotificationFCMConfigurationDataSeeder(),
             new IssueTypeAttributeDefinitionAwaiableForFormDataSeeder(),
             new IssueJiraAssigneeRelationContextDataSeeder(),
             new DomainControllerSetDefaultDataSeeder(), // IGR-42143
             new AttributeDefinitionAssetCpuModelDataSeeder(), // IGR-37291
             new RuleActionTypeJiraIssueTransferAttachmentsDataSeeder(),
             new EventDefinitionJiraStatusPriorityDataSeeder(), // IGR-42477
             new NotificationTemplateTranslationsDataSeeder(), // IGR-42790
             new KnowledgeBasePostUpdatedDateAttributeDefinitionDataSeeder(), // IGR-43498
             new IssuePlannedChangeDateSeeder(), // IGR-44282
             new IssueLastAssigneePersonAggregateTimeAndTyposDataSeeder(), // IGR-14254
             new RuleActionTypSetAssetColorDataSeeder(),
             new AttributeDefinitionAssetGuarantorsDataSeeder(), // IGR-46653
             new EventDefinitionAssigningAssetToIssueDataSeeder(), // IGR-46510
             new EventDefinitionAddedParentIssueToIssueDataSeeding(),// IGR-47007
             new InitialWindowsAgentReportDataSeeder(),
             new AssigneePersonIncidentRequestSummaryReportTypeDataSeeder(),
             new UserGroupDisplayValueFillDataSeeder(), // IGR 47480
             new PermissionPossibilityToRemoveIssueObserverGroupAssignmentDataSeeder(),
            new UserGroupDisplayValueFixDataSeeder(), // IGR-47716
             new ChildParentIssuesAttributeDataSeeder(),// IGR-47007
             new OpinionAssessmentOnChangeIssueCategoryDataSeeder(), // IGR-47683
             new RuleActionTypeSetIssueChangeNumberDataSeeder(), // IGR-48014
             new UpdateChildParentIssuesAttributeDataSeeder(), // IGR-47007
             new WidgetDefinitionUpdateTitleDataSeeder(), // IGR-49096
             new PermissionConfigurationItemNotesDataSeeder(), // IGR-48511
             new AttributeDefinitionOrganizationPersonManagerGroupDataSeeder(), // IGR-48424
             new OrganizationalStructureDataAccessLevelDataSeeder(), // IGR-47870
             new IssueWorkflowStageActionUpdateProcessedByPersonIdDataSeeder(), // IGR-49221
             new EventDefinitionAddedSolutionToIssueDataSeeder(), // #50048
             new OpinionAssessmentOnChangeIssueCategoryMissingFullPathDataSeeder(), // IGR-50311
             new AnnouncementDataAccessLevelDataSeeder(), // IGR-49078
             new RemoveOldProtocolDefinitionMaskDataSeeder(),
             new RuleActionTypeSetIssueReporterDataSeeder(), // IGR-50805
             new ProtocolFileViewConfigurationDataSeeder(), // IGR-51142
             new ReportDefinitionTypeIssueSLAAnalysisDataSeeder(),
             new ScheduleDefinitionMigratorDataSeeder(),
             new OpinionAssessmentOnChangeRenameDataSeeder(),
             new ScheduleDefinitionMigratorDataSeeder2(),
             new ReportDefinitionSetAggregateFieldForRenewalsDataSeeder(),
             new AssetAttachmentCreatedDateUpdateDataSeeder(), // IGR-50580
             new IssueAttachmentCreatedDateUpdateDataSeeder(),
             new DocumentAttachmentCreatedDateUpdateDataSeeder(),
             new CostCenterAttachmentCreatedDateUpdateDataSeeder(),
             new IssueAccessPermissionsTypeAttributeDataSeeder(),
             new FileResourceAddMissingFileRepositoryDataSeeder(),
             new ReportDefinitionTypeIssueDailyCloseAvgDataSeeder(),
             new DirectoryServiceSynchronizationConfigurationIncludedOUsAutoCheckChildrenDataSeeder(),
             new AttributeDefinitionIssueWorkflowStageActionDataSeeder(),
             new FileResourceAddMissingFileRepositoryDataSeeder2(), // IGR-52080
             new RuleDefinitionAssetDescriptionITMUpdateDataSeeder(), // IGR-51552
             new AgentConditionalGroupPermissionDataSeeder(), // IGR-32304
             new WorkLogDataAccessLevelDataSeeder(), // IGR-51725
             new ProductTaskTemplateAttributeDataTypeDataSeeder(), // IGR-52746
             new IssueArchivedDateSeeder(),
             new CIUserGroupAttributeDataTypeDataSeeder(), // IGR-53571
             new AgentTypeSCCMDataSeeder(),
             new AttributeDefinitionAgentUsedByDomainControllerDataSeeder(), // IGR-53344
             new RuleDefinitionAccessLevelDataSeeder(),
             new EventDefinitionAddedAttachmentToIssueDataSeeder(),
             new RuleActionTypeInheritIssueAttributesDataSeeder(),
             new AttributeDefinitionIssueAuthorAgentDataSeeder(), // IGR-51869
             new EventDefinitionAddedIssueWorkflowStageActionsForStageDataSeeder(), // IGR-54428
             new RuleActionTypeSetIssueReporterOrganizationDataSeeder(),
             new AgentActionDefinitionPermissionsDataSeeder(), // IGR-54758
             new RuleActionTypeArchiveIssueDataSeeder(), // IGR-54874
             new TransferRemovedToDisabledDataInCIRelationDataSeeder(), // IGR-54897
             new DisableCIRelationPermissionDataSeeder(), // IGR-54897
             new EventDefinitionIssueWorkflowStageActionsManuallyAddedDataSeeder(), // IGR-54428
             new EventDefinitionRemovedManagedByFromAssetDataSeeder(), // IGR-55039
             new ClearRemoveDataFromCIRelationDataSeeder(), // IGR-54897
             new RuleActionTypeAddTaskIncidentDataSeeder(),
             new AttributeDefinitionOrganizationPersonCountryDataSeeder(), // IGR-54811
             new RenameRemoveCIRelationRuleActionDataSeeder(),
             new RuleActionTypeSetAttributesFromIssueContentDataSeeder(), // IGR-57526
             new AddMissingAttributeDefinitionTranslationDataSeeder(), // IGR-57764
             new AddMissingIssuTypeNameTranslationDataSeeder(), // IGR-57764
             new AddMissingCITypeAndCIRelationTranslationDataSeeder(), // IGR-57764
             new AttributeDefinitionIssueApprovalDataSeeder(),
             new AddWorkLogEntryWorkTimeMaskConfigurationKeyDataSeeder(), // IGR-58172
             new AddMissingCIAssetStateTranslaionsDataSeeder(), // IGR-58508
             new AddMissingTranslationsByKeyDataSeeder(), // IGR-58624
             new RuleActionTypeUpdateBaseVulnerabilitiesDataSeeder(), // IGR-58863 zmiany toożsame z seederem AddRuleDefinitionUpdateBaseVulnerabilitiesDataSeeder
             new AddRuleDefinitionUpdateBaseVulnerabilitiesDataSeeder(),
             new AddMissingReportTranslationDataSeeder(), //IGR-58941 ma być zgodny z IGR-55888. Ma wykonywane się zaraz po AddMissingTranslationsByKeyDataSeeder
             new AttributeDefinitionChangeLabelIssueAssetIssueCIDataSeeder(), // IGR-58986 - po AddMissingReportTranslationDataSeeder
             new EventDefinitionUpdatedChildParentIssueStatusDataSeeder(), // IGR-59097 po seederze EventDefinitionAddedSolutionToIssueDataSeeder
             new RuleActionTypeEvaluateSoftwareAgainstBaseVulnerabilityDataSeeder(), // IGR-58601 po AddMissingReportTranslationDataSeeder
             new AuthenticationConfigurationDataSeeder(), // IGR-56492
             new VulnerabilityRulesTranslationDataSeeder(), // IGR-60008 po AddMissingTranslationsByKeyDataSeeder, AddMissingReportTranslationDataSeeder, RuleActionTypeEvaluateSoftwareAgainstBaseVulnerabilityDataSeeder, RuleActionTypeUpdateBaseVulnerabilitiesDataSeeder
             new AddPermissionPossibilityToAddOwnPersonAbsenceDataSeeder(), //IGR-60020 po EventDefinitionDataSeeder, PermissionPossibilityToAddIssueCommentsAsInternalEntryDataSeeder
             new AddMissingReportTranslationDataSeeder2(), // po IGR-60069
             new AssignWorkStationIsRemoteConnectionPossibleDataSeeder(), // IGR-59736
             new RuleActionTypePelbefenSynchronizeDataDataSeeder(),  // IGR-59473
             new AttributeDefinitionIssueExternalKeyDataSeeder(), // IGR-59995
             new ReportDefinitionTypeCurrencyAttributeChangeDataSeeder(), // IGR-48339
             new AddPermissionAccessToAssetConfigurationOthersMobileAplicationDataSeeder(), // IGR-59509
             new RuleActionTypeGalratorCIRelationSyncFromDbDataSeeder(), // IGR-58660
             new SLADefinitionWorkflowNodeTranslationsDataSeeder(), // IGR-60615
             new LastIssueStatusAggregationTimeDataSeeder(), // IGR-60415
             new RuleActionTypeReturnAssetsFromPersonBasedOnIssueDataSeeder(), // IGR-60382
             new SLADefinitionWorkflowNodeTranslationsDataSeeder2(), // IGR-61318
             new ShowIssueStatusAggregationTimeColumnsOnGridDataSeeder(), // IGR-61072
             new SLADefinitionWorkflowNodeTranslationsDataSeeder3(), // IGR-61383
             new AddMissingTranslation_FR_VI_DataSeeder(), // IGR-61239
             new EventDefinitionUpdatedIssueDueDateDataSeeder(), // IGR-61719
             new AttributeDefinitionOrganizationAdd_PropertyNumber_ApartmentNumber_Province_Commune_CountyDataSeeder(), // IGR-61772
             new AddCruContractPermissionsDataSeeder(), // IGR-61576
             new DomainGroupTypeResetToNullIfEmptyDomainControllerDataSeeder(), // IGR-62413
             new AddCruContractPermissionsDataSeeder2(), // IGR-61208
             new AddPermissionPossibilityToRemoveConfigurationItemDataSeeder(), // IGR-62922
             new AddWithdrawCruContractPermissionsDataSeeder(), // IGR-61208
             new AddKeyAssetNameValueMaskToConfigurationDataSeeder(), // IGR-61955
             new AddGridCRUContractUIViewDefinitionDataSeeder(), // IGR-61317
             new AddCruContractPermissionsForActionsDataSeeder(), // IGR-63593
             new AdditionalAttibutesInAssetDetailsConfigurationDataSeeder(), // IGR-59798
             new ProgetDataSyncConfigDataSeeder(), // IGR-61250
             new AttributeDefinitionLSIdentificationNumberDataSeeder(), // IGR-65487
             new AddBrivolorRunRuleActionTypeDataSeeder(), // IGR-64054
             new RuleActionTypeRemoveKnowledgebasePostDataSeeder(), // IGR-65188
             new AddCRUContractAccessLevelForAdminDataSeeder(), // IGR-62641
             new DefaultCredentialSNMPDataSeeder(), // IGR-65413
             new CredentialWindowsEncryptPasswordDataSeeder(), // IGR-65415
             new AddCruContractEditPermissionsForActionsDataSeeder(), // IGR-66069
             new RuleActionTypeSetAssetDictionaryAttributeValueDataSeeder(),// IGR-66412
             new PelbefenAIConfigurationDataSeeder(), // IGR-64729
         new AddMissingTranslation_NL_DataSeeder(), // IGR-64340
         new AgentRegistrationStatusDataSeeder(), // IGR-67912
             new CIRelationTypeManagesReportsToDataSeeder(), // IGR-68832
         new AgentRegistrationCryptographyKeysDataSeeder(), // IGR-68734
         new AddAssetCITypeNetworkDeviceDataSeeder(), // IGR-68238
         new NetworkDataSyncConfigurationDataSeeder(), // IGR-68234
         new AddMissingAssetStateTranslationDataSeeder(), // IGR-68282
             new UnhideReportTypeCiCurrencyAttributeChange(),
         new AttributeDefinitionIssueDueDateManualDataSeeder(), // IGR-68721
             new IssueDueDateSLADataSeeder(),
         new AddIssueDetailsRulesAndJiraPermissionsDataSeeder(), // IGR-67272
         new ProtocolRestorationDataSeeder(), // IGR-67293
         new AddProtocolTranslationsDataSeeder(), // IGR-67305
         new RuleActionTypeObviTecImportUsersFromMSSQLDataSeeder(),// IGR-67797
         new LocationStructureDataAccessLevelDataSeeder(), // IGR-67856
         new IssueLastCommentDateDataSeeder(), // IGR-67052
         new RuleActionTypeAISetIssueSubjectDataSeeder(), // IGR-66824
         new IssueObserverGroupRelationContextDataSeeder(), // IGR-69353
         new IssueObserverGroupMigrationDataSeeder(), // IGR-69353
         new EnableSystemAttributesVisibleOutsideFormDataSeeder(), // IGR-70094
         new SetBusinessApproverForNoAgentPersonAndRoleDataSeeder(), // IGR-69193
         new AddPermissionPossibilityToCancelIssueDataSeeder(), // IGR-70000
         new CancelIssueDataSeeder(), // IGR-70001
         new RuleActionCancelIssueDataSeeder(), // IGR-70001
         new EventDefinitionRestoreIssueDataSeeder(),
         new RuleActionTypeEdenUsersSynchronizationDataSeeder(), // IGR-68597
         new DesktopAgentDataAccessLevelDataSeeder(), // IGR-69833
         new SetMissingIconForCounterReportsDataSeeder(),
         new AddMissingDefaultApplicationLanguageDataSeeder(), // Wykonanie po UserLoginPasswordEncryptionMethodDataSeeding
         new MicrosoftIntuneDataSyncConfigDataSeeder(), // IGR-68758
         new AddMissingHelpdeskConfigurationParmissionsDataSeeder(), // IGR-72233 zawiera także tłumaczenia IGR-72250 odrelokowane z AddMissingTranslationsByKeyDataSeeder2
         new ProjectIssueAttributesDataSeeder(), // IGR-66982
         new NetworkDefinitionIsEntireNetworkUpdateDataSeeder(), // IGR-72473
         new AddPermissionPossibilityToForcePublishCRUContractDataSeeder(), // IGR-72816
         new AgentTypeIntuneDataSeeder(), // IGR-67457
         new AddMissingTranslationsByKeyDataSeeder2(), // IGR-58624
         new ServiceCatalogPermissionAndDataSeeder(),
         new ServiceCatalogAccessLevelsSeeder(),
         new AddServiceDeskMissingPermissionsDataSeeder(),
         new AddReservationsMissingPermissionsDataSeeder(),
         new AddHelpdeskConfigurationMissingPermissionsDataSeeder(),
         new AddAssetAssignmentPermissionsDataSeeder(),
    };

        /// <summary>
        /// Ordered steps for the Informer edition. Some types are shared with the Pelbefen list.
        /// Progress is still matched by type name within this list alone.
        /// </summary>
        private static IDataSeeder[] informerDataSeeders = new IDataSeeder[] {
            // Informer seeders
            // new InformerInitialDataSeeder(), // IGR-35501 -- left out: the class stands nowhere in the tree and what it seeded can't be told; the Informer list is never chosen (LicenseProduct has no Informer)
            new InformerUsersDataSeeder(), // IGR-35501
            new InitialPermissionsDataSeeder(), // IGR-35501
            new InformerDefaultConditionalGroupDataSeeder(), // IGR-35501
            new InformerStatusChannelDataSeeder(), // IGR-35501
            new IssueTypeDataSeeder(), // IGR-35501 po InitialDataSeeder
            new IssueTypeStatusDataSeeder(), // IGR-35501 po IssueTypeDataSeeder - DefaultIssueNativeStatus
            new IssueRelationContextDataSeeder(), // IGR-35501 po InitialDataSeeder
            // new InformerIssueCategoryDataSeeder(), // IGR-35501 -- left out: the class stands nowhere in the tree and what it seeded can't be told; the Informer list is never chosen (LicenseProduct has no Informer)
            new InformerFormAttributesDataSeeder(), // IGR-35501
            new InformerFormDefinitionDataSeeder(), // IGR-35501
            // new InformerIssueGridViewDefinitionDataSeeder(), // IGR-35501 -- left out: the class stands nowhere in the tree and what it seeded can't be told; the Informer list is never chosen (LicenseProduct has no Informer)
            // new InformerHelpdeskDashboardDataSeeder(), // Musi być wykonane po InformerFormAttributesDataSeeder -- left out: the class stands nowhere in the tree and what it seeded can't be told; the Informer list is never chosen (LicenseProduct has no Informer)
            // new InformerIssueDetailsDashboardDataSeeder(), -- left out: the class stands nowhere in the tree and what it seeded can't be told; the Informer list is never chosen (LicenseProduct has no Informer)
            // new InformerHelpdeskDashboardDataSeeder(), // Musi być wykonane po InformerIssueCategoryDataSeeder -- left out: the class stands nowhere in the tree and what it seeded can't be told; the Informer list is never chosen (LicenseProduct has no Informer)
            new OrganizationTypeDataSeeder(),
            new DefaultAttributeDefinitionsDataSeeder(),
            new HelpDeskDataSeeder(),
            new IssueCategoryDataSeeder(), // po DefaultAttributeDefinitionsDataSeeder
            new CostCenterAttributeDefinitionDataSeeder(), // po DefaultAttributeDefinitionsDataSeeder
            new FormDefinitionDataSeeder(), // po IssueCategoryDataSeeder
            new DashboardIncreseColumnAndRowCountDataSeeder(), // IGR-14323
            new CreateMissingCommunicationChannelsDataSeeder(), // IGR-15055
            new CreateMissingCommunicationChannels2DataSeeder(), // IGR-15055
            new IssueTypeChangeDataSeeder(), // IGR-17168
            new PermissionPossibilityToEditViewDefinitionColumnsDataSeeder(), // IGR-21747
            new DisableOrganizationFormAttributeDataSeeder(), // IGR-11660
            new DataSourcesDataAccessLevelDataSeeder(),
            new AttributeIssueReporterPhoneNumberDataSeeder(),
            new DefaultAttributeAssetReceiptConfirmationDateDataSeeder(),
            new InitialReportDefinitionTypeDataSeeder(),
            new AssignReportDefinitionTypeRelationDataSeeder(),
            new PersonDutyPermissionsDataSeeder(), // IGR-22024
            new DashboardPersonDutiesWidgetDataSeeder(), // IGR-22204
            new IssueWorkTimeAttributeDefinitionDataSeeder(), // IGR-23739
            new TaskTemplatePlainTextDataSeeder(), // IGR-27113
            new FileRepositoryTypeDataSeeder(), // IGR-23252
            new FileRepositoryDefaultDataSeeder(),
            new FileRepositoryS3DataSeeder(), // IGR-29297
            new FileRepositoryS3ChangeNameDataSeeder(),
            new ConvertGeneralConfigurationInlineImagesToResourcesDataSeeder(), // IGR-33573, IGR-13441
            new DefaultAttributeAssetReturnConfirmationDateDataSeeder(), // IGR-37390
            new ReportTypeWorkTimeAddColumnsDataSeeder(), // IGR-34556
            new NotificationTemplateTranslationsDataSeeder(), // IGR-42790
            new ScheduleDefinitionMigratorDataSeeder(), // IGR-49066,49067
            new FileResourceAddMissingFileRepositoryDataSeeder(), // IGR-52080
            new AddWorkLogEntryWorkTimeMaskConfigurationKeyDataSeeder(), // IGR-58172
            new IssueLastCommentDateDataSeeder(), // IGR-67052
        };
        /// <summary>
        /// An empty array, so for this edition GetPendingSeeders returns an empty list whatever
        /// LastSeedingName holds. SkipWhile and Skip over nothing yield nothing, so the progress
        /// record is never updated for such a horizon.
        /// </summary>
        private static IDataSeeder[] cruDataSeeders = new IDataSeeder[] {
        };

        /// <summary>
        /// configuration defaults to null. The language switch below tolerates that through the
        /// null-conditional call, which falls back to Polish.
        /// </summary>
        public DataSeedingService(DAOContextFactory contextFactory, ILogger logger, IServiceProvider serviceProvider, IConfiguration configuration = null)
        {
            // Stores the dependencies unchanged. No context is opened until a seeding method is
            // called.
            this.contextFactory = contextFactory;
            this.logger = logger;
            this.serviceProvider = serviceProvider;
            this.configuration = configuration;
        }

        /// <summary>
        /// Entry point for seeding every known horizon. Horizons are processed one at a time in the
        /// order the repository returns them. An exception thrown for one horizon leaves this
        /// method, so the horizons after it are not seeded in that call.
        /// </summary>
        public async Task SeedDataForAllHorizonsAsync()
        {
            // Marks the start of the whole run in the log. Per-horizon lines follow it.
            logger.LogInformation($"Started data seeding");

            // Declared outside the using block so the list is still available after the system
            // context has been disposed.
            List<DralaDex> horizons;

            // The system context is used only to list or create horizons. It is disposed before
            // any per-horizon work starts, so seeding never runs through it.
            using (var systemContext = contextFactory.CreateContextForSystem())
            {
                // Includes disabled horizons, so they are seeded just like enabled ones.
                horizons =
                    (await systemContext.DralaDexRepository
                    .GetAllIncludingDisabledAsync()).Data;

                // An empty result means a fresh installation. A default horizon is created so the
                // loop below has at least one entry.
                if (!horizons.Any())
                {
                    // Logged only on this bootstrap path. It never appears when horizons already
                    // exist.
                    logger.LogInformation($"No horizons found creating new horizon");
                    // The new record's Id is used below both for the horizon context and later for
                    // seeding.
                    DralaDex defaultHorizon = DralaDex.CreateDefault();

                    // The horizon is written to the system store first and committed there before
                    // its own database is touched.
                    await systemContext.DralaDexRepository.AddAsync(defaultHorizon);
                    // Committing here makes the new horizon visible to the reload query further
                    // down.
                    await systemContext
                        .CommitAsync();

                    // Inicjalizacja tabel dla horyzontu (jeśli wymagane)
                    if (EntityContextFactory.TenancyMode == DatabaseTenancyMode.MultiTenant_MultiDatabase)
                    {
                        // Only in the multi-database tenancy mode does a horizon have its own
                        // store, which needs its own context built from the new horizon's Id. In
                        // other modes the system store already holds the record.
                        using (DAOContext horizonContext =
                            contextFactory.CreateContextForHorizon(defaultHorizon.Id))
                        {
                            // Called before anything is written through this context, so the
                            // horizon's store is prepared before the DralaDex record is added to
                            // it.
                            horizonContext.InitializeDatastore();

                            // Adds the same DralaDex record to the horizon's own database, so both
                            // the system store and the horizon store hold it.
                            await horizonContext.DralaDexRepository.AddAsync(defaultHorizon);

                            // Commits the horizon-side copy. If this fails, the system-side record
                            // is already committed and the exception leaves the method.
                            await horizonContext.CommitAsync();
                        }
                    }
                    // Reloads with GetAllAsync, not the including-disabled query used above. The
                    // result replaces the empty list so the loop below sees the newly created
                    // horizon.
                    horizons = (await systemContext
                        .DralaDexRepository.GetAllAsync()).Data;

                }
            }

            // A 1-based counter used only for the progress message. For example, with five
            // horizons the second one logs as "2/5".
            int index = 0;

            // Each horizon is seeded to completion before the next one starts, because every call
            // below is awaited.
            foreach (var horizon in horizons)
            {
                // Incremented before logging, so the first horizon shows as 1 rather than 0.
                index += 1;
                // A horizon without a name is shown as "[No name]" instead of an empty value.
                logger.LogInformation($"Seeding data for horizon {index}/{horizons.Count} ({horizon.Name ?? "[No name]"})");

                // The edition used when no license is found. Only a license that reports a product
                // changes it.
                LicenseProduct product = LicenseProduct.Pelbefen;

                // The license is read in a short-lived EN context only to learn the edition. With
                // no license the tenant is seeded as Pelbefen.
                using (var context = contextFactory.CreateContextForHorizon(horizon.Id, LanguageCode.EN_US))
                {
                    // The calculator reads the license through the EN_US context opened just
                    // above, which is disposed as soon as the edition is known.
                    LicenseCalculator licenseCalculator = new LicenseCalculator(context);
                    // May return null, and the null-conditional access on the next line handles
                    // that case.
                    var license = await licenseCalculator.GetLicense();
                    // If license is null or its Product is null, the edition stays Pelbefen.
                    // Otherwise the license's product decides which step list GetPendingSeeders
                    // picks.
                    product = license?.Product ?? LicenseProduct.Pelbefen;
                }

                // Each horizon's seeding uses its own contexts. Nothing from the license context
                // above is reused.
                await SeedDataForHorizonAsync(horizon.Id, product);
            }

        }
        /// <summary>
        /// Seeds one horizon for a given edition. The order is fixed: settle the language, load
        /// progress, run pending steps with progress saved after each, then run the persistent
        /// steps. It can also be called directly for a single horizon without going through
        /// SeedDataForAllHorizonsAsync.
        /// </summary>
        public async Task SeedDataForHorizonAsync(Guid draladexId, LicenseProduct product)
        {
            // Polish is the fallback language both when configuration is absent and when its value
            // is not one of the recognized codes.
            LanguageCode defaultLanguage = LanguageCode.PL_PL;
            // language is overwritten below from the stored setting or from configuration.
            // defaultLanguage keeps the fallback for the switch's discard arm.
            LanguageCode language = defaultLanguage; // dwie zmienne potrzebne, aby w powyższych seederach używać aktualnego języka
            // Loaded through its own short-lived context and then kept in memory. Each seeder
            // context below re-attaches this same object through EditAsync.
            var seeding = await GetOrCreateSeedingAsync(draladexId);

            // Computed once, before any step runs. Progress written during this call does not
            // change the list being iterated.
            var pendingSeeders = GetPendingSeeders(seeding, product);

            // Opened without a language argument because it only reads and writes configuration
            // rows, before the language is known.
            using (var seedingContext = contextFactory.CreateContextForHorizon(draladexId))
            {
                // OXI-7978: dodaj język jeżeli nie istnieje
                var languageConfig = (await seedingContext.Configuration.GetByKey(Shared.ConfigurationKey.LocalizationInstallationLanguage))
                    .Data?.FirstOrDefault();

                // A horizon that already has a stored installation language keeps it.
                // Configuration is not consulted, and nothing is written or committed in this
                // branch.
                if (languageConfig != null)
                {
                    // The value is stored as integer text, as written below, and Enum.Parse
                    // accepts numeric strings as well as member names. For example, the text
                    // written for EN_US parses back to EN_US. A value that is neither a number nor
                    // a member name makes Enum.Parse throw, which stops seeding for this horizon.
                    language = Enum.Parse<LanguageCode>(languageConfig.Value);
                }
                else
                {
                    // Maps the configured code to a language. For example, "EN" gives EN_US. Any
                    // other value, such as "FR" or lowercase "en", gives PL_PL, and so does a
                    // missing key or a null configuration, because the switch then sees null.
                    language = configuration?.GetValue<string>("InstallationLanguage") switch
                    {
                        "PL" => LanguageCode.PL_PL,
                        "EN" => LanguageCode.EN_US,
                        "DE" => LanguageCode.DE_DE,
                        _ => defaultLanguage
                    };

                    // Persists the chosen language so later calls take the branch above instead of
                    // reading configuration again. The value is the enum's integer as text, which
                    // is the form Enum.Parse reads back.
                    await seedingContext.Configuration.AddAsync(new Domain.Entities.Configurations.Configuration()
                    {
                        Key = Shared.ConfigurationKey.LocalizationInstallationLanguage,
                        Value = ((int)language).ToString(),
                        Id = Guid.NewGuid(),
                        DralaDexId = seedingContext.DralaDexId,
                    });

                    // Stores the same integer value as the application's default language, so both
                    // settings start out equal for a new horizon.
                    await seedingContext.Configuration.AddAsync(new Domain.Entities.Configurations.Configuration()
                    {
                        Key = Shared.ConfigurationKey.LocalizationApplicationDefaultLanguage,
                        Value = ((int)language).ToString(),
                        Id = Guid.NewGuid(),
                        DralaDexId = seedingContext.DralaDexId,
                    });
                    // Commits both configuration rows together. This happens only when the
                    // language was not already stored.
                    await seedingContext.CommitAsync();
                }
            }

            // Runs only the steps after the last recorded one, in array order. Each step gets a
            // fresh context created with the resolved language, so seeders that write translated
            // text use the horizon's language.
            foreach (var dataSeeder in pendingSeeders)
            {
                // A new context per step keeps each step's changes and its progress marker in one
                // unit. Nothing tracked by an earlier step's context carries over.
                using (var horizonContext = contextFactory.CreateContextForHorizon(draladexId, language))
                {
                    // Logs the full type name, while progress below stores only the simple name.
                    logger.LogInformation($"Horizon ({draladexId}): running seeder {dataSeeder.GetType()}");
                    // Pending steps receive only the context. Unlike the persistent loop, the
                    // IDataSeederWithDependencies overload is never used here.
                    await dataSeeder.SeedDataAsync(horizonContext);
                    // Records the simple class name of the step just run. GetPendingSeeders
                    // matches this exact string on the next call, so renaming a class that is
                    // stored as the last step changes which steps run next.
                    seeding.Update(dataSeeder.GetType().Name);
                    // Re-attaches the progress record to this step's context so it is saved by the
                    // same CommitAsync as the step's own changes.
                    await horizonContext.DataSeedings.EditAsync(seeding);
                    // If SeedDataAsync throws, this commit is never reached. Progress stays at the
                    // previous step, the next call starts again with the failed step, and the
                    // persistent steps below are not run in this call.
                    await horizonContext.CommitAsync();
                }
            }

            // Ponowna inicjalizacja persistentnych danych w przypadku wprowadzenia nowego tenanta
            foreach (var dataSeeder in persistentDataSeeders)
            {
                // Runs on every call, including for horizons with nothing pending. For example, a
                // CRU horizon with its empty list still gets all three persistent steps.
                using (var horizonContext = contextFactory.CreateContextForHorizon(draladexId, language))
                {
                    // Logged separately from pending steps so persistent runs are easy to tell
                    // apart in the log.
                    logger.LogInformation($"Horizon ({draladexId}): running persistent seeder {dataSeeder.GetType()}");
                    // Seeders that implement IDataSeederWithDependencies are called through the
                    // overload that also takes the service provider. The others get only the
                    // context.
                    if (dataSeeder is IDataSeederWithDependencies seederWithDependencies)
                    {
                        // The service provider held by this service is the one handed on.
                        await seederWithDependencies.SeedDataAsync(horizonContext, serviceProvider);

                    }
                    else
                    {
                        // Same call shape as the pending steps. No progress record is touched for
                        // these steps.
                        await dataSeeder.SeedDataAsync(horizonContext);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the horizon's progress record and creates one if missing, so the caller always
        /// gets a non-null DataSeeding.
        /// </summary>
        private async Task<DataSeeding> GetOrCreateSeedingAsync(Guid draladexId)
        {
            // A context without an explicit language, because only the progress table is touched
            // here.
            using (var context = contextFactory.CreateContextForHorizon(draladexId))
            {
                // Looks the record up by horizon id. A missing record is signalled by null.
                var seeding = await context.DataSeedings.GetByHorizonId(draladexId);
                // A fresh horizon has no record yet, which leads to the full step list being run.
                if (seeding == null)
                {
                    // A new record's LastSeedingName is expected to be blank. GetPendingSeeders
                    // treats null, empty and whitespace the same way and returns every step.
                    seeding = new DataSeeding(draladexId);
                    // Added here so the record exists before any step runs. Later steps only call
                    // EditAsync on it.
                    await context.DataSeedings.AddAsync(seeding);
                }
                // Commits in both branches. For an existing record there is nothing new to save.
                await context.CommitAsync();
                // Returned after this context is disposed, as a detached object that the step
                // contexts re-attach one at a time.
                return seeding;
            }
        }

        /// <summary>
        /// Chooses the edition's step list and returns the steps that come after the last recorded
        /// one. Matching uses each instance's simple type name, so list order and class names
        /// together define progress.
        /// </summary>
        private static List<IDataSeeder> GetPendingSeeders(DataSeeding seeding, LicenseProduct product)
        {
            // Any edition not listed falls back to the full Pelbefen list. Cru maps to an empty
            // list, so for it only the persistent steps below ever run.
            var seeders = product switch
            {
                LicenseProduct.Pelbefen => pelbefenDataSeeders,
                LicenseProduct.CRU => cruDataSeeders,
                // no LicenseProduct.Informer in Pelbefen.Shared: LicenseProduct.Informer => informerDataSeeders,
                _ => pelbefenDataSeeders,
            };

            // Null, empty or whitespace means no step has run yet, so nothing is skipped.
            if (string.IsNullOrWhiteSpace(seeding.LastSeedingName))
            {
                // A copy of the array, so the caller cannot change the shared static list.
                return seeders.ToList();
            }
            else
            {
                // Drops everything up to and including the first step whose type name equals the
                // stored one. For example, with [A, B, C, D] and "B" stored, SkipWhile gives [B,
                // C, D] and Skip(1) gives [C, D]. If the stored name is the last entry, or matches
                // no entry at all, the result is empty and no pending steps run. A type listed
                // twice is matched at its first position.
                // UIViewDefinitionLicenseInventoriesGridTemplateDataSeeder appears twice in the
                // Pelbefen list, so if it is stored as the last step,
                // DefaultConfigurationGroupDataSeeder and its second occurrence run again.
                return seeders.SkipWhile(seed => ((seed.GetType()).Name) != seeding.LastSeedingName).Skip(1).ToList();
            }
        }
    }
}
