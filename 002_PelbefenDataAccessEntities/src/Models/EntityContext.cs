/*
 * Declares the EF Core context for these entities: EF Core builds its model from the types named
 * by the DbSet properties below and the types reachable through their navigations, and code
 * queries and saves through these sets. The options constructor hands provider settings to the
 * DbContext base, while the parameterless one sets the runtime identifiers and user language to
 * empty defaults. TenancyMode is get-only and initialised to single-database multi-tenant.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.Shared;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory.SoftwareScan;
using Pelbefen.DataAccess.Entities.Models.AgetnsInventory.Mobile;
using Pelbefen.DataAccess.Entities.Models.Configurations;
using Pelbefen.DataAccess.Entities.Models.Credentials;
using Pelbefen.DataAccess.Entities.Models.Dictionaries;
using Pelbefen.DataAccess.Entities.Models.KnowledgeBase;
using Pelbefen.DataAccess.Entities.Models.Network;
using Pelbefen.DataAccess.Entities.Models.Permissions;
using Pelbefen.DataAccess.Entities.Models.Roles;
using Pelbefen.DataAccess.Entities.Models.Scheduler;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.DataAccess.Entities.Models.UserConfiguration;
using Pelbefen.DataAccess.Entities.Models.Vulnerabilities;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory.HardwareScans;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory.Mobile;
using Pelbefen.DataAccess.Entities.Models.AgetnsInventory.HardwareScans;
using Pelbefen.DataAccess.Entities.Models.Audit;
using Pelbefen.DataAccess.Entities.Models.Dashboards;
using Pelbefen.DataAccess.Entities.Models.NotificationQueue;
using Pelbefen.DataAccess.Entities.Models.TaskScheduler;

namespace Pelbefen.DataAccess.Entities.Models;

/// Entity Framework database context holding all persisted entity sets.
public partial class EntityContext : DbContext
{
	/// Tenancy mode used by this context.
	public DatabaseTenancyMode TenancyMode { get; } = DatabaseTenancyMode.MultiTenant_SingleDatabase;

	/// Creates a context without options; runtime identifiers start empty.
	public EntityContext()
	{
		// Both identifiers start as Guid.Empty rather than a generated value; this constructor
		// passes no options, so the base class must get its provider from OnConfiguring before a
		// query runs.
		WebhostRuntimeId = Guid.Empty;
		DralaDexId = Guid.Empty;
		// default(LanguageCode) gives that type's default value, not a language taken from
		// settings.
		UserLanguage = default(LanguageCode);
	}

	/// Creates a context with the given options.
	public EntityContext(DbContextOptions<EntityContext> options) : base(options)
	{
	}

	/// <summary>
	/// By EF Core convention a table is named after its DbSet property, so renaming a property
	/// here, such as Translations or TranslationEntry, changes the mapped table and needs a
	/// migration unless the name is set explicitly.
	/// </summary>
	public virtual DbSet<TranslationEF> Translations { get; set; }
	/// <summary>
	/// Code creating TranslationEF or TranslationEntryEF with new must set their required members
	/// (TemplateIdentifier, Type and PlaceholderSupport, or Text and LanguageCode) in the
	/// initializer, or it does not compile.
	/// </summary>
	public virtual DbSet<TranslationEntryEF> TranslationEntry { get; set; }

	public virtual DbSet<AuditDetailEF> AuditDetail { get; set; }
	public virtual DbSet<AuditTransactionEF> AuditTransaction { get; set; }
	public virtual DbSet<AuditWebhostRuntimeEF> AuditWebhostRuntime { get; set; }
	public virtual DbSet<CustomAuditEntryEF> AuditEntries { get; set; }
	public virtual DbSet<CustomAuditEntryPropertyEF> AuditEntryProperties { get; set; }
	public virtual DbSet<AuditLogonEF> AuditLogon { get; set; }

	public virtual DbSet<AssetEF> Asset { get; set; }
	public virtual DbSet<AssetRelationContextEF> AssetRelationContext { get; set; }
	public virtual DbSet<AssetRelationEF> AssetRelation { get; set; }
	/// <summary>
	/// Each closed generic such as AttributeValueEF&lt;AssetEF&gt; is a separate CLR type, so EF
	/// Core maps it as its own entity type, and the type argument decides which set a value belongs
	/// to.
	/// </summary>
	public virtual DbSet<AttributeValueEF<AssetEF>> AssetAttributeValue { get; set; }
	public virtual DbSet<AssetHistoryEF> AssetHistory { get; set; }
	public virtual DbSet<AttributeDefinitionEF> AttributeDefinition { get; set; }

	public virtual DbSet<ConfigurationItemEF> ConfigurationItem { get; set; }
	public virtual DbSet<ConfigurationItemNoteEF> ConfigurationItemNotes { get; set; }
	public virtual DbSet<ConfigurationItemDiagramEF> ConfigurationItemDiagrams { get; set; }
	public virtual DbSet<ConfigurationItemNoteAttachmentEF> ConfigurationItemNoteAttachments { get; set; }
	public virtual DbSet<ConfigurationItemOrganizationalStructureEF> ConfigurationItemOrganizationalStructure { get; set; }
	public virtual DbSet<AttributeValueEF<ConfigurationItemEF>> ConfigurationItemAttributeValues { get; set; }
	public virtual DbSet<ConfigurationItemRelationEF> ConfigurationItemRelation { get; set; }
	public virtual DbSet<AttributeValueEF<ConfigurationItemRelationEF>> ConfigurationItemRelationAttributeValue { get; set; }
	public virtual DbSet<ConfigurationItemRelationHistoryEF> ConfigurationItemRelationHistory { get; set; }
	public virtual DbSet<ConfigurationItemRelationPermitEF> ConfigurationItemRelationPermit { get; set; }
	public virtual DbSet<ConfigurationItemRelationTypeEF> ConfigurationItemRelationType { get; set; }
	public virtual DbSet<ConfigurationItemRelationTypeAttributeEF> ConfigurationItemRelationTypeAttribute { get; set; }
	public virtual DbSet<ConfigurationItemScheduleEF> ConfigurationItemSchedule { get; set; }
	public virtual DbSet<ConfigurationItemHistoryEF> ConfigurationItemHistory { get; set; }

	public virtual DbSet<AssetCITypeEF> AssetCIType { get; set; }
	public virtual DbSet<AssetCITypeFormAttributeEF> AssetCITypeFormAttribute { get; set; }
	public virtual DbSet<AssetStateEF> AssetState { get; set; }
	public virtual DbSet<AssetVendorEF> AssetVendor { get; set; }
	public virtual DbSet<AssetVendorModelEF> AssetVendorModel { get; set; }

	public virtual DbSet<ProductEF> Product { get; set; }
	public virtual DbSet<ProductTypeEF> ProductType { get; set; }

	public virtual DbSet<WarehouseEF> Warehouse { get; set; }
	public virtual DbSet<WarehouseInventoryEF> WarehouseInventory { get; set; }
	public virtual DbSet<WarehouseInventoryLocationEF> WarehouseInventoryLocation { get; set; }
	public virtual DbSet<WarehouseInventoryHistoryEF> WarehouseInventoryHistory { get; set; }
	public virtual DbSet<WarehouseInventoryMovementEF> WarehouseInventoryMovement { get; set; }
	public virtual DbSet<WarehouseInventoryRelationEF> WarehouseInventoryRelation { get; set; }
	public virtual DbSet<WarehouseDocumentEF> WarehouseDocument { get; set; }
	public virtual DbSet<WarehouseDocumentItemEF> WarehouseDocumentItem { get; set; }

	public virtual DbSet<ContactEF> Contact { get; set; }
	public virtual DbSet<AttributeValueEF<ContactEF>> ContactAttributeValue { get; set; }
	public virtual DbSet<ContactRelationEF> ContactRelation { get; set; }

	public virtual DbSet<CostCenterEF> CostCenter { get; set; }
	public virtual DbSet<AttributeValueEF<CostCenterEF>> CostCenterAttributeValue { get; set; }
	public virtual DbSet<CostCenterRelationEF> CostCenterRelation { get; set; }

	public virtual DbSet<DocumentEF> Document { get; set; }
	public virtual DbSet<DocumentHistoryEF> DocumentHistory { get; set; }
	public virtual DbSet<AttributeValueEF<DocumentEF>> DocumentAttributeValues { get; set; }
	public virtual DbSet<DocumentTypeEF> DocumentType { get; set; }
	public virtual DbSet<DocumentRelationContextEF> DocumentRelationContexts { get; set; }
	public virtual DbSet<DocumentStatusEF> DocumentStatus { get; set; }
	public virtual DbSet<DocumentFormDefinitionEF> DocumentFormDefinition { get; set; }
	public virtual DbSet<DocumentRelationEF> DocumentRelation { get; set; }

	public virtual DbSet<EventDefinitionEF> EventDefinition { get; set; }
	public virtual DbSet<FileResourceEF> FileResource { get; set; }

	public virtual DbSet<FormAttributeEF> FormAttribute { get; set; }
	public virtual DbSet<FormAttributeTabEF> FormAttributeTab { get; set; }
	public virtual DbSet<FormAttributeConditionEF> FormAttributeCondition { get; set; }
	public virtual DbSet<FormDefinitionEF> FormDefinition { get; set; }

	public virtual DbSet<IssueEF> Issue { get; set; }
	public virtual DbSet<IssueHistoryEF> IssueHistory { get; set; }
	public virtual DbSet<IssueTypeEF> IssueType { get; set; }
	public virtual DbSet<IssueTypeStatusEF> IssueTypeStatus { get; set; }
	public virtual DbSet<IssueRelationEF> IssueRelation { get; set; }
	public virtual DbSet<IssueRelationContextEF> IssueRelationContext { get; set; }
	public virtual DbSet<IssueCategoryEF> IssueCategory { get; set; }
	public virtual DbSet<IssueCategoryRelationEF> IssueCategoryRelation { get; set; }
	public virtual DbSet<IssueStatusEF> IssueStatus { get; set; }
	public virtual DbSet<JiraIssueStatusEF> JiraIssueStatus { get; set; }
	public virtual DbSet<IssuePriorityEF> IssuePriority { get; set; }
	public virtual DbSet<JiraIssuePriorityEF> JiraIssuePriority { get; set; }
	public virtual DbSet<IssueImpactEF> IssueImpact { get; set; }
	public virtual DbSet<IssueUrgencyEF> IssueUrgency { get; set; }
	public virtual DbSet<IssuePriorityMatrixEF> IssuePriorityMatrix { get; set; }
	public virtual DbSet<IssueWorkLogEF> IssueWorkLogs { get; set; }
	public virtual DbSet<WorklogTypeEF> WorklogTypes { get; set; }
	public virtual DbSet<IssueCommentEF> IssueComments { get; set; }
	public virtual DbSet<IssueCommentMentionEF> IssueCommentMentions { get; set; }
	public virtual DbSet<IssueCommentTypeEF> IssueCommentType { get; set; }
	public virtual DbSet<IssueCommentTemplateEF> IssueCommentTemplate { get; set; }
	public virtual DbSet<IssueCommentTemplateConditionEF> IssueCommentTemplateCondition { get; set; }
	public virtual DbSet<IssueCommentAttachmentEF> IssueCommentAttachments { get; set; }
	public virtual DbSet<IssueSLAEF> IssueSLA { get; set; }
	public virtual DbSet<IssueSLAHistoryEF> IssueSLAHistory { get; set; }
	public virtual DbSet<IssueHttpRequestHistoryEF> IssueHttpRequestHistory { get; set; }
	public virtual DbSet<AttributeValueEF<IssueEF>> IssueAttributeValue { get; set; }
	public virtual DbSet<AttributeValueEF<IssueRelationEF>> IssueRelationAttributeValue { get; set; }
	public virtual DbSet<IssueTemplateEF> IssueTemplate { get; set; }

	public virtual DbSet<DralaDexEF> DralaDex { get; set; }
	public virtual DbSet<NetworkDefinitionEF> NetworkDefinition { get; set; }

	public virtual DbSet<OrganizationEF> Organization { get; set; }
	public virtual DbSet<AttributeValueEF<OrganizationEF>> OrganizationAttributeValue { get; set; }
	public virtual DbSet<OrganizationalStructureEF> OrganizationalStructure { get; set; }
	public virtual DbSet<OrganizationalStructureRelationEF> OrganizationalStructureRelation { get; set; }
	public virtual DbSet<OrganizationalStructureRelationContextEF> OrganizationalStructureRelationContext { get; set; }
	public virtual DbSet<LocationStructureEF> LocationStructure { get; set; }
	public virtual DbSet<AttributeValueEF<LocationStructureEF>> LocationStructureAttributeValue { get; set; }
	public virtual DbSet<LocationStructureTypeEF> LocationStructureType { get; set; }
	public virtual DbSet<OrganizationPersonEF> OrganizationPerson { get; set; }
	public virtual DbSet<OrganizationTypeEF> OrganizationType { get; set; }

	public virtual DbSet<ProjectEF> Project { get; set; }

	public virtual DbSet<PersonEF> Person { get; set; }
	public virtual DbSet<PersonRelationEF> PersonRelation { get; set; }
	public virtual DbSet<AttributeValueEF<PersonEF>> PersonAttributeValue { get; set; }
	public virtual DbSet<PersonAbsenceEF> PersonAbsence { get; set; }
	public virtual DbSet<PersonAbsenceTypeEF> PersonAbsenceType { get; set; }
	public virtual DbSet<PersonDutyEF> PersonDuty { get; set; }
	public virtual DbSet<DeputyManagerEF> DeputyManager { get; set; }

	public virtual DbSet<RuleActionTypeEF> RuleActionType { get; set; }
	public virtual DbSet<RuleActionDefinitionEF> RuleActionDefinition { get; set; }
	public virtual DbSet<RuleActionRelationEF> RuleActionRelation { get; set; }
	public virtual DbSet<RuleConditionActionRelationEF> RuleConditionActionRelation { get; set; }
	public virtual DbSet<RuleConditionDefinitionEF> RuleConditionDefinition { get; set; }
	public virtual DbSet<RuleDefinitionEF> RuleDefinition { get; set; }
	public virtual DbSet<RuleEventRelationEF> RuleEventRelation { get; set; }

	public virtual DbSet<SLAConditionEF> SLACondition { get; set; }
	public virtual DbSet<SLADefinitionEF> SLADefinition { get; set; }

	public virtual DbSet<UserIdentityEF> UserIdentity { get; set; }
	public virtual DbSet<UserIdentityLoginEF> UserIdentityLogin { get; set; }
	public virtual DbSet<UserIdentityRoleEF> UserIdentityRole { get; set; }
	/// <summary>
	/// RolePermissionEF joins roles and permissions through two non-nullable keys, RoleId and
	/// PermissionId, so both relationships are required by EF Core convention.
	/// </summary>
	public virtual DbSet<RolePermissionEF> RolePermission { get; set; }
	public virtual DbSet<UserLoginEF> UserLogin { get; set; }
	public virtual DbSet<DomainControllerEF> DomainController { get; set; }

	/// <summary>
	/// CredentialEF.DeserializeCredentialData returns null on any exception, so a null, empty or
	/// malformed CredentialData all give the same null result; CredentialSnmpEFs starts as null and
	/// must be assigned or loaded before items are added.
	/// </summary>
	public virtual DbSet<CredentialEF> Credential { get; set; }
	/// <summary>
	/// EF Core maps StringLength to the column's maximum length, so most SNMP fields, passwords and
	/// community strings included, hold 50 characters and Name holds 255; CredentialId is nullable,
	/// so an SNMP credential can be stored without a parent CredentialEF.
	/// </summary>
	public virtual DbSet<CredentialSnmpEF> CredentialSnmp { get; set; }
	/// <summary>
	/// Username has StringLength(50) and an AutoGenerateRandomString attribute with Length 30, so a
	/// 30-character value fits with 20 to spare; Password allows 256 characters.
	/// </summary>
	public virtual DbSet<CredentialWindowsEF> CredentialWindows { get; set; }

	/// <summary>
	/// A DictionaryValueEF needs its DictionaryDefinitionId, a non-nullable key, and the Values
	/// collection starts as an empty HashSet, so a new definition can take values before it is
	/// saved.
	/// </summary>
	public virtual DbSet<DictionaryDefinitionEF> DictionaryDefinition { get; set; }
	public virtual DbSet<DictionaryValueEF> DictionaryValue { get; set; }
	public virtual DbSet<DictionaryValueUserConditionalGroupEF> DictionaryValueUserConditionalGroup { get; set; }

	public virtual DbSet<LooseDataEF> LooseData { get; set; }
	public virtual DbSet<ServiceAccountEF> ServiceAccounts { get; set; }
	public virtual DbSet<SystemConfigurationEF> SystemConfiguration { get; set; }

	public virtual DbSet<VulnerabilitiesCveRecordEF> VulnerabilitiesCveRecord { get; set; }
	/// <summary>
	/// A CPE match needs its VulnerabilitiesCveRecordEFId, a non-nullable key; CpeVendor and
	/// CpeProduct accept only letters and digits, so a vendor written with an underscore does not
	/// match their pattern.
	/// </summary>
	public virtual DbSet<VulnerabilitiesCpeMatchEF> VulnerabilitiesCpeMatch { get; set; }

	public virtual DbSet<ScanHardwareEF> ScanHardware { get; set; }
	public virtual DbSet<ScanWindowsProcessorEF> ScanWindowsProcessor { get; set; }
	public virtual DbSet<ScanWindowsOperatingSystemEF> ScanWindowsOperatingSystem { get; set; }
	public virtual DbSet<ScanWindowsPhysicalMemoryEF> ScanWindowsPhysicalMemory { get; set; }
	public virtual DbSet<ScanWindowsBiosEF> ScanWindowsBios { get; set; }
	public virtual DbSet<ScanWindowsDiskDriveEF> ScanWindowsDiskDrive { get; set; }
	public virtual DbSet<ScanWindowsMotherboardEF> ScanWindowsMotherboard { get; set; }
	public virtual DbSet<ScanWindowsNetworkAdapterEF> ScanWindowsNetworkAdapter { get; set; }
	public virtual DbSet<ScanWindowsVideoControllerEF> ScanWindowsVideoController { get; set; }
	public virtual DbSet<ScanWindowsMonitorEF> ScanWindowsMonitor { get; set; }
	public virtual DbSet<ScanWindowsUserAccountEF> ScanWindowsUserAccount { get; set; }
	public virtual DbSet<ScanMobileDeviceHardwareEF> ScanMobileDeviceHardware { get; set; }
	public virtual DbSet<ScanMobileDeviceSIMEF> ScanMobileDeviceSIM { get; set; }
	public virtual DbSet<ScanMobileDeviceHardwareSIMEF> ScanMobileDeviceHardwareSIM { get; set; }

	public virtual DbSet<DataSeedingEF> DataSeeding { get; set; }

	/// <summary>
	/// Hosts own their interfaces. A connection row names the two interfaces it links through
	/// NetworkHostInterface1Id and NetworkHostInterface2Id.
	/// </summary>
	public virtual DbSet<NetworkHostEF> NetworkHost { get; set; }
	/// <summary>
	/// An interface needs its NetworkHostId, a non-nullable key; MacAddress must be exactly 17
	/// characters, six hex pairs joined by five colons or dashes as in 00:1A:2B:3C:4D:5E.
	/// </summary>
	public virtual DbSet<NetworkHostInterfaceEF> NetworkHostInterface { get; set; }
	public virtual DbSet<NetworkHostInterfaceConnectionEF> NetworkHostInterfaceConnection { get; set; }
	/// <summary>
	/// A scan log references its NetworkScanConfigurationEF through a non-nullable key;
	/// ExecutionStart is required while ExecutionEnd is nullable.
	/// </summary>
	public virtual DbSet<NetworkScanLogEF> NetworkScanLog { get; set; }
	/// <summary>
	/// IPTo is capped at 15 characters, the length of the longest dotted IPv4 address,
	/// 255.255.255.255.
	/// </summary>
	public virtual DbSet<NetworkScanConfigurationEF> NetworkScanConfiguration { get; set; }

	/// <summary>
	/// ScanArpEF needs both UniqueARPId and ScanSoftwareId, which are non-nullable; ScanSoftwareEF
	/// lists those rows in its ScanARP collection.
	/// </summary>
	public virtual DbSet<ScanArpEF> ScanARP { get; set; }
	public virtual DbSet<ScanFileEF> ScanFile { get; set; }
	public virtual DbSet<ScanFileDetailEF> ScanFileDetail { get; set; }
	/// <summary>
	/// The mobile app types sit in the AgetnsInventory.Mobile namespace, spelled that way, so that
	/// using must stay; a scanned app needs its UniqueMobileDeviceAppId, and ConductedScanEFId has
	/// a non-unique index.
	/// </summary>
	public virtual DbSet<ScanMobileDeviceAppEF> ScanMobileDeviceApp { get; set; }
	/// <summary>
	/// ScanSoftwareEF requires only AgentId among its keys; ScanFileDetailEFId, UniqueFileEFId and
	/// ScanFileId are nullable, so a result can exist with none of those links.
	/// </summary>
	public virtual DbSet<ScanSoftwareEF> ScanSoftware { get; set; }
	public virtual DbSet<UniqueArpEF> UniqueARP { get; set; }
	/// <summary>
	/// UniqueFileEF caps Hash at 32 and Sha256 at 64 characters, the hex lengths of 128-bit and
	/// 256-bit digests, and their regexes demand exactly that many hex digits; both indexes are
	/// non-unique, so duplicate hashes are allowed.
	/// </summary>
	public virtual DbSet<UniqueFileEF> UniqueFile { get; set; }
	/// <summary>
	/// UniquePathEF starts with UniqueFileEFs set to null, so the collection must be assigned or
	/// loaded before files are added; Company, Description and FileName are capped at 50
	/// characters.
	/// </summary>
	public virtual DbSet<UniquePathEF> UniquePath { get; set; }
	public virtual DbSet<UniqueMobileDeviceAppEF> UniqueMobileDeviceApp { get; set; }

	/// <summary>
	/// Children starts as an empty list, and a new PermissionEF defaults to Allow intent, ViewOnly
	/// scope and None for context and command.
	/// </summary>
	public virtual DbSet<PermissionEF> Permission { get; set; }
	public virtual DbSet<RoleEF> Role { get; set; }

	/// <summary>
	/// These two are the UserSettings types; UIViewDataFilterEF and
	/// UIViewDefinitionUserConditionalGroupEF (UserConfiguration) navigate to the same view definition.
	/// </summary>
	public virtual DbSet<UserSettings.UIViewDefinitionEF> UIViewDefinition { get; set; }
	/// <summary>
	/// The UserSettings prefix picks that namespace's UIViewDefinitionEF and UIConfigurationEF;
	/// UserConfiguration, imported above, also declares a UIViewDefinitionEF, so without the prefix
	/// the view set would bind to that other class.
	/// </summary>
	public virtual DbSet<UserSettings.UIConfigurationEF> UIConfiguration { get; set; }
	/// <summary>
	/// UIViewDataFilterEF needs a UIViewDefinitionId and defaults Include to true; Operator is
	/// capped at 4 characters, room for AND or OR.
	/// </summary>
	public virtual DbSet<UIViewDataFilterEF> UIViewDataFilter { get; set; }
	public virtual DbSet<UIViewDefinitionUserConditionalGroupEF> UIViewDefinitionUserConditionalGroups { get; set; }

	public virtual DbSet<DashboardUserConditionalGroupEF> DashboardUserConditionalGroups { get; set; }
	public virtual DbSet<DashboardIssueCategoryEF> DashboardIssueCategories { get; set; }

	public virtual DbSet<DirectoryServiceSynchronizationEF> DirectoryServiceSynchronizationLog { get; set; }
	public virtual DbSet<MailBoxConfigurationEF> MailBoxConfiguration { get; set; }
	public virtual DbSet<MailFilterEF> MailFilters { get; set; }
	public virtual DbSet<GSMModemConfigurationEF> GSMModemConfiguration { get; set; }
	public virtual DbSet<NotificationQueueEF> NotificationQueue { get; set; }
	public virtual DbSet<NotificationTemplateEF> NotificationTemplate { get; set; }
	public virtual DbSet<TaskSchedulerDefinitionEF> TaskSchedulerDefinition { get; set; }
	public virtual DbSet<RecurenceOptionsEF> RecurenceOptions { get; set; }
	/// <summary>
	/// ScheduleDefinitionEF names its Wednesday working time Wenesday beside EveryWednesday; start
	/// and end times are split into hours and minutes, so 08:30 to 17:00 is stored as 8, 30, 17 and
	/// 0.
	/// </summary>
	public virtual DbSet<ScheduleDefinitionEF> ScheduleDefinition { get; set; }
	public virtual DbSet<ScheduleExcludedDayEF> ScheduleExcludedDay { get; set; }
	public virtual DbSet<DirectoryServiceSynchronizationConfigurationEF> DirectoryServiceSynchronizationConfig { get; set; }
	public virtual DbSet<DirectoryServiceWorkstationEF> DirectoryServiceWorkstation { get; set; }

	/// <summary>
	/// These last six sets are not virtual, unlike those above, so a derived context or test double
	/// cannot override them; ECKey defaults to EnumConfigurationKey.None.ToString(), the text None,
	/// capped at 255 characters.
	/// </summary>
	public DbSet<ConfigurationEF> Configuration { get; set; }
	public DbSet<ConfigurationOverrideEF> ConfigurationOverride { get; set; }
	/// <summary>
	/// A new ConfigurationGroupEF defaults Mode to Applied and Name to None; ConfigurationEF
	/// records its group both as the ECGroup enum and through a ConfigurationGroupEF navigation.
	/// </summary>
	public DbSet<ConfigurationGroupEF> ConfigurationGroup { get; set; }

	public DbSet<KnowledgeBaseEF> KnowledgeBase { get; set; }
	public DbSet<KnowledgeBaseCategoryEF> KnowledgeBaseCategory { get; set; }
	/// <summary>
	/// KnowledgeBasePostEF requires KnowledgeBaseEFId and caps Link at 50 characters;
	/// KnowledgeBaseEF in turn requires KnowledgeBaseCategoryId.
	/// </summary>
	public DbSet<KnowledgeBasePostEF> KnowledgeBasePost { get; set; }
}
