/*
 * Builds one EF Core entity context for the tenant id, person id and language given to the
 * constructor, and exposes many entity repositories that all wrap that same context and the shared
 * AutoMapper instance. Each repository is created on the first read of its property and cached in
 * a backing field. Changes staged through any of them are saved together by CommitAsync, which
 * first stamps the context's tenant id onto tracked entities. ExecuteInTransaction runs caller
 * work in a database transaction under the execution strategy. InitializeDatastore creates the
 * database, optionally runs squash scripts, then migrates.
 */
using AutoMapper;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.DataAccess.Entities.Contexts;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain;
using System;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Npgsql;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using System.IO;
using Microsoft.EntityFrameworkCore.Storage;
using Pelbefen.DataAccess.Core.Repositories.VM;
using Pelbefen.Shared;
using Workflows = Pelbefen.DataAccess.Core.Repositories.Workflows;
using PhysicalInventory = Pelbefen.DataAccess.Core.Repositories.PhysicalInventory;
using Licenses = Pelbefen.DataAccess.Core.Repositories.Licenses;
using Path = System.IO.Path;

namespace Pelbefen.DataAccess.Core.Context;

/// <summary>
/// Implements IDAOContext as a unit of work around a single EntityContext that every exposed
/// repository shares. EF Core contexts do not support concurrent operations, so one instance should
/// serve one flow of work at a time. Disposing it, through Dispose or Rollback, ends the usable
/// life of every repository it has handed out, because they keep the same context reference.
/// </summary>
public class DAOContext : IDAOContext, IDisposable
{
    #region Fields

    /// <summary>
    /// Created once in the constructor and never reassigned, so every repository receives this
    /// exact reference and all of them share one change tracker and one connection. After Rollback
    /// or Dispose the field still points to the disposed context.
    /// </summary>
    private EntityContext _entityContext;

    /// <summary>
    /// Passed unchanged to every repository constructor, so all repositories map with the same
    /// configuration.
    /// </summary>
    private readonly IMapper mapper;

    /// <summary>
    /// Each backing field stays null until its property is first read and then holds that one
    /// instance for the rest of this object's life. The properties assign with ??= and return the
    /// assigned value, so they never hand out null, even though the fields are declared nullable.
    /// </summary>
    private AssetCITypeDAORepository? _assetciTypes;
    private ConfigurationItemScheduleDAORepository? _ciSchedules;
    private CIRelationTypeDAORepository? _ciRelationTypes;
    private CIRelationPermitDAORepository? _ciRelationPermits;
    private AssetDAORepository? _assets;
    private ConfigurationItemDAORepository? _ciRepository;
    private ConfigurationItemNoteDAORepository? _ciNoteRepository;
    private ConfigurationItemDiagramDAORepository? _ciDiagramRepository;
    private ConfigurationItemOrganizationalStructureDAORepository? _ciOrganizationalStructureRepository;
    private ConfigurationItemRelationHistoryDAORepository? _ciItemRelationHistory;
    private ConfigurationItemHistoryDAORepository? _configurationItemHistory;
    private CIRelationDAORepository? _ciRelations;

    private AttributeDefinitionDAORepository? _attributeDefinitions;
    /// <summary>
    /// Backs AssetCITypeFormAttributeRepository, the property marked Obsolete; the field is filled
    /// the same lazy way as every other.
    /// </summary>
    private AssetCITypeFormAttributeDAORepository? _assetciTypeFormAttributes;
    private AssetAttributeValueDAORepository? _assetAttributeValues;
    private CIRelationTypeAttributeDAORepository? _ciRelationTypeAttributes;
    private CIRelationAttributeValueDAORepository? _ciRelationAttributeValues;
    private AssetStateDAORepository? _assetStates;

    private ProductDAORepository? _products;
    private ProductTypeDAORepository? _productTypes;
    private WarehouseDAORepository? _warehouses;
    private WarehouseInventoryDAORepository? _warehouseInventories;
    private WarehouseInventoryLocationDAORepository? _warehouseInventoryLocations;
    private WarehouseInventoryHistoryDAORepository? _warehouseInventoryHistory;
    private WarehouseInventoryMovementDAORepository? _warehouseInventoryMovement;
    private WarehouseInventoryRelationDAORepository? _warehouseInventoryRelation;
    private WarehouseDocumentDAORepository? _warehouseDocuments;
    private WarehouseDocumentItemDAORepository? _warehouseDocumentItems;

    private ContactDAORepository? _contacts;
    private ContactRelationDAORepository? _contactRelations;
    private CostCenterDAORepository? _costCenters;
    private CostCenterRelationDAORepository? _costCenterRelations;
    private DocumentDAORepository? _documents;
    private DocumentAttributeValueDAORepository? _documentAttributeValues;
    private DocumentRelationDAORepository? _documentRelations;
    private OrganizationDAORepository? _organizations;
    private OrganizationAttributeValueDAORepository? _organizationAttributeValues;
    private OrganizationTypeDAORepository? _organizationTypes;
    private OrganizationalStructureDAORepository? _organizationalStructures;
    private OrganizationalStructureRelationDAORepository? _organizationalStructureRelations;
    private LocationStructureDAORepository? _locationStructures;
    private OrganizationPersonDAORepository? _organizationPersons;
    private UserIdentityDAORepository? _userIdentities;
    private UserLoginDAORepository? _userLogins;

    private AuditWebhostRuntimeDAORepository? _auditWebhostRuntimes;
    private AuditTransactionDAORepository? _auditTransactions;
    private AuditDetailDAORepository? _auditDetails;
    private AuditLogonDAORepository? _auditLogon;
    private PersonDAORepository? _persons;
    private ProjectDAORepository? _projects;

    private EventDefinitionDAORepository? _eventDefinitions;
    private RuleDefinitionDAORepository? _ruleDefinitions;
    private RuleActionTypeDAORepository? _ruleActionTypes;
    private RuleActionDefinitionDAORepository? _ruleActionDefinitions;
    private RuleActionRelationDAORepository? _ruleActionRelations;
    private RuleConditionDefinitionDAORepository? _ruleConditionDefinitions;
    private RuleConditionActionRelationDAORepository? _ruleConditionActionRelations;
    private RuleEventRelationDAORepository? _ruleEventRelations;

    private SLAConditionDAORepository? _slaConditions;
    private SLADefinitionDAORepository? _slaDefinitions;

    private FileResourceDAORepository? _fileResources;
    private FormDefinitionDAORepository? _formDefinitions;
    private FormAttributeDAORepository? _formAttributes;
    private FormAttributeTabDAORepository? _formAttributeTabs;

    private IssueDAORepository? _issues;
    private IssueHistoryDAORepository? _issueHistory;
    private IssueTypeDAORepository? _issueTypes;
    private IssueRelationDAORepository? _issueRelations;
    private IssueRelationContextDAORepository? _issueRelationContexts;
    private IssueCategoryDAORepository? _issueCategories;
    private IssueCategoryRelationDAORepository? _issueCategoryRelations;
    private IssueStatusDAORepository? _issueStatuses;
    private JiraIssueStatusDAORepository? _jiraIssueStatusRepository;
    private IssuePriorityDAORepository? _issuePriorities;
    private JiraIssuePriorityDAORepository? _jiraIssuePriorities;
    private IssueImpactDAORepository? _issueImpacts;
    private IssueUrgencyDAORepository? _issueUrgencies;
    /// <summary>
    /// Unlike most fields here it has no leading underscore; it backs
    /// IssuePriorityMatrixRepository.
    /// </summary>
    private IssuePriorityMatrixDAORepository? issuePriorityMatrix;
    /// <summary>
    /// Also without a leading underscore; it backs IssueRelationAttributeValueRepository.
    /// </summary>
    private IssueRelationAttributeValueDAORepository? issueRelationAttributeValue;
    private IssueCommentDAORepository? _issueComments;
    private IssueCommentMentionDAORepository? _issueCommentMentions;
    private IssueCommentTypeDAORepository? _issueCommentTypes;
    private IssueCommentTemplateDAORepository? _issueCommentTemplate;
    private IssueCommentTemplateConditionDAORepository? _issueCommentTemplateCondition;
    private IssueSLADAORepository? _issueSLAs;
    private IssueSLAHistoryDAORepository? _issueSLAHistory;
    private IssueAttributeValueDAORepository? _issueAttributeValue;
    private IssueTemplateDAORepository? _issueTemplates;

    private NetworkDefinitionDAORepository? _networkDefinitions;
    private DralaDexDAORepository? _dralaDex;
    private DomainControllerDAORepository? _domainController;
    private CredentialDAORepository? _credential;
    private CredentialSnmpDAORepository? _credentialSNMP;
    private CredentialWindowsDAORepository? _credentialWindows;
    private DictionaryDefinitionDAORepository? _dictionaryDefinitions;
    private DictionaryValueDAORepository? _dictionaryValues;
    private LooseDataDAORepository? _looseData;
    private DataSeedingDaoRepository? _dataSeedings;

    private NetworkHostDAORepository? _networkHosts;
    private NetworkHostInterfaceDAORepository? _networkHostInterfaces;
    private NetworkHostInterfaceConnectionDAORepository? _networkHostInterfaceConnections;
    private NetworkScanLogDAORepository? _networkScanLogs;
    private NetworkScanConfigurationDAORepository? _networkScanConfigurations;
    private ScanHardwareDAORepository? _scanHardware;
    private ScanSoftwareDAORepository? _scanSoftware;
    private ScanWindowsOperatingSystemDAORepository? _scanWindowsOperatingSystems;
    private ScanWindowsPhysicalMemoryDAORepository? _scanWindowsPhysicalMemory;
    private ScanWindowsProcessorDAORepository? _scanWindowsProcessors;
    private ScanWindowsBiosDAORepository? _scanWindowsBios;
    private ScanWindowsDiskDriveDAORepository? _scanWindowsDiskDrives;
    private ScanWindowsMotherboardDAORepository? _scanWindowsMotherboard;
    private ScanWindowsNetworkAdapterDAORepository? _scanWindowsNetworkAdapter;
    private ScanWindowsVideoControllerDAORepository? _scanWindowsVideoController;
    private ScanWindowsMonitorDAORepository? _scanWindowsMonitor;
    private ScanWindowsUserAccountDAORepository? _scanWindowsUserAccount;
    private ScanMobileDeviceHardwareDAORepository? _scanMobileDeviceHardware;
    private ScanMobileDeviceSIMDAORepository? _scanMobileDeviceSIM;
    private ScanMobileDeviceHardwareSIMDAORepository? _scanMobileDeviceHardwareSIM;
    private ScanARPDAORepository? _scanARP;
    private ScanFileDAORepository? _scanFiles;
    private ScanFileDetailDAORepository? _scanFileDetail;
    private ScanMobileDeviceAppDAORepository? _scanMobileDeviceAppRepository;
    private UniqueArpDAORepository? _uniqueArps;
    private UniqueFileDAORepository? _uniqueFiles;
    private UniquePathDAORepository? _uniquePaths;
    private UniqueMobileDeviceAppDAORepository? _uniqueMobileDeviceApp;

    private PermissionDAORepository? _permissions;
    private RoleDAORepository? _roles;
    private RolePermissionDAORepository? _rolePermissions;
    /// <summary>
    /// Backs the UserUIConfiguration property even though its type is UIConfigurationDAORepository,
    /// so search by property name when tracing uses.
    /// </summary>
    private UIConfigurationDAORepository? _userUIConfiguration;

    private DocumentTypeDAORepository? _documentTypes;
    private DocumentStatusDAORepository? _documentStatuses;
    private DocumentRelationContextDAORepository? _documentRelationContextRepository;

    private DirectoryServiceSynchronizationDAORepository? _directoryServiceSynchronization;
    private MailboxConfigurationDAORepository? _mailboxConfiguration;
    private GSMModemConfigurationDAORepository? _gsmModemConfiguration;
    private NotificationQueueDAORepository? _notificationQueue;
    private NotificationTemplateDAORepository? _notificationTemplates;

    private UIViewDefinitionDAORepository? _uiViewDefinition;
    private UIViewDataFilterDAORepository? _uiViewDataFilter;

    private TaskSchedulerDefinitionDAORepository? _taskSchedulerDefinition;
    /// <summary>
    /// Backs ScheduleDefinition. A second field of the same type further down backs
    /// ScheduleDefinitionRepository, so the two properties never share an instance.
    /// </summary>
    private ScheduleDefinitionDAORepository? _scheduleDefinition;
    private DirectoryServiceSynchronizationConfigurationDAORepository? _directoryServiceSynchronizationConfiguration;

    private DirectoryServiceWorkstationDAORepository? _directoryServiceWorkstation;

    private ConfigurationDAORepository? _configuration;
    private ConfigurationOverrideDAORepository? _configurationOverrides;
    private ConfigurationGroupDAORepository? _configurationGroups;
    private KnowledgeBaseDAORepository? _knowledgeBase;
    private KnowledgeBaseCategoryDAORepository? _knowledgeBaseCategory;
    private KnowledgeBasePostDAORepository? _knowledgeBasePost;
    private KnowledgeBasePostRelationDAORepository? _knowledgeBasePostRelation;
    private KnowledgeBasePostRatingDAORepository? _knowledgeBasePostRatingRepository;
    private KnowledgeBasePostRelationContextDAORepository? _knowledgeBasePostRelationContextRepository;
    private KnowledgeBasePostStatusDAORepository? _knowledgeBasePostStatusRepository;

