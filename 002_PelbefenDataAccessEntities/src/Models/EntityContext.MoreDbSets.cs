/*
 * Declares a share of the DbSet properties of the partial EF Core context EntityContext, which
 * together with its other partial parts forms one class. The base DbContext finds every set here
 * to build the model and hands each one an instance when the context is constructed. Queries, adds
 * and removes for an entity go through its set, and SaveChanges on the same context instance
 * writes them. A set added, removed or renamed here changes the model, so the SqlServerMigrations
 * and PostgreSqlMigrations trees each need a matching migration.
 */
namespace Pelbefen.DataAccess.Entities.Models
{
	using Microsoft.EntityFrameworkCore;
	using Microsoft.EntityFrameworkCore.Infrastructure;
	using Pelbefen.DataAccess.Entities.Models.AgentsInventory;
	using Pelbefen.DataAccess.Entities.Models.AgetnsInventory.Mobile;
	using Pelbefen.DataAccess.Entities.Models.VMOrHost;
	using Pelbefen.DataAccess.Entities.Models.Virtualization;
	using Pelbefen.DataAccess.Entities.Models.Workflow;
	using Pelbefen.DataAccess.Entities.Models.AgentsInventory.Mobile;
	using Pelbefen.DataAccess.Entities.Models.AI;
	using Pelbefen.DataAccess.Entities.Models.Dashboards;
	using Pelbefen.DataAccess.Entities.Models.Licenses;
	using Pelbefen.DataAccess.Entities.Models.PhysicalInventory;
	using Pelbefen.DataAccess.Entities.Models.Tags;

	public partial class EntityContext : DbContext
	{
		/// <summary>
		/// By EF Core convention each DbSet property name is also the default table name for its
		/// entity. Renaming a set can therefore point it at a different table, unless a table name
		/// is configured for that entity.
		/// </summary>
		public DbSet<KnowledgeBasePostRelationEF> KnowledgeBasePostRelation { get; set; }

		/// <summary>
		/// The public setters let the base DbContext constructor assign every set here. A
		/// getter-only set would stay null unless assigned by hand.
		/// </summary>
		public DbSet<KnowledgeBasePostUserConditionalGroupEF> KnowledgeBasePostUserConditionalGroup { get; set; }

		public DbSet<KnowledgeBasePostRatingEF> KnowledgeBasePostRating { get; set; }

		public DbSet<KnowledgeBasePostRelationContextEF> KnowledgeBasePostRelationContext { get; set; }

		public DbSet<KnowledgeBasePostStatusEF> KnowledgeBasePostStatus { get; set; }

		public DbSet<KnowledgeBasePostMarkingEF> KnowledgeBasePostMarking { get; set; }

		public DbSet<FileRepositoryEF> FileRepository { get; set; }

		public DbSet<DashboardEF> Dashboard { get; set; }

		public DbSet<WidgetDefinitionEF> WidgetDefinition { get; set; }

		public DbSet<DashboardWidgetEF> DashboardWidget { get; set; }

		public DbSet<ReportDefinitionTypeEF> ReportDefinitionType { get; set; }

		public DbSet<ReportDefinitionEF> ReportDefinition { get; set; }

		/// <summary>
		/// Declared virtual, like AgentAttributeValue, so a derived context or a test double can
		/// override it. The non-virtual sets cannot be replaced that way.
		/// </summary>
		public virtual DbSet<OrganizationRelationEF> OrganizationRelation { get; set; }

		/// <summary>
		/// Rows read from this set have navigations such as LastScanHardware or UsedBy left null
		/// unless they are included, loaded explicitly, or filled by lazy loading where that is
		/// enabled. Add on this set also starts tracking the new related rows the agent reaches.
		/// </summary>
		public DbSet<AgentEF> Agent { get; set; }

		public DbSet<AgentRelationEF> AgentRelation { get; set; }

		/// <summary>
		/// The closed generic AttributeValueEF&lt;AgentEF&gt; is a CLR type of its own and is
		/// mapped as its own entity type. Values attached to another entity type need a different
		/// closed type and are not held in this set.
		/// </summary>
		public virtual DbSet<AttributeValueEF<AgentEF>> AgentAttributeValue { get; set; }

