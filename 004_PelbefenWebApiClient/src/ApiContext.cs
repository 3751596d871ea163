/*
 * Hands out a large set of API client objects from one context object. Each client is created from
 * a dependency injection container the first time it is asked for, and the same object is reused
 * after that. Every property is an expression-bodied accessor that calls GetClient with its own
 * client type, and GetClient is the only code that touches the container. The provider passed to
 * the constructor and the type-keyed dictionary are the shared state. The first read of a property
 * resolves and stores its client, and every later read, or GetClient call with the same type,
 * returns that stored object. Building the context resolves nothing.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.Web.API.WebApi;
using IssueCommentClient = Pelbefen.Web.ApiClient.IssueCommentClient;
using WorkLogTypeClient = Pelbefen.Web.ApiClient.WorkLogTypeClient;
using OrganizationContactClient = Pelbefen.Web.ApiClient.OrganizationContactClient;
using DeputyManagerClient = Pelbefen.Web.ApiClient.DeputyManagerClient;

namespace Pelbefen.Web.ApiClient
{
    /// <summary>
    /// Each instance owns its own cache. Two ApiContext objects built on the same provider keep
    /// separate dictionaries, and whether they end up holding the same client object depends only
    /// on how the container registered that type.
    /// </summary>
    public class ApiContext
    {
        /// <summary>
        /// Kept for the whole life of the context and read only by GetClient. Resolution is
        /// deferred to the first access, so each client comes from whatever this provider yields at
        /// that moment, under that type's registration lifetime.
        /// </summary>
        private readonly IServiceProvider provider;

        // Cache for client instances
        private readonly Dictionary<Type, object> clientsCache = [];

        /// <summary>
        /// Only stores the provider. Nothing is checked or resolved here, so a missing registration
        /// shows up at the first property read that needs it, not at construction.
        /// </summary>
        public ApiContext(IServiceProvider provider)
        {
            // The cache starts empty, so its entry count equals the number of distinct types
            // requested so far. For example, reading Issues twice and Persons once leaves two
            // entries.
            this.provider = provider;
        }

        // --- CACHED CLIENT PROPERTIES ---
        public ActiveDirectoryClient ActiveDirectory => GetClient<ActiveDirectoryClient>();
        /// <summary>
        /// Like every property in this list, this is evaluated on each read. After the first read
        /// it costs only a dictionary lookup. The first read resolves an AuditClient from the
        /// provider, and later reads return that same object.
        /// </summary>
        public AuditClient Audit => GetClient<AuditClient>();
        public AuditLogonClient AuditLogon => GetClient<AuditLogonClient>();
        public CIAttributeClient CIAttributes => GetClient<CIAttributeClient>();
        public AttributeDefinitionClient AttributeDefinitions => GetClient<AttributeDefinitionClient>();
        /// <summary>
        /// Gets its own cache entry keyed by CachedAttributeDefinitionClient, separate from the
        /// AttributeDefinitionClient entry on the line above. The cache matches exact types only,
        /// so differently typed clients never share an instance through this class.
        /// </summary>
        public CachedAttributeDefinitionClient CachedAttributeDefinitions => GetClient<CachedAttributeDefinitionClient>();
        /// <summary>
        /// The property has the same name as its type. Inside the type argument only types are
        /// looked up, so the call resolves the AssetAttributeClient type and does not refer to this
        /// property.
        /// </summary>
        public AssetAttributeClient AssetAttributeClient => GetClient<AssetAttributeClient>();
        public CIRelationAttributeClient CIRelationAttributes => GetClient<CIRelationAttributeClient>();
        public ContactAttributeClient ContactAttributes => GetClient<ContactAttributeClient>();
        public CostCenterAttributeClient CostCenterAttributes => GetClient<CostCenterAttributeClient>();
        public OrganizationAttributeClient OrganizationAttributes => GetClient<OrganizationAttributeClient>();
        public LocationStructureAttributeClient LocationStructureAttribute => GetClient<LocationStructureAttributeClient>();
        public CIRelationAttributeValueClient CIRelationAttributeValues => GetClient<CIRelationAttributeValueClient>();
        public CIRelationClient CIRelations => GetClient<CIRelationClient>();
        public CIRelationPermitClient CIRelationPermits => GetClient<CIRelationPermitClient>();
        public CIRelationTypeAttributeClient CIRelationTypeAttributes => GetClient<CIRelationTypeAttributeClient>();
        public CIRelationTypesClient CIRelationTypes => GetClient<CIRelationTypesClient>();
        /// <summary>
        /// Fully qualified, so the name binds to the type in Pelbefen.Web.API.WebApi. The cache key
        /// is that exact Type object, so a same-named type in another namespace would get a
        /// separate entry and a separate container lookup.
        /// </summary>
        public Pelbefen.Web.API.WebApi.AssetCITypesClient AssetCITypes => GetClient<Pelbefen.Web.API.WebApi.AssetCITypesClient>();
        public AssetStateClient AssetStates => GetClient<AssetStateClient>();
        public AssetClient Assets => GetClient<AssetClient>();
        public ConfigurationItemClient ConfigurationItems => GetClient<ConfigurationItemClient>();
        public ConfigurationItemDiagramClient ConfigurationItemDiagrams => GetClient<ConfigurationItemDiagramClient>();
        public ConfigurationItemNoteClient ConfigurationItemNotes => GetClient<ConfigurationItemNoteClient>();
        public ConfigurationItemHistoryClient ConfigurationItemHistory => GetClient<ConfigurationItemHistoryClient>();
        public ProductClient Products => GetClient<ProductClient>();
        public ProductTypeClient ProductTypes => GetClient<ProductTypeClient>();
        public ProjectClient Projects => GetClient<ProjectClient>();
        public ProductAttributeClient ProductAttribute => GetClient<ProductAttributeClient>();
        public WarehouseClient Warehouses => GetClient<WarehouseClient>();
        public WarehouseInventoryClient WarehouseInventories => GetClient<WarehouseInventoryClient>();
        public WarehouseDocumentClient WarehouseDocuments => GetClient<WarehouseDocumentClient>();
        public WarehouseInventoryLocationClient WarehouseInventoryLocations => GetClient<WarehouseInventoryLocationClient>();
        public WarehouseInventoryRelationClient WarehouseInventoryRelations => GetClient<WarehouseInventoryRelationClient>();
        public CredentialClient Credentials => GetClient<CredentialClient>();
        public CredentialSNMPClient CredentialSNMP => GetClient<CredentialSNMPClient>();
        public CredentialWindowsClient CredentialWindows => GetClient<CredentialWindowsClient>();
        public DomainControllerClient DomainControllers => GetClient<DomainControllerClient>();
        public FileResourceClient FileResources => GetClient<FileResourceClient>();
        /// <summary>
        /// Worked trace with an empty cache: the first read of Issues misses in TryGetValue,
        /// resolves an IssueClient from the provider, stores it under typeof(IssueClient) and
        /// returns it. A second read hits the cache and returns that same object without touching
        /// the provider. Calling GetClient&lt;IssueClient&gt;() directly also returns it.
        /// </summary>
        public IssueClient Issues => GetClient<IssueClient>();
        public IssueRelationContextClient IssueRelationContexts => GetClient<IssueRelationContextClient>();
        public IssueCategoryClient IssueCategories => GetClient<IssueCategoryClient>();
        public IssuePriorityClient IssuePriorities => GetClient<IssuePriorityClient>();
        public IssueImpactClient IssueImpacts => GetClient<IssueImpactClient>();
        public IssueUrgencyClient IssueUrgencies => GetClient<IssueUrgencyClient>();
        public IssueStatusClient IssueStatuses => GetClient<IssueStatusClient>();
        public IssuePreviewClient IssuePreview => GetClient<IssuePreviewClient>();
        public JiraIssueStatusClient JiraIssueStatuses => GetClient<JiraIssueStatusClient>();
        public JiraIssuePriorityClient JiraIssuePriorities => GetClient<JiraIssuePriorityClient>();
        public JiraProjectClient JiraProjects => GetClient<JiraProjectClient>();
        public DocumentStatusClient DocumentStatuses => GetClient<DocumentStatusClient>();
        public DocumentHistoryClient DocumentHistory => GetClient<DocumentHistoryClient>();
        public IssueTypeClient IssueTypes => GetClient<IssueTypeClient>();
        /// <summary>
        /// IssueCommentClient here binds through the alias declared at the top of the file. The
        /// type argument, and therefore the cache key and the container lookup, is the
        /// Pelbefen.Web.ApiClient type of that name.
        /// </summary>
        public IssueCommentClient IssueComments => GetClient<IssueCommentClient>();
        public IssueWorkLogClient IssueWorkLogs => GetClient<IssueWorkLogClient>();
        /// <summary>
        /// The property name's casing differs from the type name, which is of no consequence. The
        /// type argument binds through the file's WorkLogTypeClient alias to the
        /// Pelbefen.Web.ApiClient type.
        /// </summary>
        public WorkLogTypeClient WorklogTypes => GetClient<WorkLogTypeClient>();
        public IssueCommentTypeClient IssueCommentTypes => GetClient<IssueCommentTypeClient>();
        public IssueCommentTemplateClient IssueCommentTemplate => GetClient<IssueCommentTemplateClient>();
        public NetworkDiscoveryClient NetworkDiscovery => GetClient<NetworkDiscoveryClient>();
        public NetworkDefinitionClient NetworkDefinitions => GetClient<NetworkDefinitionClient>();
        public NetworkScanConfigurationClient NetworkScanConfiguration => GetClient<NetworkScanConfigurationClient>();
        public DirectoryServiceWorkstationClient DirectoryServiceWorkstations => GetClient<DirectoryServiceWorkstationClient>();
        public OrganizationalStructuresClient OrganizationalStructures => GetClient<OrganizationalStructuresClient>();
        public LocationStructureClient LocationStructures => GetClient<LocationStructureClient>();
        public OrganizationPersonsClient OrganizationPersons => GetClient<OrganizationPersonsClient>();
        public OrganizationPersonAttributeClient OrganizationPersonAttributes => GetClient<OrganizationPersonAttributeClient>();
        public OrganizationsClient Organizations => GetClient<OrganizationsClient>();
        public OrganizationContractBillingRateClient OrganizationContractsBillingRate => GetClient<OrganizationContractBillingRateClient>();
        public OrganizationContractBillingRateUnitMultiplierClient OrganizationContractBillingRateUnitMultiplier => GetClient<OrganizationContractBillingRateUnitMultiplierClient>();
        public OrganizationTypesClient OrganizationTypes => GetClient<OrganizationTypesClient>();
        public PersonClient Persons => GetClient<PersonClient>();
        public PersonAbsenceClient PersonAbsences => GetClient<PersonAbsenceClient>();
        public PersonAbsenceTypeClient PersonAbsenceTypes => GetClient<PersonAbsenceTypeClient>();
        public PersonDutyClient PersonDuties => GetClient<PersonDutyClient>();
        /// <summary>
        /// DeputyManagerClient also binds through a file-level alias to the Pelbefen.Web.ApiClient
        /// type, which is the type GetClient resolves and caches.
        /// </summary>
        public DeputyManagerClient DeputyManagers => GetClient<DeputyManagerClient>();
        public PersonContactClient PersonContacts => GetClient<PersonContactClient>();
        public PersonAttributeClient PersonAttributes => GetClient<PersonAttributeClient>();
        public AccountClient Accounts => GetClient<AccountClient>();
        public SessionClient Sessions => GetClient<SessionClient>();
        public ServiceAccountClient ServiceAccounts => GetClient<ServiceAccountClient>();
        public DralaDexClient DralaDexs => GetClient<DralaDexClient>();
        public UserIdentityClient UserIdentities => GetClient<UserIdentityClient>();
        public UserLoginClient UserLogins => GetClient<UserLoginClient>();
        public DictionaryDefinitionClient DictionaryDefinitions => GetClient<DictionaryDefinitionClient>();
        /// <summary>
        /// The property name and the type name differ, and only the type argument matters to
        /// GetClient. Renaming the property leaves resolution and caching unchanged. Changing the
        /// type argument changes which registration is used and which cache entry is filled.
        /// </summary>
        public CachedDictionaryClient CachedDictionaryDefinitions => GetClient<CachedDictionaryClient>();
        public DictionaryValueClient DictionaryValues => GetClient<DictionaryValueClient>();
        public ScanSoftwareClient ScanSoftware => GetClient<ScanSoftwareClient>();
        public ScanHardwareClient ScanWindowsHardware => GetClient<ScanHardwareClient>();
        public ScanARPClient ScanARP => GetClient<ScanARPClient>();
        public ScanARPVulnerabilityClient ScanARPVulnerability => GetClient<ScanARPVulnerabilityClient>();
        public ScanFileClient ScanFile => GetClient<ScanFileClient>();
        public ScanWindowsOperatingSystemClient ScanWindowsOperatingSystem => GetClient<ScanWindowsOperatingSystemClient>();
        public ScanWindowsPhysicalMemoryClient ScanWindowsPhysicalMemory => GetClient<ScanWindowsPhysicalMemoryClient>();
        public ScanWindowsProcessorClient ScanWindowsProcessor => GetClient<ScanWindowsProcessorClient>();
        public ScanWindowsBiosClient ScanWindowsBios => GetClient<ScanWindowsBiosClient>();
        public ScanWindowsDiskDriveClient ScanWindowsDiskDrive => GetClient<ScanWindowsDiskDriveClient>();
        public ScanWindowsMotherboardClient ScanWindowsMotherboard => GetClient<ScanWindowsMotherboardClient>();
        public ScanWindowsNetworkAdapterClient ScanWindowsNetworkAdapter => GetClient<ScanWindowsNetworkAdapterClient>();
        public ScanWindowsVideoControllerClient ScanWindowsVideoController => GetClient<ScanWindowsVideoControllerClient>();
        public ScanWindowsMonitorClient ScanWindowsMonitor => GetClient<ScanWindowsMonitorClient>();
        public ScanWindowsUserAccountClient ScanWindowsUserAccount => GetClient<ScanWindowsUserAccountClient>();
        public ContactClient Contacts => GetClient<ContactClient>();
        /// <summary>
        /// OrganizationContactClient binds through the file-level alias, so this caches the
        /// Pelbefen.Web.ApiClient type of that name.
        /// </summary>
        public OrganizationContactClient OrganizationContacts => GetClient<OrganizationContactClient>();
        public DocumentClient Documents => GetClient<DocumentClient>();
        public DocumentTypeClient DocumentTypes => GetClient<DocumentTypeClient>();
        public CostCenterClient CostCenters => GetClient<CostCenterClient>();
        public RoleClient Roles => GetClient<RoleClient>();
        public PermissionClient Permissions => GetClient<PermissionClient>();
        public UserUIConfigurationClient UserUIConfigurations => GetClient<UserUIConfigurationClient>();
        public UserUIViewDefinitionClient UserUIViewDefinitions => GetClient<UserUIViewDefinitionClient>();
        public UIItemTemplateClient UIItemTemplates => GetClient<UIItemTemplateClient>();
        public MailboxConfigurationClient MailboxConfigurations => GetClient<MailboxConfigurationClient>();
        public GSMModemConfigurationClient GSMModemConfigurations => GetClient<GSMModemConfigurationClient>();
        public EventDefinitionClient EventDefinitions => GetClient<EventDefinitionClient>();
        public RuleDefinitionClient RuleDefinitions => GetClient<RuleDefinitionClient>();
        public RuleActionDefinitionClient RuleActionDefinitions => GetClient<RuleActionDefinitionClient>();
        public RuleActionQueueClient RuleActionQueue => GetClient<RuleActionQueueClient>();
        public RuleActionTypeClient RuleActionTypes => GetClient<RuleActionTypeClient>();
        public RuleConditionDefinitionClient RuleConditionDefinitions => GetClient<RuleConditionDefinitionClient>();
        public SLADefinitionClient SLADefinitions => GetClient<SLADefinitionClient>();
        public SLAConditionClient SLAConditions => GetClient<SLAConditionClient>();
        public NotificationQueueClient NotificationQueue => GetClient<NotificationQueueClient>();
        public NotificationTemplateClient NotificationTemplate => GetClient<NotificationTemplateClient>();
        public IssuePriorityMatrixClient IssuePriorityMatrix => GetClient<IssuePriorityMatrixClient>();
        public TaskSchedulerDefinitionClient TaskSchedulerDefinition => GetClient<TaskSchedulerDefinitionClient>();
        public ScheduleDefinitionClient ScheduleDefinition => GetClient<ScheduleDefinitionClient>();
        public ActiveDirectorySynchronizationConfigurationClient ActiveDirectorySynchronizationConfigurations => GetClient<ActiveDirectorySynchronizationConfigurationClient>();
        public ConfigurationClient Configuration => GetClient<ConfigurationClient>();
        public ConfigurationOverrideClient ConfigurationOverride => GetClient<ConfigurationOverrideClient>();
        public ConfigurationGroupClient ConfigurationGroup => GetClient<ConfigurationGroupClient>();
        public ConfigurationTemplatesClient ConfigurationTemplates => GetClient<ConfigurationTemplatesClient>();
        public FormDefinitionClient FormDefinition => GetClient<FormDefinitionClient>();
        public FormDefinitionConditionClient FormDefinitionCondition => GetClient<FormDefinitionConditionClient>();
        public FormAttributeClient FormAttributeClient => GetClient<FormAttributeClient>();
        public FormAttributeTabClient FormAttributeTabClient => GetClient<FormAttributeTabClient>();
        public KnowledgeBaseClient KnowledgeBaseClient => GetClient<KnowledgeBaseClient>();
        public KnowledgeBaseCategoryClient KnowledgeBaseCategoryClient => GetClient<KnowledgeBaseCategoryClient>();
        public KnowledgeBasePostClient KnowledgeBasePostClient => GetClient<KnowledgeBasePostClient>();
        public KnowledgeBasePostRelationContextClient KnowledgeBasePostRelationContextClient => GetClient<KnowledgeBasePostRelationContextClient>();
        public KnowledgeBasePostStatusesClient KnowledgeBasePostStatuses => GetClient<KnowledgeBasePostStatusesClient>();
        public KnowledgeBasePostAttributeClient KnowledgeBasePostAttributes => GetClient<KnowledgeBasePostAttributeClient>();
        public WidgetDefinitionClient WidgetDefinitionClient => GetClient<WidgetDefinitionClient>();
        public FileRepositoryClient FileRepositoryClient => GetClient<FileRepositoryClient>();
        public DashboardClient DashboardClient => GetClient<DashboardClient>();
        public FormAttributeConditionClient FormAttributeConditionClient => GetClient<FormAttributeConditionClient>();
        public IssueHistoryClient IssueHistoryClient => GetClient<IssueHistoryClient>();
        public IssueHttpRequestHistoryClient IssueHttpRequestHistoryClient => GetClient<IssueHttpRequestHistoryClient>();
        public ReportDefinitionTypesClient ReportDefinitionTypesClient => GetClient<ReportDefinitionTypesClient>();
        public ReportDefinitionsClient ReportDefinitionsClient => GetClient<ReportDefinitionsClient>();
        public WindowsAgentClient WindowsAgent => GetClient<WindowsAgentClient>();
        public AgentFileBrowserClient AgentFileBrowser => GetClient<AgentFileBrowserClient>();
        public AgentCommandLineClient AgentCommandLine => GetClient<AgentCommandLineClient>();
        public AgentMsiInstallationClient AgentMsiInstallation => GetClient<AgentMsiInstallationClient>();
        public AgentChatClient AgentChat => GetClient<AgentChatClient>();
        /// <summary>
        /// The property and the type share a name, as with AssetAttributeClient above. The type
        /// argument still binds to the type.
        /// </summary>
        public AgentClient AgentClient => GetClient<AgentClient>();
        public AgentTypeClient AgentType => GetClient<AgentTypeClient>();
        public AgentAttributesClient AgentAttributes => GetClient<AgentAttributesClient>();
        public AgentConditionalGroupClient AgentConditionalGroup => GetClient<AgentConditionalGroupClient>();
        public AgentActionDefinitionClient AgentActionDefinition => GetClient<AgentActionDefinitionClient>();
        public AgentTaskQueueClient AgentTaskQueue => GetClient<AgentTaskQueueClient>();
        public AgentTaskPathClient AgentTaskPath => GetClient<AgentTaskPathClient>();
        public AgentTaskDefinitionClient AgentTaskDefinition => GetClient<AgentTaskDefinitionClient>();
        public AgentTaskScheduledClient AgentTaskScheduled => GetClient<AgentTaskScheduledClient>();
        public AgentTaskScheduledLogClient AgentTaskScheduledLog => GetClient<AgentTaskScheduledLogClient>();
        public AgentTaskScheduledActionLogClient AgentTaskScheduledActionLog => GetClient<AgentTaskScheduledActionLogClient>();
        public MobileAgentClient MobileAgentClient => GetClient<MobileAgentClient>();
        public UserGroupClient UserGroupClient => GetClient<UserGroupClient>();
        public UserConditionalDataAccessLevelClient UserConditionalDataAccessLevelClient => GetClient<UserConditionalDataAccessLevelClient>();
        public UserConditionalGroupClient UserConditionalGroupClient => GetClient<UserConditionalGroupClient>();
        public UserConditionalDataAccessGroupClient UserConditionalDataAccessGroupClient => GetClient<UserConditionalDataAccessGroupClient>();
        public UserConditionDefinitionClient UserConditionDefinitionClient => GetClient<UserConditionDefinitionClient>();
        public CommunicationChannelClient CommunicationChannelClient => GetClient<CommunicationChannelClient>();
        public DataSourceSynchronizationConfigClient DataSourceSynchronizationConfigClient => GetClient<DataSourceSynchronizationConfigClient>();
        public DataFileImportClient DataFileImportClient => GetClient<DataFileImportClient>();
        public AssetHistoryClient AssetHistoryClient => GetClient<AssetHistoryClient>();
        public IssueCommentTemplateConditionClient IssueCommentTemplateConditionClient => GetClient<IssueCommentTemplateConditionClient>();
        public AnnouncementClient AnnouncementClient => GetClient<AnnouncementClient>();
        public MobileDeviceTaskClient MobileDeviceTaskClient => GetClient<MobileDeviceTaskClient>();
        public MobileDevicePolicyClient MobileDevicePolicyClient => GetClient<MobileDevicePolicyClient>();
        public MobileDeviceProfileClient MobileDeviceProfileClient => GetClient<MobileDeviceProfileClient>();
        public UniqueMobileDeviceAppClient UniqueMobileDeviceApp => GetClient<UniqueMobileDeviceAppClient>();
        public IssueAttributeClient IssueAttributeClient => GetClient<IssueAttributeClient>();
        public IssueTemplateClient IssueTemplate => GetClient<IssueTemplateClient>();
        public RedmineClient Redmine => GetClient<RedmineClient>();
        public JiraClient Jira => GetClient<JiraClient>();
        public WorkflowClient WorkflowClient => GetClient<WorkflowClient>();
        public TranslationClient Translations => GetClient<TranslationClient>();
        public ProtocolClient ProtocolClient => GetClient<ProtocolClient>();
        public SecurityTokenClient SecurityTokenClient => GetClient<SecurityTokenClient>();
        public IssueChecklistItemClient IssueChecklistItemClient => GetClient<IssueChecklistItemClient>();
        public IssueChecklistItemTemplateClient IssueChecklistItemTemplateClient => GetClient<IssueChecklistItemTemplateClient>();
        public HostedServiceClient HostedServices => GetClient<HostedServiceClient>();
        public MailFilterClient MailFilters => GetClient<MailFilterClient>();
        public DirectoryServiceSynchronizationLogsClient DirectoryServiceSynchronizationLogsClient => GetClient<DirectoryServiceSynchronizationLogsClient>();
        public DocumentAttributeClient DocumentAttributeClient => GetClient<DocumentAttributeClient>();
        public HelpdeskFormDefinitionClient HelpdeskFormDefinitionClient => GetClient<HelpdeskFormDefinitionClient>();
        public DocumentFormDefinitionClient DocumentFormDefinition => GetClient<DocumentFormDefinitionClient>();
        public CIRelationTypeFormDefinitionClient CIRelationTypeFormDefinition => GetClient<CIRelationTypeFormDefinitionClient>();
        public TagClient Tag => GetClient<TagClient>();
        public DatabaseConnectionClient DatabaseConnectionClient => GetClient<DatabaseConnectionClient>();
        public HelixClient HelixClient => GetClient<HelixClient>();
        public TaskTemplateDefinitionClient TaskTemplateDefinitionClient => GetClient<TaskTemplateDefinitionClient>();
        public ProcessingActivitiesRecordClient ProcessingActivitiesRecordClient => GetClient<ProcessingActivitiesRecordClient>();
        public AssetVendorClient AssetVendorClient => GetClient<AssetVendorClient>();
        public PhysicalInventoryClient PhysicalInventoryClient => GetClient<PhysicalInventoryClient>();
        public PhysicalInventoryAssetStateClient PhysicalInventoryAssetStateClient => GetClient<PhysicalInventoryAssetStateClient>();
        public SoftwareProductClient SoftwareProductClient => GetClient<SoftwareProductClient>();
        public LicenseClient LicenseClient => GetClient<LicenseClient>();
        public LicenseTypeClient LicenseTypeClient => GetClient<LicenseTypeClient>();
        public LicenseInventoryClient LicenseInventoryClient => GetClient<LicenseInventoryClient>();
        public LicenseInventoryKeyClient LicenseInventoryKeyClient => GetClient<LicenseInventoryKeyClient>();
        public LicenseInventoryAttributeClient LicenseInventoryAttribute => GetClient<LicenseInventoryAttributeClient>();

        /// <summary>
        /// Blank lines around this group only separate it visually. These properties behave exactly
        /// like the ones above: each resolves on its first read and returns the cached instance
        /// afterwards.
        /// </summary>
        public ChatGPTClient ChatGPTClient => GetClient<ChatGPTClient>();
        public ChatbotClient Chatbot => GetClient<ChatbotClient>();

        public AIPromptDefinitionClient AIPromptDefinitionClient => GetClient<AIPromptDefinitionClient>();
        public VInfrastructureElementClient VInfrastructureElementClient => GetClient<VInfrastructureElementClient>();
        public VDataStoreClient VDataStoreClient => GetClient<VDataStoreClient>();
        public VNetworkClient VNetworkClient => GetClient<VNetworkClient>();

        public ServiceCategoryClient ServiceCategories => GetClient<ServiceCategoryClient>();
        public HttpRequestActionQueueClient HttpRequestActionQueue => GetClient<HttpRequestActionQueueClient>();
        public AttributeValueClient AttributeValues => GetClient<AttributeValueClient>();
        /// <summary>
        /// Last of the exposed clients. A new client needs another expression-bodied property here
        /// and a container registration for its type. Without the registration, GetRequiredService
        /// in GetClient throws on the first read.
        /// </summary>
        public CRUContractsClient CRUContracts => GetClient<CRUContractsClient>();

        /// <summary>
        /// Public, so callers can request a type that has no property here, and such a request
        /// shares the same cache. T is unconstrained, so any registered service type can be fetched
        /// and kept for the life of this context.
        /// </summary>
        public T GetClient<T>()
        {
            // Keyed on typeof(T), so any entry found was stored for this same T, which makes the
            // cast at the end hold. On a miss, TryGetValue leaves value null until it is assigned
            // below.
            if (!clientsCache.TryGetValue(typeof(T), out object? value))
            {
                // GetRequiredService throws instead of returning null when T is not registered.
                // The throw happens before the store, so nothing is cached and the next call asks
                // the container again. An exception raised while constructing the client
                // propagates the same way.
                value = provider.GetRequiredService<T>();
                // Runs only after a successful resolution, so the cache never holds null. With a
                // transient registration this keeps the first instance for the context's lifetime,
                // and the container is never asked for another.
                clientsCache[typeof(T)] = value;
            }

            // The cast holds for every value this method stores, since each was produced by
            // GetRequiredService<T> for the key type it is stored under. For a value-type T the
            // stored object is boxed and unboxed here.
            return (T)value;
        }

    }
}