    private KnowledgeBasePostMarkingDAORepository? _knowledgeBasePostMarkingRepository;
    
    private FileRepositoryDAORepository? _fileRepository;

    private DashboardDAORepository? _dashboardRepository;
    private WidgetDefinitionDAORepository? _widgetDefinitionRepository;

    private ReportDefinitionDAORepository? _reportDefinition;
    private ReportDefinitionTypeDAORepository? _reportDefinitionType;
    private OrganizationRelationDAORepository? _organizationRelation;

    private FormAttributeConditionDAORepository? _formAttributeCondition;

    private AgentDAORepository? _agentRepository;
    private AgentAttributeValueDAORepository? _agentAttributeValues;
    private AgentTypeDAORepository? _agentTypeRepository;
    private AgentConditionalGroupRepository? _agentConditionalGroupRepository;
    private AgentRelationDAORepository? _agentRelationRepository;
    private AgentActionDefinitionDAORepository? _agentActionDefinitionRepository;
    private AgentTaskPathDAORepository? _agentTaskPathRepository;
    private AgentTaskPathNodeConnectionRepository? _agentTaskPathNodeConnection;
    private AgentTaskPathNodeRepository? _agentTaskPathNodeRepository;
    private AgentTaskDefinitionRepository? _agentTaskDefinition;
    private AgentTaskDefinitionTargetRepository? _agentTaskDefinitionTarget;
    private AgentTaskQueueRepository? _agentTaskQueue;
    private AgentTaskScheduledDAORepository? _agentTaskScheduled;
    private AgentTaskScheduledLogDAORepository? _agentTaskScheduledLog;
    private AgentTaskScheduledActionLogDAORepository? _agentTaskScheduledActionLogRepository;
    private MobileDeviceLocationDAORepository? _mobileDeviceLocationRepository;

    private UserGroupDAORepository? _userGroup;
    private UserGroupMemberDAORepository? _userGroupMember;
    private UserConcreteDataAccessLevelDAORepository? _userConcreteDataAccessLevel;
    /// <summary>
    /// Declared public, so code outside the class can read or replace it.
    /// UserConcreteGroupRepository builds a new instance only while this field is null, and it
    /// returns whatever the field holds.
    /// </summary>
    public UserConcreteGroupDAORepository? _userConcreteGroup;
    private UserConditionalGroupDAORepository? _userConditionalGroup;
    private UserConditionDefinitionDAORepository? _userConditionDefinition;
    private UserConditionalDataAccessLevelDAORepository? _userConditionalDataAccessLevel;

    private CommunicationChanelDAORepository? _communicationChanel;

    private IssueSolutionDAORepository? _issueSolution;
    private IssuePreviewDAORepository? _issuePreview;

    private DataSourceSynchronizationConfigDAORepository? _dataSourceSynchronizationConfig;
    private DataFileImportDAORepository? _dataFileImportRepository;
    private AssetHistoryDAORepository? _assetHistoryRepository;
    private AssetRelationDAORepository? _assetRelationRepository;

    private PersonAbsenceDAORepository? _personAbsenceRepository;
    private PersonAbsenceTypeDAORepository? _personAbsenceTypeRepository;
    private PersonDutyDAORepository? _personDutyRepository;
    private IssueWorkLogDAORepository? _issueWorkLogRepository;
    private WorkLogTypeDAORepository? _workLogTypeRepository;
    /// <summary>
    /// No leading underscore; it backs KnowledgeBasePostUserConditionalGroupRepository.
    /// </summary>
    private KnowledgeBasePostUserConditionalGroupDAORepository? knowledgeBasePostUserConditionalGroup;

    /// <summary>
    /// Backs AnnouncementRepository; use this exact spelling when searching for the field.
    /// </summary>
    private AnnouncementDAORepository? _announcementepository;
    private AnnouncementUserGroupDAORepository? _announcementUserGroupRepository;
    private AnnouncementOrganizationalStructureDAORepository? _announcementOrganizationalStructureRepository;
    private AnnouncementUserConditionalGroupDAORepository? _announcementUserConditionalGroupRepository;
    private AnnouncementUserConfirmationDAORepository? _AnnouncementUserConfirmationRepository;

    private MobileDeviceTaskDAORepository? _mobileDeviceTaskRepository;
    private MobileDeviceNotificationDAORepository? _mobileDeviceNotificationRepository;
    private MobileDeviceConnectivityDAORepository? _mobileDeviceConnectivityRepository;
    private MobileDeviceBatteryStateDAORepository? _mobileDeviceBatteryStateRepository;
    private MobileDevicePolicyDAORepository? _mobileDevicePolicyRepository;
    private MobileDevicePolicyRelationDAORepository? _mobileDevicePolicyRelationRepository;
    private MobileDeviceProfileDAORepository? _mobileDeviceProfileRepository;
    private MobileDeviceProfileRelationDAORepository? _mobileDeviceProfileRelationRepository;
    private MobileDeviceBackupDAORepository? _mobileDeviceBackupRepository;
    private MobileDeviceDataTransferDAORepository? _mobileDeviceDataTransferRepository;

    private ScheduledRuleQueueDAORepository? _scheduledRuleQueueRepository;

    private Workflows.WorkflowApprovalDAORepository? _workflowApprovalRepository;
    private Workflows.WorkflowConditionDAORepository? _workflowConditionRepository;
    private Workflows.WorkflowConditionCheckQueueDAORepository? _workflowConditionCheckQueueRepository;
    private Workflows.WorkflowDAORepository? _workflowRepository;
    private Workflows.WorkflowHistoryDAORepository? _workflowHistoryRepository;
    private Workflows.WorkflowNodeConnectionDAORepository? _workflowNodeConnectionRepository;
    private Workflows.WorkflowNodeDAORepository? _workflowNodeRepository;
    private Workflows.WorkflowStageActionDAORepository? _workflowStageActionRepository;
    private Workflows.WorkflowStageDAORepository? _workflowStageRepository;
    private Workflows.WorkflowFormDAORepository? _workflowFormRepository;
    private IssueApprovalDAORepository? _issueApprovalRepository;
    private IssueApprovalRelationDAORepository? _issueApprovalRelationRepository;

    private TranslationDAORepository? _translationRepository;

    private ProtocolDefinitionDAORepository? _protocolDefinitionRepository;
    private ProtocolDAORepository? _protocolRepository;
    private ScanARPRelationDAORepository? _scanARPRelationRepository;
    private SecurityTokenDAORepository? _securityTokenRepository;
    /// <summary>
    /// Backs IssueChecklistItemRepository despite the field name.
    /// </summary>
    private IssueChecklistItemDAORepository? _taskRepository;
    /// <summary>
    /// Backs IssueChecklistItemTemplateRepository.
    /// </summary>
    private IssueChecklistItemTemplateDAORepository? _taskTemplateRepository;

    private DocumentFormDefinitionDAORepository? _documentFormDefinitionRepository;
    private AssetRelationContextDAORepository? _assetRelationContext;
    private FormDefinitionConditionDAORepository? _formDefinitionCondition;

    private RuleActionQueueDAORepository? _ruleActionQueueRepository;

    private UserConditionalDataAccessGroupDAORepository? _userConditionalDataAccessGroup;
    private UserConcreteDataAccessGroupDAORepository? _userConcreteDataAccessGroupRepository;

    private TagDAORepository? _tagRepository;
    private IssueTagDAORepository? _issueTagRepository;
    private KnowledgeBasePostTagDAORepository? _knowledgeBasePostTagRepository;

    private DatabaseConnectionDAORepository? _databaseConnectionRepository;
    private DocumentHistoryDAORepository? _documentHistory;
    private DeputyManagerDAORepository? _deputyManagerRepository;
    /// <summary>
    /// Backs TaskTemplateDefinitionRepository, whose property is declared after the methods at the
    /// end of the class.
    /// </summary>
    private TaskTemplateDefinitionDAORepository? _taskTemplateDefinitionRepository;
    private MailFilterRepository? _mailFilterRepository;

    private UIViewDefinitionUserConditionalGroupRepository? _uiViewDefinitionUserConditionalGroupRepository;
    private ProcessingActivitiesRecordDAORepository? _processingActivitiesRecordDAORepository;

    private AssetVendorRepository? _assetVendorRepository;
    private AssetVendorModelRepository? _assetVendorModelRepository;

    private IssueWorkflowFormRepository? _issueWorkflowFormRepository;

    private IssueWorkflowStageActionRepository? _issueWorkflowStageActionRepository;
    private PhysicalInventory.PhysicalInventoryRepository? _physicalInventoryRepository;
    private PhysicalInventory.PhysicalInventoryRelationRepository? _physicalInventoryRelationRepository;
    private PhysicalInventory.PhysicalInventorySheetHeaderRepository? _physicalInventorySheetHeaderRepository;
    private PhysicalInventory.PhysicalInventorySheetItemRepository? _physicalInventorySheetItemRepository;
    private PhysicalInventory.PhysicalInventoryTeamDefinitionRepository? _physicalInventoryTeamDefinitionRepository;
    private PhysicalInventory.PhysicalInventoryTeamWorkerRepository? _physicalInventoryTeamWorkerRepository;
    private PhysicalInventory.PhysicalInventoryAssetStateRepository? _physicalInventoryAssetStateRepository;

    private Licenses.LicenseRepository? _licenseRepository;
    private Licenses.LicenseTypeRepository? _licenseTypeRepository;
    private Licenses.LicenseInventoryRepository? _licenseInventoryRepository;
    private Licenses.LicenseInventoryKeyRepository? _licenseInventoryKeyRepository;
    private Licenses.SoftwareProductRepository? _softwareProductRepository;

    private DashboardUserConditionalGroupRepository? _dashboardUserConditionalGroupRepository;
    private DashboardIssueCategoryRepository? _dashboardIssueCategory;

    private AIPromptDefinitionRepository? _aiPromptDefinitionRepository;

    private VInfrastructureElementRepository? _vInfrastructureElementRepository;
    private VInfrastructureElementResourcesUsageRepository? _vInfrastructureElementResourcesUsageRepository;
    private VDataStoreRepository? _vDataStoreRepository;
    private VDataStoreDeviceBackingRepository? _vDataStoreDeviceBackingRepository;
    private VInfrastructureElementDataStoreRepository? _vInfrastructureElementDataStoreRepository;
    private VNetworkRepository? _vNetworkRepository;
    private VInfrastructureElementNetworkRepository? _vInfrastructureElementNetworkRepository;
    private VCustomAttributeRepository? _vCustomAttributeRepository;
    private VInfrastructureElementCustomAttributeValueRepository? _vInfrastructureElementCustomAttributeValueRepository;
    private VInfrastructureElementTagRepository? _vInfrastructureElementTagRepository;
    private VInfrastructureElementTagRelationRepository? _vInfrastructureElementTagRelationRepository;
    private VInfrastructureElementTagCategoryRepository? _vInfrastructureElementTagCategoryRepository;

    private UIItemTemplateDaoRepository? _uiItemTemplateDaoRepository;
    private UIItemTemplateUIViewDefinitionDaoRepository? _uiItemTemplateUIViewDefinitionDaoRepository;

    private OrganizationContractBillingRateRepository? _organizationContractBillingRateRepository;
    private OrganizationContractBillingRateUnitMultiplierRepository? _organizationContractBillingRateUnitMultiplierRepository;

    /// <summary>
    /// Same type as _scheduleDefinition but a separate cache; it backs
    /// ScheduleDefinitionRepository, so reading both properties creates two repository objects over
    /// the one context.
    /// </summary>
    private ScheduleDefinitionDAORepository? _scheduleDefinitionRepository;
    private ServiceCategoryDAORepository? _serviceCategoryRepository;

    private HttpRequestActionQueueDAORepository? _httpRequestActionQueueRepository;
    private IssueHttpRequestHistoryDAORepository? _issueHttpRequestHistoryRepository;
    private AttributeValueRepository? _attributeValueRepository;

    private JiraProjectDAORepository? _jiraProjectRepository;

    private IssueAssigneePersonAggregateTimeDAORepository? _issueAssigneePersonAggregateTimeRepository;
    private IssueStatusAggregateTimeDAORepository? _issueStatusAggregateTimeRepository;

    private VulnerabilitiesCveRecordDAORepository? _vulnerabilitiesCveRecordRepository;
    private VulnerabilitiesCpeMatchDAORepository? _vulnerabilitiesCpeMatchRepository;

    private CRUContractDAORepository? _CRUContractRepository;
    private CRUContractPartyDAORepository? _CRUContractPartyRepository;
    private CRUContractChangeDAORepository? _CRUContractChangeRepository;
    private CRUContractHistoryDAORepository? _CRUContractHistory;

    private IssueUserAccessDAORepository? _issueUserAccessRepository;
    private IssueUserAccessQueueDAORepository? _issueUserAccessQueueRepository;