		public DbSet<AgentTypeEF> AgentType { get; set; }

		public DbSet<AgentConditionalGroupEF> AgentConditionalGroup { get; set; }

		public DbSet<AgentActionDefinitionEF> AgentActionDefinition { get; set; }

		public DbSet<AgentTaskPathEF> AgentTaskPath { get; set; }

		public DbSet<AgentTaskPathNodeEF> AgentTaskPathNode { get; set; }

		public DbSet<AgentTaskPathNodeConnectionEF> AgentTaskPathNodeConnection { get; set; }

		public DbSet<AgentTaskDefinitionEF> AgentTaskDefinition { get; set; }

		public DbSet<AgentTaskDefinitionTargetEF> AgentTaskDefinitionTarget { get; set; }

		public DbSet<AgentTaskQueueEF> AgentTaskQueue { get; set; }

		public DbSet<AgentTaskScheduledEF> AgentTaskScheduled { get; set; }

		public DbSet<AgentTaskScheduledLogEF> AgentTaskScheduledLog { get; set; }

		public DbSet<AgentTaskScheduledActionLogEF> AgentTaskScheduledActionLog { get; set; }

		/// <summary>
		/// Types of the mobile sets may come from either of the two imported Mobile namespaces. A
		/// class of the same name in both would make the simple name ambiguous and stop
		/// compilation.
		/// </summary>
		public DbSet<MobileDeviceLocationEF> MobileDeviceLocation { get; set; }

		public DbSet<MobileDeviceNotificationEF> MobileDeviceNotification { get; set; }

		public DbSet<MobileDeviceConnectivityEF> MobileDeviceConnectivity { get; set; }

		public DbSet<MobileDeviceBatteryStateEF> MobileDeviceBatteryState { get; set; }

		public DbSet<MobileDevicePolicyEF> MobileDevicePolicy { get; set; }

		public DbSet<MobileDevicePolicyRelationEF> MobileDevicePolicyRelation { get; set; }

		public DbSet<MobileDeviceProfileEF> MobileDeviceProfile { get; set; }

		public DbSet<MobileDeviceProfileRelationEF> MobileDeviceProfileRelation { get; set; }

		public DbSet<MobileDeviceBackupEF> MobileDeviceBackup { get; set; }

		public DbSet<MobileDeviceDataTransferEF> MobileDeviceDataTransfer { get; set; }

		/// <summary>
		/// These plural property names, like Tags, IssueTags, KnowledgeBasePostTags and
		/// ServiceCategories, fall under the same naming rule as the singular ones. Changing them
		/// to singular is a rename and can change the mapped table.
		/// </summary>
		public DbSet<UIItemTemplateEF> UIItemTemplates { get; set; }

		public DbSet<UIItemTemplateUIViewDefinitionEF> UIItemTemplateUIViewDefinitions { get; set; }

		public DbSet<UserGroupEF> UserGroup { get; set; }

		public DbSet<UserGroupMemberEF> UserGroupMember { get; set; }

		public DbSet<UserConditionalDataAccessGroupEF> UserConditionalDataAccessGroup { get; set; }

		public DbSet<UserConditionalGroupEF> UserConditionalGroup { get; set; }

		public DbSet<UserConditionDefinitionEF> UserConditionDefinition { get; set; }

		public DbSet<UserConditionalDataAccessLevelEF> UserConditionalDataAccessLevel { get; set; }

		public DbSet<UserConcreteDataAccessLevelEF> UserConcreteDataAccessLevel { get; set; }

		public DbSet<UserConcreteDataAccessGroupEF> UserConcreteDataAccessGroup { get; set; }

		public DbSet<UserConcreteGroupEF> UserConcreteGroup { get; set; }


		public DbSet<CommunicationChannelEF> CommunicationChannel { get; set; }

		public DbSet<IssueFormDefinitionEF> IssueFormDefinition { get; set; }

		public DbSet<FormDefinitionConditionEF> FormDefinitionCondition { get; set; }

		public DbSet<IssueSolutionEF> IssueSolution { get; set; }

		public DbSet<IssuePreviewEF> IssuePreview { get; set; }

		public DbSet<AnnouncementEF> Announcement { get; set; }

		public DbSet<AnnouncementUserConditionalGroupEF> AnnouncementUserConditionalGroup { get; set; }