    private IssueCategoryUserAccessDAORepository? _issueCategoryUserAccessRepository;
    private IssueCategoryUserAccessQueueDAORepository? _issueCategoryUserAccessQueueRepository;

    #endregion

    #region Properties
    /// <summary>
    /// Read from the entity context on every access rather than stored here, so it always reports
    /// the mode that the factory-built context holds.
    /// </summary>
    public DatabaseTenancyMode TenancyMode
    {
        get { return _entityContext.TenancyMode; }
    }
    /// <summary>
    /// The tenant id passed to the context factory. CommitAsync compares it with every tracked
    /// IHorizonBase entity and, when it is not Guid.Empty, overwrites any differing value.
    /// </summary>
    public Guid DralaDexId { get; }
    /// <summary>
    /// Only stored for callers. The context factory is not given this value.
    /// </summary>
    public Guid WebhostRuntimeId { get; }
    /// <summary>
    /// Holds the personId constructor argument, which is also handed to the context factory; it is
    /// null exactly when the caller passed null.
    /// </summary>
    public Guid? UserIdentityId { get; }
    /// <summary>
    /// The language code the context was created with, exposed unchanged.
    /// </summary>
    public LanguageCode UserLanguage { get; }
    #endregion

    /// <summary>
    /// Builds the entity context at once, so a failure in the factory surfaces here rather than on
    /// the first repository access. The same tenant id, person id and language given to the factory
    /// are kept in the public properties, with personId exposed as UserIdentityId. No repository is
    /// created yet; each one appears on the first read of its property.
    /// </summary>
    public DAOContext(EntityContextFactory contextFactory, Guid webhostRuntimeId, Guid dralaDexId, Guid? personId, LanguageCode languageCode, IMapper mapper)
    {
        // The factory receives tenant, person and language, but not webhostRuntimeId, which is
        // kept only on this object.
        _entityContext = contextFactory.CreateContext(dralaDexId, personId, languageCode);
        DralaDexId = dralaDexId;
        WebhostRuntimeId = webhostRuntimeId;
        UserIdentityId = personId;
        UserLanguage = languageCode;
        this.mapper = mapper;
    }

    #region Asset overrides
    /// <summary>
    /// Every property in this region follows one pattern: ??= builds the repository with the shared
    /// context and mapper only while the backing field is null, and later reads return that cached
    /// object. Two different properties give two repositories over the same context, so an entity
    /// loaded through one is already tracked when the other sees it.
    /// </summary>
    public AssetCITypeDAORepository AssetCITypesRepository
    {
        get { return _assetciTypes ??= new AssetCITypeDAORepository(_entityContext, mapper); }
    }

    /// <summary>
    /// Fields in this group abbreviate configuration item as ci, for example _ciSchedules here, so
    /// match on the type name when looking for a property's backing field.
    /// </summary>
    public ConfigurationItemScheduleDAORepository ConfigurationItemScheduleRepository
    {
        get { return _ciSchedules ??= new ConfigurationItemScheduleDAORepository(_entityContext, mapper); }
    }

    public CIRelationTypeDAORepository CIRelationTypesRepository
    {
        get { return _ciRelationTypes ??= new CIRelationTypeDAORepository(_entityContext, mapper); }
    }

    public CIRelationPermitDAORepository CIRelationPermitRepository
    {
        get { return _ciRelationPermits ??= new CIRelationPermitDAORepository(_entityContext, mapper); }
    }

    public AssetDAORepository AssetRepository
    {
        get { return _assets ??= new AssetDAORepository(_entityContext, mapper); }
    }

    public ConfigurationItemDAORepository ConfigurationItemRepository
    {
        get { return _ciRepository ??= new ConfigurationItemDAORepository(_entityContext, mapper); }
    }

    public ConfigurationItemNoteDAORepository ConfigurationItemNoteRepository
    {
        get { return _ciNoteRepository ??= new ConfigurationItemNoteDAORepository(_entityContext, mapper); }
    }

    public ConfigurationItemDiagramDAORepository ConfigurationItemDiagramRepository
    {
        get { return _ciDiagramRepository ??= new ConfigurationItemDiagramDAORepository(_entityContext, mapper); }
    }

    /// <summary>
    /// Exposed without a Repository suffix and backed by _ciItemRelationHistory.
    /// </summary>
    public ConfigurationItemRelationHistoryDAORepository ConfigurationItemRelationHistory
    {
        get { return _ciItemRelationHistory ??= new ConfigurationItemRelationHistoryDAORepository(_entityContext, mapper); }
    }

    public ConfigurationItemOrganizationalStructureDAORepository ConfigurationItemOrganizationalStructureRepository
    {
        get { return _ciOrganizationalStructureRepository ??= new ConfigurationItemOrganizationalStructureDAORepository(_entityContext, mapper); }
    }

    public CIRelationDAORepository CIRelationRepository
    {
        get { return _ciRelations ??= new CIRelationDAORepository(_entityContext, mapper); }
    }

    public ConfigurationItemHistoryDAORepository ConfigurationItemHistoryRepository
    {
        get { return _configurationItemHistory ??= new ConfigurationItemHistoryDAORepository(_entityContext, mapper); }
    }

    public AssetStateDAORepository AssetStateRepository
    {
        get { return _assetStates ??= new AssetStateDAORepository(_entityContext, mapper); }
    }

    public AttributeDefinitionDAORepository AttributeDefinitionDAORepository
    {
        get { return _attributeDefinitions ??= new AttributeDefinitionDAORepository(_entityContext, mapper); }
    }

    /// <summary>
    /// Still builds and caches like the others, but any caller that compiles against it gets an
    /// obsolete warning carrying the attribute's message.
    /// </summary>
    [Obsolete("Do not use")]
    public AssetCITypeFormAttributeDAORepository AssetCITypeFormAttributeRepository
    {
        get { return _assetciTypeFormAttributes ??= new AssetCITypeFormAttributeDAORepository(_entityContext, mapper); }
    }

    public AssetAttributeValueDAORepository AssetAttributeValueRepository
    {
        get { return _assetAttributeValues ??= new AssetAttributeValueDAORepository(_entityContext, mapper); }
    }

    public CIRelationTypeAttributeDAORepository CIRelationTypeAttributeDAORepository
    {
        get { return _ciRelationTypeAttributes ??= new CIRelationTypeAttributeDAORepository(_entityContext, mapper); }
    }

    public CIRelationAttributeValueDAORepository CIRelationAttributeValueDAORepository
    {
        get { return _ciRelationAttributeValues ??= new CIRelationAttributeValueDAORepository(_entityContext, mapper); }
    }

    public ProductDAORepository ProductRepository
    {
        get { return _products ??= new ProductDAORepository(_entityContext, mapper); }
    }

    public ProductTypeDAORepository ProductTypeRepository
    {
        get { return _productTypes ??= new ProductTypeDAORepository(_entityContext, mapper); }
    }

    /// <summary>
    /// Warehouse repositories share the context with the product and asset repositories, so stock
    /// changes staged across them are written by one CommitAsync in one SaveChangesAsync call.
    /// </summary>
    public WarehouseDAORepository WarehouseRepository
    {
        get { return _warehouses ??= new WarehouseDAORepository(_entityContext, mapper); }
    }

    public WarehouseInventoryDAORepository WarehouseInventoryRepository
    {
        get { return _warehouseInventories ??= new WarehouseInventoryDAORepository(_entityContext, mapper); }
    }

    public WarehouseInventoryLocationDAORepository WarehouseInventoryLocationRepository
    {
        get { return _warehouseInventoryLocations ??= new WarehouseInventoryLocationDAORepository(_entityContext, mapper); }
    }

    public WarehouseInventoryHistoryDAORepository WarehouseInventoryHistoryRepository
    {
        get { return _warehouseInventoryHistory ??= new WarehouseInventoryHistoryDAORepository(_entityContext, mapper); }
    }

    public WarehouseInventoryMovementDAORepository WarehouseInventoryMovementRepository
    {
        get { return _warehouseInventoryMovement ??= new WarehouseInventoryMovementDAORepository(_entityContext, mapper); }
    }

    public WarehouseInventoryRelationDAORepository WarehouseInventoryRelationRepository
    {
        get { return _warehouseInventoryRelation ??= new WarehouseInventoryRelationDAORepository(_entityContext, mapper); }
    }
    public WarehouseDocumentDAORepository WarehouseDocumentRepository
    {
        get { return _warehouseDocuments ??= new WarehouseDocumentDAORepository(_entityContext, mapper); }
    }

    public WarehouseDocumentItemDAORepository WarehouseDocumentItemRepository
    {
        get { return _warehouseDocumentItems ??= new WarehouseDocumentItemDAORepository(_entityContext, mapper); }
    }

    public ContactDAORepository ContactRepository
    {
        get { return _contacts ??= new ContactDAORepository(_entityContext, mapper); }
    }

    public ContactRelationDAORepository ContactRelationRepository
    {
        get { return _contactRelations ??= new ContactRelationDAORepository(_entityContext, mapper); }
    }

    public CostCenterDAORepository CostCenterRepository
    {
        get { return _costCenters ??= new CostCenterDAORepository(_entityContext, mapper); }
    }

    public CostCenterRelationDAORepository CostCenterRelationRepository
    {
        get { return _costCenterRelations ??= new CostCenterRelationDAORepository(_entityContext, mapper); }
    }

    /// <summary>
    /// Document repositories follow the same lazy pattern. DocumentHistoryRepository and
    /// DocumentFormDefinitionRepository, declared further down, also use this context.
    /// </summary>
    public DocumentDAORepository DocumentRepository
    {
        get { return _documents ??= new DocumentDAORepository(_entityContext, mapper); }
    }

    public DocumentAttributeValueDAORepository DocumentAttributeValueRepository
    {
        get { return _documentAttributeValues ??= new DocumentAttributeValueDAORepository(_entityContext, mapper); }
    }

    public DocumentTypeDAORepository DocumentTypeRepository
    {
        get { return _documentTypes ??= new DocumentTypeDAORepository(_entityContext, mapper); }
    }

    public DocumentStatusDAORepository DocumentStatusRepository
    {
        get { return _documentStatuses ??= new DocumentStatusDAORepository(_entityContext, mapper); }
    }

    public DocumentRelationContextDAORepository DocumentRelationContextRepository
    {
        get { return _documentRelationContextRepository ??= new DocumentRelationContextDAORepository(_entityContext, mapper); }
    }

    public DocumentRelationDAORepository DocumentRelationRepository
    {
        get { return _documentRelations ??= new DocumentRelationDAORepository(_entityContext, mapper); }
    }

    /// <summary>
    /// Uses a plural-style name while its backing field is _organizations.
    /// OrganizationRelationRepository, declared further down, is separate.
    /// </summary>
    public OrganizationDAORepository OrganizationsRepository
    {
        get { return _organizations ??= new OrganizationDAORepository(_entityContext, mapper); }
    }

    public OrganizationAttributeValueDAORepository OrganizationAttributeValueRepository
    {
        get { return _organizationAttributeValues ??= new OrganizationAttributeValueDAORepository(_entityContext, mapper); }
    }

    public OrganizationTypeDAORepository OrganizationTypesRepository
    {
        get { return _organizationTypes ??= new OrganizationTypeDAORepository(_entityContext, mapper); }
    }

    public OrganizationalStructureDAORepository OrganizationalStructuresRepository
    {
        get { return _organizationalStructures ??= new OrganizationalStructureDAORepository(_entityContext, mapper); }
    }

    public OrganizationalStructureRelationDAORepository OrganizationalStructureRelationsRepository
    {
        get { return _organizationalStructureRelations ??= new OrganizationalStructureRelationDAORepository(_entityContext, mapper); }
    }

    public LocationStructureDAORepository LocationStructureRepository
    {
        get { return _locationStructures ??= new LocationStructureDAORepository(_entityContext, mapper); }
    }

    public OrganizationPersonDAORepository OrganizationPersonRepository
    {
        get { return _organizationPersons ??= new OrganizationPersonDAORepository(_entityContext, mapper); }
    }

    /// <summary>
    /// Property and type share the name PersonDAORepository; callers reach it through the context
    /// instance like any other.
    /// </summary>
    public PersonDAORepository PersonDAORepository
    {
        get { return _persons ??= new PersonDAORepository(_entityContext, mapper); }
    }

    public ProjectDAORepository ProjectDAORepository
    {
        get { return _projects ??= new ProjectDAORepository(_entityContext, mapper); }
    }

    public DeputyManagerDAORepository DeputyManagerRepository
    {
        get { return _deputyManagerRepository ??= new DeputyManagerDAORepository(_entityContext, mapper); }
    }

    public PersonAbsenceDAORepository PersonAbsenceRepository
    {
        get { return _personAbsenceRepository ??= new PersonAbsenceDAORepository(_entityContext, mapper); }
    }

    public PersonAbsenceTypeDAORepository PersonAbsenceTypeRepository
    {
        get { return _personAbsenceTypeRepository ??= new PersonAbsenceTypeDAORepository(_entityContext, mapper); }
    }

    public PersonDutyDAORepository PersonDutyRepository
    {
        get { return _personDutyRepository ??= new PersonDutyDAORepository(_entityContext, mapper); }
    }

    /// <summary>
    /// Rule definitions, actions, conditions and their relations are separate repositories over one
    /// context, so a rule and its parts staged through several of them are saved together.
    /// </summary>
    public EventDefinitionDAORepository EventDefinitionRepository
    {
        get { return _eventDefinitions ??= new EventDefinitionDAORepository(_entityContext, mapper); }
    }

    public RuleDefinitionDAORepository RuleDefinitionRepository
    {
        get { return _ruleDefinitions ??= new RuleDefinitionDAORepository(_entityContext, mapper); }
    }

    public RuleActionTypeDAORepository RuleActionTypeRepository
    {
        get { return _ruleActionTypes ??= new RuleActionTypeDAORepository(_entityContext, mapper); }
    }

    public RuleActionDefinitionDAORepository RuleActionDefinitionRepository
    {
        get { return _ruleActionDefinitions ??= new RuleActionDefinitionDAORepository(_entityContext, mapper); }
    }

    /// <summary>
    /// Backed by _ruleActionQueueRepository, which is declared apart from the other rule fields;
    /// the behaviour is the same lazy caching.
    /// </summary>
    public RuleActionQueueDAORepository RuleActionQueueRepository
    {
        get { return _ruleActionQueueRepository ??= new RuleActionQueueDAORepository(_entityContext, mapper); }
    }

    public RuleActionRelationDAORepository RuleActionRelationRepository
    {
        get { return _ruleActionRelations ??= new RuleActionRelationDAORepository(_entityContext, mapper); }
    }

    public RuleConditionDefinitionDAORepository RuleConditionDefinitionRepository
    {
        get { return _ruleConditionDefinitions ??= new RuleConditionDefinitionDAORepository(_entityContext, mapper); }
    }

    public RuleConditionActionRelationDAORepository RuleConditionActionRelationRepository
    {
        get { return _ruleConditionActionRelations ??= new RuleConditionActionRelationDAORepository(_entityContext, mapper); }
    }

    public RuleEventRelationDAORepository RuleEventRelationRepository
    {
        get { return _ruleEventRelations ??= new RuleEventRelationDAORepository(_entityContext, mapper); }
    }

    public SLAConditionDAORepository SLAConditionRepository
    {
        get { return _slaConditions ??= new SLAConditionDAORepository(_entityContext, mapper); }
    }

    public SLADefinitionDAORepository SLADefinitionRepository
    {
        get { return _slaDefinitions ??= new SLADefinitionDAORepository(_entityContext, mapper); }
    }

    public UserIdentityDAORepository UserIdentityRepository
    {
        get { return _userIdentities ??= new UserIdentityDAORepository(_entityContext, mapper); }
    }

    public UserLoginDAORepository UserLoginRepository
    {
        get { return _userLogins ??= new UserLoginDAORepository(_entityContext, mapper); }
    }

    /// <summary>
    /// Audit repositories share the context with the entities they describe, so audit rows staged
    /// here are saved by the same CommitAsync and in the same SaveChangesAsync call as the audited
    /// changes.
    /// </summary>
    public AuditWebhostRuntimeDAORepository AuditWebhostRuntimeRepository
    {
        get { return _auditWebhostRuntimes ??= new AuditWebhostRuntimeDAORepository(_entityContext, mapper); }
    }

    public AuditTransactionDAORepository AuditTransactionRepository
    {
        get { return _auditTransactions ??= new AuditTransactionDAORepository(_entityContext, mapper); }
    }

    public AuditDetailDAORepository AuditDetailRepository
    {
        get { return _auditDetails ??= new AuditDetailDAORepository(_entityContext, mapper); }
    }

    public AuditLogonDAORepository AuditLogonRepository
    {
        get { return _auditLogon ??= new AuditLogonDAORepository(_entityContext, mapper); }
    }

    public DralaDexDAORepository DralaDexRepository
    {
        get { return _dralaDex ??= new DralaDexDAORepository(_entityContext, mapper); }
    }

    public FileResourceDAORepository FileResourceRepository
    {
        get { return _fileResources ??= new FileResourceDAORepository(_entityContext, mapper); }
    }

    public FormDefinitionDAORepository FormDefinitionRepository
    {
        get { return _formDefinitions ??= new FormDefinitionDAORepository(_entityContext, mapper); }
    }

    public FormAttributeDAORepository FormAttributeRepository
    {
        get { return _formAttributes ??= new FormAttributeDAORepository(_entityContext, mapper); }
    }

    public FormAttributeTabDAORepository FormAttributeTabRepository
    {
        get { return _formAttributeTabs ??= new FormAttributeTabDAORepository(_entityContext, mapper); }
    }


    /// <summary>
    /// Issue repositories all share the context, so an issue together with its relations, comments,
    /// SLA rows or history staged through different properties is written in one CommitAsync.
    /// </summary>
    public IssueDAORepository IssueRepository
    {
        get { return _issues ??= new IssueDAORepository(_entityContext, mapper); }
    }

    public IssueTypeDAORepository IssueTypeRepository
    {
        get { return _issueTypes ??= new IssueTypeDAORepository(_entityContext, mapper); }
    }

    public IssueRelationDAORepository IssueRelationRepository
    {
        get { return _issueRelations ??= new IssueRelationDAORepository(_entityContext, mapper); }
    }

    /// <summary>
    /// Reads and fills the field without an underscore, issueRelationAttributeValue.
    /// </summary>
    public IssueRelationAttributeValueDAORepository IssueRelationAttributeValueRepository
    {
        get { return issueRelationAttributeValue ??= new IssueRelationAttributeValueDAORepository(_entityContext, mapper); }
    }

    public IssueRelationContextDAORepository IssueRelationContextRepository
    {
        get { return _issueRelationContexts ??= new IssueRelationContextDAORepository(_entityContext, mapper); }
    }

    public IssueCategoryDAORepository IssueCategoryRepository
    {
        get { return _issueCategories ??= new IssueCategoryDAORepository(_entityContext, mapper); }
    }

    /// <summary>
    /// Exposed without a Repository suffix; backed by _issueCategoryRelations.
    /// </summary>
    public IssueCategoryRelationDAORepository IssueCategoryRelation
    {
        get { return _issueCategoryRelations ??= new IssueCategoryRelationDAORepository(_entityContext, mapper); }
    }

    public IssuePriorityDAORepository IssuePriorityRepository
    {
        get { return _issuePriorities ??= new IssuePriorityDAORepository(_entityContext, mapper); }
    }

    public JiraIssuePriorityDAORepository JiraIssuePriorityRepository
    {
        get { return _jiraIssuePriorities ??= new JiraIssuePriorityDAORepository(_entityContext, mapper); }
    }

    public IssueStatusDAORepository IssueStatusRepository
    {
        get { return _issueStatuses ??= new IssueStatusDAORepository(_entityContext, mapper); }
    }

    public JiraIssueStatusDAORepository JiraIssueStatusRepository
    {
        get { return _jiraIssueStatusRepository ??= new JiraIssueStatusDAORepository(_entityContext, mapper); }
    }

    public IssueImpactDAORepository IssueImpactRepository
    {
        get { return _issueImpacts ??= new IssueImpactDAORepository(_entityContext, mapper); }
    }

    public IssueTemplateDAORepository IssueTemplateRepository
    {
        get { return _issueTemplates ??= new IssueTemplateDAORepository(_entityContext, mapper); }
    }

    public IssueUrgencyDAORepository IssueUrgencyRepository
    {
        get { return _issueUrgencies ??= new IssueUrgencyDAORepository(_entityContext, mapper); }
    }

    /// <summary>
    /// Reads and fills issuePriorityMatrix, one of the few fields without a leading underscore.
    /// </summary>
    public IssuePriorityMatrixDAORepository IssuePriorityMatrixRepository
    {
        get { return issuePriorityMatrix ??= new IssuePriorityMatrixDAORepository(_entityContext, mapper); }
    }

    public IssueCommentDAORepository IssueCommentRepository
    {
        get { return _issueComments ??= new IssueCommentDAORepository(_entityContext, mapper); }
    }

    /// <summary>
    /// Exposed without a Repository suffix; backed by _issueCommentMentions.
    /// </summary>
    public IssueCommentMentionDAORepository IssueCommentMentions
    {
        get { return _issueCommentMentions ??= new IssueCommentMentionDAORepository(_entityContext, mapper); }
    }

    public IssueCommentTypeDAORepository IssueCommentTypeRepository
    {
        get { return _issueCommentTypes ??= new IssueCommentTypeDAORepository(_entityContext, mapper); }
    }

    public IssueCommentTemplateDAORepository IssueCommentTemplateRepository
    {
        get { return _issueCommentTemplate ??= new IssueCommentTemplateDAORepository(_entityContext, mapper); }
    }

    public IssueCommentTemplateConditionDAORepository IssueCommentTemplateConditionRepository
    {
        get { return _issueCommentTemplateCondition ??= new IssueCommentTemplateConditionDAORepository(_entityContext, mapper); }
    }

    public IssueSLADAORepository IssueSLARepository
    {
        get { return _issueSLAs ??= new IssueSLADAORepository(_entityContext, mapper); }
    }

    public IssueSLAHistoryDAORepository IssueSLAHistoryRepository
    {
        get { return _issueSLAHistory ??= new IssueSLAHistoryDAORepository(_entityContext, mapper); }
    }

    /// <summary>
    /// Exposed without a Repository suffix; backed by _issueAttributeValue.
    /// </summary>
    public IssueAttributeValueDAORepository IssueAttributeValue
    {
        get { return _issueAttributeValue ??= new IssueAttributeValueDAORepository(_entityContext, mapper); }
    }

    public DomainControllerDAORepository DomainControllerRepository
    {
        get { return _domainController ??= new DomainControllerDAORepository(_entityContext, mapper); }
    }

    public NetworkDefinitionDAORepository NetworkDefinitionRepository
    {
        get { return _networkDefinitions ??= new NetworkDefinitionDAORepository(_entityContext, mapper); }
    }

    public CredentialDAORepository CredentialRepository
    {
        get { return _credential ??= new CredentialDAORepository(_entityContext, mapper); }
    }

    public CredentialSnmpDAORepository CredentialSnmpRepository
    {
        get { return _credentialSNMP ??= new CredentialSnmpDAORepository(_entityContext, mapper); }
    }

    public CredentialWindowsDAORepository CredentialWindowsRepository
    {
        get { return _credentialWindows ??= new CredentialWindowsDAORepository(_entityContext, mapper); }
    }

    public DictionaryDefinitionDAORepository DictionaryDefinitionRepository
    {
        get { return _dictionaryDefinitions ??= new DictionaryDefinitionDAORepository(_entityContext, mapper); }
    }

    public DictionaryValueDAORepository DictionaryValueRepository
    {
        get { return _dictionaryValues ??= new DictionaryValueDAORepository(_entityContext, mapper); }
    }

    /// <summary>
    /// Exposed as LooseData with no suffix; the repository is built only on first read, like the
    /// rest.
    /// </summary>
    public LooseDataDAORepository LooseData
    {
        get { return _looseData ??= new LooseDataDAORepository(_entityContext, mapper); }
    }

    /// <summary>
    /// Exposed as DataSeedings; its type is spelled DataSeedingDaoRepository, with Dao rather than
    /// DAO, so search for that exact spelling.
    /// </summary>
    public DataSeedingDaoRepository DataSeedings
    {
        get { return _dataSeedings ??= new DataSeedingDaoRepository(_entityContext, mapper); }
    }

    /// <summary>
    /// The network host and scan properties in this stretch mostly drop the Repository suffix, for
    /// example NetworkHosts, ScanHardware and ScanARP, but they cache the same way.
    /// </summary>
    public NetworkHostDAORepository NetworkHosts
    {
        get { return _networkHosts ??= new NetworkHostDAORepository(_entityContext, mapper); }
    }

    public NetworkHostInterfaceDAORepository NetworkHostInterfaces
    {
        get { return _networkHostInterfaces ??= new NetworkHostInterfaceDAORepository(_entityContext, mapper); }
    }

    public NetworkHostInterfaceConnectionDAORepository NetworkHostInterfaceConnections
    {
        get { return _networkHostInterfaceConnections ??= new NetworkHostInterfaceConnectionDAORepository(_entityContext, mapper); }
    }

    public NetworkScanLogDAORepository NetworkScanLogs
    {
        get { return _networkScanLogs ??= new NetworkScanLogDAORepository(_entityContext, mapper); }
    }

    public NetworkScanConfigurationDAORepository NetworkScanConfigurations
    {
        get { return _networkScanConfigurations ??= new NetworkScanConfigurationDAORepository(_entityContext, mapper); }
    }

    public ScanHardwareDAORepository ScanHardware
    {
        get { return _scanHardware ??= new ScanHardwareDAORepository(_entityContext, mapper); }
    }

    public ScanSoftwareDAORepository ScanSoftware
    {
        get { return _scanSoftware ??= new ScanSoftwareDAORepository(_entityContext, mapper); }
    }

    public ScanWindowsOperatingSystemDAORepository ScanWindowsOperatingSystemRepository
    {
        get { return _scanWindowsOperatingSystems ??= new ScanWindowsOperatingSystemDAORepository(_entityContext, mapper); }
    }