		public DbSet<AnnouncementUserGroupEF> AnnouncementUserGroup { get; set; }

		public DbSet<AnnouncementOrganizationalStructureEF> AnnouncementOrganizationalStructure { get; set; }

		public DbSet<AnnouncementUserConfirmationEF> AnnouncementUserConfirmation { get; set; }

		public DbSet<DataSourceSynchronizationConfigEF> DataSourceSynchronizationConfig { get; set; }

		public DbSet<DataFileImportEF> DataFileImport { get; set; }

		public DbSet<MobileDeviceTaskEF> MobileDeviceTask { get; set; }

		/// <summary>
		/// One context instance, and so every set on it, must not run two database operations at
		/// once. Parallel work needs a context instance of its own.
		/// </summary>
		public DbSet<ScheduledRuleQueueEF> ScheduledRuleQueue { get; set; }

		public DbSet<RuleActionQueueEF> RuleActionQueue { get; set; }

		public DbSet<WorkflowEF> Workflow { get; set; }

		public DbSet<WorkflowApprovalEF> WorkflowApproval { get; set; }

		public DbSet<WorkflowConditionEF> WorkflowCondition { get; set; }

		public DbSet<WorkflowConditionCheckQueueEF> WorkflowConditionCheckQueue { get; set; }

		public DbSet<WorkflowHistoryEF> WorkflowHistory { get; set; }

		public DbSet<WorkflowNodeEF> WorkflowNode { get; set; }

		public DbSet<WorkflowNodeConnectionEF> WorkflowNodeConnection { get; set; }
		public DbSet<WorkflowStageEF> WorkflowStage { get; set; }

		public DbSet<WorkflowStageActionEF> WorkflowStageAction { get; set; }

		public DbSet<WorkflowFormEF> WorkflowForm { get; set; }


		public DbSet<IssueApprovalEF> IssueApproval { get; set; }

		public DbSet<IssueApprovalRelationEF> IssueApprovalRelation { get; set; }

		public DbSet<IssueWorkflowFormEF> IssueWorkflowForm { get; set; }

		public DbSet<IssueWorkflowStageActionEF> IssueWorkflowStageAction { get; set; }

		public DbSet<ProtocolDefinitionEF> ProtocolDefinition { get; set; }

		public DbSet<ProtocolRelationEF> ProtocolRelation { get; set; }

		public DbSet<ProtocolTranslationEF> ProtocolTranslation { get; set; }

		/// <summary>
		/// Removing a set from this class does not drop its entity from the model while another
		/// mapped entity still reaches it by a navigation, so deleting a set line alone need not
		/// remove a table.
		/// </summary>
		public DbSet<ScanARPRelationEF> ScanARPRelation { get; set; }

		public DbSet<SecurityTokenEF> SecurityToken { get; set; }

		/// <summary>
		/// Inside this context, including its other partial parts, the simple name Task in an
		/// expression binds to this property and not to System.Threading.Tasks.Task. A call such as
		/// Task.CompletedTask there will not compile against the type and must use the qualified
		/// name.
		/// </summary>
		public DbSet<TaskEF> Task { get; set; }

		public DbSet<TaskTemplateEF> TaskTemplate { get; set; }

		/// <summary>
		/// The element type TagEF comes from the imported Tags namespace, while this property is
		/// also named Tags. Inside the class, the bare name Tags in an expression refers to this
		/// set.
		/// </summary>
		public DbSet<TagEF> Tags { get; set; }

		public DbSet<IssueTagEF> IssueTags { get; set; }

		public DbSet<KnowledgeBasePostTagEF> KnowledgeBasePostTags { get; set; }

		public DbSet<DatabaseConnectionEF> DatabaseConnection { get; set; }

		public DbSet<TaskTemplateDefinitionEF> TaskTemplateDefinition { get; set; }

		public DbSet<ProcessingActivitiesRecordEF> ProcessingActivitiesRecord { get; set; }

		/// <summary>
		/// Find on any set returns an entity already tracked by this context with that key without
		/// querying, and queries the database only when none is tracked.
		/// </summary>
		public DbSet<PhysicalInventoryEF> PhysicalInventory { get; set; }