    public ScanWindowsPhysicalMemoryDAORepository ScanWindowsPhysicalMemoryRepository
    {
        get { return _scanWindowsPhysicalMemory ??= new ScanWindowsPhysicalMemoryDAORepository(_entityContext, mapper); }
    }

    public ScanWindowsProcessorDAORepository ScanWindowsProcessorRepository
    {
        get { return _scanWindowsProcessors ??= new ScanWindowsProcessorDAORepository(_entityContext, mapper); }
    }

    public ScanWindowsBiosDAORepository ScanWindowsBiosRepository
    {
        get { return _scanWindowsBios ??= new ScanWindowsBiosDAORepository(_entityContext, mapper); }
    }

    public ScanWindowsDiskDriveDAORepository ScanWindowsDiskDriveRepository
    {
        get { return _scanWindowsDiskDrives ??= new ScanWindowsDiskDriveDAORepository(_entityContext, mapper); }
    }

    public ScanWindowsMotherboardDAORepository ScanWindowsMotherboardRepository
    {
        get { return _scanWindowsMotherboard ??= new ScanWindowsMotherboardDAORepository(_entityContext, mapper); }
    }

    public ScanWindowsNetworkAdapterDAORepository ScanWindowsNetworkAdapterRepository
    {
        get { return _scanWindowsNetworkAdapter ??= new ScanWindowsNetworkAdapterDAORepository(_entityContext, mapper); }
    }

    public ScanWindowsVideoControllerDAORepository ScanWindowsVideoControllerRepository
    {
        get { return _scanWindowsVideoController ??= new ScanWindowsVideoControllerDAORepository(_entityContext, mapper); }
    }

    public ScanWindowsMonitorDAORepository ScanWindowsMonitorRepository
    {
        get { return _scanWindowsMonitor ??= new ScanWindowsMonitorDAORepository(_entityContext, mapper); }
    }

    public ScanWindowsUserAccountDAORepository ScanWindowsUserAccountRepository
    {
        get { return _scanWindowsUserAccount ??= new ScanWindowsUserAccountDAORepository(_entityContext, mapper); }
    }

    public ScanMobileDeviceHardwareDAORepository ScanMobileDeviceHardwareRepository
    {
        get { return _scanMobileDeviceHardware ??= new ScanMobileDeviceHardwareDAORepository(_entityContext, mapper); }
    }

    public ScanMobileDeviceSIMDAORepository ScanMobileDeviceSIMRepository
    {
        get { return _scanMobileDeviceSIM ??= new ScanMobileDeviceSIMDAORepository(_entityContext, mapper); }
    }

    public ScanMobileDeviceHardwareSIMDAORepository ScanMobileDeviceHardwareSIMRepository
    {
        get { return _scanMobileDeviceHardwareSIM ??= new ScanMobileDeviceHardwareSIMDAORepository(_entityContext, mapper); }
    }

    /// <summary>
    /// Backed by _scanARP. ScanARPRelationRepository, declared further down, is a separate
    /// repository with its own field.
    /// </summary>
    public ScanARPDAORepository ScanARP
    {
        get { return _scanARP ??= new ScanARPDAORepository(_entityContext, mapper); }
    }

    public ScanFileDAORepository ScanFileRepository
    {
        get { return _scanFiles ??= new ScanFileDAORepository(_entityContext, mapper); }
    }

    public ScanFileDetailDAORepository ScanFileDetailRepository
    {
        get { return _scanFileDetail ??= new ScanFileDetailDAORepository(_entityContext, mapper); }
    }

    public ScanMobileDeviceAppDAORepository ScanMobileDeviceAppRepository
    {
        get { return _scanMobileDeviceAppRepository ??= new ScanMobileDeviceAppDAORepository(_entityContext, mapper); }
    }

    public UniqueArpDAORepository UniqueArpRepository
    {
        get { return _uniqueArps ??= new UniqueArpDAORepository(_entityContext, mapper); }
    }

    public UniqueFileDAORepository UniqueFileRepository
    {
        get { return _uniqueFiles ??= new UniqueFileDAORepository(_entityContext, mapper); }
    }

    public UniquePathDAORepository UniquePathDAORepository
    {
        get { return _uniquePaths ??= new UniquePathDAORepository(_entityContext, mapper); }
    }

    public UniqueMobileDeviceAppDAORepository UniqueMobileDeviceAppRepository
    {
        get { return _uniqueMobileDeviceApp ??= new UniqueMobileDeviceAppDAORepository(_entityContext, mapper); }
    }

    /// <summary>
    /// Permissions, Roles and RolePermissions are plain-named properties over one context, so a
    /// role and its permission links staged together are saved by one commit.
    /// </summary>
    public PermissionDAORepository Permissions
    {
        get { return _permissions ??= new PermissionDAORepository(_entityContext, mapper); }
    }

    public RoleDAORepository Roles
    {
        get { return _roles ??= new RoleDAORepository(_entityContext, mapper); }
    }

    public RolePermissionDAORepository RolePermissions
    {
        get { return _rolePermissions ??= new RolePermissionDAORepository(_entityContext, mapper); }
    }

    /// <summary>
    /// Returns a UIConfigurationDAORepository cached in _userUIConfiguration.
    /// </summary>
    public UIConfigurationDAORepository UserUIConfiguration
    {
        get { return _userUIConfiguration ??= new UIConfigurationDAORepository(_entityContext, mapper); }
    }

    public UIViewDefinitionDAORepository UIViewDefinition
    {
        get { return _uiViewDefinition ??= new UIViewDefinitionDAORepository(_entityContext, mapper); }
    }

    public UIViewDataFilterDAORepository UIViewDataFilter
    {
        get { return _uiViewDataFilter ??= new UIViewDataFilterDAORepository(_entityContext, mapper); }
    }

    public DirectoryServiceSynchronizationDAORepository DirectoryServiceSynchronization
    {
        get { return _directoryServiceSynchronization ??= new DirectoryServiceSynchronizationDAORepository(_entityContext, mapper); }
    }

    public MailboxConfigurationDAORepository MailboxConfiguration
    {
        get { return _mailboxConfiguration ??= new MailboxConfigurationDAORepository(_entityContext, mapper); }
    }

    public GSMModemConfigurationDAORepository GSMModemConfiguration
    {
        get { return _gsmModemConfiguration ??= new GSMModemConfigurationDAORepository(_entityContext, mapper); }
    }

    public NotificationQueueDAORepository NotificationQueue
    {
        get { return _notificationQueue ??= new NotificationQueueDAORepository(_entityContext, mapper); }
    }

    public NotificationTemplateDAORepository NotificationTemplateRepository
    {
        get { return _notificationTemplates ??= new NotificationTemplateDAORepository(_entityContext, mapper); }
    }

    public TaskSchedulerDefinitionDAORepository TaskSchedulerDefinition
    {
        get { return _taskSchedulerDefinition ??= new TaskSchedulerDefinitionDAORepository(_entityContext, mapper); }
    }

    /// <summary>
    /// Backed by _scheduleDefinition. ScheduleDefinitionRepository has the same type but its own
    /// field, so the two properties return distinct repository objects that still share this
    /// context and its change tracker.
    /// </summary>
    public ScheduleDefinitionDAORepository ScheduleDefinition
    {
        get { return _scheduleDefinition ??= new ScheduleDefinitionDAORepository(_entityContext, mapper); }
    }

    public DirectoryServiceSynchronizationConfigurationDAORepository DirectoryServiceSynchronizationConfiguration
    {
        get { return _directoryServiceSynchronizationConfiguration ??= new DirectoryServiceSynchronizationConfigurationDAORepository(_entityContext, mapper); }
    }

    public DirectoryServiceWorkstationDAORepository DirectoryServiceWorkstation
    {
        get { return _directoryServiceWorkstation ??= new DirectoryServiceWorkstationDAORepository(_entityContext, mapper); }
    }

    public ConfigurationDAORepository Configuration
    {
        get { return _configuration ??= new ConfigurationDAORepository(_entityContext, mapper); }
    }

    public ConfigurationOverrideDAORepository ConfigurationOverrides
    {
        get { return _configurationOverrides ??= new ConfigurationOverrideDAORepository(_entityContext, mapper); }
    }

    public ConfigurationGroupDAORepository ConfigurationGroup
    {
        get { return _configurationGroups ??= new ConfigurationGroupDAORepository(_entityContext, mapper); }
    }

    public KnowledgeBaseDAORepository KnowledgeBaseRepository
    {
        get { return _knowledgeBase ??= new KnowledgeBaseDAORepository(_entityContext, mapper); }
    }

    public KnowledgeBaseCategoryDAORepository KnowledgeBaseCategoryRepository
    {
        get { return _knowledgeBaseCategory ??= new KnowledgeBaseCategoryDAORepository(_entityContext, mapper); }
    }

    public KnowledgeBasePostDAORepository KnowledgeBasePostRepository
    {
        get { return _knowledgeBasePost ??= new KnowledgeBasePostDAORepository(_entityContext, mapper); }
    }

    public KnowledgeBasePostUserConditionalGroupDAORepository KnowledgeBasePostUserConditionalGroupRepository
    {
        get { return knowledgeBasePostUserConditionalGroup ??= new KnowledgeBasePostUserConditionalGroupDAORepository(_entityContext, mapper); }
    }

    public KnowledgeBasePostRelationDAORepository KnowledgeBasePostRelationRepository
    {
        get { return _knowledgeBasePostRelation ??= new KnowledgeBasePostRelationDAORepository(_entityContext, mapper); }
    }

    public KnowledgeBasePostRatingDAORepository KnowledgeBasePostRatingRepository
    {
        get { return _knowledgeBasePostRatingRepository ??= new KnowledgeBasePostRatingDAORepository(_entityContext, mapper); }
    }

    public KnowledgeBasePostRelationContextDAORepository KnowledgeBasePostRelationContextRepository
    {
        get { return _knowledgeBasePostRelationContextRepository ??= new KnowledgeBasePostRelationContextDAORepository(_entityContext, mapper); }
    }

    public KnowledgeBasePostStatusDAORepository KnowledgeBasePostStatusRepository
    {
        get { return _knowledgeBasePostStatusRepository ??= new KnowledgeBasePostStatusDAORepository(_entityContext, mapper); }
    }

    public KnowledgeBasePostMarkingDAORepository KnowledgeBasePostMarkingRepository
    {
        get { return _knowledgeBasePostMarkingRepository ??= new KnowledgeBasePostMarkingDAORepository(_entityContext, mapper); }
    }
	
	/// <summary>
	/// Property and type share the name FileRepositoryDAORepository; it is backed by
	/// _fileRepository and is separate from FileResourceRepository.
	/// </summary>
	public FileRepositoryDAORepository FileRepositoryDAORepository
    {
        get { return _fileRepository ??= new FileRepositoryDAORepository(_entityContext, mapper); }
    }

    public DashboardDAORepository DashboardRepository
    {
        get { return _dashboardRepository ??= new DashboardDAORepository(_entityContext, mapper); }
    }

	public WidgetDefinitionDAORepository WidgetDefinitionRepository
    {
        get { return _widgetDefinitionRepository ??= new WidgetDefinitionDAORepository(_entityContext, mapper); }
    }

    public ReportDefinitionDAORepository ReportDefinitionRepository
    {
        get { return _reportDefinition ??= new ReportDefinitionDAORepository(_entityContext, mapper); }
    }

    public ReportDefinitionTypeDAORepository ReportDefinitionTypeRepository
    {
        get { return _reportDefinitionType ??= new ReportDefinitionTypeDAORepository(_entityContext, mapper); }
    }

    public OrganizationRelationDAORepository OrganizationRelationRepository
    {
        get { return _organizationRelation ??= new OrganizationRelationDAORepository(_entityContext, mapper); }
    }

    /// <summary>
    /// A second cache of ScheduleDefinitionDAORepository, independent of the ScheduleDefinition
    /// property, built from _scheduleDefinitionRepository.
    /// </summary>
    public ScheduleDefinitionDAORepository ScheduleDefinitionRepository
    {
        get { return _scheduleDefinitionRepository ??= new ScheduleDefinitionDAORepository(_entityContext, mapper); }
    }

    public FormAttributeConditionDAORepository FormAttributeConditionRepository
    {
        get { return _formAttributeCondition ??= new FormAttributeConditionDAORepository(_entityContext, mapper); }
    }

    public IssueHistoryDAORepository IssueHistoryRepository
    {
        get { return _issueHistory ??= new IssueHistoryDAORepository(_entityContext, mapper); }
    }

    public DocumentHistoryDAORepository DocumentHistoryRepository
    {
        get { return _documentHistory ??= new DocumentHistoryDAORepository(_entityContext, mapper); }
    }

    /// <summary>
    /// Agent repositories mix the DAORepository and plain Repository type suffixes, for example
    /// AgentConditionalGroupRepository, but every one is built with the same context and mapper.
    /// </summary>
    public AgentDAORepository AgentRepository
    {
        get { return _agentRepository ??= new AgentDAORepository(_entityContext, mapper); }
    }
    public AgentAttributeValueDAORepository AgentAttributeValueRepository
    {
        get { return _agentAttributeValues ??= new AgentAttributeValueDAORepository(_entityContext, mapper); }
    }
    public AgentTypeDAORepository AgentTypeRepository
    {
        get { return _agentTypeRepository ??= new AgentTypeDAORepository(_entityContext, mapper); }
    }
    public AgentConditionalGroupRepository AgentConditionalGroupRepository
    {
        get { return _agentConditionalGroupRepository ??= new AgentConditionalGroupRepository(_entityContext, mapper); }
    }
    public AgentRelationDAORepository AgentRelationRepository
    {
        get { return _agentRelationRepository ??= new AgentRelationDAORepository(_entityContext, mapper); }
    }
    public AgentActionDefinitionDAORepository AgentActionDefinitionRepository
    {
        get { return _agentActionDefinitionRepository ??= new AgentActionDefinitionDAORepository(_entityContext, mapper); }
    }
    public AgentTaskPathDAORepository AgentTaskPathRepository
    {
        get { return _agentTaskPathRepository ??= new AgentTaskPathDAORepository(_entityContext, mapper); }
    }
    public AgentTaskPathNodeRepository AgentTaskPathNodeRepository
    {
        get { return _agentTaskPathNodeRepository ??= new AgentTaskPathNodeRepository(_entityContext, mapper); }
    }
    public AgentTaskPathNodeConnectionRepository AgentTaskPathNodeConnectionRepository
    {
        get { return _agentTaskPathNodeConnection ??= new AgentTaskPathNodeConnectionRepository(_entityContext, mapper); }
    }
    public AgentTaskDefinitionRepository AgentTaskDefinitionRepository
    {
        get { return _agentTaskDefinition ??= new AgentTaskDefinitionRepository(_entityContext, mapper); }
    }
    public AgentTaskDefinitionTargetRepository AgentTaskDefinitionTargetRepository
    {
        get { return _agentTaskDefinitionTarget ??= new AgentTaskDefinitionTargetRepository(_entityContext, mapper); }
    }
    public AgentTaskQueueRepository AgentTaskQueueRepository
    {
        get { return _agentTaskQueue ??= new AgentTaskQueueRepository(_entityContext, mapper); }
    }
    public AgentTaskScheduledDAORepository AgentTaskScheduledRepository
    {
        get { return _agentTaskScheduled ??= new AgentTaskScheduledDAORepository(_entityContext, mapper); }
    }
    public AgentTaskScheduledLogDAORepository AgentTaskScheduledLogRepository
    {
        get { return _agentTaskScheduledLog ??= new AgentTaskScheduledLogDAORepository(_entityContext, mapper); }
    }
    public AgentTaskScheduledActionLogDAORepository AgentTaskScheduledActionLogRepository
    {
        get { return _agentTaskScheduledActionLogRepository ??= new AgentTaskScheduledActionLogDAORepository(_entityContext, mapper); }
    }
    public MobileDeviceLocationDAORepository MobileDeviceLocationRepository
    {
        get { return _mobileDeviceLocationRepository ??= new MobileDeviceLocationDAORepository(_entityContext, mapper); }
    }

    public UserGroupDAORepository UserGroupRepository
    {
        get { return _userGroup ??= new UserGroupDAORepository(_entityContext, mapper); }
    }

    public UserGroupMemberDAORepository UserGroupMemberRepository
    {
        get { return _userGroupMember ??= new UserGroupMemberDAORepository(_entityContext, mapper); }
    }

    public UserConcreteDataAccessLevelDAORepository UserConcreteDataAccessLevelRepository
    {
        get { return _userConcreteDataAccessLevel ??= new UserConcreteDataAccessLevelDAORepository(_entityContext, mapper); }
    }

    /// <summary>
    /// Reads and fills the public field _userConcreteGroup, so if outside code has assigned that
    /// field, this property returns the assigned object instead of building one.
    /// </summary>
    public UserConcreteGroupDAORepository UserConcreteGroupRepository
    {
        get { return _userConcreteGroup ??= new UserConcreteGroupDAORepository(_entityContext, mapper); }
    }

    public UserConcreteDataAccessGroupDAORepository UserConcreteDataAccessGroupRepository
    {
        get { return _userConcreteDataAccessGroupRepository ??= new UserConcreteDataAccessGroupDAORepository(_entityContext, mapper); }
    }

    public UserConditionalDataAccessGroupDAORepository UserConditionalDataAccessGroupRepository
    {
        get { return _userConditionalDataAccessGroup ??= new UserConditionalDataAccessGroupDAORepository(_entityContext, mapper); }
    }

    public UserConditionalGroupDAORepository UserConditionalGroupRepository
    {
        get { return _userConditionalGroup ??= new UserConditionalGroupDAORepository(_entityContext, mapper); }
    }

    public UserConditionDefinitionDAORepository UserConditionDefinitionRepository
    {
        get { return _userConditionDefinition ??= new UserConditionDefinitionDAORepository(_entityContext, mapper); }
    }

    public UserConditionalDataAccessLevelDAORepository UserConditionalDataAccessLevelRepository
    {
        get { return _userConditionalDataAccessLevel ??= new UserConditionalDataAccessLevelDAORepository(_entityContext, mapper); }
    }

    public CommunicationChanelDAORepository CommunicationChanelRepository
    {
        get { return _communicationChanel ??= new CommunicationChanelDAORepository(_entityContext, mapper); }
    }

    public IssueSolutionDAORepository IssueSolutionRepository
    {
        get { return _issueSolution ??= new IssueSolutionDAORepository(_entityContext, mapper); }
    }
    public IssuePreviewDAORepository IssuePreviewRepository
    {
        get { return _issuePreview ??= new IssuePreviewDAORepository(_entityContext, mapper); }
    }

    public DataSourceSynchronizationConfigDAORepository DataSourceSynchronizationConfigRepository
    {
        get { return _dataSourceSynchronizationConfig ??= new DataSourceSynchronizationConfigDAORepository(_entityContext, mapper); }
    }
    public DataFileImportDAORepository DataFileImportRepository
    {
        get { return _dataFileImportRepository ??= new DataFileImportDAORepository(_entityContext, mapper); }
    }
    public AssetHistoryDAORepository AssetHistoryRepository
    {
        get { return _assetHistoryRepository ??= new AssetHistoryDAORepository(_entityContext, mapper); }
    }

    public AssetRelationDAORepository AssetRelationRepository
    {
        get { return _assetRelationRepository ??= new AssetRelationDAORepository(_entityContext, mapper); }
    }
    public IssueWorkLogDAORepository IssueWorkLogRepository
    {
        get { return _issueWorkLogRepository ??= new IssueWorkLogDAORepository(_entityContext, mapper); }
    }
    public WorkLogTypeDAORepository WorkLogTypeRepository
    {
        get { return _workLogTypeRepository ??= new WorkLogTypeDAORepository(_entityContext, mapper); }
    }

    /// <summary>
    /// Backed by _announcementepository; its sibling announcement properties use fields spelled in
    /// full.
    /// </summary>
    public AnnouncementDAORepository AnnouncementRepository
    {
        get { return _announcementepository ??= new AnnouncementDAORepository(_entityContext, mapper); }
    }

    public AnnouncementOrganizationalStructureDAORepository AnnouncementOrganizationalStructureRepository
    {
        get { return _announcementOrganizationalStructureRepository ??= new AnnouncementOrganizationalStructureDAORepository(_entityContext, mapper); }
    }
    public AnnouncementUserGroupDAORepository AnnouncementUserGroupRepository
    {
        get { return _announcementUserGroupRepository ??= new AnnouncementUserGroupDAORepository(_entityContext, mapper); }
    }
    public AnnouncementUserConditionalGroupDAORepository AnnouncementUserConditionalGroupRepository
    {
        get { return _announcementUserConditionalGroupRepository ??= new AnnouncementUserConditionalGroupDAORepository(_entityContext, mapper); }
    }

    /// <summary>
    /// Backed by _AnnouncementUserConfirmationRepository, which starts with a capital letter after
    /// the underscore.
    /// </summary>
    public AnnouncementUserConfirmationDAORepository AnnouncementUserConfirmationRepository
    {
        get { return _AnnouncementUserConfirmationRepository ??= new AnnouncementUserConfirmationDAORepository(_entityContext, mapper); }
    }



    public MobileDeviceTaskDAORepository MobileDeviceTaskRepository
    {
        get { return _mobileDeviceTaskRepository ??= new MobileDeviceTaskDAORepository(_entityContext, mapper); }
    }

    public MobileDeviceNotificationDAORepository MobileDeviceNotificationRepository
    {
        get { return _mobileDeviceNotificationRepository ??= new MobileDeviceNotificationDAORepository(_entityContext, mapper); }
    }

    public MobileDeviceConnectivityDAORepository MobileDeviceConnectivityRepository
    {
        get { return _mobileDeviceConnectivityRepository ??= new MobileDeviceConnectivityDAORepository(_entityContext, mapper); }
    }

    public MobileDeviceBatteryStateDAORepository MobileDeviceBatteryStateRepository
    {
        get { return _mobileDeviceBatteryStateRepository ??= new MobileDeviceBatteryStateDAORepository(_entityContext, mapper); }
    }

    public MobileDevicePolicyDAORepository MobileDevicePolicyRepository
    {
        get { return _mobileDevicePolicyRepository ??= new MobileDevicePolicyDAORepository(_entityContext, mapper); }
    }

    public MobileDevicePolicyRelationDAORepository MobileDevicePolicyRelationRepository
    {
        get { return _mobileDevicePolicyRelationRepository ??= new MobileDevicePolicyRelationDAORepository(_entityContext, mapper); }
    }

    public MobileDeviceProfileDAORepository MobileDeviceProfileRepository
    {
        get { return _mobileDeviceProfileRepository ??= new MobileDeviceProfileDAORepository(_entityContext, mapper); }
    }

    public MobileDeviceProfileRelationDAORepository MobileDeviceProfileRelationRepository
    {
        get { return _mobileDeviceProfileRelationRepository ??= new MobileDeviceProfileRelationDAORepository(_entityContext, mapper); }
    }

    public MobileDeviceBackupDAORepository MobileDeviceBackupRepository
    {
        get { return _mobileDeviceBackupRepository ??= new MobileDeviceBackupDAORepository(_entityContext, mapper); }
    }

    public MobileDeviceDataTransferDAORepository MobileDeviceDataTransferRepository
    {
        get { return _mobileDeviceDataTransferRepository ??= new MobileDeviceDataTransferDAORepository(_entityContext, mapper); }
    }

    public ScheduledRuleQueueDAORepository ScheduledRuleQueueRepository
    {
        get { return _scheduledRuleQueueRepository ??= new ScheduledRuleQueueDAORepository(_entityContext, mapper); }
    }

    /// <summary>
    /// Types in this group are reached through the Workflows alias declared among the usings, so
    /// their full names sit in that namespace.
    /// </summary>
    public Workflows.WorkflowApprovalDAORepository WorkflowApprovalRepository
    {
        get { return _workflowApprovalRepository ??= new Workflows.WorkflowApprovalDAORepository(_entityContext, mapper); }
    }

    public Workflows.WorkflowConditionDAORepository WorkflowConditionRepository
    {
        get { return _workflowConditionRepository ??= new Workflows.WorkflowConditionDAORepository(_entityContext, mapper); }
    }

    public Workflows.WorkflowConditionCheckQueueDAORepository WorkflowConditionCheckQueueRepository
    {
        get { return _workflowConditionCheckQueueRepository ??= new Workflows.WorkflowConditionCheckQueueDAORepository(_entityContext, mapper); }
    }

    public Workflows.WorkflowDAORepository WorkflowRepository
    {
        get { return _workflowRepository ??= new Workflows.WorkflowDAORepository(_entityContext, mapper); }
    }

    public Workflows.WorkflowHistoryDAORepository WorkflowHistoryRepository
    {
        get { return _workflowHistoryRepository ??= new Workflows.WorkflowHistoryDAORepository(_entityContext, mapper); }
    }

    public Workflows.WorkflowNodeConnectionDAORepository WorkflowNodeConnectionRepository
    {
        get { return _workflowNodeConnectionRepository ??= new Workflows.WorkflowNodeConnectionDAORepository(_entityContext, mapper); }
    }

    public Workflows.WorkflowNodeDAORepository WorkflowNodeRepository
    {
        get { return _workflowNodeRepository ??= new Workflows.WorkflowNodeDAORepository(_entityContext, mapper); }
    }

    public Workflows.WorkflowStageActionDAORepository WorkflowStageActionRepository
    {
        get { return _workflowStageActionRepository ??= new Workflows.WorkflowStageActionDAORepository(_entityContext, mapper); }
    }

    public Workflows.WorkflowStageDAORepository WorkflowStageRepository
    {
        get { return _workflowStageRepository ??= new Workflows.WorkflowStageDAORepository(_entityContext, mapper); }
    }

    public Workflows.WorkflowFormDAORepository WorkflowFormRepository
    {
        get { return _workflowFormRepository ??= new Workflows.WorkflowFormDAORepository(_entityContext, mapper); }
    }

    public IssueApprovalDAORepository IssueApprovalRepository
    {
        get { return _issueApprovalRepository ??= new IssueApprovalDAORepository(_entityContext, mapper); }
    }