		public DbSet<PhysicalInventoryRelationEF> PhysicalInventoryRelation { get; set; }

		public DbSet<PhysicalInventoryTeamDefinitionEF> PhysicalInventoryTeamDefinition { get; set; }

		public DbSet<PhysicalInventoryTeamWorkerEF> PhysicalInventoryTeamWorker { get; set; }

		public DbSet<PhysicalInventorySheetHeaderEF> PhysicalInventorySheetHeader { get; set; }

		public DbSet<PhysicalInventorySheetItemEF> PhysicalInventorySheetItem { get; set; }

		public DbSet<PhysicalInventoryAssetStateEF> PhysicalInventoryAssetState { get; set; }

		public DbSet<LicenseEF> License { get; set; }

		public DbSet<LicenseTypeEF> LicenseType { get; set; }

		public DbSet<LicenseInventoryEF> LicenseInventory { get; set; }

		public DbSet<LicenseInventoryKeyEF> LicenseInventoryKey { get; set; }

		public DbSet<SoftwareProductEF> SoftwareProduct { get; set; }

		public DbSet<AIPromptDefinitionEF> AIPromptDefinition { get; set; }

		public DbSet<VInfrastructureElementEF> VInfrastructureElement { get; set; }

		public DbSet<VInfrastructureElementResourcesUsageEF> VInfrastructureElementResourcesUsage { get; set; }

		public DbSet<VDataStoreEF> VDataStore { get; set; }

		public DbSet<VDataStoreDeviceBackingEF> VDataStoreDeviceBacking { get; set; }

		public DbSet<VInfrastructureElementDataStoreEF> VInfrastructureElementDataStore { get; set; }

		public DbSet<VNetworkEF> VNetwork { get; set; }

		public DbSet<VInfrastructureElementNetworkEF> VInfrastructureElementNetwork { get; set; }

		public DbSet<VCustomAttributeEF> VCustomAttribute { get; set; }

		public DbSet<VInfrastructureElementCustomAttributeValueEF> VInfrastructureElementCustomAttributeValue { get; set; }

		public DbSet<VInfrastructureElementTagEF> VInfrastructureElementTag { get; set; }

		public DbSet<VInfrastructureElementTagRelationEF> VInfrastructureElementTagRelation { get; set; }

		public DbSet<VInfrastructureElementTagCategoryEF> VInfrastructureElementTagCategory { get; set; }

		public DbSet<OrganizationContractBillingRateEF> OrganizationContractBillingRate { get; set; }

		public DbSet<OrganizationContractBillingRateUnitMultiplierEF> OrganizationContractBillingRateUnitMultiplier { get; set; }

		public DbSet<ServiceCategoryEF> ServiceCategories { get; set; }

		public DbSet<HttpRequestActionQueueEF> HttpRequestActionQueue { get; set; }

		public DbSet<WorkScheduleEF> WorkSchedule { get; set; }

		public DbSet<JiraProjectEF> JiraProject { get; set; }

		public DbSet<IssueAssigneePersonAggregateTimeEF> IssueAssigneePersonAggregateTime { get; set; }
		public DbSet<IssueStatusAggregationTimeEF> IssueStatusAggregationTime { get; set; }

		public DbSet<CRUContractEF> CRUContract { get; set; }
		public DbSet<CRUContractChangeEF> CRUContractChange { get; set; }
		public DbSet<CRUContractPartyEF> CRUContractParty { get; set; }

		public DbSet<CRUContractHistoryEF> CRUContractHistory { get; set; }
		public DbSet<CRUContractChangeHistoryEF> CRUContractChangeHistory { get; set; }
		public DbSet<CRUContractPartyHistoryEF> CRUContractPartyHistory { get; set; }

		public DbSet<IssueUserAccessEF> IssueUserAccess { get; set; }
		public DbSet<IssueUserAccessQueueEF> IssueUserAccessQueue { get; set; }
		public DbSet<IssueCategoryUserAccessEF> IssueCategoryUserAccess { get; set; }
		/// <summary>
		/// A set added to any partial part must use a name not yet taken by a member of
		/// EntityContext, or the class will not compile.
		/// </summary>
		public DbSet<IssueCategoryUserAccessQueueEF> IssueCategoryUserAccessQueue { get; set; }
	}
}