    public IssueApprovalRelationDAORepository IssueApprovalRelationRepository
    {
        get { return _issueApprovalRelationRepository ??= new IssueApprovalRelationDAORepository(_entityContext, mapper); }
    }

    public TranslationDAORepository TranslationRepository
    {
        get { return _translationRepository ??= new TranslationDAORepository(_entityContext, mapper); }
    }

    public ProtocolDefinitionDAORepository ProtocolDefinitionRepository
    {
        get { return _protocolDefinitionRepository ??= new ProtocolDefinitionDAORepository(_entityContext, mapper); }
    }

    public ProtocolDAORepository ProtocolRepository
    {
        get { return _protocolRepository ??= new ProtocolDAORepository(_entityContext, mapper); }
    }

    public ScanARPRelationDAORepository ScanARPRelationRepository
    {
        get { return _scanARPRelationRepository ??= new ScanARPRelationDAORepository(_entityContext, mapper); }
    }

    public SecurityTokenDAORepository SecurityTokenRepository
    {
        get { return _securityTokenRepository ??= new SecurityTokenDAORepository(_entityContext, mapper); }
    }

    /// <summary>
    /// Backed by _taskRepository; the field name does not match the type, so trace uses by property
    /// or type name.
    /// </summary>
    public IssueChecklistItemDAORepository IssueChecklistItemRepository
    {
        get { return _taskRepository ??= new IssueChecklistItemDAORepository(_entityContext, mapper); }
    }

    /// <summary>
    /// Backed by _taskTemplateRepository.
    /// </summary>
    public IssueChecklistItemTemplateDAORepository IssueChecklistItemTemplateRepository
    {
        get { return _taskTemplateRepository ??= new IssueChecklistItemTemplateDAORepository(_entityContext, mapper); }
    }

    public DocumentFormDefinitionDAORepository DocumentFormDefinitionRepository
    {
        get { return _documentFormDefinitionRepository ??= new DocumentFormDefinitionDAORepository(_entityContext, mapper);}
    }

        
    /// <summary>
    /// Exposed without a Repository suffix; backed by _assetRelationContext.
    /// </summary>
    public AssetRelationContextDAORepository AssetRelationContext
    {
        get { return _assetRelationContext ??= new AssetRelationContextDAORepository(_entityContext, mapper); }
    }

    public FormDefinitionConditionDAORepository FormDefinitionCondition
    {
        get { return _formDefinitionCondition ??= new FormDefinitionConditionDAORepository(_entityContext, mapper); }
    }
    
    public DatabaseConnectionDAORepository DatabaseConnectionRepository
    {
        get { return _databaseConnectionRepository ??= new DatabaseConnectionDAORepository(_entityContext, mapper); }
    }

    /// <summary>
    /// Exposed as Tag. IssueTag and KnowledgeBasePostTag below are separate link repositories on
    /// the same context.
    /// </summary>
    public TagDAORepository Tag
    {
        get { return _tagRepository ??= new TagDAORepository(_entityContext, mapper); }
    }

    public KnowledgeBasePostTagDAORepository KnowledgeBasePostTag
    {
        get { return _knowledgeBasePostTagRepository ??= new KnowledgeBasePostTagDAORepository(_entityContext, mapper); }
    }
    public IssueTagDAORepository IssueTag
    {
        get { return _issueTagRepository ??= new IssueTagDAORepository(_entityContext, mapper); }
    }

    public MailFilterRepository MailFilter
    {
        get { return _mailFilterRepository ??= new MailFilterRepository(_entityContext, mapper); }
    }

    public UIViewDefinitionUserConditionalGroupRepository UIViewDefinitionUserConditionalGroup
    {
        get { return _uiViewDefinitionUserConditionalGroupRepository ??= new UIViewDefinitionUserConditionalGroupRepository(_entityContext, mapper); }
    }
    public ProcessingActivitiesRecordDAORepository ProcessingActivitiesRecord
    {
        get { return _processingActivitiesRecordDAORepository ??= new ProcessingActivitiesRecordDAORepository(_entityContext, mapper); }
    }

    public AssetVendorRepository AssetVendorRepository
    {
        get { return _assetVendorRepository ??= new AssetVendorRepository(_entityContext, mapper); }
    }

    public AssetVendorModelRepository AssetVendorModelRepository
    {
        get { return _assetVendorModelRepository ??= new AssetVendorModelRepository(_entityContext, mapper); }
    }

    public IssueWorkflowFormRepository IssueWorkflowFormRepository
    {
        get { return _issueWorkflowFormRepository ??= new IssueWorkflowFormRepository(_entityContext, mapper); }
    }

    public IssueWorkflowStageActionRepository IssueWorkflowStageActionRepository
    {
        get {   return _issueWorkflowStageActionRepository ??= new IssueWorkflowStageActionRepository(_entityContext, mapper); }
    }

    /// <summary>
    /// Physical inventory types are reached through the PhysicalInventory alias declared among the
    /// usings.
    /// </summary>
    public PhysicalInventory.PhysicalInventoryRepository PhysicalInventoryRepository
    {
        get {   return _physicalInventoryRepository ??= new PhysicalInventory.PhysicalInventoryRepository(_entityContext, mapper); }
    }
    public PhysicalInventory.PhysicalInventoryRelationRepository PhysicalInventoryRelationRepository
    {
        get { return _physicalInventoryRelationRepository ??= new PhysicalInventory.PhysicalInventoryRelationRepository(_entityContext, mapper); }
    }
    public PhysicalInventory.PhysicalInventorySheetHeaderRepository PhysicalInventorySheetHeaderRepository
    {
        get { return _physicalInventorySheetHeaderRepository ??= new PhysicalInventory.PhysicalInventorySheetHeaderRepository(_entityContext, mapper); }
    }
    public PhysicalInventory.PhysicalInventorySheetItemRepository PhysicalInventorySheetItemRepository
    {
        get { return _physicalInventorySheetItemRepository ??= new PhysicalInventory.PhysicalInventorySheetItemRepository(_entityContext, mapper); }
    }
    public PhysicalInventory.PhysicalInventoryTeamDefinitionRepository PhysicalInventoryTeamDefinitionRepository
    {
        get { return _physicalInventoryTeamDefinitionRepository ??= new PhysicalInventory.PhysicalInventoryTeamDefinitionRepository(_entityContext, mapper); }
    }
    public PhysicalInventory.PhysicalInventoryTeamWorkerRepository PhysicalInventoryTeamWorkerRepository
    {
        get { return _physicalInventoryTeamWorkerRepository ??= new PhysicalInventory.PhysicalInventoryTeamWorkerRepository(_entityContext, mapper); }
    }
    public PhysicalInventory.PhysicalInventoryAssetStateRepository PhysicalInventoryAssetStateRepository
    {
        get { return _physicalInventoryAssetStateRepository ??= new PhysicalInventory.PhysicalInventoryAssetStateRepository(_entityContext, mapper); }
    }

    /// <summary>
    /// License types are reached through the Licenses alias declared among the usings.
    /// </summary>
    public Licenses.LicenseRepository LicenseRepository
    {
        get { return _licenseRepository ??= new Licenses.LicenseRepository(_entityContext, mapper); }
    }
    public Licenses.LicenseTypeRepository LicenseTypeRepository
    {
        get { return _licenseTypeRepository ??= new Licenses.LicenseTypeRepository(_entityContext, mapper); }
    }
    public Licenses.LicenseInventoryRepository LicenseInventoryRepository
    {
        get { return _licenseInventoryRepository ??= new Licenses.LicenseInventoryRepository(_entityContext, mapper); }
    }
    public Licenses.LicenseInventoryKeyRepository LicenseInventoryKeyRepository
    {
        get { return _licenseInventoryKeyRepository ??= new Licenses.LicenseInventoryKeyRepository(_entityContext, mapper); }
    }
    public Licenses.SoftwareProductRepository SoftwareProductRepository
    {
        get { return _softwareProductRepository ??= new Licenses.SoftwareProductRepository(_entityContext, mapper); }
    }

    public DashboardUserConditionalGroupRepository DashboardUserConditionalGroupRepository
    {
        get { return _dashboardUserConditionalGroupRepository ??= new DashboardUserConditionalGroupRepository(_entityContext, mapper); }
    }

    public DashboardIssueCategoryRepository DashboardIssueCategory
    {
        get { return _dashboardIssueCategory ??= new DashboardIssueCategoryRepository(_entityContext, mapper); }
    }

    public AIPromptDefinitionRepository AIPromptDefinitionRepository
    {
        get { return _aiPromptDefinitionRepository ??= new AIPromptDefinitionRepository(_entityContext, mapper); }
    }
    
    public VInfrastructureElementRepository VInfrastructureElementRepository
    {
        get { return _vInfrastructureElementRepository ??= new VInfrastructureElementRepository(_entityContext, mapper); }
    }
    public VInfrastructureElementResourcesUsageRepository VInfrastructureElementResourcesUsageRepository
    {
        get { return _vInfrastructureElementResourcesUsageRepository ??= new VInfrastructureElementResourcesUsageRepository(_entityContext, mapper); }
    }
    public VDataStoreRepository VDataStoreRepository
    {
        get { return _vDataStoreRepository ??= new VDataStoreRepository(_entityContext, mapper); }
    }
    public VDataStoreDeviceBackingRepository VDataStoreDeviceBackingRepository
    {
        get { return _vDataStoreDeviceBackingRepository ??= new VDataStoreDeviceBackingRepository(_entityContext, mapper); }
    }
    
    public VInfrastructureElementDataStoreRepository VInfrastructureElementDataStoreRepository
    {
        get { return _vInfrastructureElementDataStoreRepository ??= new VInfrastructureElementDataStoreRepository(_entityContext, mapper); }
    }
    public VNetworkRepository VNetworkRepository
    {
        get { return _vNetworkRepository ??= new VNetworkRepository(_entityContext, mapper); }
    }
    
    public VInfrastructureElementNetworkRepository VInfrastructureElementNetworkRepository
    {
        get { return _vInfrastructureElementNetworkRepository ??= new VInfrastructureElementNetworkRepository(_entityContext, mapper); }
    }
    public VCustomAttributeRepository VCustomAttributeRepository
    {
        get { return _vCustomAttributeRepository ??= new VCustomAttributeRepository(_entityContext, mapper); }
    }
    public VInfrastructureElementCustomAttributeValueRepository VInfrastructureElementCustomAttributeValueRepository
    {
        get { return _vInfrastructureElementCustomAttributeValueRepository ??= new VInfrastructureElementCustomAttributeValueRepository(_entityContext, mapper); }
    }
    public VInfrastructureElementTagRepository VInfrastructureElementTagRepository
    {
        get { return _vInfrastructureElementTagRepository ??= new VInfrastructureElementTagRepository(_entityContext, mapper); }
    }
    public VInfrastructureElementTagRelationRepository VInfrastructureElementTagRelationRepository
    {
        get { return _vInfrastructureElementTagRelationRepository ??= new VInfrastructureElementTagRelationRepository(_entityContext, mapper); }
    }
    public VInfrastructureElementTagCategoryRepository VInfrastructureElementTagCategoryRepository
    {
        get { return _vInfrastructureElementTagCategoryRepository ??= new VInfrastructureElementTagCategoryRepository(_entityContext, mapper); }
    }

    
    /// <summary>
    /// Type names here use Dao rather than DAO; the properties are exposed as UIItemTemplates and
    /// UIItemTemplateUIViewDefinitions.
    /// </summary>
    public UIItemTemplateDaoRepository UIItemTemplates
    {
        get { return _uiItemTemplateDaoRepository ??= new UIItemTemplateDaoRepository(_entityContext, mapper); }
    }

    public UIItemTemplateUIViewDefinitionDaoRepository UIItemTemplateUIViewDefinitions
    {
        get { return _uiItemTemplateUIViewDefinitionDaoRepository ??= new UIItemTemplateUIViewDefinitionDaoRepository(_entityContext, mapper); }
    }

    public OrganizationContractBillingRateRepository OrganizationContractBillingRateRepository
    {
        get { return _organizationContractBillingRateRepository ??= new OrganizationContractBillingRateRepository(_entityContext, mapper); }
    }
    public OrganizationContractBillingRateUnitMultiplierRepository OrganizationContractBillingRateUnitMultiplierRepository
    {
        get { return _organizationContractBillingRateUnitMultiplierRepository ??= new OrganizationContractBillingRateUnitMultiplierRepository(_entityContext, mapper); }
    }

    public ServiceCategoryDAORepository ServiceCategoryRepository
    {
        get { return _serviceCategoryRepository ??= new ServiceCategoryDAORepository(_entityContext, mapper); }
    }

    public HttpRequestActionQueueDAORepository HttpRequestActionQueueRepository
    {
        get { return _httpRequestActionQueueRepository ??= new HttpRequestActionQueueDAORepository(_entityContext, mapper); }
    }

    public IssueHttpRequestHistoryDAORepository IssueHttpRequestHistoryRepository
    {
        get { return _issueHttpRequestHistoryRepository ??= new IssueHttpRequestHistoryDAORepository(_entityContext, mapper); }
    }

    public AttributeValueRepository AttributeValueRepository
    {
        get { return _attributeValueRepository ??= new AttributeValueRepository(_entityContext, mapper); }
    }

    public JiraProjectDAORepository JiraProjectRepository
    {
        get { return _jiraProjectRepository ??= new JiraProjectDAORepository(_entityContext, mapper); }
    }

    public IssueAssigneePersonAggregateTimeDAORepository IssueAssigneePersonAggregateTimeRepository
    {
        get { return _issueAssigneePersonAggregateTimeRepository ??= new IssueAssigneePersonAggregateTimeDAORepository(_entityContext, mapper); }
    }

    public IssueStatusAggregateTimeDAORepository IssueStatusAggregateTimeRepository
    {
        get { return _issueStatusAggregateTimeRepository ??= new IssueStatusAggregateTimeDAORepository(_entityContext, mapper); }
    }
    public VulnerabilitiesCveRecordDAORepository VulnerabilitiesCveRecordRepository
    {
        get { return _vulnerabilitiesCveRecordRepository ??= new VulnerabilitiesCveRecordDAORepository(_entityContext, mapper); }
    }
    public VulnerabilitiesCpeMatchDAORepository VulnerabilitiesCpeMatchRepository
    {
        get { return _vulnerabilitiesCpeMatchRepository ??= new VulnerabilitiesCpeMatchDAORepository(_entityContext, mapper); }
    }
    public CRUContractDAORepository CRUContractRepository
    {
        get { return _CRUContractRepository ??= new CRUContractDAORepository(_entityContext, mapper); }
    }
    /// <summary>
    /// Backed by _CRUContractHistory. The sibling CRU properties drop the Repository suffix while
    /// their fields keep it.
    /// </summary>
    public CRUContractHistoryDAORepository CRUContractHistory
    {
        get { return _CRUContractHistory ??= new CRUContractHistoryDAORepository(_entityContext, mapper); }
    }
    public CRUContractPartyDAORepository CRUContractParty
    {
        get { return _CRUContractPartyRepository ??= new CRUContractPartyDAORepository(_entityContext, mapper); }
    }
    public CRUContractChangeDAORepository CRUContractChange
    {
        get { return _CRUContractChangeRepository ??= new CRUContractChangeDAORepository(_entityContext, mapper); }
    }

    /// <summary>
    /// IssueUserAccess and IssueUserAccessQueue, like the category pair below, are separate
    /// repositories on one context, so access rows and their queue entries staged together are
    /// saved by one commit.
    /// </summary>
    public IssueUserAccessDAORepository IssueUserAccess
    {
        get { return _issueUserAccessRepository ??= new IssueUserAccessDAORepository(_entityContext, mapper); }
    }

    public IssueUserAccessQueueDAORepository IssueUserAccessQueue
    {
        get { return _issueUserAccessQueueRepository ??= new IssueUserAccessQueueDAORepository(_entityContext, mapper); }
    }

    public IssueCategoryUserAccessDAORepository IssueCategoryUserAccess
    {
        get { return _issueCategoryUserAccessRepository ??= new IssueCategoryUserAccessDAORepository(_entityContext, mapper); }
    }

    public IssueCategoryUserAccessQueueDAORepository IssueCategoryUserAccessQueue
    {
        get { return _issueCategoryUserAccessQueueRepository ??= new IssueCategoryUserAccessQueueDAORepository(_entityContext, mapper); }
    }

    #endregion

    /// <summary>
    /// Runs the static initializer on this instance's own context. The command timeout set there
    /// therefore stays on this context for every later command issued through this object.
    /// </summary>
    public Task InitializeDatastore()
    {
        return InitializeDatastore(_entityContext);
    }

    /// <summary>
    /// Creates the database if it is missing. When a marker migration row is not found, it runs the
    /// squash scripts, then lets EF Core apply the remaining migrations. The body has no await, so
    /// it runs synchronously on the caller's thread and returns an already completed task;
    /// exceptions are stored in that task rather than thrown directly. Being internal and static,
    /// it can be called with any EntityContext in the assembly.
    /// </summary>
    internal static async Task InitializeDatastore(EntityContext entityContext)
    {
        // Increase command timeout for migrations
        entityContext.Database.SetCommandTimeout(1800); // 30 minutes

        // The cast requires a relational provider; with any other IDatabaseCreator it throws
        // InvalidCastException.
        var databaseCreator = (RelationalDatabaseCreator)entityContext.Database.GetService<IDatabaseCreator>();
        // Uses the synchronous Exists and Create. Create makes an empty database with no tables,
        // which the scripts and Migrate below then fill.
        if (!databaseCreator.Exists())
        {
            databaseCreator.Create();
        }
        // Scripts run in array order, so squash2.sql can depend on objects created by squash1.sql.
        var squashFiles = new string[] { "squash1.sql", "squash2.sql" };
        // Any context that is not MSSQLEntityContext is treated as PostgreSQL, both for this
        // folder choice and for the query and script handling below.
        var vendorFolder = entityContext is MSSQLEntityContext ? "SqlServerMigrations" : "PostgreSqlMigrations";
        // Resolved under AppContext.BaseDirectory, so the scripts must be deployed beside the
        // binaries. For example, a SQL Server context reads
        // Migrations/SqlServerMigrations/Squashes/squash1.sql first.
        var baseDir = Path.Combine(AppContext.BaseDirectory, "Migrations", vendorFolder, "Squashes");

        // Both branches ask one yes or no question: does the migrations history table hold the
        // marker migration id. T-SQL cannot select a bare EXISTS, so that form wraps a CASE in a
        // cast to BIT. The PostgreSQL form selects EXISTS directly and double-quotes its
        // identifiers. FormattableStringFactory.Create gets no arguments, so the ids are literal
        // SQL text, not parameters, and each provider checks its own id.
        FormattableString sql = entityContext is MSSQLEntityContext ?
            FormattableStringFactory.Create(@"
                SELECT CAST(
                    CASE WHEN EXISTS (
                        SELECT 1
                        FROM [__EFMigrationsHistory]
                        WHERE [MigrationId] = '20260211094545_Add_AgentConditionalGroup_Table'  -- note the single quotes!
                    ) THEN 1 ELSE 0 END
                AS BIT)") :
            FormattableStringFactory.Create(@"SELECT EXISTS (SELECT 1 FROM ""__EFMigrationsHistory"" WHERE ""MigrationId"" = '20260211094849_Add_AgentConditionalGroup_Table')");

        // True here means the marker row exists, and the squash scripts are then skipped. The flag
        // stays false, and the scripts run, when the row is absent or the query fails.
        bool squashNeedsToBeApplied = false;
        try
        {
            // FirstOrDefault yields false for an empty result. On a database just created above,
            // the history table does not exist yet, so the query throws, the empty catch swallows
            // the error, and the flag stays false.
            squashNeedsToBeApplied = entityContext.Database.SqlQuery<bool>(sql).AsEnumerable().FirstOrDefault();
        }
        catch { }
        // Example: a new database has no history table, so both scripts run and then Migrate runs.
        // A database that already holds the marker row goes straight to Migrate.
        if (!squashNeedsToBeApplied)
        {
            foreach (var squash in squashFiles)
            {
                // This read is outside the try, so a script missing from the deployed folder
                // throws and stops initialization before Migrate.
                var wholeFile = File.ReadAllText(Path.Combine(baseDir, squash));
                if (entityContext is MSSQLEntityContext)
                {
                    // GO is a batch separator understood by client tools, not a T-SQL statement,
                    // so each newline followed by GO is removed and the whole file is sent as one
                    // batch. The match is on the exact text "\nGO".
                    wholeFile = wholeFile.Replace("\nGO", "");
                    // The script runs as a single ExecuteSqlRaw command, under the long command
                    // timeout set at the top of this method.
                    entityContext.Database.ExecuteSqlRaw(wholeFile);
                }
                else
                {
                    // PostgreSQL accepts several semicolon-separated statements in one command, so
                    // the file is sent unchanged.
                    entityContext.Database.ExecuteSqlRaw(wholeFile);
                }
            }
        }

        // Runs on every path. EF Core applies only the migrations not yet recorded in the history
        // table, so how much work it does depends on what the scripts or earlier runs recorded
        // there.
        entityContext.Database.Migrate();
    }

    /// <summary>
    /// First stamps this context's tenant id onto tracked entities that carry one. It then saves
    /// the pending changes from all repositories in a single SaveChangesAsync call and returns that
    /// task. The task's result is the number of state entries EF Core wrote to the database.
    /// </summary>
    public Task<int> CommitAsync()
    {
        // Entries() returns every tracked entity in any state, including Unchanged and Deleted,
        // and by default it runs change detection first.
        var entities = _entityContext.ChangeTracker.Entries();

        foreach (var entry in entities)
        {
            // Only entities implementing IHorizonBase carry the tenant id; any other tracked
            // entity is left untouched.
            if (entry.Entity is IHorizonBase horizonEntity)
            {
                // This should be single instance, no change for thread logal difference
                if (DralaDexId != Guid.Empty)
                {
                    // With DralaDexId equal to Guid.Empty nothing is overwritten, so entities
                    // keep the tenant id they already hold. Otherwise any differing value is
                    // replaced, which means an entity cannot be saved under another tenant through
                    // this context.
                    if (horizonEntity.DralaDexId != this.DralaDexId)
                    {
                        // On an Unchanged entity this assignment is a real property change. When
                        // automatic change detection is on, SaveChangesAsync picks it up and
                        // writes it as an update of that row.
                        horizonEntity.DralaDexId = this.DralaDexId;
                    }
                }
            }
        }

        try
        {
            // The task is returned without await, so this catch only sees exceptions thrown while
            // the save is being started. Failures during the save itself reach the caller when it
            // awaits the returned task.
            return _entityContext.SaveChangesAsync();
        }
        catch (System.Exception)
        {
            throw;
        }

    }

    /// <summary>
    /// Defaults to ReadCommitted isolation and otherwise behaves like the overload below.
    /// </summary>
    public Task ExecuteInTransaction(Func<Task> action)
    {
        return ExecuteInTransaction(action, System.Data.IsolationLevel.ReadCommitted);
    }

    /// <summary>
    /// Runs the work through the context's execution strategy. A retrying strategy can invoke the
    /// whole lambda again after a transient failure, so action must tolerate being repeated. This
    /// method commits only the database transaction and never calls SaveChangesAsync; action has to
    /// save its own changes, for example through CommitAsync, for them to be part of the
    /// transaction.
    /// </summary>
    public Task ExecuteInTransaction(Func<Task> action, IsolationLevel isolationLevel)
    {
        return _entityContext.Database
            .CreateExecutionStrategy()
            .ExecuteAsync(async () =>
            {
                // await using disposes the transaction on every exit path. If action throws,
                // CommitAsync is never reached, and disposing an uncommitted EF Core transaction
                // rolls it back. Starting a transaction while one is already open on this context
                // throws, so calls to this method cannot be nested.
                await using var transaction = await _entityContext.Database.BeginTransactionAsync(isolationLevel);

                // Repository work inside action uses the same context and connection, so any
                // SaveChangesAsync it performs is enlisted in this transaction.
                await action();
                // Reached only if action completed without throwing. Changes saved inside action
                // become durable only at this commit.
                await transaction.CommitAsync();
            });
    }

    /// <summary>
    /// Issues no explicit database rollback. It disposes the context, which discards unsaved
    /// tracked changes. Afterwards this object cannot be used again: every cached repository,
    /// CommitAsync and ExecuteInTransaction would hit the disposed context and fail with
    /// ObjectDisposedException.
    /// </summary>
    public void Rollback()
    {
        _entityContext.Dispose();
    }

    /// <summary>
    /// Has the same effect as Rollback. Calling it after Rollback just disposes the context a
    /// second time, which DbContext permits.
    /// </summary>
    public void Dispose()
    {
        // do not suppress other garbage collections - this could be because of same instance usage
        _entityContext.Dispose();
    }

    /// <summary>
    /// Detaches every tracked entity and drops unsaved changes without touching the database. The
    /// context and the cached repositories stay usable, and later queries load new instances
    /// instead of returning tracked ones.
    /// </summary>
    public void ClearChangeTracker()
    {
        _entityContext.ChangeTracker.Clear();
    }

    /// <summary>
    /// Returns the previous setting so the caller can restore it. For example,
    /// SetAutoDetectChanges(false) returns true, and passing that value back afterwards turns
    /// detection on again. While it is off, property changes on snapshot-tracked entities,
    /// including the tenant stamping in CommitAsync, are not found by SaveChangesAsync unless
    /// change detection runs some other way.
    /// </summary>
    public bool SetAutoDetectChanges(bool enabled)
    {
        bool currentValue = _entityContext.ChangeTracker.AutoDetectChangesEnabled;
        _entityContext.ChangeTracker.AutoDetectChangesEnabled = enabled;
        return currentValue;
    }

    /// <summary>
    /// Declared after the methods but built the same lazy way, from the
    /// _taskTemplateDefinitionRepository field declared with the others.
    /// </summary>
    public TaskTemplateDefinitionDAORepository TaskTemplateDefinitionRepository
    {
        get { return _taskTemplateDefinitionRepository ??= new TaskTemplateDefinitionDAORepository(_entityContext, mapper); }
    }
}
