IF OBJECT_ID(N'[__EFMigrationsHistory]') IS NULL
BEGIN
    CREATE TABLE [__EFMigrationsHistory] (
        [MigrationId] nvarchar(150) NOT NULL,
        [ProductVersion] nvarchar(32) NOT NULL,
        CONSTRAINT [PK___EFMigrationsHistory] PRIMARY KEY ([MigrationId])
    );
END;

GO

CREATE TABLE [AuditEntries] (
    [Id] uniqueidentifier NOT NULL,
    [EntitySetName] nvarchar(max) NULL,
    [EntityTypeName] nvarchar(max) NULL,
    [State] int NOT NULL,
    [StateName] nvarchar(max) NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedDate] datetime2 NOT NULL,
    CONSTRAINT [PK_AuditEntries] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [DralaDex] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [IsEnabled] bit NOT NULL,
    CONSTRAINT [PK_DralaDex] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [RecurenceOptions] (
    [Id] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    [RecurenceType] int NULL,
    [Interval] int NOT NULL,
    [DaysOfWeek] int NOT NULL,
    [OrdinalIndex] int NOT NULL,
    [DaysOfMonth] bigint NOT NULL,
    [MonthIndex] int NOT NULL,
    CONSTRAINT [PK_RecurenceOptions] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ServiceAccounts] (
    [Id] uniqueidentifier NOT NULL,
    [ExternalId] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [SecretHash] nvarchar(max) NULL,
    [Status] int NOT NULL,
    [RoleId] uniqueidentifier NULL,
    [CreatedAtUtc] datetime2 NOT NULL,
    CONSTRAINT [PK_ServiceAccounts] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [SystemConfiguration] (
    [Id] uniqueidentifier NOT NULL,
    [Key] nvarchar(max) NULL,
    [Value] nvarchar(max) NULL,
    CONSTRAINT [PK_SystemConfiguration] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [WorkSchedule] (
    [Id] uniqueidentifier NOT NULL,
    [Closed] bit NOT NULL,
    [WebhostId] uniqueidentifier NOT NULL,
    [WorkerId] uniqueidentifier NOT NULL,
    [WorkerType] int NOT NULL,
    [CreatedDate] datetime2 NOT NULL,
    [UpdatedDate] datetime2 NOT NULL,
    [ScheduledDate] datetime2 NOT NULL,
    [StartedDate] datetime2 NULL,
    [FinishedDate] datetime2 NULL,
    [Status] int NOT NULL,
    [StatusMessage] nvarchar(max) NULL,
    CONSTRAINT [PK_WorkSchedule] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [AuditEntryProperties] (
    [Id] uniqueidentifier NOT NULL,
    [AuditEntryId] uniqueidentifier NOT NULL,
    [RelationName] nvarchar(max) NULL,
    [PropertyName] nvarchar(max) NULL,
    [OldValue] nvarchar(max) NULL,
    [NewValue] nvarchar(max) NULL,
    CONSTRAINT [PK_AuditEntryProperties] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [AgentConditionalGroup] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [Filters] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_AgentConditionalGroup] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [AgentType] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [SystemCode] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_AgentType] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [AIPromptDefinition] (
    [Id] uniqueidentifier NOT NULL,
    [Text] nvarchar(max) NULL,
    [ShortcutText] nvarchar(max) NULL,
    [ShortcutIcon] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_AIPromptDefinition] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [AssetRelationContext] (
    [Id] uniqueidentifier NOT NULL,
    [RelationType] tinyint NULL,
    [Name] nvarchar(max) NULL,
    [UserDefined] bit NOT NULL,
    [SystemCode] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_AssetRelationContext] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [AssetVendor] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_AssetVendor] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [AuditWebhostRuntime] (
    [Id] uniqueidentifier NOT NULL,
    [StartDate] datetime2 NOT NULL,
    [Host] nvarchar(max) NULL,
    [Version] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_AuditWebhostRuntime] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ConfigurationGroup] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [ParentId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ConfigurationGroup] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [CostCenter] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Number] nvarchar(max) NULL,
    [SubNumber] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [LastAutoNumber] int NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_CostCenter] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [Credential] (
    [Id] uniqueidentifier NOT NULL,
    [CredentialType] int NOT NULL,
    [CredentialData] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    [RemovedDate] datetime2 NULL,
    [RemovedById] uniqueidentifier NULL,
    [Name] nvarchar(255) NULL,
    [Description] nvarchar(max) NULL,
    CONSTRAINT [PK_Credential] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [DatabaseConnection] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [DatabaseEngine] int NOT NULL,
    [Server] nvarchar(max) NULL,
    [DatabaseName] nvarchar(max) NULL,
    [ServiceName] nvarchar(max) NULL,
    [SID] nvarchar(max) NULL,
    [UserName] nvarchar(max) NULL,
    [Password] nvarchar(max) NULL,
    [DBAPrivilege] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_DatabaseConnection] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [DataSeeding] (
    [Id] uniqueidentifier NOT NULL,
    [LastSeedingName] nvarchar(max) NULL,
    [LastSeedingDate] datetime2 NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_DataSeeding] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [DictionaryDefinition] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Title] nvarchar(max) NULL,
    [Description] nvarchar(500) NULL,
    [Source] nvarchar(100) NULL,
    [SourceType] int NOT NULL,
    [IsTree] bit NOT NULL,
    [DictionaryValueType] int NOT NULL,
    [SystemDictionaryCode] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    [RemovedDate] datetime2 NULL,
    [RemovedById] uniqueidentifier NULL,
    CONSTRAINT [PK_DictionaryDefinition] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [DocumentRelationContexts] (
    [Id] uniqueidentifier NOT NULL,
    [RelationType] int NULL,
    [Name] nvarchar(max) NULL,
    [UserDefined] bit NOT NULL,
    [SystemCode] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_DocumentRelationContexts] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [DocumentStatus] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Color] nvarchar(max) NULL,
    [SystemStatusCode] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_DocumentStatus] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [DomainController] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [DataSource] int NOT NULL,
    [DomainControllerAddress] nvarchar(max) NULL,
    [Port] int NOT NULL,
    [Username] nvarchar(max) NULL,
    [Password] nvarchar(max) NULL,
    [SSL] bit NOT NULL,
    [ValidateRemoteCertificate] bit NOT NULL,
    [BaseDN] nvarchar(max) NULL,
    [SearchFilter] nvarchar(max) NULL,
    [FilterOUs] nvarchar(max) NULL,
    [DomainServerType] int NOT NULL,
    [Pagination] bit NOT NULL,
    [DisplayValue] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_DomainController] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [EventDefinition] (
    [Id] uniqueidentifier NOT NULL,
    [Code] int NOT NULL,
    [Name] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [Module] int NOT NULL,
    [BusinessObject] int NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_EventDefinition] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [FileRepository] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Configuration] nvarchar(max) NULL,
    [Type] int NOT NULL,
    [Default] bit NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_FileRepository] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [GSMModemConfiguration] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [COMPortName] nvarchar(max) NULL,
    [COMPortSpeed] int NOT NULL,
    [COMPortDataBitsNumber] int NOT NULL,
    [COMPortParityMode] int NULL,
    [COMPortStopBitsNumber] float NOT NULL,
    [IsDefault] bit NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_GSMModemConfiguration] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [HttpRequestActionQueue] (
    [Id] uniqueidentifier NOT NULL,
    [IssueId] uniqueidentifier NULL,
    [Name] nvarchar(max) NULL,
    [RequestUrl] nvarchar(max) NULL,
    [Content] nvarchar(max) NULL,
    [HttpMethodType] int NOT NULL,
    [AuthorizationType] int NOT NULL,
    [Headers] nvarchar(max) NULL,
    [AuthorizationParameters] nvarchar(max) NULL,
    [DisableSSL] bit NOT NULL,
    [Status] int NOT NULL,
    [ExecutionTimeInSeconds] float NOT NULL,
    [Result] nvarchar(max) NULL,
    [Error] nvarchar(max) NULL,
    [CreatedDate] datetime2 NULL,
    [ExecutedDate] datetime2 NULL,
    [RuleDefinitionId] uniqueidentifier NULL,
    [ParentId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_HttpRequestActionQueue] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [IssueRelationContext] (
    [Id] uniqueidentifier NOT NULL,
    [RelationType] tinyint NULL,
    [Name] nvarchar(max) NULL,
    [UserDefined] bit NOT NULL,
    [SystemCode] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_IssueRelationContext] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [JiraProject] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Key] nvarchar(max) NULL,
    [Disabled] bit NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    [JiraId] nvarchar(max) NULL,
    CONSTRAINT [PK_JiraProject] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [KnowledgeBasePostRelationContext] (
    [Id] uniqueidentifier NOT NULL,
    [RelationType] tinyint NULL,
    [Name] nvarchar(max) NULL,
    [UserDefined] bit NOT NULL,
    [SystemCode] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_KnowledgeBasePostRelationContext] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [LicenseType] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Disabled] bit NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_LicenseType] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [LocationStructureType] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_LocationStructureType] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [MailFilters] (
    [Id] uniqueidentifier NOT NULL,
    [Entry] nvarchar(max) NULL,
    [FilterType] int NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_MailFilters] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [MobileDeviceBatteryState] (
    [Id] uniqueidentifier NOT NULL,
    [AgentId] uniqueidentifier NOT NULL,
    [CurrentLevel] int NOT NULL,
    [Health] int NOT NULL,
    [IsCharging] bit NOT NULL,
    [Temperature] int NOT NULL,
    [StateDate] datetime2 NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_MobileDeviceBatteryState] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [MobileDeviceConnectivity] (
    [Id] uniqueidentifier NOT NULL,
    [IsWiFiEnabled] bit NOT NULL,
    [IsMobileDataEnabled] bit NOT NULL,
    [IsNFCEnabled] bit NOT NULL,
    [IsBluetoothEnabled] bit NOT NULL,
    [IsLocationEnabled] bit NOT NULL,
    [WiFiSSID] nvarchar(max) NULL,
    [WiFiBSSID] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_MobileDeviceConnectivity] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [MobileDeviceLocation] (
    [Id] uniqueidentifier NOT NULL,
    [AgentId] uniqueidentifier NOT NULL,
    [Latitude] float NOT NULL,
    [Longitude] float NOT NULL,
    [City] nvarchar(max) NULL,
    [CreatedDate] datetime2 NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_MobileDeviceLocation] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [MobileDevicePolicy] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [PolicyType] int NOT NULL,
    [Parameters] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_MobileDevicePolicy] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [MobileDeviceProfile] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [ProfileType] int NOT NULL,
    [Parameters] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_MobileDeviceProfile] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [OrganizationalStructureRelationContext] (
    [Id] uniqueidentifier NOT NULL,
    [RelationType] tinyint NULL,
    [Name] nvarchar(max) NULL,
    [UserDefined] bit NOT NULL,
    [SystemCode] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_OrganizationalStructureRelationContext] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [OrganizationContractBillingRate] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [BillingKind] int NOT NULL,
    [BillingPeriod] int NOT NULL,
    [SubscriptionAmount] decimal(18,2) NOT NULL,
    [HourlyAmount] decimal(18,2) NOT NULL,
    [HourlyAmountOvertime] decimal(18,2) NOT NULL,
    [HoursLimit] int NOT NULL,
    [SubscriptionHoursLimit] int NOT NULL,
    [UnitDurationInMinutes] int NOT NULL,
    [HourlyBillingRounding] time NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_OrganizationContractBillingRate] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [OrganizationType] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [SystemCode] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_OrganizationType] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [Permission] (
    [Id] uniqueidentifier NOT NULL,
    [Context] int NOT NULL,
    [Command] int NOT NULL,
    [RoleId] uniqueidentifier NULL,
    [Intent] int NOT NULL,
    [Scope] int NOT NULL,
    [ParentId] uniqueidentifier NULL,
    [Code] int NOT NULL,
    [Name] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    [RemovedDate] datetime2 NULL,
    [RemovedById] uniqueidentifier NULL,
    CONSTRAINT [PK_Permission] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [PhysicalInventory] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [InventoryStart] datetime2 NOT NULL,
    [InventoryEnd] datetime2 NULL,
    [LocationStructureFormattedPath] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_PhysicalInventory] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [PhysicalInventoryTeamDefinition] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_PhysicalInventoryTeamDefinition] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ProcessingActivitiesRecord] (
    [Id] uniqueidentifier NOT NULL,
    [Number] nvarchar(max) NULL,
    [Name] nvarchar(max) NULL,
    [DataSetOld] nvarchar(max) NULL,
    [OrganizationalUnit] nvarchar(max) NULL,
    [ProcessingPurpose] nvarchar(max) NULL,
    [PeopleCategories] nvarchar(max) NULL,
    [DataCategories] nvarchar(max) NULL,
    [LegalBasis] nvarchar(max) NULL,
    [DataSource] nvarchar(max) NULL,
    [PlannedDateRemoveOfDataCategories] nvarchar(max) NULL,
    [CoAdministrator] nvarchar(max) NULL,
    [Processor] nvarchar(max) NULL,
    [RecipientCategories] nvarchar(max) NULL,
    [SoftwareName] nvarchar(max) NULL,
    [SecurityMeasuresDescription] nvarchar(max) NULL,
    [DataProtectionImpactAssessment] nvarchar(max) NULL,
    [Transfer] nvarchar(max) NULL,
    [TransferDocumentation] nvarchar(max) NULL,
    [AuthorizationRequired] bit NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ProcessingActivitiesRecord] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [Project] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_Project] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [Role] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [IsAgent] bit NOT NULL,
    [BusinessApprover] bit NOT NULL,
    [SystemCode] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_Role] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [RuleActionDefinition] (
    [Id] uniqueidentifier NOT NULL,
    [ActionCode] int NOT NULL,
    [Name] nvarchar(max) NULL,
    [Parameters] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [ParentActionId] uniqueidentifier NULL,
    [Module] int NOT NULL,
    [BusinessObject] int NULL,
    [WithResult] bit NOT NULL,
    [RepeatInErrorCase] bit NOT NULL,
    [SystemActionCode] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_RuleActionDefinition] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [RuleActionQueue] (
    [Id] uniqueidentifier NOT NULL,
    [RuleActionDefinitionId] uniqueidentifier NULL,
    [ActionCode] int NOT NULL,
    [Name] nvarchar(max) NULL,
    [Parameters] nvarchar(max) NULL,
    [Module] int NOT NULL,
    [IssueId] uniqueidentifier NULL,
    [Status] int NOT NULL,
    [Result] nvarchar(max) NULL,
    [Error] nvarchar(max) NULL,
    [WithResult] bit NOT NULL,
    [RepeatInErrorCase] bit NOT NULL,
    [CreatedDate] datetime2 NULL,
    [ExecutedDate] datetime2 NULL,
    [RuleDefinitionId] uniqueidentifier NULL,
    [WorkflowNodeId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_RuleActionQueue] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ScheduleDefinition] (
    [Id] uniqueidentifier NOT NULL,
    [ValidityTo] datetime2 NULL,
    [ValidityFrom] datetime2 NULL,
    [Name] nvarchar(50) NULL,
    [Description] nvarchar(max) NULL,
    [UiLink] nvarchar(50) NULL,
    [WorkingHoursRemainingAtTrigger] bigint NULL,
    [WorkingHoursRemainingAtTriggerTimespan] time NULL,
    [NextOccurrenceTriggerTimeUtc] datetime2 NULL,
    [WeekOfMonthInterval] int NOT NULL,
    [MonthInterval] int NOT NULL,
    [WeekOfMonth] int NOT NULL,
    [TriggerType] int NOT NULL,
    [RecurrencePattern] int NOT NULL,
    [DayInterval] int NOT NULL,
    [EveryDay] bit NULL,
    [EveryMonday] bit NULL,
    [EveryTuesday] bit NULL,
    [EveryWednesday] bit NULL,
    [EveryThursday] bit NULL,
    [EveryFriday] bit NULL,
    [EverySaturday] bit NULL,
    [EverySunday] bit NULL,
    [EveryJanuary] bit NULL,
    [EveryFebruary] bit NULL,
    [EveryMarch] bit NULL,
    [EveryApril] bit NULL,
    [EveryMay] bit NULL,
    [EveryJune] bit NULL,
    [EveryJuly] bit NULL,
    [EveryAugust] bit NULL,
    [EverySeptember] bit NULL,
    [EveryOctober] bit NULL,
    [EveryNovember] bit NULL,
    [EveryDecember] bit NULL,
    [HasEndDate] bit NOT NULL,
    [EndDate] datetime2 NULL,
    [StartHours] int NOT NULL,
    [StartMinutes] int NOT NULL,
    [EndHours] int NOT NULL,
    [EndMinutes] int NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    [RemovedDate] datetime2 NULL,
    [RemovedById] uniqueidentifier NULL,
    [Monday_DayType] int NULL,
    [Monday_Start] time NULL,
    [Monday_End] time NULL,
    [Monday_TimeRanges] nvarchar(max) NULL,
    [Tuesday_DayType] int NULL,
    [Tuesday_Start] time NULL,
    [Tuesday_End] time NULL,
    [Tuesday_TimeRanges] nvarchar(max) NULL,
    [Wenesday_DayType] int NULL,
    [Wenesday_Start] time NULL,
    [Wenesday_End] time NULL,
    [Wenesday_TimeRanges] nvarchar(max) NULL,
    [Thursday_DayType] int NULL,
    [Thursday_Start] time NULL,
    [Thursday_End] time NULL,
    [Thursday_TimeRanges] nvarchar(max) NULL,
    [Friday_DayType] int NULL,
    [Friday_Start] time NULL,
    [Friday_End] time NULL,
    [Friday_TimeRanges] nvarchar(max) NULL,
    [Saturday_DayType] int NULL,
    [Saturday_Start] time NULL,
    [Saturday_End] time NULL,
    [Saturday_TimeRanges] nvarchar(max) NULL,
    [Sunday_DayType] int NULL,
    [Sunday_Start] time NULL,
    [Sunday_End] time NULL,
    [Sunday_TimeRanges] nvarchar(max) NULL,
    CONSTRAINT [PK_ScheduleDefinition] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [SecurityToken] (
    [Id] uniqueidentifier NOT NULL,
    [Value] nvarchar(max) NULL,
    [TokenType] int NOT NULL,
    [ExpirationDate] datetime2 NOT NULL,
    [CreatedDate] datetime2 NOT NULL,
    [Parameters] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_SecurityToken] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [SoftwareProduct] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [UniqueId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_SoftwareProduct] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [Tags] (
    [Id] uniqueidentifier NOT NULL,
    [Title] nvarchar(max) NULL,
    [Color] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_Tags] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [TaskTemplateDefinition] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [ItmId] int NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_TaskTemplateDefinition] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [Translations] (
    [Id] uniqueidentifier NOT NULL,
    [TemplateIdentifier] uniqueidentifier NOT NULL,
    [Type] int NOT NULL,
    [PlaceholderSupport] int NOT NULL,
    [Key] nvarchar(max) NULL,
    [IsSystem] bit NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    [RemovedDate] datetime2 NULL,
    [RemovedById] uniqueidentifier NULL,
    CONSTRAINT [PK_Translations] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [UIItemTemplates] (
    [Id] uniqueidentifier NOT NULL,
    [ObjectType] int NOT NULL,
    [Name] nvarchar(max) NULL,
    [DataFilter] nvarchar(max) NULL,
    [DataFilterMapped] nvarchar(max) NULL,
    [Styles] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_UIItemTemplates] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [UIViewDefinition] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(50) NULL,
    [UIAddNew] nvarchar(50) NULL,
    [UIDetails] nvarchar(50) NULL,
    [UIEdit] nvarchar(50) NULL,
    [Description] nvarchar(255) NULL,
    [DefaultFilter] nvarchar(255) NULL,
    [ExternalDefaultFilter] nvarchar(255) NULL,
    [LinqParameters] nvarchar(255) NULL,
    [ViewCode] nvarchar(max) NULL,
    [DefaultCode] uniqueidentifier NULL,
    [UserIdentityId] uniqueidentifier NULL,
    [IsPredefined] bit NOT NULL,
    [IsUser] bit NOT NULL,
    [IsAgent] bit NOT NULL,
    [ViewType] int NOT NULL,
    [IsDefault] bit NOT NULL,
    [IsUserDefined] bit NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    [RemovedDate] datetime2 NULL,
    [RemovedById] uniqueidentifier NULL,
    CONSTRAINT [PK_UIViewDefinition] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [UniqueARP] (
    [Id] uniqueidentifier NOT NULL,
    [ARPHardwareType] int NOT NULL,
    [IpAddress] nvarchar(max) NULL,
    [MacAddress] nvarchar(max) NULL,
    [CriticalityLevel] int NOT NULL,
    [IsTruncated] bit NOT NULL,
    [ARPName] nvarchar(max) NULL,
    [VulnerabilityMaxScore] float NOT NULL,
    [VulnerabilityCount] int NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_UniqueARP] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [UniqueMobileDeviceApp] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [AppVersion] nvarchar(50) NULL,
    [PackageName] nvarchar(max) NULL,
    [IsSystem] bit NOT NULL,
    [IconId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_UniqueMobileDeviceApp] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [UniquePath] (
    [Id] uniqueidentifier NOT NULL,
    [UniqueFileDetailsVersion] int NOT NULL,
    [Company] nvarchar(50) NULL,
    [Description] nvarchar(50) NULL,
    [FileName] nvarchar(50) NULL,
    [Path] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_UniquePath] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [UserConditionalGroup] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [CheckMode] int NOT NULL,
    [Module] int NOT NULL,
    [SystemTypeCode] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_UserConditionalGroup] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [VCustomAttribute] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [DataType] int NOT NULL,
    [ObjectType] int NULL,
    [IdentificationKey] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_VCustomAttribute] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [VDataStore] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [IdentificationKey] nvarchar(max) NULL,
    [CapacityInMegabytes] int NOT NULL,
    [FreeSpaceInMegabytes] int NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_VDataStore] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [VInfrastructureElement] (
    [Id] uniqueidentifier NOT NULL,
    [IsHost] bit NOT NULL,
    [IsCluster] bit NOT NULL,
    [Name] nvarchar(max) NULL,
    [Notes] nvarchar(max) NULL,
    [Status] int NOT NULL,
    [State] int NOT NULL,
    [Vendor] nvarchar(max) NULL,
    [Model] nvarchar(max) NULL,
    [DNSName] nvarchar(max) NULL,
    [IPv4Address] nvarchar(max) NULL,
    [OperatingSystem] nvarchar(max) NULL,
    [CPUMhz] int NOT NULL,
    [CPUModel] nvarchar(max) NULL,
    [CPUCoresNumber] int NOT NULL,
    [UptimeInSeconds] int NOT NULL,
    [VirtualMachinesCount] int NOT NULL,
    [VirtualizationSource] int NOT NULL,
    [IdentificationKey] nvarchar(max) NULL,
    [ParentId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_VInfrastructureElement] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [VInfrastructureElementTagCategory] (
    [Id] uniqueidentifier NOT NULL,
    [VIdUrn] nvarchar(max) NULL,
    [Name] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [Cardinality] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_VInfrastructureElementTagCategory] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [VNetwork] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [IdentificationKey] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_VNetwork] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [Workflow] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [IsActive] bit NOT NULL,
    [Removed] bit NOT NULL,
    [Description] nvarchar(max) NULL,
    [IsIssueServiceByWorkflowStageActions] bit NOT NULL,
    [Parameters] nvarchar(max) NULL,
    [Layout] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_Workflow] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [WorkflowApproval] (
    [Id] uniqueidentifier NOT NULL,
    [Parameters] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_WorkflowApproval] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [WorkflowStage] (
    [Id] uniqueidentifier NOT NULL,
    [OrderIndex] int NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_WorkflowStage] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [WorkflowStageAction] (
    [Id] uniqueidentifier NOT NULL,
    [OrderIndex] int NOT NULL,
    [IsAutomatic] bit NOT NULL,
    [OnlyForAgent] bit NOT NULL,
    [Parameters] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_WorkflowStageAction] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [TaskSchedulerDefinition] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [IsEnabled] bit NOT NULL,
    [StartDate] datetime2 NULL,
    [EventTime] time NOT NULL,
    [ExpirationDate] datetime2 NULL,
    [IsRecursive] bit NOT NULL,
    [RecurenceOptionsId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_TaskSchedulerDefinition] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [AssetVendorModel] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [VendorId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_AssetVendorModel] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [AuditTransaction] (
    [Id] uniqueidentifier NOT NULL,
    [IdentityId] uniqueidentifier NOT NULL,
    [AuditWebhostRuntimeId] uniqueidentifier NOT NULL,
    [OperationDate] datetime2 NOT NULL,
    [RuntimeMs] int NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_AuditTransaction] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [Configuration] (
    [Id] uniqueidentifier NOT NULL,
    [Key] nvarchar(max) NULL,
    [Value] nvarchar(max) NULL,
    [ConfigurationGroupId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_Configuration] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [CredentialSNMP] (
    [Id] uniqueidentifier NOT NULL,
    [AuthPassword] nvarchar(50) NULL,
    [AuthProtocol] nvarchar(50) NULL,
    [CredentialId] uniqueidentifier NULL,
    [Name] nvarchar(255) NULL,
    [WriteCommunity] nvarchar(50) NULL,
    [ContextName] nvarchar(50) NULL,
    [Default] bit NULL,
    [Description] nvarchar(50) NULL,
    [EncryptPassword] nvarchar(50) NULL,
    [EncryptProtocol] nvarchar(50) NULL,
    [Port] int NOT NULL,
    [ReadCommunity] nvarchar(50) NULL,
    [SecurityLevel] nvarchar(50) NULL,
    [SecurityName] nvarchar(50) NULL,
    [Version] nvarchar(50) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    [RemovedDate] datetime2 NULL,
    [RemovedById] uniqueidentifier NULL,
    CONSTRAINT [PK_CredentialSNMP] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [CredentialWindows] (
    [Id] uniqueidentifier NOT NULL,
    [CredentialId] uniqueidentifier NULL,
    [Name] nvarchar(255) NULL,
    [Description] nvarchar(50) NULL,
    [DefaultLogin] bit NOT NULL,
    [Domain] nvarchar(50) NULL,
    [Password] nvarchar(256) NULL,
    [Username] nvarchar(50) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    [RemovedDate] datetime2 NULL,
    [RemovedById] uniqueidentifier NULL,
    CONSTRAINT [PK_CredentialWindows] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [DictionaryValue] (
    [Id] uniqueidentifier NOT NULL,
    [ExternalKey] nvarchar(50) NULL,
    [Value] nvarchar(50) NULL,
    [Description] nvarchar(50) NULL,
    [CultureCode] nvarchar(50) NULL,
    [OrderIndex] int NOT NULL,
    [DictionaryDefinitionId] uniqueidentifier NOT NULL,
    [FullPathValue] nvarchar(max) NULL,
    [ExternalName] nvarchar(max) NULL,
    [ParentId] uniqueidentifier NULL,
    [HiddenForSelection] bit NOT NULL,
    [SystemValueCode] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    [RemovedDate] datetime2 NULL,
    [RemovedById] uniqueidentifier NULL,
    CONSTRAINT [PK_DictionaryValue] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [RolePermission] (
    [RoleId] uniqueidentifier NOT NULL,
    [PermissionId] uniqueidentifier NOT NULL,
    [PermissionType] int NOT NULL,
    [Id] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    [RemovedDate] datetime2 NULL,
    [RemovedById] uniqueidentifier NULL,
    CONSTRAINT [PK_RolePermission] PRIMARY KEY ([RoleId], [PermissionId])
);

GO

CREATE TABLE [ScheduleDefinitionAssigneeEF] (
    [Id] uniqueidentifier NOT NULL,
    [ScheduleDefinitionEFId] uniqueidentifier NOT NULL,
    [PersonId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    [RemovedDate] datetime2 NULL,
    [RemovedById] uniqueidentifier NULL,
    CONSTRAINT [PK_ScheduleDefinitionAssigneeEF] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ScheduleDefinitionNotificationTemplateEF] (
    [Id] uniqueidentifier NOT NULL,
    [ScheduleDefinitionEFId] uniqueidentifier NOT NULL,
    [NotificationTemplateId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    [RemovedDate] datetime2 NULL,
    [RemovedById] uniqueidentifier NULL,
    CONSTRAINT [PK_ScheduleDefinitionNotificationTemplateEF] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ScheduleDefinitionNotificationTimingEF] (
    [Id] uniqueidentifier NOT NULL,
    [ScheduleDefinitionEFId] uniqueidentifier NOT NULL,
    [MinutesBefore] int NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    [RemovedDate] datetime2 NULL,
    [RemovedById] uniqueidentifier NULL,
    CONSTRAINT [PK_ScheduleDefinitionNotificationTimingEF] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ScheduleDefinitionNotificationTimingNestedEntry] (
    [ScheduleDefinitionEFId] uniqueidentifier NOT NULL,
    [Id] int NOT NULL IDENTITY,
    [MinutesBefore] int NOT NULL,
    CONSTRAINT [PK_ScheduleDefinitionNotificationTimingNestedEntry] PRIMARY KEY ([ScheduleDefinitionEFId], [Id])
);

GO

CREATE TABLE [ScheduleExcludedDay] (
    [Id] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    [ScheduleDefinitionId] uniqueidentifier NOT NULL,
    [Date] datetime2 NOT NULL,
    CONSTRAINT [PK_ScheduleExcludedDay] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [License] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [LicenseTypeId] uniqueidentifier NULL,
    [SoftwareProductId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_License] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [AssetState] (
    [Id] uniqueidentifier NOT NULL,
    [NameOld] nvarchar(max) NULL,
    [NameId] uniqueidentifier NULL,
    [Color] nvarchar(max) NULL,
    [SystemStateCode] uniqueidentifier NULL,
    [Disabled] bit NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_AssetState] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [CommunicationChannel] (
    [Id] uniqueidentifier NOT NULL,
    [NameOld] nvarchar(max) NULL,
    [NameId] uniqueidentifier NULL,
    [SystemCode] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_CommunicationChannel] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ConfigurationItemRelationType] (
    [Id] uniqueidentifier NOT NULL,
    [NameOld] nvarchar(max) NULL,
    [NameId] uniqueidentifier NULL,
    [InverseNameOld] nvarchar(max) NULL,
    [InverseNameId] uniqueidentifier NULL,
    [Description] nvarchar(max) NULL,
    [AccessPermissionType] bit NOT NULL,
    [SystemRelationCode] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ConfigurationItemRelationType] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [IssueCommentType] (
    [Id] uniqueidentifier NOT NULL,
    [NameId] uniqueidentifier NULL,
    [DescriptionId] uniqueidentifier NULL,
    [SystemCode] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_IssueCommentType] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [IssueImpact] (
    [Id] uniqueidentifier NOT NULL,
    [NameOld] nvarchar(max) NULL,
    [NameId] uniqueidentifier NULL,
    [Weight] int NULL,
    [Color] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_IssueImpact] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [IssuePriority] (
    [Id] uniqueidentifier NOT NULL,
    [NameOld] nvarchar(max) NULL,
    [NameId] uniqueidentifier NULL,
    [Weight] int NULL,
    [Color] nvarchar(max) NULL,
    [ExternalKey] nvarchar(max) NULL,
    [ExternalName] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_IssuePriority] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [IssueStatus] (
    [Id] uniqueidentifier NOT NULL,
    [NameOld] nvarchar(max) NULL,
    [NameId] uniqueidentifier NULL,
    [Color] nvarchar(max) NULL,
    [IsClosing] bit NOT NULL,
    [AvailableForComment] bit NOT NULL,
    [SystemStatusCode] uniqueidentifier NULL,
    [OrderIndex] int NULL,
    [ExternalKey] nvarchar(max) NULL,
    [ExternalName] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_IssueStatus] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [IssueType] (
    [Id] uniqueidentifier NOT NULL,
    [NameOld] nvarchar(max) NULL,
    [NameId] uniqueidentifier NULL,
    [Mask] nvarchar(max) NULL,
    [ChangeMask] nvarchar(max) NULL,
    [Icon] nvarchar(max) NULL,
    [LastAutoNumber] int NOT NULL,
    [LastAutoChangeNumber] int NOT NULL,
    [SystemTypeCode] uniqueidentifier NULL,
    [OrderIndex] int NOT NULL,
    [ExternalKey] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_IssueType] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [IssueUrgency] (
    [Id] uniqueidentifier NOT NULL,
    [NameOld] nvarchar(max) NULL,
    [NameId] uniqueidentifier NULL,
    [Weight] int NULL,
    [Color] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_IssueUrgency] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [JiraIssuePriority] (
    [Id] uniqueidentifier NOT NULL,
    [NameId] uniqueidentifier NULL,
    [Color] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    [JiraId] nvarchar(max) NULL,
    CONSTRAINT [PK_JiraIssuePriority] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [JiraIssueStatus] (
    [Id] uniqueidentifier NOT NULL,
    [NameId] uniqueidentifier NULL,
    [FullPathNameId] uniqueidentifier NULL,
    [ProjectId] nvarchar(max) NULL,
    [JiraProjectId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    [JiraId] nvarchar(max) NULL,
    CONSTRAINT [PK_JiraIssueStatus] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [KnowledgeBasePostStatus] (
    [Id] uniqueidentifier NOT NULL,
    [NameOld] nvarchar(max) NULL,
    [NameId] uniqueidentifier NULL,
    [SystemStatusCode] int NULL,
    [OrderIndex] int NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_KnowledgeBasePostStatus] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [NotificationTemplate] (
    [Id] uniqueidentifier NOT NULL,
    [NotificationType] int NOT NULL,
    [Name] nvarchar(max) NULL,
    [Recipients] nvarchar(max) NULL,
    [SubjectOld] nvarchar(max) NULL,
    [SubjectId] uniqueidentifier NULL,
    [ContentOld] nvarchar(max) NULL,
    [ContentId] uniqueidentifier NULL,
    [Description] nvarchar(max) NULL,
    [Module] int NULL,
    [BusinessObject] int NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_NotificationTemplate] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [PersonAbsenceType] (
    [Id] uniqueidentifier NOT NULL,
    [SystemTypeCode] int NULL,
    [NameOld] nvarchar(max) NULL,
    [NameId] uniqueidentifier NULL,
    [DescriptionOld] nvarchar(max) NULL,
    [DescriptionId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_PersonAbsenceType] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [PhysicalInventoryAssetState] (
    [Id] uniqueidentifier NOT NULL,
    [NameId] uniqueidentifier NULL,
    [SystemStateCode] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_PhysicalInventoryAssetState] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ReportDefinitionType] (
    [Id] uniqueidentifier NOT NULL,
    [ReportType] int NOT NULL,
    [Module] int NOT NULL,
    [BusinessObject] int NOT NULL,
    [NameId] uniqueidentifier NULL,
    [Hidden] bit NOT NULL,
    [SystemCode] uniqueidentifier NULL,
    [OrderIndex] int NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ReportDefinitionType] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [RuleActionType] (
    [Id] uniqueidentifier NOT NULL,
    [ActionCode] int NOT NULL,
    [ActionName] nvarchar(255) NULL,
    [NameId] uniqueidentifier NULL,
    [OrderIndex] decimal(18,2) NOT NULL,
    [Module] int NOT NULL,
    [BusinessObject] int NULL,
    [Hidden] bit NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_RuleActionType] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [SLADefinition] (
    [Id] uniqueidentifier NOT NULL,
    [IsActive] bit NOT NULL,
    [Name] nvarchar(max) NULL,
    [SLAType] int NOT NULL,
    [SLAAction] int NOT NULL,
    [DurationInSeconds] int NOT NULL,
    [Description] nvarchar(max) NULL,
    [OrderIndex] int NOT NULL,
    [ScheduleDefinitionId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_SLADefinition] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [TranslationEntry] (
    [Id] uniqueidentifier NOT NULL,
    [Text] nvarchar(max) NULL,
    [LanguageCode] int NOT NULL,
    [XhtmlIdentifierResolutionSetting] int NOT NULL,
    [TranslationId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    [RemovedDate] datetime2 NULL,
    [RemovedById] uniqueidentifier NULL,
    CONSTRAINT [PK_TranslationEntry] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [WidgetDefinition] (
    [Id] uniqueidentifier NOT NULL,
    [Type] nvarchar(max) NULL,
    [TitleOld] nvarchar(max) NULL,
    [TitleId] uniqueidentifier NULL,
    [Parameters] nvarchar(max) NULL,
    [IsUser] bit NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_WidgetDefinition] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [WorklogTypes] (
    [Id] uniqueidentifier NOT NULL,
    [NameId] uniqueidentifier NULL,
    [FullPathNameId] uniqueidentifier NULL,
    [OrderIndex] int NULL,
    [ParentId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_WorklogTypes] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [UIConfiguration] (
    [Id] uniqueidentifier NOT NULL,
    [Dynamic] bit NULL,
    [Filter] bit NOT NULL,
    [Group] bit NOT NULL,
    [Height] int NULL,
    [Sticky] bit NULL,
    [Sort] bit NOT NULL,
    [Virtual] bit NULL,
    [Width] int NULL,
    [Index] int NOT NULL,
    [Hidden] bit NOT NULL,
    [Key] nvarchar(100) NULL,
    [LocalizationSettings] nvarchar(max) NULL,
    [UIViewDefinitionId] uniqueidentifier NULL,
    [UserIdentityId] uniqueidentifier NULL,
    [Value] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    [RemovedDate] datetime2 NULL,
    [RemovedById] uniqueidentifier NULL,
    CONSTRAINT [PK_UIConfiguration] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [UIItemTemplateUIViewDefinitions] (
    [Id] uniqueidentifier NOT NULL,
    [UIItemTemplateId] uniqueidentifier NOT NULL,
    [UIViewDefinitionId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_UIItemTemplateUIViewDefinitions] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [UIViewDataFilter] (
    [Id] uniqueidentifier NOT NULL,
    [Key] nvarchar(50) NULL,
    [Operator] nvarchar(4) NULL,
    [Linq] nvarchar(100) NULL,
    [LinqParameters] nvarchar(100) NULL,
    [Include] bit NOT NULL,
    [UIViewDefinitionId] uniqueidentifier NOT NULL,
    [UserIdentityId] uniqueidentifier NULL,
    [Value] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_UIViewDataFilter] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [UniqueFile] (
    [Id] uniqueidentifier NOT NULL,
    [Size] bigint NULL,
    [Hash] nvarchar(32) NULL,
    [Identifier] nvarchar(max) NULL,
    [Sha256] nvarchar(64) NULL,
    [IsExecutable] bit NOT NULL,
    [IsDriver] bit NOT NULL,
    [SoftwareType] int NOT NULL,
    [UniquePathEFId] uniqueidentifier NULL,
    [IsInvalid] bit NOT NULL,
    [FileName] nvarchar(max) NULL,
    [FileExtension] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_UniqueFile] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [UIViewDefinitionUserConditionalGroups] (
    [Id] uniqueidentifier NOT NULL,
    [IsDefault] bit NOT NULL,
    [IsSelected] bit NOT NULL,
    [UIViewDefinitionId] uniqueidentifier NOT NULL,
    [UserConditionalGroupId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    [RemovedDate] datetime2 NULL,
    [RemovedById] uniqueidentifier NULL,
    CONSTRAINT [PK_UIViewDefinitionUserConditionalGroups] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [UserConditionalDataAccessGroup] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [AccessLevel] int NOT NULL,
    [SystemTypeCode] uniqueidentifier NULL,
    [UserConditionalGroupId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_UserConditionalDataAccessGroup] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [VInfrastructureElementCustomAttributeValue] (
    [Id] uniqueidentifier NOT NULL,
    [VInfrastructureElementId] uniqueidentifier NOT NULL,
    [VCustomAttributeId] uniqueidentifier NOT NULL,
    [Value] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_VInfrastructureElementCustomAttributeValue] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [VInfrastructureElementDataStore] (
    [Id] uniqueidentifier NOT NULL,
    [VInfrastructureElementId] uniqueidentifier NOT NULL,
    [VDataStoreId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_VInfrastructureElementDataStore] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [VInfrastructureElementResourcesUsage] (
    [Id] uniqueidentifier NOT NULL,
    [TotalCPUInMhz] int NOT NULL,
    [CPUCoresNumber] int NOT NULL,
    [CPUUsageInMhz] int NOT NULL,
    [MemorySizeInMegabytes] int NOT NULL,
    [MemoryUsageInMegabytes] int NOT NULL,
    [TotalStorageInMegabytes] int NOT NULL,
    [StorageUsageInMegabytes] int NOT NULL,
    [VInfrastructureElementId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_VInfrastructureElementResourcesUsage] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [VInfrastructureElementTag] (
    [Id] uniqueidentifier NOT NULL,
    [VCategoryId] uniqueidentifier NOT NULL,
    [VIdUrn] nvarchar(max) NULL,
    [Name] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_VInfrastructureElementTag] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [VInfrastructureElementNetwork] (
    [Id] uniqueidentifier NOT NULL,
    [VInfrastructureElementId] uniqueidentifier NOT NULL,
    [VNetworkId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_VInfrastructureElementNetwork] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [DataSourceSynchronizationConfig] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Sources] nvarchar(max) NULL,
    [SourceType] int NOT NULL,
    [SourceObjectType] int NOT NULL,
    [DestinationObjectTypeId] uniqueidentifier NULL,
    [DestinationBusinessObject] int NOT NULL,
    [ObjectsIdentification] nvarchar(max) NULL,
    [FieldMapping] nvarchar(max) NULL,
    [SynchronizationOptions] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [IsActive] bit NOT NULL,
    [Module] int NOT NULL,
    [TaskSchedulerDefinitionId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_DataSourceSynchronizationConfig] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [NetworkScanConfiguration] (
    [Id] uniqueidentifier NOT NULL,
    [NetworksToScan] nvarchar(max) NULL,
    [IsActive] bit NOT NULL,
    [TaskSchedulerDefinitionId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_NetworkScanConfiguration] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [AuditDetail] (
    [Id] uniqueidentifier NOT NULL,
    [AuditTransactionId] uniqueidentifier NOT NULL,
    [ModifiedTable] nvarchar(max) NULL,
    [ModifiedColumn] nvarchar(max) NULL,
    [ModifiedRecord] uniqueidentifier NOT NULL,
    [OldValue] nvarchar(max) NULL,
    [NewValue] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_AuditDetail] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [NetworkDefinition] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Ipv4Address1] nvarchar(max) NULL,
    [Ipv4Address2] nvarchar(max) NULL,
    [SubnetMask] nvarchar(max) NULL,
    [CredentialSnmpId] uniqueidentifier NULL,
    [CredentialWindowsId] uniqueidentifier NULL,
    [IdentifyDevicesOnlyByNameOrIPAddress] bit NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_NetworkDefinition] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [NetworkHost] (
    [Id] uniqueidentifier NOT NULL,
    [DeviceType] int NULL,
    [IPv4Address] nvarchar(max) NULL,
    [IPv4NetworkAddress] nvarchar(max) NULL,
    [MacAddress] nvarchar(max) NULL,
    [SubnetMask] nvarchar(max) NULL,
    [DNSName] nvarchar(max) NULL,
    [SNMPName] nvarchar(max) NULL,
    [SNMPLocation] nvarchar(max) NULL,
    [SNMPDescription] nvarchar(max) NULL,
    [SNMPEnabled] bit NOT NULL,
    [ReplyToPingTimeMs] int NULL,
    [LastScanDate] datetime2 NULL,
    [CreatedDate] datetime2 NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_NetworkHost] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [DictionaryValueUserConditionalGroup] (
    [Id] uniqueidentifier NOT NULL,
    [DictionaryValueId] uniqueidentifier NOT NULL,
    [UserConditionalGroupId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_DictionaryValueUserConditionalGroup] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [IssueTypeStatus] (
    [Id] uniqueidentifier NOT NULL,
    [IssueTypeId] uniqueidentifier NOT NULL,
    [IssueStatusId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_IssueTypeStatus] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [IssuePriorityMatrix] (
    [Id] uniqueidentifier NOT NULL,
    [IssueImpactId] uniqueidentifier NULL,
    [IssueUrgencyId] uniqueidentifier NULL,
    [IssuePriorityId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_IssuePriorityMatrix] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [UserConditionalDataAccessLevel] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [Module] int NULL,
    [BusinessObject] int NULL,
    [SubObject] int NULL,
    [AccessLevelType] int NOT NULL,
    [AccessGranted] nvarchar(max) NULL,
    [AccessDenied] nvarchar(max) NULL,
    [UserConditionalGroupId] uniqueidentifier NULL,
    [UserConditionalDataAccessGroupId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_UserConditionalDataAccessLevel] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [VInfrastructureElementTagRelation] (
    [Id] uniqueidentifier NOT NULL,
    [VInfrastructureElementId] uniqueidentifier NOT NULL,
    [VTagId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_VInfrastructureElementTagRelation] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [NetworkScanLog] (
    [Id] uniqueidentifier NOT NULL,
    [StartDate] datetime2 NOT NULL,
    [EndDate] datetime2 NULL,
    [ScanType] int NOT NULL,
    [Progress] int NOT NULL,
    [NetworkDefinitionId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_NetworkScanLog] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [NetworkHostInterface] (
    [Id] uniqueidentifier NOT NULL,
    [IPv4Address] nvarchar(45) NULL,
    [IPv6AddressInternet] nvarchar(45) NULL,
    [IPv6AddressLinkLocal] nvarchar(45) NULL,
    [MacAddress] nvarchar(17) NULL,
    [NetworkDefinitionEFId] uniqueidentifier NULL,
    [NetworkHostId] uniqueidentifier NOT NULL,
    [InterfaceName] nvarchar(255) NULL,
    [Alias] nvarchar(255) NULL,
    [InterfaceIndex] int NULL,
    [Description] nvarchar(255) NULL,
    [Mtu] int NULL,
    [NetworkInterfaceStatus] int NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_NetworkHostInterface] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [NetworkHostInterfaceConnectionEFNetworkHostInterfaceEF] (
    [ConnectionsId] uniqueidentifier NOT NULL,
    [HostInterfacesId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_NetworkHostInterfaceConnectionEFNetworkHostInterfaceEF] PRIMARY KEY ([ConnectionsId], [HostInterfacesId])
);

GO

CREATE TABLE [Agent] (
    [Id] uniqueidentifier NOT NULL,
    [IsActive] bit NOT NULL,
    [RegistrationStatus] int NOT NULL,
    [CreatedDate] datetime2 NOT NULL,
    [LastSeenDate] datetime2 NOT NULL,
    [LastRebootTime] datetime2 NULL,
    [FirstCheckInTime] datetime2 NULL,
    [LastCheckInTime] datetime2 NULL,
    [AgentTypeId] uniqueidentifier NOT NULL,
    [AgentVersion] nvarchar(255) NULL,
    [Name] nvarchar(255) NULL,
    [NetworkName] nvarchar(max) NULL,
    [ServiceTag] nvarchar(max) NULL,
    [MotherBoardManufacturer] nvarchar(255) NULL,
    [MotherBoardModel] nvarchar(255) NULL,
    [MotherBoardVersion] nvarchar(255) NULL,
    [MotherBoardSerialNumber] nvarchar(255) NULL,
    [CpuModel] nvarchar(255) NULL,
    [HddSerialNumber] nvarchar(max) NULL,
    [HddType] nvarchar(255) NULL,
    [MemorySizeInMegabytes] int NULL,
    [MemoryMaxSize] nvarchar(255) NULL,
    [MemorySlotsNumber] nvarchar(255) NULL,
    [InstallationId] nvarchar(max) NULL,
    [LastIP] nvarchar(max) NULL,
    [ConnectionGatewayIP] nvarchar(255) NULL,
    [DNSServer1] nvarchar(255) NULL,
    [DNSServer2] nvarchar(255) NULL,
    [DHCPServer] nvarchar(255) NULL,
    [MacAddress] nvarchar(255) NULL,
    [Model] nvarchar(255) NULL,
    [Vendor] nvarchar(255) NULL,
    [IMEINo] nvarchar(255) NULL,
    [SerialNo] nvarchar(255) NULL,
    [OperatingSystem] nvarchar(255) NULL,
    [OperatingSystemVersion] nvarchar(255) NULL,
    [OperatingSystemBuildVersion] nvarchar(255) NULL,
    [SecureAndroidId] nvarchar(255) NULL,
    [FCMToken] nvarchar(4000) NULL,
    [LoggedUser] nvarchar(255) NULL,
    [LastLoggedUserLogin] nvarchar(255) NULL,
    [TeamViewerId] nvarchar(255) NULL,
    [DomainControllerName] nvarchar(255) NULL,
    [MobileDeviceActivationType] int NULL,
    [RemovedDate] datetime2 NULL,
    [AssetId] uniqueidentifier NULL,
    [ITMAgentId] int NOT NULL,
    [OrganizationalStructureId] uniqueidentifier NULL,
    [LastScanSoftwareId] uniqueidentifier NULL,
    [LastScanFileId] uniqueidentifier NULL,
    [LastScanHardwareId] uniqueidentifier NULL,
    [LastScanMobileDeviceHardwareSIMId] uniqueidentifier NULL,
    [LastMobileDeviceLocationId] uniqueidentifier NULL,
    [MobileDeviceConnectivityId] uniqueidentifier NULL,
    [LastMobileDeviceBatteryStateId] uniqueidentifier NULL,
    [UsedById] uniqueidentifier NULL,
    [LastLoggedPersonId] uniqueidentifier NULL,
    [DomainControllerId] uniqueidentifier NULL,
    [ArchivingDate] datetime2 NULL,
    [ArchivingById] uniqueidentifier NULL,
    [LiquidatedDate] datetime2 NULL,
    [LiquidatedById] uniqueidentifier NULL,
    [RemovedById] uniqueidentifier NULL,
    [WarrantyExpired] datetime2 NULL,
    [ConfigurationGroupId] uniqueidentifier NULL,
    [IsInPrivateMode] bit NOT NULL,
    [DisallowedUserAccountsWithAdministrativePrivileges] bit NULL,
    [ExternalKey] nvarchar(255) NULL,
    [ChassisType] nvarchar(255) NULL,
    [ChassisSerialNumber] nvarchar(255) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_Agent] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [MobileDeviceDataTransfer] (
    [Id] uniqueidentifier NOT NULL,
    [AgentId] uniqueidentifier NOT NULL,
    [UniqueMobileDeviceAppId] uniqueidentifier NULL,
    [PackageName] nvarchar(max) NULL,
    [NetworkType] int NOT NULL,
    [BytesSent] bigint NOT NULL,
    [BytesReceived] bigint NOT NULL,
    [TransferDate] datetime2 NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_MobileDeviceDataTransfer] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [MobileDeviceNotification] (
    [Id] uniqueidentifier NOT NULL,
    [NotificationType] int NOT NULL,
    [NotificationDate] datetime2 NOT NULL,
    [AgentId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_MobileDeviceNotification] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [MobileDevicePolicyRelation] (
    [Id] uniqueidentifier NOT NULL,
    [AgentId] uniqueidentifier NOT NULL,
    [MobileDevicePolicyId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_MobileDevicePolicyRelation] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [MobileDeviceProfileRelation] (
    [Id] uniqueidentifier NOT NULL,
    [AgentId] uniqueidentifier NOT NULL,
    [MobileDeviceProfileId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_MobileDeviceProfileRelation] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ScanHardware] (
    [Id] uniqueidentifier NOT NULL,
    [AgentId] uniqueidentifier NULL,
    [NetworkHostId] uniqueidentifier NULL,
    [ScanDate] datetime2 NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ScanHardware] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ScanMobileDeviceHardwareSIM] (
    [Id] uniqueidentifier NOT NULL,
    [AgentId] uniqueidentifier NOT NULL,
    [ScanDate] datetime2 NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ScanMobileDeviceHardwareSIM] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ScanMobileDeviceHardware] (
    [Id] uniqueidentifier NOT NULL,
    [ScanHardwareId] uniqueidentifier NOT NULL,
    [CPUCores] int NOT NULL,
    [CPUArchitecture] nvarchar(max) NULL,
    [RAMBytes] bigint NOT NULL,
    [InternalStorageBytes] bigint NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ScanMobileDeviceHardware] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ScanWindowsBios] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [InstallDate] datetime2 NOT NULL,
    [Caption] nvarchar(max) NULL,
    [Status] nvarchar(max) NULL,
    [ScanWindowsId] uniqueidentifier NOT NULL,
    [Manufacturer] nvarchar(max) NULL,
    [SMBIOSBIOSVersion] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ScanWindowsBios] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ScanWindowsDiskDrive] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [InstallDate] datetime2 NOT NULL,
    [Caption] nvarchar(max) NULL,
    [Status] nvarchar(max) NULL,
    [ScanWindowsId] uniqueidentifier NOT NULL,
    [DeviceID] nvarchar(max) NULL,
    [FirmwareRevision] nvarchar(max) NULL,
    [InterfaceType] nvarchar(max) NULL,
    [Manufacturer] nvarchar(max) NULL,
    [Model] nvarchar(max) NULL,
    [Partitions] bigint NOT NULL,
    [SerialNumber] nvarchar(max) NULL,
    [Size] decimal(20,0) NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ScanWindowsDiskDrive] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ScanWindowsMonitor] (
    [Id] uniqueidentifier NOT NULL,
    [ScanWindowsId] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [InstallDate] datetime2 NOT NULL,
    [Caption] nvarchar(max) NULL,
    [Status] nvarchar(max) NULL,
    [Availability] int NOT NULL,
    [Bandwidth] bigint NOT NULL,
    [ConfigManagerErrorCode] bigint NOT NULL,
    [ConfigManagerUserConfig] bit NOT NULL,
    [CreationClassName] nvarchar(max) NULL,
    [DeviceID] nvarchar(max) NULL,
    [DisplayType] int NOT NULL,
    [ErrorCleared] bit NOT NULL,
    [ErrorDescription] nvarchar(max) NULL,
    [IsLocked] bit NOT NULL,
    [LastErrorCode] bigint NOT NULL,
    [MonitorManufacturer] nvarchar(max) NULL,
    [MonitorType] nvarchar(max) NULL,
    [PixelsPerXLogicalInch] bigint NOT NULL,
    [PixelsPerYLogicalInch] bigint NOT NULL,
    [PNPDeviceID] nvarchar(max) NULL,
    [PowerManagementCapabilities] nvarchar(max) NULL,
    [PowerManagementSupported] bit NOT NULL,
    [ScreenHeight] bigint NOT NULL,
    [ScreenWidth] bigint NOT NULL,
    [StatusInfo] int NOT NULL,
    [SystemCreationClassName] nvarchar(max) NULL,
    [SystemName] nvarchar(max) NULL,
    [Active] bit NOT NULL,
    [InstanceName] nvarchar(max) NULL,
    [ManufacturerName] nvarchar(max) NULL,
    [ManufacturerNameLength] int NOT NULL,
    [ProductCodeID] nvarchar(max) NULL,
    [SerialNumberID] nvarchar(max) NULL,
    [WeekOfManufacture] tinyint NOT NULL,
    [YearOfManufacture] int NOT NULL,
    [UserFriendlyName] int NOT NULL,
    [UserFriendlyNameLength] int NOT NULL,
    [DisplayTransferCharacteristic] tinyint NOT NULL,
    [MaxHorizontalImageSize] tinyint NOT NULL,
    [MaxVerticalImageSize] tinyint NOT NULL,
    [SupportedDisplayFeatures] nvarchar(max) NULL,
    [VideoInputType] tinyint NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ScanWindowsMonitor] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ScanWindowsMotherboard] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [InstallDate] datetime2 NOT NULL,
    [Caption] nvarchar(max) NULL,
    [Status] nvarchar(max) NULL,
    [ScanWindowsId] uniqueidentifier NOT NULL,
    [Manufacturer] nvarchar(max) NULL,
    [Product] nvarchar(max) NULL,
    [SerialNumber] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ScanWindowsMotherboard] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ScanWindowsNetworkAdapter] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [InstallDate] datetime2 NOT NULL,
    [Caption] nvarchar(max) NULL,
    [Status] nvarchar(max) NULL,
    [ScanWindowsId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ScanWindowsNetworkAdapter] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ScanWindowsOperatingSystem] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [InstallDate] datetime2 NOT NULL,
    [Caption] nvarchar(max) NULL,
    [Status] nvarchar(max) NULL,
    [ScanWindowsId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ScanWindowsOperatingSystem] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ScanWindowsPhysicalMemory] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [InstallDate] datetime2 NOT NULL,
    [Caption] nvarchar(max) NULL,
    [Status] nvarchar(max) NULL,
    [ScanWindowsId] uniqueidentifier NOT NULL,
    [BankLabel] nvarchar(max) NULL,
    [Capacity] decimal(20,0) NOT NULL,
    [ConfiguredClockSpeed] bigint NOT NULL,
    [DeviceLocator] nvarchar(max) NULL,
    [Manufacturer] nvarchar(max) NULL,
    [MaxVoltage] bigint NOT NULL,
    [MinVoltage] bigint NOT NULL,
    [Model] nvarchar(max) NULL,
    [PartNumber] nvarchar(max) NULL,
    [SerialNumber] nvarchar(max) NULL,
    [Speed] bigint NOT NULL,
    [Tag] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ScanWindowsPhysicalMemory] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ScanWindowsProcessor] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [InstallDate] datetime2 NOT NULL,
    [Caption] nvarchar(max) NULL,
    [Status] nvarchar(max) NULL,
    [ScanWindowsId] uniqueidentifier NOT NULL,
    [AssetTag] nvarchar(max) NULL,
    [Manufacturer] nvarchar(max) NULL,
    [SerialNumber] nvarchar(max) NULL,
    [NumberOfLogicalProcessors] bigint NOT NULL,
    [L2CacheSize] bigint NOT NULL,
    [L3CacheSize] bigint NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ScanWindowsProcessor] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ScanWindowsUserAccount] (
    [Id] uniqueidentifier NOT NULL,
    [ScanWindowsId] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [InstallDate] datetime2 NOT NULL,
    [Caption] nvarchar(max) NULL,
    [Status] nvarchar(max) NULL,
    [AccountType] bigint NOT NULL,
    [Disabled] bit NOT NULL,
    [Domain] nvarchar(max) NULL,
    [FullName] nvarchar(max) NULL,
    [LocalAccount] bit NOT NULL,
    [Lockout] bit NOT NULL,
    [PasswordChangeable] bit NOT NULL,
    [PasswordExpires] bit NOT NULL,
    [PasswordRequired] bit NOT NULL,
    [SID] nvarchar(max) NULL,
    [SIDType] int NOT NULL,
    [_LocalAdmin] bit NOT NULL,
    [_Disallowed] bit NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ScanWindowsUserAccount] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ScanWindowsVideoController] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [InstallDate] datetime2 NOT NULL,
    [Caption] nvarchar(max) NULL,
    [Status] nvarchar(max) NULL,
    [ScanWindowsId] uniqueidentifier NOT NULL,
    [AdapterCompatibility] nvarchar(max) NULL,
    [AdapterDACType] nvarchar(max) NULL,
    [AdapterRAM] bigint NOT NULL,
    [CurrentBitsPerPixel] bigint NOT NULL,
    [CurrentHorizontalResolution] bigint NOT NULL,
    [CurrentNumberOfColors] decimal(20,0) NOT NULL,
    [CurrentRefreshRate] bigint NOT NULL,
    [CurrentVerticalResolution] bigint NOT NULL,
    [DriverVersion] nvarchar(max) NULL,
    [VideoModeDescription] nvarchar(max) NULL,
    [VideoProcessor] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ScanWindowsVideoController] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ScanMobileDeviceSIM] (
    [Id] uniqueidentifier NOT NULL,
    [ScanMobileDeviceHardwareSIMId] uniqueidentifier NOT NULL,
    [SlotIndex] int NOT NULL,
    [IMEI] nvarchar(max) NULL,
    [OperatorName] nvarchar(max) NULL,
    [Number] nvarchar(max) NULL,
    [CountryISO] nvarchar(max) NULL,
    [MCC] nvarchar(max) NULL,
    [MNC] nvarchar(max) NULL,
    [IccId] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ScanMobileDeviceSIM] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [AgentAttributeValue] (
    [Id] uniqueidentifier NOT NULL,
    [DataType] int NOT NULL,
    [BitValue] bit NULL,
    [DateTimeValue] datetime2 NULL,
    [NumericValue] float NULL,
    [DecimalValue] decimal(18,2) NULL,
    [StringValue] nvarchar(max) NULL,
    [DictionaryValueId] uniqueidentifier NULL,
    [ParentId] uniqueidentifier NOT NULL,
    [DefinitionId] uniqueidentifier NOT NULL,
    [OrderIndex] int NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_AgentAttributeValue] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [Announcement] (
    [Id] uniqueidentifier NOT NULL,
    [PublishDate] datetime2 NULL,
    [ExpirationDate] datetime2 NULL,
    [AuthorId] uniqueidentifier NULL,
    [TitleOld] nvarchar(max) NULL,
    [TitleId] uniqueidentifier NULL,
    [ContentOld] nvarchar(max) NULL,
    [ContentId] uniqueidentifier NULL,
    [ConfirmationRequired] bit NOT NULL,
    [WidgetDefinitionId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_Announcement] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [AnnouncementUserConditionalGroup] (
    [Id] uniqueidentifier NOT NULL,
    [AnnouncementId] uniqueidentifier NOT NULL,
    [UserConditionalGroupId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_AnnouncementUserConditionalGroup] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [AnnouncementOrganizationalStructure] (
    [Id] uniqueidentifier NOT NULL,
    [AnnouncementId] uniqueidentifier NOT NULL,
    [OrganizationalStructureId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_AnnouncementOrganizationalStructure] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [AnnouncementUserConfirmation] (
    [Id] uniqueidentifier NOT NULL,
    [AnnouncementId] uniqueidentifier NOT NULL,
    [UserId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_AnnouncementUserConfirmation] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [AnnouncementUserGroup] (
    [Id] uniqueidentifier NOT NULL,
    [AnnouncementId] uniqueidentifier NOT NULL,
    [UserGroupId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_AnnouncementUserGroup] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [Asset] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(255) NULL,
    [DNSName] nvarchar(255) NULL,
    [Description] nvarchar(2048) NULL,
    [AssetTypeId] uniqueidentifier NOT NULL,
    [DomainControllerId] uniqueidentifier NULL,
    [AssetStateId] uniqueidentifier NULL,
    [InventoryNo] nvarchar(255) NULL,
    [FinancialInventoryNo] nvarchar(255) NULL,
    [Vendor] nvarchar(255) NULL,
    [Distributor] nvarchar(255) NULL,
    [SerialNo] nvarchar(255) NULL,
    [PartNo] nvarchar(255) NULL,
    [PurchaseInvoiceNo] nvarchar(255) NULL,
    [PurchaseDate] datetime2 NULL,
    [PurchaseNetValue] real NULL,
    [PurchaseVAT] real NULL,
    [PurchaseGrossValue] real NULL,
    [IMEINo] nvarchar(255) NULL,
    [IMSINo] nvarchar(255) NULL,
    [IPv4Address] nvarchar(255) NULL,
    [MacAddress] nvarchar(255) NULL,
    [Model] nvarchar(255) NULL,
    [ManufactureDate] datetime2 NULL,
    [WarrantyExpired] datetime2 NULL,
    [ExpiryDate] datetime2 NULL,
    [SupportDate] datetime2 NULL,
    [OperatingSystem] nvarchar(255) NULL,
    [OperatingSystemVersion] nvarchar(255) NULL,
    [CpuModel] nvarchar(255) NULL,
    [UsedById] uniqueidentifier NULL,
    [UsedByAssignmentDate] datetime2 NULL,
    [OldUsedById] uniqueidentifier NULL,
    [ManagedById] uniqueidentifier NULL,
    [DirectoryServiceObjectId] nvarchar(255) NULL,
    [LocationStructureId] uniqueidentifier NULL,
    [AgentId] uniqueidentifier NULL,
    [DirectoryServiceWorkstationId] uniqueidentifier NULL,
    [NetworkHostId] uniqueidentifier NULL,
    [TeamViewerId] nvarchar(255) NULL,
    [ExternalKey] nvarchar(255) NULL,
    [ProgetDeviceId] nvarchar(max) NULL,
    [LastReviewDate] datetime2 NULL,
    [NextReviewDate] datetime2 NULL,
    [LastSeenDate] datetime2 NULL,
    [UpdateDate] datetime2 NULL,
    [OrganizationId] uniqueidentifier NULL,
    [OrganizationalStructureId] uniqueidentifier NULL,
    [DistributorOrganizationId] uniqueidentifier NULL,
    [Department] nvarchar(max) NULL,
    [Location] nvarchar(255) NULL,
    [CostCenter] nvarchar(255) NULL,
    [PhoneNumber] nvarchar(max) NULL,
    [ArchivingDate] datetime2 NULL,
    [ArchivingById] uniqueidentifier NULL,
    [LiquidatedDate] datetime2 NULL,
    [LiquidatedById] uniqueidentifier NULL,
    [ReceiptConfirmationDate] datetime2 NULL,
    [ReceiptConfirmationById] uniqueidentifier NULL,
    [ReturnConfirmationDate] datetime2 NULL,
    [ReturnConfirmationById] uniqueidentifier NULL,
    [Color] nvarchar(max) NULL,
    [AutoNumber] int NOT NULL,
    [ProductId] uniqueidentifier NULL,
    [WarehouseId] uniqueidentifier NULL,
    [WarehouseInventoryLocationId] uniqueidentifier NULL,
    [LastPhysicalInventoryId] uniqueidentifier NULL,
    [LicenseId] uniqueidentifier NULL,
    [LicenseInventoryId] uniqueidentifier NULL,
    [ImageFileResourceId] uniqueidentifier NULL,
    [Assigned] bit NOT NULL,
    [DisplayValue] nvarchar(4000) NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedByUserId] uniqueidentifier NULL,
    [CreatedDate] datetime2 NOT NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedByUserId] uniqueidentifier NULL,
    [UpdatedDate] datetime2 NOT NULL,
    [RemovedBy] nvarchar(max) NULL,
    [RemovedByUserId] uniqueidentifier NULL,
    [RemovedDate] datetime2 NULL,
    [LoanEndDate] datetime2 NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_Asset] PRIMARY KEY NONCLUSTERED ([Id])
);

GO

CREATE TABLE [AssetAttributeValue] (
    [Id] uniqueidentifier NOT NULL,
    [DataType] int NOT NULL,
    [BitValue] bit NULL,
    [DateTimeValue] datetime2 NULL,
    [NumericValue] float NULL,
    [DecimalValue] decimal(18,2) NULL,
    [StringValue] nvarchar(max) NULL,
    [DictionaryValueId] uniqueidentifier NULL,
    [ParentId] uniqueidentifier NOT NULL,
    [DefinitionId] uniqueidentifier NOT NULL,
    [OrderIndex] int NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_AssetAttributeValue] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [AssetCIType] (
    [Id] uniqueidentifier NOT NULL,
    [NameOld] nvarchar(max) NULL,
    [NameId] uniqueidentifier NULL,
    [DescriptionOld] nvarchar(max) NULL,
    [DescriptionId] uniqueidentifier NULL,
    [ParentId] uniqueidentifier NULL,
    [CustomOrder] int NOT NULL,
    [IconFileResourceId] uniqueidentifier NULL,
    [UserDefined] bit NOT NULL,
    [SystemTypeCode] uniqueidentifier NULL,
    [LastAutoNumber] int NOT NULL,
    [Mask] nvarchar(max) NULL,
    [AwailableForAssetCI] int NOT NULL,
    [Icon] nvarchar(max) NULL,
    [Importance] int NOT NULL,
    [HierarchyDepthToLoad] int NOT NULL,
    [Code] nvarchar(max) NULL,
    [FullPathNameOld] nvarchar(max) NULL,
    [FullPathNameId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_AssetCIType] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ConfigurationItemRelationPermit] (
    [Id] uniqueidentifier NOT NULL,
    [ParentConfigurationItemTypeId] uniqueidentifier NOT NULL,
    [ChildConfigurationItemTypeId] uniqueidentifier NOT NULL,
    [ConfigurationItemRelationTypeId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ConfigurationItemRelationPermit] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [AssetCITypeFormAttribute] (
    [Id] uniqueidentifier NOT NULL,
    [AssetCITypeId] uniqueidentifier NOT NULL,
    [AttributeId] uniqueidentifier NOT NULL,
    [LayoutSectionNumber] int NOT NULL,
    [LayoutOrderIndex] int NOT NULL,
    [AttributeRequired] bit NOT NULL,
    [Label] nvarchar(max) NULL,
    [ControlOptions] nvarchar(max) NULL,
    [DefaultValue] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_AssetCITypeFormAttribute] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [AssetHistory] (
    [Id] uniqueidentifier NOT NULL,
    [AssetId] uniqueidentifier NOT NULL,
    [AttributeDefinitionId] uniqueidentifier NULL,
    [OldValueText] nvarchar(max) NULL,
    [NewValueText] nvarchar(max) NULL,
    [OldValueId] uniqueidentifier NULL,
    [NewValueId] uniqueidentifier NULL,
    [CreatedDate] datetime2 NULL,
    [RemovedDate] datetime2 NULL,
    [ModifiedAt] datetime2 NULL,
    [CreatedById] uniqueidentifier NULL,
    [RemovedById] uniqueidentifier NULL,
    [ModifiedById] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_AssetHistory] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [AssetRelation] (
    [Id] uniqueidentifier NOT NULL,
    [AssetId] uniqueidentifier NULL,
    [ParentAssetId] uniqueidentifier NULL,
    [DocumentId] uniqueidentifier NULL,
    [OrganizationalStructureId] uniqueidentifier NULL,
    [FileAttachmentId] uniqueidentifier NULL,
    [OrganizationId] uniqueidentifier NULL,
    [AssetRelationContextId] uniqueidentifier NULL,
    [CreatedDate] datetime2 NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_AssetRelation] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [AttributeDefinition] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(255) NOT NULL,
    [LabelOld] nvarchar(max) NULL,
    [LabelId] uniqueidentifier NULL,
    [DataType] int NOT NULL,
    [ControlType] int NOT NULL,
    [ControlOptions] nvarchar(max) NULL,
    [DataSource] nvarchar(max) NULL,
    [DictionaryDefinitionId] uniqueidentifier NULL,
    [DataFormat] nvarchar(max) NULL,
    [Required] bit NOT NULL DEFAULT CAST(0 AS bit),
    [UserDefined] bit NOT NULL DEFAULT CAST(0 AS bit),
    [Module] int NOT NULL DEFAULT 0,
    [BusinessObject] int NOT NULL DEFAULT 0,
    [SystemAttributeCode] uniqueidentifier NULL,
    [AvailableForForm] bit NOT NULL DEFAULT CAST(1 AS bit),
    [Unique] bit NOT NULL DEFAULT CAST(0 AS bit),
    [UniqueExcludes] nvarchar(max) NULL,
    [SuggestValues] bit NOT NULL,
    [IsVisibleOutsideForm] bit NOT NULL DEFAULT CAST(1 AS bit),
    [OrderIndex] int NULL,
    [ToolTip] nvarchar(4000) NULL,
    [Mask] nvarchar(4000) NULL,
    [ValueDisplayTemplate] nvarchar(4000) NULL,
    [ExternalKey] nvarchar(255) NULL,
    [CIRelationTypeId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_AttributeDefinition] PRIMARY KEY NONCLUSTERED ([Id])
);

GO

CREATE TABLE [ConfigurationItemRelationTypeAttribute] (
    [Id] uniqueidentifier NOT NULL,
    [ConfigurationItemRelationTypeId] uniqueidentifier NOT NULL,
    [ConfigurationItemRelationAttributeId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ConfigurationItemRelationTypeAttribute] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [CostCenterAttributeValue] (
    [Id] uniqueidentifier NOT NULL,
    [DataType] int NOT NULL,
    [BitValue] bit NULL,
    [DateTimeValue] datetime2 NULL,
    [NumericValue] float NULL,
    [DecimalValue] decimal(18,2) NULL,
    [StringValue] nvarchar(max) NULL,
    [DictionaryValueId] uniqueidentifier NULL,
    [ParentId] uniqueidentifier NOT NULL,
    [DefinitionId] uniqueidentifier NOT NULL,
    [OrderIndex] int NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_CostCenterAttributeValue] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [SLACondition] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [ConditionType] int NOT NULL,
    [ActionType] int NULL,
    [Operator] nvarchar(max) NULL,
    [LeftOperandValue] nvarchar(max) NULL,
    [RightOperandValue] nvarchar(max) NULL,
    [OrderIndex] int NOT NULL,
    [SLADefinitionId] uniqueidentifier NOT NULL,
    [LeftOperandAttributeId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_SLACondition] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [UserConditionDefinition] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [Operator] nvarchar(max) NULL,
    [LeftOperandValue] nvarchar(max) NULL,
    [RightOperandValue] nvarchar(max) NULL,
    [UserConditionalGroupId] uniqueidentifier NULL,
    [LeftOperandAttributeId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_UserConditionDefinition] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [WorkflowCondition] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [ConditionKind] int NOT NULL,
    [ConditionType] int NOT NULL,
    [Operator] nvarchar(max) NULL,
    [LeftOperandValue] nvarchar(max) NULL,
    [RightOperandValue] nvarchar(max) NULL,
    [LeftOperandAttributeId] uniqueidentifier NULL,
    [WorkflowId] uniqueidentifier NULL,
    [PendingForExpectedResult] bit NOT NULL,
    [ExpectedResult] bit NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_WorkflowCondition] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [AuditLogon] (
    [Id] uniqueidentifier NOT NULL,
    [UserId] uniqueidentifier NULL,
    [EnteredLogin] nvarchar(max) NULL,
    [SessionStartTime] datetime2 NOT NULL,
    [SessionEndTime] datetime2 NULL,
    [IPAddress] nvarchar(max) NULL,
    [UserAgent] nvarchar(max) NULL,
    [IsSuccesfull] bit NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_AuditLogon] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ConfigurationItem] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(255) NULL,
    [Description] nvarchar(2048) NULL,
    [DisplayValue] nvarchar(255) NULL,
    [CITypeId] uniqueidentifier NOT NULL,
    [AssetId] uniqueidentifier NULL,
    [PersonId] uniqueidentifier NULL,
    [LicenseId] uniqueidentifier NULL,
    [LicenseInventoryId] uniqueidentifier NULL,
    [DocumentId] uniqueidentifier NULL,
    [OrganizationId] uniqueidentifier NULL,
    [UserGroupId] uniqueidentifier NULL,
    [ManagedByPersonId] uniqueidentifier NULL,
    [ManagedByUserGroupId] uniqueidentifier NULL,
    [DomainControllerId] uniqueidentifier NULL,
    [DirectoryServiceDn] nvarchar(4000) NULL,
    [DirectoryServiceObjectId] nvarchar(255) NULL,
    [ObjectId] nvarchar(255) NULL,
    [Disabled] bit NOT NULL,
    [Fixed] bit NOT NULL,
    [ArchivingDate] datetime2 NULL,
    [ArchivingById] uniqueidentifier NULL,
    [LiquidatedDate] datetime2 NULL,
    [LiquidatedById] uniqueidentifier NULL,
    [RemovedDate] datetime2 NULL,
    [RemovedById] uniqueidentifier NULL,
    [DeploymentDate] datetime2 NULL,
    [PositionX] decimal(18,2) NOT NULL,
    [PositionY] decimal(18,2) NOT NULL,
    [OrganizationalStructureId] uniqueidentifier NULL,
    [LocationStructureId] uniqueidentifier NULL,
    [VInfrastructureElementId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ConfigurationItem] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ConfigurationItemAttributeValues] (
    [Id] uniqueidentifier NOT NULL,
    [DataType] int NOT NULL,
    [BitValue] bit NULL,
    [DateTimeValue] datetime2 NULL,
    [NumericValue] float NULL,
    [DecimalValue] decimal(18,2) NULL,
    [StringValue] nvarchar(max) NULL,
    [DictionaryValueId] uniqueidentifier NULL,
    [ParentId] uniqueidentifier NOT NULL,
    [DefinitionId] uniqueidentifier NOT NULL,
    [OrderIndex] int NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ConfigurationItemAttributeValues] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ConfigurationItemSchedule] (
    [Id] uniqueidentifier NOT NULL,
    [ConfigurationItemId] uniqueidentifier NOT NULL,
    [ScheduleDefinitionId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ConfigurationItemSchedule] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ConfigurationItemDiagrams] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [ConfigurationItemId] uniqueidentifier NULL,
    [DiagramData] nvarchar(max) NULL,
    [OwnerId] uniqueidentifier NULL,
    [AccessType] int NOT NULL,
    [IsDefault] bit NOT NULL,
    [IsTemplate] bit NOT NULL,
    [IsSystem] bit NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ConfigurationItemDiagrams] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ConfigurationItemHistory] (
    [Id] uniqueidentifier NOT NULL,
    [ConfigurationItemId] uniqueidentifier NOT NULL,
    [AttributeDefinitionId] uniqueidentifier NULL,
    [OldValueText] nvarchar(max) NULL,
    [NewValueText] nvarchar(max) NULL,
    [OldValueId] uniqueidentifier NULL,
    [NewValueId] uniqueidentifier NULL,
    [CreatedDate] datetime2 NULL,
    [RemovedDate] datetime2 NULL,
    [ModifiedAt] datetime2 NULL,
    [CreatedById] uniqueidentifier NULL,
    [RemovedById] uniqueidentifier NULL,
    [ModifiedById] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ConfigurationItemHistory] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ConfigurationItemNoteAttachments] (
    [Id] uniqueidentifier NOT NULL,
    [ConfigurationItemNoteId] uniqueidentifier NOT NULL,
    [FileResourceId] uniqueidentifier NOT NULL,
    [ContentAttachment] bit NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ConfigurationItemNoteAttachments] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ConfigurationItemNotes] (
    [Id] uniqueidentifier NOT NULL,
    [Content] nvarchar(max) NULL,
    [ContentPlainText] nvarchar(max) NULL,
    [OrderIndex] int NOT NULL,
    [ConfigurationItemId] uniqueidentifier NOT NULL,
    [CreatedByUserId] uniqueidentifier NULL,
    [CreatedDate] datetime2 NOT NULL,
    [UpdatedByUserId] uniqueidentifier NULL,
    [UpdatedDate] datetime2 NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ConfigurationItemNotes] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ConfigurationItemOrganizationalStructure] (
    [Id] uniqueidentifier NOT NULL,
    [ConfigurationItemId] uniqueidentifier NULL,
    [OrganizationalStructureId] uniqueidentifier NULL,
    [CreatedDate] datetime2 NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ConfigurationItemOrganizationalStructure] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ConfigurationItemRelation] (
    [Id] uniqueidentifier NOT NULL,
    [ParentConfigurationItemId] uniqueidentifier NOT NULL,
    [ChildConfigurationItemId] uniqueidentifier NOT NULL,
    [ConfigurationItemRelationTypeId] uniqueidentifier NOT NULL,
    [OrganizationalStructureId] uniqueidentifier NULL,
    [LocationStructureId] uniqueidentifier NULL,
    [CreatingIssueId] uniqueidentifier NULL,
    [CreatingIssueRelationId] uniqueidentifier NULL,
    [CreatedBy] nvarchar(255) NULL,
    [CreatedByUserId] uniqueidentifier NULL,
    [CreatedDate] datetime2 NOT NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedByUserId] uniqueidentifier NULL,
    [UpdatedDate] datetime2 NOT NULL,
    [RemovingIssueId] uniqueidentifier NULL,
    [RemovingIssueRelationId] uniqueidentifier NULL,
    [IsRemoved] bit NOT NULL,
    [RemovedBy] nvarchar(255) NULL,
    [RemovedByUserId] uniqueidentifier NULL,
    [RemovedDate] datetime2 NULL,
    [InheritedFromUserGroup] bit NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ConfigurationItemRelation] PRIMARY KEY NONCLUSTERED ([Id])
);

GO

CREATE TABLE [ConfigurationItemRelationAttributeValue] (
    [Id] uniqueidentifier NOT NULL,
    [DataType] int NOT NULL,
    [BitValue] bit NULL,
    [DateTimeValue] datetime2 NULL,
    [NumericValue] float NULL,
    [DecimalValue] decimal(18,2) NULL,
    [StringValue] nvarchar(max) NULL,
    [DictionaryValueId] uniqueidentifier NULL,
    [ParentId] uniqueidentifier NOT NULL,
    [DefinitionId] uniqueidentifier NOT NULL,
    [OrderIndex] int NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ConfigurationItemRelationAttributeValue] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ConfigurationItemRelationHistory] (
    [Id] uniqueidentifier NOT NULL,
    [RelationId] uniqueidentifier NOT NULL,
    [AttributeDefinitionId] uniqueidentifier NULL,
    [OldValueText] nvarchar(max) NULL,
    [NewValueText] nvarchar(max) NULL,
    [OldValueId] uniqueidentifier NULL,
    [NewValueId] uniqueidentifier NULL,
    [CreatedDate] datetime2 NULL,
    [RemovedDate] datetime2 NULL,
    [ModifiedAt] datetime2 NULL,
    [CreatedById] uniqueidentifier NULL,
    [RemovedById] uniqueidentifier NULL,
    [ModifiedById] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ConfigurationItemRelationHistory] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ConfigurationOverride] (
    [Id] uniqueidentifier NOT NULL,
    [Key] nvarchar(max) NULL,
    [Value] nvarchar(max) NULL,
    [OrganizationalStructureId] uniqueidentifier NULL,
    [LocationStructureId] uniqueidentifier NULL,
    [AgentId] uniqueidentifier NULL,
    [UserId] uniqueidentifier NULL,
    [OverrideType] int NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ConfigurationOverride] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [Contact] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(255) NOT NULL,
    [EmailAddress] nvarchar(255) NULL,
    [ProxyEmailAddresses] nvarchar(4000) NULL,
    [MobilePhone] nvarchar(255) NULL,
    [StationaryPhone] nvarchar(255) NULL,
    [AddressCity] nvarchar(4000) NULL,
    [AddressStreet] nvarchar(4000) NULL,
    [AddressZipCode] nvarchar(4000) NULL,
    [AddressProvince] nvarchar(4000) NULL,
    [AddressCountry] nvarchar(4000) NULL,
    [Description] nvarchar(2048) NULL,
    [DirectoryServiceDn] nvarchar(4000) NULL,
    [DirectoryServiceObjectId] nvarchar(255) NULL,
    [ExternalKey] nvarchar(max) NULL,
    [DomainControllerId] uniqueidentifier NULL,
    [FaxNumber] nvarchar(255) NULL,
    [WWWAddress] nvarchar(255) NULL,
    [RemovedDate] datetime2 NULL,
    [RemovedById] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_Contact] PRIMARY KEY NONCLUSTERED ([Id])
);

GO

CREATE TABLE [ContactAttributeValue] (
    [Id] uniqueidentifier NOT NULL,
    [DataType] int NOT NULL,
    [BitValue] bit NULL,
    [DateTimeValue] datetime2 NULL,
    [NumericValue] float NULL,
    [DecimalValue] decimal(18,2) NULL,
    [StringValue] nvarchar(max) NULL,
    [DictionaryValueId] uniqueidentifier NULL,
    [ParentId] uniqueidentifier NOT NULL,
    [DefinitionId] uniqueidentifier NOT NULL,
    [OrderIndex] int NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ContactAttributeValue] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ContactRelation] (
    [Id] uniqueidentifier NOT NULL,
    [ContactId] uniqueidentifier NOT NULL,
    [PersonId] uniqueidentifier NULL,
    [OrganizationId] uniqueidentifier NULL,
    [CreatedDate] datetime2 NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ContactRelation] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [CostCenterRelation] (
    [Id] uniqueidentifier NOT NULL,
    [CostCenterId] uniqueidentifier NULL,
    [FileAttachmentId] uniqueidentifier NULL,
    [CreatedDate] datetime2 NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_CostCenterRelation] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [CRUContractChangeHistory] (
    [Id] uniqueidentifier NOT NULL,
    [Index] int NOT NULL,
    [ChangeReason] int NOT NULL,
    [ChangeDate] date NOT NULL,
    [Description] nvarchar(max) NULL,
    [CRUContractHistoryId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_CRUContractChangeHistory] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [CRUContractHistory] (
    [Id] uniqueidentifier NOT NULL,
    [Version] int NOT NULL,
    [Number] nvarchar(max) NULL,
    [AgreementId] uniqueidentifier NULL,
    [DateOfConclusion] date NOT NULL,
    [PeriodType] int NOT NULL,
    [ConclusionDateStart] date NULL,
    [ConclusionDateEnd] date NULL,
    [PeriodNumber] int NULL,
    [PeriodUnitTime] int NULL,
    [JSFPDepartment] nvarchar(max) NULL,
    [Subject] nvarchar(max) NULL,
    [SubjectConfidentialityExclusionLegalBasis] int NULL,
    [SubjectConfidentialityExclusionLegalBasisOther] nvarchar(max) NULL,
    [SubjectConfidentialityExclusionAuthority] nvarchar(max) NULL,
    [SubjectValue] decimal(18,2) NOT NULL,
    [SubjectValueConfidentialityExclusionLegalBasis] int NULL,
    [SubjectValueConfidentialityExclusionLegalBasisOther] nvarchar(max) NULL,
    [SubjectValueConfidentialityExclusionAuthority] nvarchar(max) NULL,
    [SubjectValueDescription] nvarchar(max) NULL,
    [IsFinancedFromFunds] bit NOT NULL,
    [Status] int NOT NULL,
    [EndDate] datetime2 NULL,
    [OxDepartment] nvarchar(max) NULL,
    [OxOrganizationalStructureId] uniqueidentifier NULL,
    [OxStatus] int NOT NULL,
    [OxStatusChangeDate] datetime2 NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_CRUContractHistory] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [CRUContractPartyHistory] (
    [Id] uniqueidentifier NOT NULL,
    [CRUContractHistoryId] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [AddressApartmentNumber] nvarchar(max) NULL,
    [AddressPropertyNumber] nvarchar(max) NULL,
    [AddressProvince] nvarchar(max) NULL,
    [AddressCommune] nvarchar(max) NULL,
    [AddressCounty] nvarchar(max) NULL,
    [AddressCountry] nvarchar(max) NULL,
    [AddressCity] nvarchar(max) NULL,
    [AddressStreet] nvarchar(max) NULL,
    [AddressZipCode] nvarchar(max) NULL,
    [NIP] nvarchar(max) NULL,
    [REGON] nvarchar(max) NULL,
    [NationalIdNumber] nvarchar(max) NULL,
    [PersonFirstName] nvarchar(max) NULL,
    [PersonLastName] nvarchar(max) NULL,
    [IsContractingOrganization] bit NOT NULL,
    [IsConsortium] bit NOT NULL,
    [Index] int NOT NULL,
    [PartyType] int NOT NULL,
    [InformationConfidentialityExclusionLegalBasis] int NULL,
    [InformationConfidentialityExclusionLegalBasisOther] nvarchar(max) NULL,
    [InformationConfidentialityExclusionAuthority] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_CRUContractPartyHistory] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [Dashboard] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [UserIdentityId] uniqueidentifier NULL,
    [IsDefault] bit NOT NULL,
    [IsAgent] bit NOT NULL,
    [IsUser] bit NOT NULL,
    [Module] int NULL,
    [SystemTypeCode] uniqueidentifier NULL,
    [DefaultCode] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_Dashboard] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [DashboardUserConditionalGroups] (
    [Id] uniqueidentifier NOT NULL,
    [DashboardId] uniqueidentifier NOT NULL,
    [UserConditionalGroupId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_DashboardUserConditionalGroups] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [DashboardWidget] (
    [Id] uniqueidentifier NOT NULL,
    [DefinitionId] uniqueidentifier NOT NULL,
    [DashboardId] uniqueidentifier NOT NULL,
    [X] int NOT NULL,
    [Y] int NOT NULL,
    [Width] int NOT NULL,
    [Height] int NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_DashboardWidget] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [DashboardIssueCategories] (
    [Id] uniqueidentifier NOT NULL,
    [DashboardId] uniqueidentifier NOT NULL,
    [IssueCategoryId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_DashboardIssueCategories] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [DataFileImport] (
    [Id] uniqueidentifier NOT NULL,
    [Identification] nvarchar(max) NULL,
    [FieldsMapping] nvarchar(max) NULL,
    [ImportOptions] nvarchar(max) NULL,
    [ImportResult] nvarchar(max) NULL,
    [Status] int NOT NULL,
    [Progress] int NOT NULL,
    [Module] int NOT NULL,
    [BusinessObject] int NOT NULL,
    [StartDate] datetime2 NULL,
    [EndDate] datetime2 NULL,
    [CreatedDate] datetime2 NULL,
    [ImportFileId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_DataFileImport] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [DeputyManager] (
    [Id] uniqueidentifier NOT NULL,
    [ManagerId] uniqueidentifier NOT NULL,
    [DeputyId] uniqueidentifier NULL,
    [IsTemporal] bit NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_DeputyManager] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [DirectoryServiceSynchronizationConfig] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [DomainControllerId] uniqueidentifier NOT NULL,
    [OrganizationId] uniqueidentifier NOT NULL,
    [IncludedOUs] nvarchar(max) NULL,
    [ExcludedOUs] nvarchar(max) NULL,
    [ObjectFilters] nvarchar(max) NULL,
    [ObjectsSynchronize] nvarchar(max) NULL,
    [ObjectsIdentification] nvarchar(max) NULL,
    [TaskSchedulerDefinitionId] uniqueidentifier NULL,
    [FieldMapping] nvarchar(max) NULL,
    [AdvancedOptions] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_DirectoryServiceSynchronizationConfig] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [DirectoryServiceSynchronizationLog] (
    [Id] uniqueidentifier NOT NULL,
    [DomainControllerId] uniqueidentifier NULL,
    [StartDate] datetime2 NOT NULL,
    [EndDate] datetime2 NULL,
    [SynchronizationResult] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_DirectoryServiceSynchronizationLog] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [DirectoryServiceWorkstation] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [DNSName] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [LastLogon] datetime2 NULL,
    [OperatingSystem] nvarchar(max) NULL,
    [OperatingSystemVersion] nvarchar(max) NULL,
    [DirectoryServiceDn] nvarchar(max) NULL,
    [DirectoryServiceObjectId] nvarchar(max) NULL,
    [Disabled] bit NOT NULL,
    [DisabledDate] datetime2 NULL,
    [CreatedDate] datetime2 NOT NULL,
    [ManagedById] uniqueidentifier NULL,
    [DomainControllerId] uniqueidentifier NULL,
    [OrganizationalStructureId] uniqueidentifier NULL,
    [AgentId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_DirectoryServiceWorkstation] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [Document] (
    [Id] uniqueidentifier NOT NULL,
    [SenderId] uniqueidentifier NULL,
    [RecipientId] uniqueidentifier NULL,
    [Number] nvarchar(max) NULL,
    [Name] nvarchar(max) NULL,
    [Subject] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [DateOfWriting] datetime2 NULL,
    [ReceivedDate] datetime2 NULL,
    [PostedDate] datetime2 NULL,
    [DocumentTypeId] uniqueidentifier NOT NULL,
    [SenderOrganizationId] uniqueidentifier NULL,
    [RecipientOrganizationId] uniqueidentifier NULL,
    [OrganizationalStructureId] uniqueidentifier NULL,
    [LocationStructureId] uniqueidentifier NULL,
    [DocumentStatusId] uniqueidentifier NULL,
    [ValidFrom] datetime2 NULL,
    [ValidTo] datetime2 NULL,
    [ValidTo2] datetime2 NULL,
    [ValidTo3] datetime2 NULL,
    [ValidTo4] datetime2 NULL,
    [InValid] bit NOT NULL,
    [DateOfSignature] datetime2 NULL,
    [PlaceOfSignature] nvarchar(max) NULL,
    [ContractingOrganizationId] uniqueidentifier NULL,
    [NetValue] decimal(18,2) NULL,
    [GrossValue] decimal(18,2) NULL,
    [Department] nvarchar(max) NULL,
    [AutoNumber] int NOT NULL,
    [PositionNumber] int NULL,
    [SubPositionNumber] int NULL,
    [Color] nvarchar(max) NULL,
    [PhoneNumber] nvarchar(max) NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedByUserId] uniqueidentifier NULL,
    [CreatedDate] datetime2 NOT NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedByUserId] uniqueidentifier NULL,
    [UpdatedDate] datetime2 NOT NULL,
    [RemovedBy] nvarchar(max) NULL,
    [RemovedByUserId] uniqueidentifier NULL,
    [RemovedDate] datetime2 NULL,
    [Barcode] nvarchar(max) NULL,
    [ReferenceNumber] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_Document] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [DocumentAttributeValues] (
    [Id] uniqueidentifier NOT NULL,
    [DataType] int NOT NULL,
    [BitValue] bit NULL,
    [DateTimeValue] datetime2 NULL,
    [NumericValue] float NULL,
    [DecimalValue] decimal(18,2) NULL,
    [StringValue] nvarchar(max) NULL,
    [DictionaryValueId] uniqueidentifier NULL,
    [ParentId] uniqueidentifier NOT NULL,
    [DefinitionId] uniqueidentifier NOT NULL,
    [OrderIndex] int NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_DocumentAttributeValues] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [DocumentFormDefinition] (
    [Id] uniqueidentifier NOT NULL,
    [DocumentTypeId] uniqueidentifier NOT NULL,
    [FormDefinitionId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_DocumentFormDefinition] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [DocumentHistory] (
    [Id] uniqueidentifier NOT NULL,
    [DocumentId] uniqueidentifier NOT NULL,
    [AttributeDefinitionId] uniqueidentifier NULL,
    [OldValueText] nvarchar(max) NULL,
    [NewValueText] nvarchar(max) NULL,
    [OldValueId] uniqueidentifier NULL,
    [NewValueId] uniqueidentifier NULL,
    [CreatedDate] datetime2 NULL,
    [RemovedDate] datetime2 NULL,
    [ModifiedAt] datetime2 NULL,
    [CreatedById] uniqueidentifier NULL,
    [RemovedById] uniqueidentifier NULL,
    [ModifiedById] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_DocumentHistory] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [DocumentRelation] (
    [Id] uniqueidentifier NOT NULL,
    [DocumentRelationContextId] uniqueidentifier NULL,
    [DocumentId] uniqueidentifier NULL,
    [ParentDocumentId] uniqueidentifier NULL,
    [OrganizationId] uniqueidentifier NULL,
    [PersonId] uniqueidentifier NULL,
    [PersonFirstName] nvarchar(max) NULL,
    [PersonLastName] nvarchar(max) NULL,
    [FileAttachmentId] uniqueidentifier NULL,
    [CostCenterId] uniqueidentifier NULL,
    [SLADefinitionId] uniqueidentifier NULL,
    [ContactId] uniqueidentifier NULL,
    [ProcessingActivitiesRecordId] uniqueidentifier NULL,
    [CreatedDate] datetime2 NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_DocumentRelation] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [DocumentType] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Mask] nvarchar(max) NULL,
    [LastAutoNumber] int NOT NULL,
    [SystemDocumentTypeCode] uniqueidentifier NULL,
    [Icon] nvarchar(max) NULL,
    [IconFileResourceId] uniqueidentifier NULL,
    [BarcodeMask] nvarchar(max) NULL,
    [ReferenceNumberMask] nvarchar(max) NULL,
    [LastAutoNumberBarcode] int NOT NULL,
    [LastAutoNumberReferenceNumber] int NOT NULL,
    [UpdateAutoGeneratedNumberWhenEditingDocument] bit NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_DocumentType] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [FileResource] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Content] varbinary(max) NULL,
    [ContentType] nvarchar(max) NULL,
    [ContentLength] int NOT NULL,
    [JiraAttachmentId] nvarchar(max) NULL,
    [FileRepositoryId] uniqueidentifier NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedByUserId] uniqueidentifier NULL,
    [CreatedDate] datetime2 NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_FileResource] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [MobileDeviceBackup] (
    [Id] uniqueidentifier NOT NULL,
    [AgentId] uniqueidentifier NOT NULL,
    [BackupType] int NOT NULL,
    [BackupDate] datetime2 NOT NULL,
    [FileId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_MobileDeviceBackup] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [Organization] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [Code] nvarchar(max) NULL,
    [NIP] nvarchar(max) NULL,
    [REGON] nvarchar(max) NULL,
    [KRS] nvarchar(max) NULL,
    [NationalIdNumber] nvarchar(max) NULL,
    [OrganizationTypeId] uniqueidentifier NOT NULL,
    [LogoFileResourceId] uniqueidentifier NULL,
    [AddressCity] nvarchar(max) NULL,
    [AddressStreet] nvarchar(max) NULL,
    [AddressZipCode] nvarchar(max) NULL,
    [AddressPropertyNumber] nvarchar(max) NULL,
    [AddressApartmentNumber] nvarchar(max) NULL,
    [AddressCommune] nvarchar(max) NULL,
    [AddressProvince] nvarchar(max) NULL,
    [AddressCounty] nvarchar(max) NULL,
    [Disabled] bit NOT NULL,
    [MemberEmailMask] nvarchar(max) NULL,
    [ExternalKey] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_Organization] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [Person] (
    [Id] uniqueidentifier NOT NULL,
    [FirstName] nvarchar(255) NOT NULL,
    [LastName] nvarchar(255) NOT NULL,
    [DisplayName] nvarchar(255) NULL,
    [DisplayValue] nvarchar(4000) NULL,
    [IdentificationNumber] nvarchar(255) NULL,
    [NationalIdNumber] nvarchar(255) NULL,
    [Gender] tinyint NULL,
    [DirectoryServiceDn] nvarchar(4000) NULL,
    [DirectoryServiceObjectId] nvarchar(255) NULL,
    [PhotoFileResourceId] uniqueidentifier NULL,
    [DomainControllerId] uniqueidentifier NULL,
    [Disabled] bit NOT NULL DEFAULT CAST(0 AS bit),
    [DisabledDate] datetime2 NULL,
    [Language] int NOT NULL,
    [RedmineUserId] nvarchar(255) NULL,
    [UserLogins] nvarchar(max) NULL,
    [OrganizationalStructures] nvarchar(255) NULL,
    [Absent] bit NOT NULL,
    [IsAgent] bit NOT NULL,
    [BusinessApprover] bit NOT NULL,
    [RemovedDate] datetime2 NULL,
    [RemovedById] uniqueidentifier NULL,
    [EmploymentEnd] datetime2 NULL,
    [EmploymentStart] datetime2 NULL,
    [LastLoginDate] datetime2 NULL,
    [SystemCode] uniqueidentifier NULL,
    [ExternalKey] nvarchar(255) NULL,
    [ExternalName] nvarchar(255) NULL,
    [JiraUserId] nvarchar(255) NULL,
    [Notes] nvarchar(4000) NULL,
    [IsVIP] bit NOT NULL DEFAULT CAST(0 AS bit),
    [MidName] nvarchar(max) NULL,
    [AgentConfigurationGroupId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_Person] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ProtocolDefinition] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [Type] int NOT NULL,
    [DataType] int NOT NULL,
    [ReportFileId] uniqueidentifier NULL,
    [VendorReportFileId] uniqueidentifier NULL,
    [SystemCode] uniqueidentifier NULL,
    [Mask] nvarchar(max) NULL,
    [AutoNumber] int NOT NULL,
    [Custom] bit NOT NULL,
    [OrderIndex] int NOT NULL,
    [ProtocolParameters] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ProtocolDefinition] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [OrganizationAttributeValue] (
    [Id] uniqueidentifier NOT NULL,
    [DataType] int NOT NULL,
    [BitValue] bit NULL,
    [DateTimeValue] datetime2 NULL,
    [NumericValue] float NULL,
    [DecimalValue] decimal(18,2) NULL,
    [StringValue] nvarchar(max) NULL,
    [DictionaryValueId] uniqueidentifier NULL,
    [ParentId] uniqueidentifier NOT NULL,
    [DefinitionId] uniqueidentifier NOT NULL,
    [OrderIndex] int NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_OrganizationAttributeValue] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [OrganizationRelation] (
    [Id] uniqueidentifier NOT NULL,
    [OrganizationId] uniqueidentifier NULL,
    [CostCenterId] uniqueidentifier NULL,
    [SLAContractId] uniqueidentifier NULL,
    [OrganizationContractBillingRateId] uniqueidentifier NULL,
    [CreatedDate] datetime2 NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_OrganizationRelation] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [IssueCategory] (
    [Id] uniqueidentifier NOT NULL,
    [IconFileResourceId] uniqueidentifier NULL,
    [ParentId] uniqueidentifier NULL,
    [NameOld] nvarchar(max) NULL,
    [NameId] uniqueidentifier NULL,
    [DescriptionOld] nvarchar(max) NULL,
    [DescriptionId] uniqueidentifier NULL,
    [FullPathNameId] uniqueidentifier NULL,
    [Icon] nvarchar(max) NULL,
    [IssueTypeId] uniqueidentifier NULL,
    [IssueNumberMask] nvarchar(max) NULL,
    [IssueChangeNumberMask] nvarchar(max) NULL,
    [LastIssueNumberMaskAutoNumber] int NOT NULL,
    [LastIssueChangeNumberMaskAutoNumber] int NOT NULL,
    [OrderIndex] int NULL,
    [SystemCategoryCode] uniqueidentifier NULL,
    [ExternalKey] nvarchar(max) NULL,
    [RedirectLinkURL] nvarchar(max) NULL,
    [AnnouncementId] uniqueidentifier NULL,
    [RemovedDate] datetime2 NULL,
    [RemovedById] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_IssueCategory] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [IssueCategoryUserAccessQueue] (
    [Id] uniqueidentifier NOT NULL,
    [UserId] uniqueidentifier NULL,
    [Status] int NOT NULL,
    [CreatedDate] datetime2 NOT NULL,
    [ExecutedDate] datetime2 NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_IssueCategoryUserAccessQueue] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [KnowledgeBasePost] (
    [Id] uniqueidentifier NOT NULL,
    [ParentId] uniqueidentifier NULL,
    [AuthorId] uniqueidentifier NULL,
    [LastAuthorId] uniqueidentifier NULL,
    [System] bit NOT NULL DEFAULT CAST(0 AS bit),
    [Version] nvarchar(128) NULL,
    [Number] nvarchar(255) NOT NULL,
    [TitleOld] nvarchar(255) NULL,
    [TitleId] uniqueidentifier NULL,
    [SummaryOld] nvarchar(512) NULL,
    [SummaryId] uniqueidentifier NULL,
    [BodyOld] nvarchar(max) NULL,
    [BodyId] uniqueidentifier NULL,
    [Status] int NULL,
    [CreatedDate] datetime2 NULL,
    [UpdatedDate] datetime2 NULL,
    [PublishDate] datetime2 NULL,
    [ExpirationDate] datetime2 NULL,
    [ArchiveDate] datetime2 NULL,
    [DeletedDate] datetime2 NULL,
    [Type] int NOT NULL,
    [PostStatusId] uniqueidentifier NULL,
    [SolutionCount] int NOT NULL DEFAULT 0,
    [RatingAverage] float NOT NULL,
    [RatingCount] int NOT NULL,
    [ViewsCount] int NOT NULL,
    [LikeCount] int NOT NULL,
    [DislikeCount] int NOT NULL,
    [LastReviewDate] datetime2 NULL,
    [NextReviewDate] datetime2 NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_KnowledgeBasePost] PRIMARY KEY NONCLUSTERED ([Id])
);

GO

CREATE TABLE [MobileDeviceTask] (
    [Id] uniqueidentifier NOT NULL,
    [AgentId] uniqueidentifier NOT NULL,
    [TaskType] int NOT NULL,
    [Status] int NOT NULL,
    [Parameters] nvarchar(max) NULL,
    [Result] nvarchar(max) NULL,
    [CreatedDate] datetime2 NOT NULL,
    [RequestedById] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_MobileDeviceTask] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [NotificationQueue] (
    [Id] uniqueidentifier NOT NULL,
    [MailboxConfigurationId] uniqueidentifier NULL,
    [GSMModemConfigurationId] uniqueidentifier NULL,
    [NotificationType] int NOT NULL,
    [NotificationStatus] int NOT NULL,
    [NotificationMethod] int NOT NULL,
    [CreationDate] datetime2 NOT NULL,
    [LastStatusChangeDate] datetime2 NULL,
    [RecipientId] uniqueidentifier NULL,
    [CustomParameters] nvarchar(max) NULL,
    [AuthorSignature] nvarchar(max) NULL,
    [RecipientAddresses] nvarchar(max) NULL,
    [CCRecipientAddresses] nvarchar(max) NULL,
    [BCCRecipientAddresses] nvarchar(max) NULL,
    [Title] nvarchar(max) NULL,
    [Message] nvarchar(max) NULL,
    [PhoneNumbers] nvarchar(max) NULL,
    [Error] nvarchar(max) NULL,
    [Result] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_NotificationQueue] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [PersonAttributeValue] (
    [Id] uniqueidentifier NOT NULL,
    [DataType] int NOT NULL,
    [BitValue] bit NULL,
    [DateTimeValue] datetime2 NULL,
    [NumericValue] float NULL,
    [DecimalValue] decimal(18,2) NULL,
    [StringValue] nvarchar(max) NULL,
    [DictionaryValueId] uniqueidentifier NULL,
    [ParentId] uniqueidentifier NOT NULL,
    [DefinitionId] uniqueidentifier NOT NULL,
    [OrderIndex] int NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_PersonAttributeValue] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [PersonDuty] (
    [Id] uniqueidentifier NOT NULL,
    [PersonId] uniqueidentifier NOT NULL,
    [DutyStart] datetime2 NOT NULL,
    [DutyEnd] datetime2 NULL,
    [Comment] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_PersonDuty] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [PersonRelation] (
    [Id] uniqueidentifier NOT NULL,
    [PersonId] uniqueidentifier NOT NULL,
    [FileAttachmentId] uniqueidentifier NULL,
    [CreatedDate] datetime2 NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_PersonRelation] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [PhysicalInventoryTeamWorker] (
    [Id] uniqueidentifier NOT NULL,
    [PhysicalInventoryTeamDefinitionId] uniqueidentifier NOT NULL,
    [WorkerId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_PhysicalInventoryTeamWorker] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ServiceCategories] (
    [Id] uniqueidentifier NOT NULL,
    [IconFileResourceId] uniqueidentifier NULL,
    [ParentId] uniqueidentifier NULL,
    [NameOld] nvarchar(max) NULL,
    [NameId] uniqueidentifier NULL,
    [DescriptionOld] nvarchar(max) NULL,
    [DescriptionId] uniqueidentifier NULL,
    [FullPathNameId] uniqueidentifier NULL,
    [Icon] nvarchar(max) NULL,
    [OrderIndex] int NULL,
    [SystemCategoryCode] uniqueidentifier NULL,
    [ExternalKey] nvarchar(max) NULL,
    [RemovedDate] datetime2 NULL,
    [RemovedById] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ServiceCategories] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [Task] (
    [Id] uniqueidentifier NOT NULL,
    [Title] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [AuthorId] uniqueidentifier NULL,
    [CreatedDate] datetime2 NOT NULL,
    [CompletedDate] datetime2 NULL,
    [CompletedById] uniqueidentifier NULL,
    [OrderIndex] int NULL,
    [BackgroundColor] nvarchar(max) NULL,
    [ForegroundColor] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_Task] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [UserIdentity] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [PersonId] uniqueidentifier NOT NULL,
    [LogoFileResourceId] uniqueidentifier NULL,
    [IsAgent] bit NOT NULL,
    [BusinessApprover] bit NOT NULL,
    [LastLoginDate] datetime2 NULL,
    [RemovedDate] datetime2 NULL,
    [RemovedById] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_UserIdentity] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [IssueCategoryUserAccess] (
    [Id] uniqueidentifier NOT NULL,
    [IssueCategoryId] uniqueidentifier NOT NULL,
    [UserId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_IssueCategoryUserAccess] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [IssueCommentTemplate] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [AuthorId] uniqueidentifier NULL,
    [Content] nvarchar(max) NULL,
    [KnowledgeBasePostId] uniqueidentifier NULL,
    [IsInternalEntry] bit NOT NULL,
    [IsDefault] bit NOT NULL,
    [OrderIndex] int NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_IssueCommentTemplate] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [KnowledgeBasePostTags] (
    [Id] uniqueidentifier NOT NULL,
    [KnowledgeBasePostId] uniqueidentifier NOT NULL,
    [TagId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_KnowledgeBasePostTags] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [KnowledgeBasePostUserConditionalGroup] (
    [Id] uniqueidentifier NOT NULL,
    [KnowledgeBasePostId] uniqueidentifier NOT NULL,
    [UserConditionalGroupId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_KnowledgeBasePostUserConditionalGroup] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [FormDefinition] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(255) NOT NULL,
    [Default] bit NOT NULL,
    [Module] int NOT NULL,
    [BusinessObject] int NOT NULL,
    [SystemFormCode] uniqueidentifier NULL,
    [IsWorkflowForm] bit NOT NULL DEFAULT CAST(0 AS bit),
    [Agent] bit NOT NULL DEFAULT CAST(0 AS bit),
    [User] bit NOT NULL DEFAULT CAST(0 AS bit),
    [Type] int NOT NULL,
    [AttributeAlignmentType] int NOT NULL,
    [RemovedById] uniqueidentifier NULL,
    [RemovedDate] datetime2 NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_FormDefinition] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [KnowledgeBase] (
    [Id] uniqueidentifier NOT NULL,
    [NameOld] nvarchar(255) NULL,
    [NameId] uniqueidentifier NULL,
    [DescriptionOld] nvarchar(512) NULL,
    [DescriptionId] uniqueidentifier NULL,
    [Color] nvarchar(10) NULL DEFAULT N'#000000',
    [System] bit NOT NULL DEFAULT CAST(0 AS bit),
    [Link] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_KnowledgeBase] PRIMARY KEY NONCLUSTERED ([Id])
);

GO

CREATE TABLE [KnowledgeBasePostMarking] (
    [Id] uniqueidentifier NOT NULL,
    [UserIdentityId] uniqueidentifier NULL,
    [KnowledgeBasePostId] uniqueidentifier NULL,
    [CreatedDate] datetime2 NULL,
    [MarkType] int NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_KnowledgeBasePostMarking] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [KnowledgeBasePostRating] (
    [Id] uniqueidentifier NOT NULL,
    [UserIdentityId] uniqueidentifier NULL,
    [KnowledgeBasePostId] uniqueidentifier NULL,
    [Rate] float NULL,
    [IsLiked] bit NULL,
    [LastUpdatedDate] datetime2 NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_KnowledgeBasePostRating] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [MailBoxConfiguration] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(255) NULL,
    [SenderEmail] nvarchar(255) NULL,
    [SenderName] nvarchar(255) NULL,
    [IsOutgoingMailServerEnabled] bit NOT NULL,
    [OutgoingMailServer] nvarchar(255) NULL,
    [OutgoingMailServerPort] int NOT NULL,
    [OutgoingMailServerSecurity] int NOT NULL,
    [OutgoingMailPreferSingleMailWithMultipleRecipients] bit NOT NULL,
    [IsIncomingMailServerEnabled] bit NOT NULL,
    [IncomingMailServer] nvarchar(255) NULL,
    [IncomingMailServerPort] int NOT NULL,
    [IncomingMailServerSecurity] int NOT NULL,
    [IncomingMailServerProtocol] int NOT NULL,
    [OutgoingMailServerUsername] nvarchar(255) NULL,
    [OutgoingMailServerPassword] nvarchar(1024) NULL,
    [IncomingMailServerUsername] nvarchar(max) NULL,
    [IncomingMailServerPassword] nvarchar(max) NULL,
    [IncomingMailMarkAsReaded] bit NOT NULL,
    [IncomingMailReadWindowHours] int NOT NULL DEFAULT 24,
    [IncomingMailSyncInterval] int NOT NULL DEFAULT 1,
    [AuthorizationType] int NOT NULL,
    [OAuthConfiguration] nvarchar(max) NULL,
    [OAuthToken] nvarchar(max) NULL,
    [IssueGenerationTime] datetime2 NULL,
    [LastPop3MailIndex] int NOT NULL,
    [IsDefault] bit NOT NULL,
    [CreateIssuesForIncomingMails] bit NOT NULL,
    [DoNotCreateIssueForForeignMails] bit NOT NULL,
    [CreateIssueCommentsForIncomingMails] bit NOT NULL,
    [IncomingMailFromFilter] nvarchar(max) NULL,
    [IncomingMailHeaderFilter] nvarchar(max) NULL,
    [IncomingMailSubjectFilter] nvarchar(max) NULL,
    [IncomingMailThreadingStrategy] int NOT NULL,
    [RedirectDroppedIncomingMails] bit NOT NULL,
    [RedirectDroppedIncomingMailsTemplateId] uniqueidentifier NULL,
    [RedirectDroppedIncomingMailsTo] nvarchar(max) NULL,
    [SplitMarker] nvarchar(max) NULL,
    [SplitMarkerLocation] int NOT NULL,
    [RemovedById] uniqueidentifier NULL,
    [RemovedDate] datetime2 NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_MailBoxConfiguration] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [PersonAbsence] (
    [Id] uniqueidentifier NOT NULL,
    [PersonId] uniqueidentifier NOT NULL,
    [AbsenceStart] datetime2 NOT NULL,
    [AbsenceEnd] datetime2 NULL,
    [AbsenceTypeId] uniqueidentifier NOT NULL,
    [SubstituteId] uniqueidentifier NULL,
    [Comment] nvarchar(max) NULL,
    [CreatedBy] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_PersonAbsence] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ProductType] (
    [Id] uniqueidentifier NOT NULL,
    [NameId] uniqueidentifier NULL,
    [DescriptionId] uniqueidentifier NULL,
    [AssetTypeId] uniqueidentifier NULL,
    [RequireSerialNo] bit NOT NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedByUserId] uniqueidentifier NULL,
    [CreatedDate] datetime2 NOT NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedByUserId] uniqueidentifier NULL,
    [UpdatedDate] datetime2 NOT NULL,
    [RemovedBy] nvarchar(max) NULL,
    [RemovedByUserId] uniqueidentifier NULL,
    [RemovedDate] datetime2 NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ProductType] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ReportDefinition] (
    [Id] uniqueidentifier NOT NULL,
    [NameOld] nvarchar(max) NULL,
    [NameId] uniqueidentifier NULL,
    [Description] nvarchar(max) NULL,
    [Module] int NOT NULL,
    [BusinessObject] int NULL,
    [ChartType] int NOT NULL,
    [DataParameters] nvarchar(max) NULL,
    [UserIdentityId] uniqueidentifier NULL,
    [ReportType] int NULL,
    [ReportDefinitionTypeId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ReportDefinition] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [TaskTemplate] (
    [Id] uniqueidentifier NOT NULL,
    [Title] nvarchar(max) NULL,
    [TitlePlainText] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [DescriptionPlainText] nvarchar(max) NULL,
    [BackgroundColor] nvarchar(max) NULL,
    [ForegroundColor] nvarchar(max) NULL,
    [CreatedById] uniqueidentifier NULL,
    [CreatedDate] datetime2 NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_TaskTemplate] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [UserConcreteDataAccessGroup] (
    [Id] uniqueidentifier NOT NULL,
    [UserConditionalDataAccessGroupId] uniqueidentifier NULL,
    [UserIdentityId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_UserConcreteDataAccessGroup] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [UserConcreteDataAccessLevel] (
    [Id] uniqueidentifier NOT NULL,
    [UserConditionalGroupId] uniqueidentifier NULL,
    [UserConditionalDataAccessGroupId] uniqueidentifier NULL,
    [UserIdentityId] uniqueidentifier NOT NULL,
    [Module] int NULL,
    [BusinessObject] int NULL,
    [SubObject] int NULL,
    [AccessLevelType] int NOT NULL,
    [AccessGranted] nvarchar(max) NULL,
    [AccessDenied] nvarchar(max) NULL,
    [AccessLevel] int NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_UserConcreteDataAccessLevel] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [UserConcreteGroup] (
    [Id] uniqueidentifier NOT NULL,
    [UserConditionalGroupId] uniqueidentifier NULL,
    [UserIdentityId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_UserConcreteGroup] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [UserIdentityRole] (
    [RoleId] uniqueidentifier NOT NULL,
    [UserIdentityId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_UserIdentityRole] PRIMARY KEY ([UserIdentityId], [RoleId])
);

GO

CREATE TABLE [UserLogin] (
    [Id] uniqueidentifier NOT NULL,
    [PasswordEncryptionMethod] int NOT NULL,
    [ProviderName] nvarchar(max) NULL,
    [Username] nvarchar(max) NULL,
    [EmailAddress] nvarchar(max) NULL,
    [PasswordHash] nvarchar(max) NULL,
    [PasswordSalt] nvarchar(max) NULL,
    [ProviderKey] nvarchar(max) NULL,
    [SecretKey2FA] nvarchar(max) NULL,
    [DirectoryServiceDn] nvarchar(max) NULL,
    [DirectoryServiceDisabled] bit NULL,
    [DirectoryServiceObjectId] nvarchar(max) NULL,
    [ExternalKey] nvarchar(max) NULL,
    [DefaultUserIdentityId] uniqueidentifier NULL,
    [DomainControllerId] uniqueidentifier NULL,
    [DatabaseConnectionId] uniqueidentifier NULL,
    [Disabled] bit NOT NULL,
    [Enable2FAuth] bit NOT NULL,
    [IsPasswordAutomaticallyGenerated] bit NOT NULL,
    [LastLoginDate] datetime2 NULL,
    [RemovedDate] datetime2 NULL,
    [RemovedById] uniqueidentifier NULL,
    [CreatedDate] datetime2 NULL,
    [UpdatedDate] datetime2 NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_UserLogin] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [Warehouse] (
    [Id] uniqueidentifier NOT NULL,
    [NameId] uniqueidentifier NULL,
    [DescriptionId] uniqueidentifier NULL,
    [Code] nvarchar(max) NULL,
    [IsDefault] bit NOT NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedByUserId] uniqueidentifier NULL,
    [CreatedDate] datetime2 NOT NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedByUserId] uniqueidentifier NULL,
    [UpdatedDate] datetime2 NOT NULL,
    [RemovedBy] nvarchar(max) NULL,
    [RemovedByUserId] uniqueidentifier NULL,
    [RemovedDate] datetime2 NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_Warehouse] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [IssueCommentTemplateCondition] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [ConditionType] int NULL,
    [Operator] nvarchar(max) NULL,
    [LeftOperandValue] nvarchar(max) NULL,
    [RightOperandValue] nvarchar(max) NULL,
    [IssueCommentTemplateId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_IssueCommentTemplateCondition] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [FormAttributeTab] (
    [Id] uniqueidentifier NOT NULL,
    [FormId] uniqueidentifier NOT NULL,
    [LabelId] uniqueidentifier NULL,
    [OrderIndex] int NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_FormAttributeTab] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [FormDefinitionCondition] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [ConditionType] int NULL,
    [Operator] nvarchar(max) NULL,
    [LeftOperandValue] nvarchar(max) NULL,
    [RightOperandValue] nvarchar(max) NULL,
    [FormDefinitionId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_FormDefinitionCondition] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [IssueFormDefinition] (
    [Id] uniqueidentifier NOT NULL,
    [IssueTypeId] uniqueidentifier NOT NULL,
    [IssueCageoryId] uniqueidentifier NOT NULL,
    [FormDefinitionId] uniqueidentifier NOT NULL,
    [Agent] bit NOT NULL,
    [User] bit NOT NULL,
    [IssueCategoryId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_IssueFormDefinition] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [WorkflowForm] (
    [Id] uniqueidentifier NOT NULL,
    [FormDefinitionId] uniqueidentifier NOT NULL,
    [Parameters] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_WorkflowForm] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [KnowledgeBaseCategory] (
    [Id] uniqueidentifier NOT NULL,
    [NameOld] nvarchar(255) NULL,
    [NameId] uniqueidentifier NULL,
    [DescriptionOld] nvarchar(512) NULL,
    [DescriptionId] uniqueidentifier NULL,
    [ParentId] uniqueidentifier NULL,
    [KnowledgeBaseId] uniqueidentifier NOT NULL,
    [System] bit NOT NULL DEFAULT CAST(0 AS bit),
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_KnowledgeBaseCategory] PRIMARY KEY NONCLUSTERED ([Id])
);

GO

CREATE TABLE [Product] (
    [Id] uniqueidentifier NOT NULL,
    [ProductTypeId] uniqueidentifier NOT NULL,
    [Identifier] nvarchar(max) NULL,
    [CollectionType] int NOT NULL,
    [NameId] uniqueidentifier NULL,
    [DescriptionId] uniqueidentifier NULL,
    [Status] int NOT NULL,
    [ImageFileResourceId] uniqueidentifier NULL,
    [NetPrice] decimal(18,2) NOT NULL,
    [GrossPrice] decimal(18,2) NOT NULL,
    [VATRate] int NOT NULL,
    [Vendor] nvarchar(max) NULL,
    [Model] nvarchar(max) NULL,
    [Unit] int NOT NULL,
    [TaskTemplateDefinitionId] uniqueidentifier NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedByUserId] uniqueidentifier NULL,
    [CreatedDate] datetime2 NOT NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedByUserId] uniqueidentifier NULL,
    [UpdatedDate] datetime2 NOT NULL,
    [RemovedBy] nvarchar(max) NULL,
    [RemovedByUserId] uniqueidentifier NULL,
    [RemovedDate] datetime2 NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_Product] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [UserIdentityLogin] (
    [Id] uniqueidentifier NOT NULL,
    [UserIdentityId] uniqueidentifier NOT NULL,
    [UserLoginId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_UserIdentityLogin] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [WarehouseInventoryLocation] (
    [Id] uniqueidentifier NOT NULL,
    [WarehouseId] uniqueidentifier NOT NULL,
    [Code] nvarchar(max) NULL,
    [Name] nvarchar(max) NULL,
    [ParentId] uniqueidentifier NULL,
    [ChildCount] int NOT NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedByUserId] uniqueidentifier NULL,
    [CreatedDate] datetime2 NOT NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedByUserId] uniqueidentifier NULL,
    [UpdatedDate] datetime2 NOT NULL,
    [RemovedBy] nvarchar(max) NULL,
    [RemovedByUserId] uniqueidentifier NULL,
    [RemovedDate] datetime2 NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_WarehouseInventoryLocation] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [FormAttribute] (
    [Id] uniqueidentifier NOT NULL,
    [FormId] uniqueidentifier NOT NULL,
    [AttributeId] uniqueidentifier NOT NULL,
    [ParentId] uniqueidentifier NULL,
    [FormAttributeTabId] uniqueidentifier NULL,
    [AttributeRequired] int NOT NULL,
    [LayoutOrderIndex] int NOT NULL,
    [LayoutSectionNumber] int NOT NULL,
    [DefaultValue] nvarchar(max) NULL,
    [DataFilter] nvarchar(max) NULL,
    [Label] nvarchar(max) NULL,
    [ControlOptions] nvarchar(max) NULL,
    [SelectViewDefinitionId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_FormAttribute] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [WorkflowNode] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [StageId] uniqueidentifier NULL,
    [StageActionId] uniqueidentifier NULL,
    [ApprovalId] uniqueidentifier NULL,
    [ConditionId] uniqueidentifier NULL,
    [RuleActionId] uniqueidentifier NULL,
    [FormId] uniqueidentifier NULL,
    [WorkflowId] uniqueidentifier NULL,
    [X] float NULL,
    [Y] float NULL,
    [RemovedDate] datetime2 NULL,
    [RemovedById] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_WorkflowNode] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [IssueCategoryRelation] (
    [Id] uniqueidentifier NOT NULL,
    [IssueCategoryId] uniqueidentifier NOT NULL,
    [KnowledgeBaseId] uniqueidentifier NULL,
    [KnowledgeBaseCategoryId] uniqueidentifier NULL,
    [KnowledgeBasePostId] uniqueidentifier NULL,
    [IssuePriorityId] uniqueidentifier NULL,
    [IssueStatusId] uniqueidentifier NULL,
    [TagId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_IssueCategoryRelation] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [KnowledgeBasePostRelation] (
    [Id] uniqueidentifier NOT NULL,
    [KnowledgeBasePostId] uniqueidentifier NULL,
    [KnowledgeBaseId] uniqueidentifier NULL,
    [KnowledgeBaseCategoryId] uniqueidentifier NULL,
    [FileAttachmentId] uniqueidentifier NULL,
    [PersonId] uniqueidentifier NULL,
    [KnowledgeBasePostRelationContextId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_KnowledgeBasePostRelation] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [WarehouseInventory] (
    [Id] uniqueidentifier NOT NULL,
    [WarehouseId] uniqueidentifier NOT NULL,
    [ProductId] uniqueidentifier NOT NULL,
    [QuantityOnHand] decimal(18,2) NOT NULL,
    [QuantityReserved] decimal(18,2) NOT NULL,
    [QuantityAvailable] decimal(18,2) NOT NULL,
    [VATRate] int NOT NULL,
    [Unit] int NOT NULL,
    [NetPrice] decimal(18,2) NOT NULL,
    [GrossPrice] decimal(18,2) NOT NULL,
    [NetValue] decimal(18,2) NOT NULL,
    [GrossValue] decimal(18,2) NOT NULL,
    [SerialNumbers] nvarchar(max) NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedByUserId] uniqueidentifier NULL,
    [CreatedDate] datetime2 NOT NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedByUserId] uniqueidentifier NULL,
    [UpdatedDate] datetime2 NOT NULL,
    [RemovedBy] nvarchar(max) NULL,
    [RemovedByUserId] uniqueidentifier NULL,
    [RemovedDate] datetime2 NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_WarehouseInventory] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [FormAttributeCondition] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [ConditionType] int NULL,
    [Operator] nvarchar(max) NULL,
    [LeftOperandValue] nvarchar(max) NULL,
    [LeftOperandAttributeId] uniqueidentifier NULL,
    [RightOperandValue] nvarchar(max) NULL,
    [FormAttributeId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_FormAttributeCondition] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [WorkflowNodeConnection] (
    [Id] uniqueidentifier NOT NULL,
    [ChildNodeId] uniqueidentifier NOT NULL,
    [ParentNodeId] uniqueidentifier NOT NULL,
    [OnTrue] bit NOT NULL,
    [OnFalse] bit NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_WorkflowNodeConnection] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [WarehouseInventoryHistory] (
    [Id] uniqueidentifier NOT NULL,
    [WarehouseId] uniqueidentifier NOT NULL,
    [ProductId] uniqueidentifier NOT NULL,
    [WarehouseInventoryId] uniqueidentifier NULL,
    [QuantityOnHand] decimal(18,2) NOT NULL,
    [QuantityReserved] decimal(18,2) NOT NULL,
    [QuantityAvailable] decimal(18,2) NOT NULL,
    [VATRate] int NOT NULL,
    [Unit] int NOT NULL,
    [NetPrice] decimal(18,2) NOT NULL,
    [GrossPrice] decimal(18,2) NOT NULL,
    [NetValue] decimal(18,2) NOT NULL,
    [GrossValue] decimal(18,2) NOT NULL,
    [SerialNumbers] nvarchar(max) NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedByUserId] uniqueidentifier NULL,
    [CreatedDate] datetime2 NOT NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedByUserId] uniqueidentifier NULL,
    [UpdatedDate] datetime2 NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_WarehouseInventoryHistory] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [WarehouseInventoryRelation] (
    [Id] uniqueidentifier NOT NULL,
    [WarehouseInventoryId] uniqueidentifier NOT NULL,
    [WarehouseInventoryLocationId] uniqueidentifier NULL,
    [QuantityOnHand] decimal(18,2) NOT NULL,
    [QuantityReserved] decimal(18,2) NOT NULL,
    [QuantityAvailable] decimal(18,2) NOT NULL,
    [VATRate] int NOT NULL,
    [Unit] int NOT NULL,
    [NetPrice] decimal(18,2) NOT NULL,
    [GrossPrice] decimal(18,2) NOT NULL,
    [NetValue] decimal(18,2) NOT NULL,
    [GrossValue] decimal(18,2) NOT NULL,
    [SerialNumbers] nvarchar(max) NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedByUserId] uniqueidentifier NULL,
    [CreatedDate] datetime2 NOT NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedByUserId] uniqueidentifier NULL,
    [UpdatedDate] datetime2 NOT NULL,
    [RemovedBy] nvarchar(max) NULL,
    [RemovedByUserId] uniqueidentifier NULL,
    [RemovedDate] datetime2 NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_WarehouseInventoryRelation] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [Issue] (
    [Id] uniqueidentifier NOT NULL,
    [IsTemplate] bit NOT NULL DEFAULT CAST(0 AS bit),
    [CommunicationChannelId] uniqueidentifier NULL,
    [IssueTypeId] uniqueidentifier NULL,
    [IssueCategoryId] uniqueidentifier NULL,
    [IssueImpactId] uniqueidentifier NULL,
    [IssueUrgencyId] uniqueidentifier NULL,
    [IssuePriorityId] uniqueidentifier NULL,
    [JiraIssuePriorityId] uniqueidentifier NULL,
    [IssueStatusId] uniqueidentifier NULL,
    [JiraIssueStatusId] uniqueidentifier NULL,
    [Number] nvarchar(255),
    [ChangeNumber] nvarchar(255),
    [Subject] nvarchar(512),
    [Description] nvarchar(max),
    [DescriptionPlainText] nvarchar(max),
    [CreatedDate] datetime2 NULL,
    [UpdatedDate] datetime2 NOT NULL,
    [DueDate] datetime2 NULL,
    [SuspendedToDate] datetime2 NULL,
    [ClosedDate] datetime2 NULL,
    [ResumedDate] datetime2 NULL,
    [LastStatusChangeDate] datetime2 NULL,
    [ReporterId] uniqueidentifier NULL,
    [AuthorAgentId] uniqueidentifier NULL,
    [AuthorId] uniqueidentifier NULL,
    [ResumedById] uniqueidentifier NULL,
    [ReporterOrganizationId] uniqueidentifier NULL,
    [AuthorOrganizationId] uniqueidentifier NULL,
    [AssigneeGroupId] uniqueidentifier NULL,
    [ObserverGroupId] uniqueidentifier NULL,
    [MailBoxConfigurationId] uniqueidentifier NULL,
    [EmailId] nvarchar(max),
    [EmailThreadId] nvarchar(max),
    [RemovedById] uniqueidentifier NULL,
    [RemovedDate] datetime2 NULL,
    [CreatingRuleId] uniqueidentifier NULL,
    [ConfirmedBy] uniqueidentifier NULL,
    [ConfirmationDate] datetime2 NULL,
    [ConfirmationType] int NULL,
    [ReporterOrganizationalStructureId] uniqueidentifier NULL,
    [ReporterLocationStructureId] uniqueidentifier NULL,
    [ReporterDepartment] nvarchar(255),
    [ReporterLocation] nvarchar(255),
    [ReporterCompany] nvarchar(255),
    [ReporterCostCenter] nvarchar(255),
    [ReporterJobTitle] nvarchar(255),
    [AuthorOrganizationalStructureId] uniqueidentifier NULL,
    [AuthorLocationStructureId] uniqueidentifier NULL,
    [AuthorDepartment] nvarchar(max),
    [AuthorLocation] nvarchar(max),
    [AuthorCompany] nvarchar(max),
    [AuthorCostCenter] nvarchar(max),
    [AuthorJobTitle] nvarchar(255),
    [ServiceRecipientId] uniqueidentifier NULL,
    [ServiceRecipientOrganizationalStructureId] uniqueidentifier NULL,
    [ServiceRecipientLocationStructureId] uniqueidentifier NULL,
    [AuthorIPAddress] nvarchar(max),
    [AutoNumber] int NOT NULL,
    [AutoChangeNumber] int NOT NULL,
    [LastCommentUserIdentityId] uniqueidentifier NULL,
    [LastCommentDate] datetime2 NULL,
    [WorkflowId] uniqueidentifier NULL,
    [WorkflowStageId] uniqueidentifier NULL,
    [WorkflowFormId] uniqueidentifier NULL,
    [IsQuestionnaireFill] bit NOT NULL DEFAULT CAST(0 AS bit),
    [AuthorEmail] nvarchar(max),
    [ReporterEmail] nvarchar(255),
    [ReporterPhoneNumber] nvarchar(255),
    [IssueReservationTo] datetime2 NULL,
    [IssueReservationFrom] datetime2 NULL,
    [IssueReservationDate] datetime2 NULL,
    [IssueAllDayReservation] bit NOT NULL,
    [RecipientEmail] nvarchar(max),
    [RecipientMails] nvarchar(max),
    [RecipientMailsCc] nvarchar(max),
    [RecipientMailsBcc] nvarchar(max),
    [ExternalKey] nvarchar(255),
    [ExternalKeyTemporary] nvarchar(255),
    [JiraIssueId] nvarchar(255),
    [ReporterUserGroupId] uniqueidentifier NULL,
    [UnconfirmedById] uniqueidentifier NULL,
    [UnconfirmedDate] datetime2 NULL,
    [JiraTransferredById] uniqueidentifier NULL,
    [JiraProjectId] uniqueidentifier NULL,
    [PlannedChangeDate] datetime2 NULL,
    [Stamp] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_Issue] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [IssueAttributeValue] (
    [Id] uniqueidentifier NOT NULL,
    [DataType] int NOT NULL,
    [BitValue] bit NULL,
    [DateTimeValue] datetime2 NULL,
    [NumericValue] float NULL,
    [DecimalValue] decimal(18,2) NULL,
    [StringValue] nvarchar(max) NULL,
    [DictionaryValueId] uniqueidentifier NULL,
    [ParentId] uniqueidentifier NOT NULL,
    [DefinitionId] uniqueidentifier NOT NULL,
    [OrderIndex] int NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_IssueAttributeValue] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [IssueComments] (
    [Id] uniqueidentifier NOT NULL,
    [Content] nvarchar(max) NULL,
    [ContentPlainText] nvarchar(max) NULL,
    [CreatedDate] datetime2 NOT NULL,
    [IssueId] uniqueidentifier NOT NULL,
    [UserIdentityId] uniqueidentifier NULL,
    [AuthorEmail] nvarchar(max) NULL,
    [EmailId] nvarchar(max) NULL,
    [IsInternalEntry] bit NOT NULL,
    [IssueStatusId] uniqueidentifier NULL,
    [IssuePriorityId] uniqueidentifier NULL,
    [IssueCommentTypeId] uniqueidentifier NULL,
    [RecipientMails] nvarchar(max) NULL,
    [RecipientMailsCc] nvarchar(max) NULL,
    [RecipientMailsBcc] nvarchar(max) NULL,
    [RecipientMailSubject] nvarchar(max) NULL,
    [JiraCommentId] nvarchar(max) NULL,
    [MailBoxConfigurationId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_IssueComments] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [IssueHistory] (
    [Id] uniqueidentifier NOT NULL,
    [HistoryType] int NOT NULL,
    [IssueId] uniqueidentifier NOT NULL,
    [AttributeDefinitionId] uniqueidentifier NULL,
    [OldValueText] nvarchar(max) NULL,
    [NewValueText] nvarchar(max) NULL,
    [OldValueId] uniqueidentifier NULL,
    [NewValueId] uniqueidentifier NULL,
    [CreatedDate] datetime2 NULL,
    [RemovedDate] datetime2 NULL,
    [ModifiedAt] datetime2 NULL,
    [CreatedById] uniqueidentifier NULL,
    [RemovedById] uniqueidentifier NULL,
    [ModifiedById] uniqueidentifier NULL,
    [RuleDefinitionId] uniqueidentifier NULL,
    [RuleDefinitionName] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_IssueHistory] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [IssueHttpRequestHistory] (
    [Id] uniqueidentifier NOT NULL,
    [IssueId] uniqueidentifier NOT NULL,
    [Request] nvarchar(max) NULL,
    [Response] nvarchar(max) NULL,
    [StatusCode] int NOT NULL,
    [ExecutedDate] datetime2 NOT NULL,
    [RuleDefinitionId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_IssueHttpRequestHistory] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [IssuePreview] (
    [Id] uniqueidentifier NOT NULL,
    [IssueId] uniqueidentifier NOT NULL,
    [LastPreview] datetime2 NOT NULL,
    [UserIdentityId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_IssuePreview] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [IssueSLA] (
    [Id] uniqueidentifier NOT NULL,
    [SLAStatus] int NOT NULL DEFAULT 0,
    [StartDate] datetime2 NOT NULL,
    [StopDate] datetime2 NULL,
    [DueDate] datetime2 NULL,
    [DurationInSeconds] int NOT NULL,
    [ElapsedTimeInSeconds] int NOT NULL,
    [RemainingTime] bigint NULL,
    [IssueId] uniqueidentifier NOT NULL,
    [SLADefinitionId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_IssueSLA] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [IssueSolution] (
    [Id] uniqueidentifier NOT NULL,
    [IssueId] uniqueidentifier NULL,
    [KnowledgeBasePostId] uniqueidentifier NULL,
    [CreatedDate] datetime2 NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_IssueSolution] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [IssueStatusAggregationTime] (
    [Id] uniqueidentifier NOT NULL,
    [IssueId] uniqueidentifier NOT NULL,
    [IssueStatusId] uniqueidentifier NOT NULL,
    [TimeInSeconds] int NOT NULL,
    [LastAggregationTime] datetime2 NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_IssueStatusAggregationTime] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [IssueTags] (
    [Id] uniqueidentifier NOT NULL,
    [IssueId] uniqueidentifier NOT NULL,
    [TagId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_IssueTags] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [IssueTemplate] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [IssueId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_IssueTemplate] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [IssueUserAccess] (
    [Id] uniqueidentifier NOT NULL,
    [IssueId] uniqueidentifier NOT NULL,
    [UserId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_IssueUserAccess] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [IssueUserAccessQueue] (
    [Id] uniqueidentifier NOT NULL,
    [IssueId] uniqueidentifier NULL,
    [UserId] uniqueidentifier NULL,
    [Status] int NOT NULL,
    [CreatedDate] datetime2 NOT NULL,
    [ExecutedDate] datetime2 NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_IssueUserAccessQueue] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [IssueWorkflowForm] (
    [Id] uniqueidentifier NOT NULL,
    [IssueId] uniqueidentifier NULL,
    [WorkflowFormId] uniqueidentifier NULL,
    [WorkflowStageId] uniqueidentifier NULL,
    [FillingDate] datetime2 NULL,
    [CreatedDate] datetime2 NOT NULL,
    [CanceledDate] datetime2 NULL,
    [ToBeFillById] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_IssueWorkflowForm] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [IssueWorkLogs] (
    [Id] uniqueidentifier NOT NULL,
    [PersonId] uniqueidentifier NULL,
    [IssueId] uniqueidentifier NOT NULL,
    [CreatedAt] datetime2 NOT NULL,
    [WorkDate] datetime2 NOT NULL,
    [WorkStop] datetime2 NULL,
    [WorkTime] int NOT NULL,
    [WorkTimeToBilling] int NOT NULL,
    [WorklogTypeId] uniqueidentifier NULL,
    [RedmineIssueId] nvarchar(max) NULL,
    [RedmineTimeEntryId] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    [WorkTimeToBillingMultiplier] decimal(18,2) NOT NULL DEFAULT 0.0,
    CONSTRAINT [PK_IssueWorkLogs] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ProtocolRelation] (
    [Id] uniqueidentifier NOT NULL,
    [Parameters] nvarchar(max) NULL,
    [PersonId] uniqueidentifier NULL,
    [AssetId] uniqueidentifier NULL,
    [IssueId] uniqueidentifier NULL,
    [FileId] uniqueidentifier NOT NULL,
    [ProtocolDefinitionId] uniqueidentifier NOT NULL,
    [CreatedDate] datetime2 NOT NULL,
    [ConfirmationById] uniqueidentifier NULL,
    [ConfirmationDate] datetime2 NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ProtocolRelation] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [WarehouseDocument] (
    [Id] uniqueidentifier NOT NULL,
    [WarehouseId] uniqueidentifier NOT NULL,
    [Type] int NOT NULL,
    [Number] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [Status] int NOT NULL,
    [SupplierId] uniqueidentifier NULL,
    [DelivererId] uniqueidentifier NULL,
    [RecipientId] uniqueidentifier NULL,
    [IssueId] uniqueidentifier NULL,
    [DocumentDate] datetime2 NOT NULL,
    [InvoiceDate] datetime2 NULL,
    [InvoiceNo] nvarchar(max) NULL,
    [ItemCount] int NOT NULL,
    [TargetWarehouseId] uniqueidentifier NULL,
    [NetValue] decimal(18,2) NOT NULL,
    [GrossValue] decimal(18,2) NOT NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedByUserId] uniqueidentifier NULL,
    [CreatedDate] datetime2 NOT NULL,
    [ApprovedBy] nvarchar(max) NULL,
    [ApprovedByUserId] uniqueidentifier NULL,
    [ApprovedDate] datetime2 NOT NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedByUserId] uniqueidentifier NULL,
    [UpdatedDate] datetime2 NOT NULL,
    [RemovedBy] nvarchar(max) NULL,
    [RemovedByUserId] uniqueidentifier NULL,
    [RemovedDate] datetime2 NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_WarehouseDocument] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [WorkflowConditionCheckQueue] (
    [Id] uniqueidentifier NOT NULL,
    [Status] int NOT NULL,
    [CheckUntilTrue] bit NOT NULL,
    [CheckUntilFalse] bit NOT NULL,
    [LastCheckResult] bit NULL,
    [CreatedDate] datetime2 NOT NULL,
    [LastCheckDate] datetime2 NULL,
    [IssueId] uniqueidentifier NULL,
    [WorkflowConditionId] uniqueidentifier NULL,
    [WorkflowNodeId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_WorkflowConditionCheckQueue] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [WorkflowHistory] (
    [Id] uniqueidentifier NOT NULL,
    [CreatedDate] datetime2 NOT NULL,
    [NodeResult] bit NULL,
    [StageId] uniqueidentifier NOT NULL,
    [StageActionId] uniqueidentifier NULL,
    [NodeId] uniqueidentifier NULL,
    [PreviousNodeId] uniqueidentifier NULL,
    [ApprovedOrRejectedById] uniqueidentifier NULL,
    [WorkflowId] uniqueidentifier NOT NULL,
    [IssueId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_WorkflowHistory] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [IssueApproval] (
    [Id] uniqueidentifier NOT NULL,
    [ApprovalResult] bit NULL,
    [ApprovedOrRejectedDate] datetime2 NULL,
    [CreatedDate] datetime2 NOT NULL,
    [CanceledDate] datetime2 NULL,
    [RemovedDate] datetime2 NULL,
    [CancelOthersPendingAfterApproveOrReject] bit NOT NULL,
    [ApprovalById] uniqueidentifier NOT NULL,
    [IssueId] uniqueidentifier NULL,
    [IssueCommentId] uniqueidentifier NULL,
    [WorkflowApprovalId] uniqueidentifier NULL,
    [WorkflowStageId] uniqueidentifier NULL,
    [SecurityTokenId] uniqueidentifier NULL,
    [AcceptanceFormId] uniqueidentifier NULL,
    [RejectionFormId] uniqueidentifier NULL,
    [CreatedByUserId] uniqueidentifier NULL,
    [WorkflowNodeApprovalIterationNumber] int NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_IssueApproval] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [IssueCommentAttachments] (
    [Id] uniqueidentifier NOT NULL,
    [IssueCommentId] uniqueidentifier NOT NULL,
    [FileResourceId] uniqueidentifier NOT NULL,
    [ContentAttachment] bit NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_IssueCommentAttachments] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [IssueCommentMentions] (
    [Id] uniqueidentifier NOT NULL,
    [IssueCommentId] uniqueidentifier NOT NULL,
    [PersonId] uniqueidentifier NOT NULL,
    [CreatedDate] datetime2 NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_IssueCommentMentions] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [IssueSLAHistory] (
    [Id] uniqueidentifier NOT NULL,
    [SLAStatus] int NOT NULL,
    [CreatedDate] datetime2 NOT NULL,
    [IssueSLAId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_IssueSLAHistory] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [WarehouseDocumentItem] (
    [Id] uniqueidentifier NOT NULL,
    [WarehouseDocumentId] uniqueidentifier NOT NULL,
    [DocumentPositionNumber] int NOT NULL,
    [ProductId] uniqueidentifier NOT NULL,
    [Quantity] decimal(18,2) NOT NULL,
    [VATRate] int NOT NULL,
    [Unit] int NOT NULL,
    [NetPrice] decimal(18,2) NOT NULL,
    [GrossPrice] decimal(18,2) NOT NULL,
    [NetValue] decimal(18,2) NOT NULL,
    [GrossValue] decimal(18,2) NOT NULL,
    [SerialNumbers] nvarchar(max) NULL,
    [WarehouseInventoryId] uniqueidentifier NULL,
    [WarehouseInventoryLocationId] uniqueidentifier NULL,
    [TargetWarehouseInventoryLocationId] uniqueidentifier NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedByUserId] uniqueidentifier NULL,
    [CreatedDate] datetime2 NOT NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedByUserId] uniqueidentifier NULL,
    [UpdatedDate] datetime2 NOT NULL,
    [RemovedBy] nvarchar(max) NULL,
    [RemovedByUserId] uniqueidentifier NULL,
    [RemovedDate] datetime2 NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_WarehouseDocumentItem] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [WarehouseInventoryMovement] (
    [Id] uniqueidentifier NOT NULL,
    [WarehouseId] uniqueidentifier NOT NULL,
    [ProductId] uniqueidentifier NOT NULL,
    [WarehouseDocumentItemId] uniqueidentifier NULL,
    [QuantityIncoming] decimal(18,2) NOT NULL,
    [QuantityOutgoing] decimal(18,2) NOT NULL,
    [QuantityAvailable] decimal(18,2) NOT NULL,
    [Type] int NOT NULL,
    [VATRate] int NOT NULL,
    [Unit] int NOT NULL,
    [NetPrice] decimal(18,2) NOT NULL,
    [GrossPrice] decimal(18,2) NOT NULL,
    [NetValue] decimal(18,2) NOT NULL,
    [GrossValue] decimal(18,2) NOT NULL,
    [SerialNumbersIncoming] nvarchar(max) NULL,
    [SerialNumbersOutgoing] nvarchar(max) NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedByUserId] uniqueidentifier NULL,
    [CreatedDate] datetime2 NOT NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedByUserId] uniqueidentifier NULL,
    [UpdatedDate] datetime2 NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_WarehouseInventoryMovement] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [IssueApprovalRelation] (
    [Id] uniqueidentifier NOT NULL,
    [IssueRelationId] uniqueidentifier NOT NULL,
    [IssueApprovalId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_IssueApprovalRelation] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [IssueAssigneePersonAggregateTime] (
    [Id] uniqueidentifier NOT NULL,
    [IssueId] uniqueidentifier NOT NULL,
    [AssigneeGroupId] uniqueidentifier NULL,
    [AssigneePersonId] uniqueidentifier NULL,
    [TimeInSeconds] int NOT NULL,
    [SLATimeInSeconds] int NOT NULL,
    [LastAggregationTime] datetime2 NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_IssueAssigneePersonAggregateTime] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [IssueRelation] (
    [Id] uniqueidentifier NOT NULL,
    [IssueId] uniqueidentifier NULL,
    [ParentIssueId] uniqueidentifier NULL,
    [OrganizationId] uniqueidentifier NULL,
    [PersonId] uniqueidentifier NULL,
    [ContactId] uniqueidentifier NULL,
    [ProjectId] uniqueidentifier NULL,
    [CostCenterId] uniqueidentifier NULL,
    [DocumentId] uniqueidentifier NULL,
    [AssetId] uniqueidentifier NULL,
    [ConfigurationItemId] uniqueidentifier NULL,
    [ServiceCatalogItemId] uniqueidentifier NULL,
    [IssueRelationContextId] uniqueidentifier NULL,
    [FileAttachmentId] uniqueidentifier NULL,
    [TaskId] uniqueidentifier NULL,
    [CreatedDate] datetime2 NULL,
    [AttributeId] uniqueidentifier NULL,
    [ProductId] uniqueidentifier NULL,
    [WarehouseDocumentId] uniqueidentifier NULL,
    [OrganizationalStructureId] uniqueidentifier NULL,
    [LocationStructureId] uniqueidentifier NULL,
    [EmailAddress] nvarchar(max) NULL,
    [ExistingAccessPermissionRelation] bit NOT NULL,
    [AbsentPersonId] uniqueidentifier NULL,
    [KnowledgeBasePostId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_IssueRelation] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [IssueRelationAttributeValue] (
    [Id] uniqueidentifier NOT NULL,
    [DataType] int NOT NULL,
    [BitValue] bit NULL,
    [DateTimeValue] datetime2 NULL,
    [NumericValue] float NULL,
    [DecimalValue] decimal(18,2) NULL,
    [StringValue] nvarchar(max) NULL,
    [DictionaryValueId] uniqueidentifier NULL,
    [ParentId] uniqueidentifier NOT NULL,
    [DefinitionId] uniqueidentifier NOT NULL,
    [OrderIndex] int NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_IssueRelationAttributeValue] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [IssueWorkflowStageAction] (
    [Id] uniqueidentifier NOT NULL,
    [ProcessingDate] datetime2 NULL,
    [ProcessedByPersonId] uniqueidentifier NULL,
    [CreatedDate] datetime2 NOT NULL,
    [CanceledDate] datetime2 NULL,
    [ToBeProcessById] uniqueidentifier NULL,
    [ToBeProcessByAnyMemberOfUserGroupId] uniqueidentifier NULL,
    [ToBeProcessByAnyAgent] bit NOT NULL,
    [IssueId] uniqueidentifier NULL,
    [WorkflowStageActionId] uniqueidentifier NULL,
    [WorkflowStageId] uniqueidentifier NULL,
    [CreatedBy] nvarchar(max) NULL,
    [CreatedByUserId] uniqueidentifier NULL,
    [UpdatedBy] nvarchar(max) NULL,
    [UpdatedByUserId] uniqueidentifier NULL,
    [UpdatedDate] datetime2 NOT NULL,
    [RemovedBy] nvarchar(max) NULL,
    [RemovedByUserId] uniqueidentifier NULL,
    [RemovedDate] datetime2 NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_IssueWorkflowStageAction] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [LicenseInventory] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(255) NULL,
    [LicenseTypeId] uniqueidentifier NULL,
    [LicenseKind] int NOT NULL,
    [SoftwareProductId] uniqueidentifier NULL,
    [OrganizationId] uniqueidentifier NULL,
    [OrganizationalStructureId] uniqueidentifier NULL,
    [LocationStructureId] uniqueidentifier NULL,
    [Location] nvarchar(255) NULL,
    [PurchaseDate] datetime2 NULL,
    [ExpiryDate] datetime2 NULL,
    [SupportDate] datetime2 NULL,
    [Vendor] nvarchar(255) NULL,
    [DistributorOrganizationId] uniqueidentifier NULL,
    [SerialNo] nvarchar(255) NULL,
    [InventoryNo] nvarchar(255) NULL,
    [InvoiceNo] nvarchar(255) NULL,
    [NetUnitPrice] real NULL,
    [PurchaseVAT] real NULL,
    [GrossUnitPrice] real NULL,
    [QuantityPerUsers] int NOT NULL,
    [QuantityPerComputers] int NOT NULL,
    [QuantityNetwork] int NOT NULL,
    [QuantityPerUsersInUse] int NOT NULL,
    [QuantityPerComputersInUse] int NOT NULL,
    [Description] nvarchar(2048) NULL,
    [RemovedDate] datetime2 NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_LicenseInventory] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [LicenseInventoryKey] (
    [Id] uniqueidentifier NOT NULL,
    [Key] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [AccountProvider] int NULL,
    [CardKey] nvarchar(max) NULL,
    [ActivationDate] datetime2 NULL,
    [CompanyName] nvarchar(max) NULL,
    [UserPassword] nvarchar(max) NULL,
    [UserEmail] nvarchar(max) NULL,
    [UserFirstName] nvarchar(max) NULL,
    [UserLastName] nvarchar(max) NULL,
    [UserName] nvarchar(max) NULL,
    [UserBirthDate] datetime2 NULL,
    [UserPhone] nvarchar(max) NULL,
    [LicenseInventoryId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_LicenseInventoryKey] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [LocationStructure] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(255) NOT NULL,
    [Description] nvarchar(255) NULL,
    [FullPathName] nvarchar(max) NULL,
    [OrganizationId] uniqueidentifier NOT NULL,
    [ParentId] uniqueidentifier NULL,
    [ManagedById] uniqueidentifier NULL,
    [ManagedByUserGroupId] uniqueidentifier NULL,
    [RemovedDate] datetime2 NULL,
    [RemovedById] uniqueidentifier NULL,
    [AddressCity] nvarchar(255) NULL,
    [AddressStreet] nvarchar(255) NULL,
    [AddressZipCode] nvarchar(255) NULL,
    [PhoneNumbers] nvarchar(255) NULL,
    [TerritorialCode] nvarchar(255) NULL,
    [LocationStructureTypeId] uniqueidentifier NULL,
    [AgentConfigurationGroupId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_LocationStructure] PRIMARY KEY NONCLUSTERED ([Id])
);

GO

CREATE TABLE [PhysicalInventoryRelation] (
    [Id] uniqueidentifier NOT NULL,
    [PhysicalInventoryId] uniqueidentifier NOT NULL,
    [LocationStructureId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_PhysicalInventoryRelation] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [PhysicalInventorySheetHeader] (
    [Id] uniqueidentifier NOT NULL,
    [SheetNumber] nvarchar(max) NULL,
    [InventoryStart] datetime2 NOT NULL,
    [InventoryEnd] datetime2 NULL,
    [LocationStructureId] uniqueidentifier NOT NULL,
    [PhysicalInventoryId] uniqueidentifier NOT NULL,
    [PhysicalInventoryTeamDefinitionId] uniqueidentifier NULL,
    [WorkerId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_PhysicalInventorySheetHeader] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [PhysicalInventorySheetItem] (
    [Id] uniqueidentifier NOT NULL,
    [AssetName] nvarchar(max) NULL,
    [AssetInventoryNo] nvarchar(max) NULL,
    [AssetId] uniqueidentifier NULL,
    [AssetTypeId] uniqueidentifier NULL,
    [AssetLocationStructureId] uniqueidentifier NULL,
    [PhysicalInventorySheetHeaderId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_PhysicalInventorySheetItem] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [OrganizationalStructure] (
    [Id] uniqueidentifier NOT NULL,
    [DirectoryServiceDn] nvarchar(4000) NULL,
    [DirectoryServiceObjectId] nvarchar(255) NULL,
    [DomainControllerId] uniqueidentifier NULL,
    [Name] nvarchar(255) NOT NULL,
    [Description] nvarchar(255) NULL,
    [FullPathName] nvarchar(4000) NULL,
    [OrganizationId] uniqueidentifier NOT NULL,
    [ParentId] uniqueidentifier NULL,
    [ManagedById] uniqueidentifier NULL,
    [ManagedByUserGroupId] uniqueidentifier NULL,
    [AgentConfigurationGroupId] uniqueidentifier NULL,
    [IdentificationNumber] nvarchar(255) NULL,
    [RemovedDate] datetime2 NULL,
    [RemovedById] uniqueidentifier NULL,
    [Disabled] bit NOT NULL DEFAULT CAST(0 AS bit),
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_OrganizationalStructure] PRIMARY KEY NONCLUSTERED ([Id])
);

GO

CREATE TABLE [UserGroup] (
    [Id] uniqueidentifier NOT NULL,
    [GroupType] int NOT NULL,
    [Name] nvarchar(255) NULL,
    [Description] nvarchar(1024) NULL,
    [DomainControllerId] uniqueidentifier NULL,
    [DirectoryServiceDn] nvarchar(4000) NULL,
    [DirectoryServiceObjectId] nvarchar(255) NULL,
    [DomainGroupType] int NULL,
    [EmailAddress] nvarchar(255) NULL,
    [DisplayName] nvarchar(255) NULL,
    [OrganizationalStructureId] uniqueidentifier NULL,
    [DefaultRoleId] uniqueidentifier NULL,
    [ManagedByPersonId] uniqueidentifier NULL,
    [ManagedByUserGroupId] uniqueidentifier NULL,
    [RemovedDate] datetime2 NULL,
    [RemovedById] uniqueidentifier NULL,
    [DisplayValue] nvarchar(255) NULL,
    [Disabled] bit NOT NULL,
    [Hidden] bit NOT NULL,
    [DisabledDate] datetime2 NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    [WorkTimeToBillingMultiplier] decimal(18,2) NOT NULL DEFAULT 0.0,
    CONSTRAINT [PK_UserGroup] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [OrganizationalStructureRelation] (
    [Id] uniqueidentifier NOT NULL,
    [OrganizationalStructureId] uniqueidentifier NULL,
    [UserGroupId] uniqueidentifier NULL,
    [CreatedDate] datetime2 NULL,
    [OrganizationalStructureRelationContextId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_OrganizationalStructureRelation] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [OrganizationPerson] (
    [Id] uniqueidentifier NOT NULL,
    [OrganizationId] uniqueidentifier NULL,
    [OrganizationalStructureId] uniqueidentifier NULL,
    [LocationStructureId] uniqueidentifier NULL,
    [PersonId] uniqueidentifier NULL,
    [ManagerId] uniqueidentifier NULL,
    [JobTitle] nvarchar(max) NULL,
    [Department] nvarchar(max) NULL,
    [Location] nvarchar(max) NULL,
    [Company] nvarchar(max) NULL,
    [CostCenter] nvarchar(max) NULL,
    [ManagerGroupId] uniqueidentifier NULL,
    [Country] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_OrganizationPerson] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [UserGroupMember] (
    [Id] uniqueidentifier NOT NULL,
    [UserGroupId] uniqueidentifier NOT NULL,
    [PersonId] uniqueidentifier NOT NULL,
    [OrderIndex] int NOT NULL,
    [LastAssignmentPersonToIssueByQueueDate] datetime2 NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_UserGroupMember] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [RuleActionRelation] (
    [Id] uniqueidentifier NOT NULL,
    [RuleId] uniqueidentifier NOT NULL,
    [ActionId] uniqueidentifier NOT NULL,
    [OrderIndex] int NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_RuleActionRelation] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [RuleConditionActionRelation] (
    [Id] uniqueidentifier NOT NULL,
    [ConditionId] uniqueidentifier NOT NULL,
    [ActionId] uniqueidentifier NOT NULL,
    [ConditionResult] bit NOT NULL,
    [OrderIndex] int NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_RuleConditionActionRelation] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [RuleConditionDefinition] (
    [Id] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Operator] nvarchar(max) NULL,
    [LeftOperandValue] nvarchar(max) NULL,
    [RightOperandValue] nvarchar(max) NULL,
    [ContinueWithCheckIfTrue] uniqueidentifier NULL,
    [ContinueWithCheckIfFalse] uniqueidentifier NULL,
    [InvokeActionsIfTrue] bit NOT NULL,
    [InvokeActionsIfFalse] bit NOT NULL,
    [RuleId] uniqueidentifier NULL,
    [ParentConditionId] uniqueidentifier NULL,
    [LeftOperandAttributeId] uniqueidentifier NULL,
    [ConditionType] int NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_RuleConditionDefinition] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [RuleDefinition] (
    [Id] uniqueidentifier NOT NULL,
    [IsActive] bit NOT NULL,
    [Name] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [Module] int NOT NULL,
    [BusinessObject] int NULL,
    [Sorting] nvarchar(max) NULL,
    [SecondSorting] nvarchar(max) NULL,
    [OrderIndex] int NOT NULL,
    [ActionCount] int NOT NULL,
    [IsAgent] bit NOT NULL,
    [LastScheduledExecutionDate] datetime2 NULL,
    [StartingConditionId] uniqueidentifier NULL,
    [ScheduleId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_RuleDefinition] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [RuleEventRelation] (
    [Id] uniqueidentifier NOT NULL,
    [RuleId] uniqueidentifier NOT NULL,
    [EventId] uniqueidentifier NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_RuleEventRelation] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ScheduledRuleQueue] (
    [Id] uniqueidentifier NOT NULL,
    [RuleId] uniqueidentifier NOT NULL,
    [CreateDate] datetime2 NOT NULL,
    [ScheduledExecutionDate] datetime2 NOT NULL,
    [Status] int NOT NULL,
    [Error] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ScheduledRuleQueue] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ScanARP] (
    [Id] uniqueidentifier NOT NULL,
    [IpAddress] nvarchar(max) NULL,
    [MacAddress] nvarchar(max) NULL,
    [UniqueARPId] uniqueidentifier NOT NULL,
    [ScanSoftwareId] uniqueidentifier NOT NULL,
    [InstallationDate] datetime2 NULL,
    [Version] nvarchar(max) NULL,
    [UserProfile] nvarchar(max) NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ScanARP] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ScanFile] (
    [Id] uniqueidentifier NOT NULL,
    [ScanFileDetailEFId] uniqueidentifier NULL,
    [Hash] nvarchar(max) NULL,
    [RemoteFileId] nvarchar(max) NULL,
    [FilePath] nvarchar(max) NULL,
    [UniqueFileEFId] uniqueidentifier NULL,
    [AgentId] uniqueidentifier NOT NULL,
    [ScanDate] datetime2 NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ScanFile] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ScanFileDetail] (
    [Id] uniqueidentifier NOT NULL,
    [Company] nvarchar(max) NULL,
    [CriticalityLevel] int NOT NULL,
    [Description] nvarchar(max) NULL,
    [ScanFileId] uniqueidentifier NOT NULL,
    [ExtraFileDetailsVersion] int NOT NULL,
    [FileName] nvarchar(max) NULL,
    [UniqueFileId] uniqueidentifier NULL,
    [UniquePathId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ScanFileDetail] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ScanSoftware] (
    [Id] uniqueidentifier NOT NULL,
    [ScanFileDetailEFId] uniqueidentifier NULL,
    [UniqueFileEFId] uniqueidentifier NULL,
    [AgentId] uniqueidentifier NOT NULL,
    [ScanDate] datetime2 NULL,
    [ScanFileId] uniqueidentifier NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ScanSoftware] PRIMARY KEY ([Id])
);

GO

CREATE TABLE [ScanMobileDeviceApp] (
    [Id] uniqueidentifier NOT NULL,
    [UniqueMobileDeviceAppId] uniqueidentifier NOT NULL,
    [ConductedScanEFId] uniqueidentifier NULL,
    [ScanSoftwareId] uniqueidentifier NULL,
    [Version] nvarchar(max) NULL,
    [IsEnabled] bit NOT NULL,
    [DralaDexId] uniqueidentifier NOT NULL,
    CONSTRAINT [PK_ScanMobileDeviceApp] PRIMARY KEY ([Id])
);

GO

CREATE INDEX [IX_Agent_AgentTypeId] ON [Agent] ([AgentTypeId]);

GO

CREATE INDEX [IX_Agent_ArchivingById] ON [Agent] ([ArchivingById]);

GO

CREATE INDEX [IX_Agent_ConfigurationGroupId] ON [Agent] ([ConfigurationGroupId]);

GO

CREATE INDEX [IX_Agent_DralaDexId] ON [Agent] ([DralaDexId]);

GO

CREATE INDEX [IX_Agent_LastLoggedPersonId] ON [Agent] ([LastLoggedPersonId]);

GO

CREATE INDEX [IX_Agent_LastMobileDeviceBatteryStateId] ON [Agent] ([LastMobileDeviceBatteryStateId]);

GO

CREATE INDEX [IX_Agent_LastMobileDeviceLocationId] ON [Agent] ([LastMobileDeviceLocationId]);

GO

CREATE INDEX [IX_Agent_LastScanHardwareId] ON [Agent] ([LastScanHardwareId]);

GO

CREATE INDEX [IX_Agent_LastScanMobileDeviceHardwareSIMId] ON [Agent] ([LastScanMobileDeviceHardwareSIMId]);

GO

CREATE INDEX [IX_Agent_LastScanSoftwareId] ON [Agent] ([LastScanSoftwareId]);

GO

CREATE INDEX [IX_Agent_LiquidatedById] ON [Agent] ([LiquidatedById]);

GO

CREATE INDEX [IX_Agent_MobileDeviceConnectivityId] ON [Agent] ([MobileDeviceConnectivityId]);

GO

CREATE INDEX [IX_Agent_OrganizationalStructureId] ON [Agent] ([OrganizationalStructureId]);

GO

CREATE INDEX [IX_Agent_RemovedById] ON [Agent] ([RemovedById]);

GO

CREATE INDEX [IX_Agent_UsedById] ON [Agent] ([UsedById]);

GO

CREATE INDEX [IX_AgentAttributeValue_DefinitionId] ON [AgentAttributeValue] ([DefinitionId]);

GO

CREATE INDEX [IX_AgentAttributeValue_DictionaryValueId] ON [AgentAttributeValue] ([DictionaryValueId]);

GO

CREATE INDEX [IX_AgentAttributeValue_DralaDexId] ON [AgentAttributeValue] ([DralaDexId]);

GO

CREATE INDEX [IX_AgentAttributeValue_ParentId] ON [AgentAttributeValue] ([ParentId]);

GO

CREATE INDEX [IX_AgentConditionalGroup_DralaDexId] ON [AgentConditionalGroup] ([DralaDexId]);

GO

CREATE INDEX [IX_AgentType_DralaDexId] ON [AgentType] ([DralaDexId]);

GO

CREATE INDEX [IX_AIPromptDefinition_DralaDexId] ON [AIPromptDefinition] ([DralaDexId]);

GO

CREATE INDEX [IX_Announcement_AuthorId] ON [Announcement] ([AuthorId]);

GO

CREATE INDEX [IX_Announcement_ContentId] ON [Announcement] ([ContentId]);

GO

CREATE INDEX [IX_Announcement_DralaDexId] ON [Announcement] ([DralaDexId]);

GO

CREATE INDEX [IX_Announcement_TitleId] ON [Announcement] ([TitleId]);

GO

CREATE INDEX [IX_Announcement_WidgetDefinitionId] ON [Announcement] ([WidgetDefinitionId]);

GO

CREATE INDEX [IX_AnnouncementOrganizationalStructure_AnnouncementId] ON [AnnouncementOrganizationalStructure] ([AnnouncementId]);

GO

CREATE INDEX [IX_AnnouncementOrganizationalStructure_DralaDexId] ON [AnnouncementOrganizationalStructure] ([DralaDexId]);

GO

CREATE INDEX [IX_AnnouncementOrganizationalStructure_OrganizationalStructureId] ON [AnnouncementOrganizationalStructure] ([OrganizationalStructureId]);

GO

CREATE INDEX [IX_AnnouncementUserConditionalGroup_AnnouncementId] ON [AnnouncementUserConditionalGroup] ([AnnouncementId]);

GO

CREATE INDEX [IX_AnnouncementUserConditionalGroup_DralaDexId] ON [AnnouncementUserConditionalGroup] ([DralaDexId]);

GO

CREATE INDEX [IX_AnnouncementUserConditionalGroup_UserConditionalGroupId] ON [AnnouncementUserConditionalGroup] ([UserConditionalGroupId]);

GO

CREATE INDEX [IX_AnnouncementUserConfirmation_AnnouncementId] ON [AnnouncementUserConfirmation] ([AnnouncementId]);

GO

CREATE INDEX [IX_AnnouncementUserConfirmation_DralaDexId] ON [AnnouncementUserConfirmation] ([DralaDexId]);

GO

CREATE INDEX [IX_AnnouncementUserConfirmation_UserId] ON [AnnouncementUserConfirmation] ([UserId]);

GO

CREATE INDEX [IX_AnnouncementUserGroup_AnnouncementId] ON [AnnouncementUserGroup] ([AnnouncementId]);

GO

CREATE INDEX [IX_AnnouncementUserGroup_DralaDexId] ON [AnnouncementUserGroup] ([DralaDexId]);

GO

CREATE INDEX [IX_AnnouncementUserGroup_UserGroupId] ON [AnnouncementUserGroup] ([UserGroupId]);

GO

CREATE INDEX [IX_Asset_AgentId] ON [Asset] ([AgentId]);

GO

CREATE INDEX [IX_Asset_ArchivingById] ON [Asset] ([ArchivingById]);

GO

CREATE INDEX [IX_Asset_AssetStateId] ON [Asset] ([AssetStateId]);

GO

CREATE INDEX [IX_Asset_AssetTypeId] ON [Asset] ([AssetTypeId]);

GO

CREATE INDEX [IX_Asset_CreatedByUserId] ON [Asset] ([CreatedByUserId]);

GO

CREATE INDEX [IX_Asset_DirectoryServiceWorkstationId] ON [Asset] ([DirectoryServiceWorkstationId]);

GO

CREATE INDEX [IX_Asset_DistributorOrganizationId] ON [Asset] ([DistributorOrganizationId]);

GO

CREATE INDEX [IX_Asset_DomainControllerId] ON [Asset] ([DomainControllerId]);

GO

CREATE INDEX [IX_Asset_DralaDexId] ON [Asset] ([DralaDexId]);

GO

CREATE INDEX [IX_Asset_ImageFileResourceId] ON [Asset] ([ImageFileResourceId]);

GO

CREATE INDEX [IX_Asset_LastPhysicalInventoryId] ON [Asset] ([LastPhysicalInventoryId]);

GO

CREATE INDEX [IX_Asset_LicenseId] ON [Asset] ([LicenseId]);

GO

CREATE INDEX [IX_Asset_LicenseInventoryId] ON [Asset] ([LicenseInventoryId]);

GO

CREATE INDEX [IX_Asset_LiquidatedById] ON [Asset] ([LiquidatedById]);

GO

CREATE INDEX [IX_Asset_LocationStructureId] ON [Asset] ([LocationStructureId]);

GO

CREATE INDEX [IX_Asset_ManagedById] ON [Asset] ([ManagedById]);

GO

CREATE INDEX [IX_Asset_NetworkHostId] ON [Asset] ([NetworkHostId]);

GO

CREATE INDEX [IX_Asset_OldUsedById] ON [Asset] ([OldUsedById]);

GO

CREATE INDEX [IX_Asset_OrganizationalStructureId] ON [Asset] ([OrganizationalStructureId]);

GO

CREATE INDEX [IX_Asset_OrganizationId] ON [Asset] ([OrganizationId]);

GO

CREATE INDEX [IX_Asset_ProductId] ON [Asset] ([ProductId]);

GO

CREATE INDEX [IX_Asset_ReceiptConfirmationById] ON [Asset] ([ReceiptConfirmationById]);

GO

CREATE INDEX [IX_Asset_RemovedByUserId] ON [Asset] ([RemovedByUserId]);

GO

CREATE INDEX [IX_Asset_ReturnConfirmationById] ON [Asset] ([ReturnConfirmationById]);

GO

CREATE INDEX [IX_Asset_UpdatedByUserId] ON [Asset] ([UpdatedByUserId]);

GO

CREATE INDEX [IX_Asset_UsedById] ON [Asset] ([UsedById]);

GO

CREATE INDEX [IX_Asset_WarehouseId] ON [Asset] ([WarehouseId]);

GO

CREATE INDEX [IX_Asset_WarehouseInventoryLocationId] ON [Asset] ([WarehouseInventoryLocationId]);

GO

CREATE INDEX [IX_AssetAttributeValue_DefinitionId] ON [AssetAttributeValue] ([DefinitionId]);

GO

CREATE INDEX [IX_AssetAttributeValue_DictionaryValueId] ON [AssetAttributeValue] ([DictionaryValueId]);

GO

CREATE INDEX [IX_AssetAttributeValue_DralaDexId] ON [AssetAttributeValue] ([DralaDexId]);

GO

CREATE INDEX [IX_AssetAttributeValue_ParentId] ON [AssetAttributeValue] ([ParentId]);

GO

CREATE INDEX [IX_AssetCIType_DescriptionId] ON [AssetCIType] ([DescriptionId]);

GO

CREATE INDEX [IX_AssetCIType_DralaDexId] ON [AssetCIType] ([DralaDexId]);

GO

CREATE INDEX [IX_AssetCIType_FullPathNameId] ON [AssetCIType] ([FullPathNameId]);

GO

CREATE INDEX [IX_AssetCIType_IconFileResourceId] ON [AssetCIType] ([IconFileResourceId]);

GO

CREATE INDEX [IX_AssetCIType_NameId] ON [AssetCIType] ([NameId]);

GO

CREATE INDEX [IX_AssetCIType_ParentId] ON [AssetCIType] ([ParentId]);

GO

CREATE INDEX [IX_AssetCITypeFormAttribute_AssetCITypeId] ON [AssetCITypeFormAttribute] ([AssetCITypeId]);

GO

CREATE INDEX [IX_AssetCITypeFormAttribute_AttributeId] ON [AssetCITypeFormAttribute] ([AttributeId]);

GO

CREATE INDEX [IX_AssetCITypeFormAttribute_DralaDexId] ON [AssetCITypeFormAttribute] ([DralaDexId]);

GO

CREATE INDEX [IX_AssetHistory_AssetId] ON [AssetHistory] ([AssetId]);

GO

CREATE INDEX [IX_AssetHistory_AttributeDefinitionId] ON [AssetHistory] ([AttributeDefinitionId]);

GO

CREATE INDEX [IX_AssetHistory_CreatedById] ON [AssetHistory] ([CreatedById]);

GO

CREATE INDEX [IX_AssetHistory_DralaDexId] ON [AssetHistory] ([DralaDexId]);

GO

CREATE INDEX [IX_AssetHistory_ModifiedById] ON [AssetHistory] ([ModifiedById]);

GO

CREATE INDEX [IX_AssetHistory_RemovedById] ON [AssetHistory] ([RemovedById]);

GO

CREATE INDEX [IX_AssetRelation_AssetId] ON [AssetRelation] ([AssetId]);

GO

CREATE INDEX [IX_AssetRelation_AssetRelationContextId] ON [AssetRelation] ([AssetRelationContextId]);

GO

CREATE INDEX [IX_AssetRelation_DocumentId] ON [AssetRelation] ([DocumentId]);

GO

CREATE INDEX [IX_AssetRelation_DralaDexId] ON [AssetRelation] ([DralaDexId]);

GO

CREATE INDEX [IX_AssetRelation_FileAttachmentId] ON [AssetRelation] ([FileAttachmentId]);

GO

CREATE INDEX [IX_AssetRelation_OrganizationalStructureId] ON [AssetRelation] ([OrganizationalStructureId]);

GO

CREATE INDEX [IX_AssetRelation_OrganizationId] ON [AssetRelation] ([OrganizationId]);

GO

CREATE INDEX [IX_AssetRelation_ParentAssetId] ON [AssetRelation] ([ParentAssetId]);

GO

CREATE INDEX [IX_AssetRelationContext_DralaDexId] ON [AssetRelationContext] ([DralaDexId]);

GO

CREATE INDEX [IX_AssetState_DralaDexId] ON [AssetState] ([DralaDexId]);

GO

CREATE INDEX [IX_AssetState_NameId] ON [AssetState] ([NameId]);

GO

CREATE INDEX [IX_AssetVendor_DralaDexId] ON [AssetVendor] ([DralaDexId]);

GO

CREATE INDEX [IX_AssetVendorModel_DralaDexId] ON [AssetVendorModel] ([DralaDexId]);

GO

CREATE INDEX [IX_AssetVendorModel_VendorId] ON [AssetVendorModel] ([VendorId]);

GO

CREATE INDEX [IX_AttributeDefinition_CIRelationTypeId] ON [AttributeDefinition] ([CIRelationTypeId]);

GO

CREATE INDEX [IX_AttributeDefinition_DictionaryDefinitionId] ON [AttributeDefinition] ([DictionaryDefinitionId]);

GO

CREATE INDEX [IX_AttributeDefinition_DralaDexId] ON [AttributeDefinition] ([DralaDexId]);

GO

CREATE INDEX [IX_AttributeDefinition_LabelId] ON [AttributeDefinition] ([LabelId]);

GO

CREATE INDEX [IX_AuditDetail_AuditTransactionId] ON [AuditDetail] ([AuditTransactionId]);

GO

CREATE INDEX [IX_AuditDetail_DralaDexId] ON [AuditDetail] ([DralaDexId]);

GO

CREATE INDEX [IX_AuditEntryProperties_AuditEntryId] ON [AuditEntryProperties] ([AuditEntryId]);

GO

CREATE INDEX [IX_AuditLogon_DralaDexId] ON [AuditLogon] ([DralaDexId]);

GO

CREATE INDEX [IX_AuditLogon_UserId] ON [AuditLogon] ([UserId]);

GO

CREATE INDEX [IX_AuditTransaction_AuditWebhostRuntimeId] ON [AuditTransaction] ([AuditWebhostRuntimeId]);

GO

CREATE INDEX [IX_AuditTransaction_DralaDexId] ON [AuditTransaction] ([DralaDexId]);

GO

CREATE INDEX [IX_AuditWebhostRuntime_DralaDexId] ON [AuditWebhostRuntime] ([DralaDexId]);

GO

CREATE INDEX [IX_CommunicationChannel_DralaDexId] ON [CommunicationChannel] ([DralaDexId]);

GO

CREATE INDEX [IX_CommunicationChannel_NameId] ON [CommunicationChannel] ([NameId]);

GO

CREATE INDEX [IX_Configuration_ConfigurationGroupId] ON [Configuration] ([ConfigurationGroupId]);

GO

CREATE INDEX [IX_Configuration_DralaDexId] ON [Configuration] ([DralaDexId]);

GO

CREATE INDEX [IX_ConfigurationGroup_DralaDexId] ON [ConfigurationGroup] ([DralaDexId]);

GO

CREATE INDEX [IX_ConfigurationGroup_ParentId] ON [ConfigurationGroup] ([ParentId]);

GO

CREATE INDEX [IX_ConfigurationItem_ArchivingById] ON [ConfigurationItem] ([ArchivingById]);

GO

CREATE INDEX [IX_ConfigurationItem_AssetId] ON [ConfigurationItem] ([AssetId]);

GO

CREATE INDEX [IX_ConfigurationItem_CITypeId] ON [ConfigurationItem] ([CITypeId]);

GO

CREATE INDEX [IX_ConfigurationItem_DocumentId] ON [ConfigurationItem] ([DocumentId]);

GO

CREATE INDEX [IX_ConfigurationItem_DomainControllerId] ON [ConfigurationItem] ([DomainControllerId]);

GO

CREATE INDEX [IX_ConfigurationItem_DralaDexId] ON [ConfigurationItem] ([DralaDexId]);

GO

CREATE INDEX [IX_ConfigurationItem_LicenseId] ON [ConfigurationItem] ([LicenseId]);

GO

CREATE INDEX [IX_ConfigurationItem_LicenseInventoryId] ON [ConfigurationItem] ([LicenseInventoryId]);

GO

CREATE INDEX [IX_ConfigurationItem_LiquidatedById] ON [ConfigurationItem] ([LiquidatedById]);

GO

CREATE INDEX [IX_ConfigurationItem_LocationStructureId] ON [ConfigurationItem] ([LocationStructureId]);

GO

CREATE INDEX [IX_ConfigurationItem_ManagedByPersonId] ON [ConfigurationItem] ([ManagedByPersonId]);

GO

CREATE INDEX [IX_ConfigurationItem_ManagedByUserGroupId] ON [ConfigurationItem] ([ManagedByUserGroupId]);

GO

CREATE INDEX [IX_ConfigurationItem_OrganizationalStructureId] ON [ConfigurationItem] ([OrganizationalStructureId]);

GO

CREATE INDEX [IX_ConfigurationItem_OrganizationId] ON [ConfigurationItem] ([OrganizationId]);

GO

CREATE INDEX [IX_ConfigurationItem_PersonId] ON [ConfigurationItem] ([PersonId]);

GO

CREATE INDEX [IX_ConfigurationItem_RemovedById] ON [ConfigurationItem] ([RemovedById]);

GO

CREATE INDEX [IX_ConfigurationItem_UserGroupId] ON [ConfigurationItem] ([UserGroupId]);

GO

CREATE INDEX [IX_ConfigurationItem_VInfrastructureElementId] ON [ConfigurationItem] ([VInfrastructureElementId]);

GO

CREATE INDEX [IX_ConfigurationItemAttributeValues_DefinitionId] ON [ConfigurationItemAttributeValues] ([DefinitionId]);

GO

CREATE INDEX [IX_ConfigurationItemAttributeValues_DictionaryValueId] ON [ConfigurationItemAttributeValues] ([DictionaryValueId]);

GO

CREATE INDEX [IX_ConfigurationItemAttributeValues_DralaDexId] ON [ConfigurationItemAttributeValues] ([DralaDexId]);

GO

CREATE INDEX [IX_ConfigurationItemAttributeValues_ParentId] ON [ConfigurationItemAttributeValues] ([ParentId]);

GO

CREATE INDEX [IX_ConfigurationItemDiagrams_ConfigurationItemId] ON [ConfigurationItemDiagrams] ([ConfigurationItemId]);

GO

CREATE INDEX [IX_ConfigurationItemDiagrams_DralaDexId] ON [ConfigurationItemDiagrams] ([DralaDexId]);

GO

CREATE INDEX [IX_ConfigurationItemDiagrams_OwnerId] ON [ConfigurationItemDiagrams] ([OwnerId]);

GO

CREATE INDEX [IX_ConfigurationItemHistory_AttributeDefinitionId] ON [ConfigurationItemHistory] ([AttributeDefinitionId]);

GO

CREATE INDEX [IX_ConfigurationItemHistory_ConfigurationItemId] ON [ConfigurationItemHistory] ([ConfigurationItemId]);

GO

CREATE INDEX [IX_ConfigurationItemHistory_CreatedById] ON [ConfigurationItemHistory] ([CreatedById]);

GO

CREATE INDEX [IX_ConfigurationItemHistory_DralaDexId] ON [ConfigurationItemHistory] ([DralaDexId]);

GO

CREATE INDEX [IX_ConfigurationItemHistory_ModifiedById] ON [ConfigurationItemHistory] ([ModifiedById]);

GO

CREATE INDEX [IX_ConfigurationItemHistory_RemovedById] ON [ConfigurationItemHistory] ([RemovedById]);

GO

CREATE INDEX [IX_ConfigurationItemNoteAttachments_ConfigurationItemNoteId] ON [ConfigurationItemNoteAttachments] ([ConfigurationItemNoteId]);

GO

CREATE INDEX [IX_ConfigurationItemNoteAttachments_DralaDexId] ON [ConfigurationItemNoteAttachments] ([DralaDexId]);

GO

CREATE INDEX [IX_ConfigurationItemNoteAttachments_FileResourceId] ON [ConfigurationItemNoteAttachments] ([FileResourceId]);

GO

CREATE INDEX [IX_ConfigurationItemNotes_ConfigurationItemId] ON [ConfigurationItemNotes] ([ConfigurationItemId]);

GO

CREATE INDEX [IX_ConfigurationItemNotes_CreatedByUserId] ON [ConfigurationItemNotes] ([CreatedByUserId]);

GO

CREATE INDEX [IX_ConfigurationItemNotes_DralaDexId] ON [ConfigurationItemNotes] ([DralaDexId]);

GO

CREATE INDEX [IX_ConfigurationItemNotes_UpdatedByUserId] ON [ConfigurationItemNotes] ([UpdatedByUserId]);

GO

CREATE INDEX [IX_ConfigurationItemOrganizationalStructure_ConfigurationItemId] ON [ConfigurationItemOrganizationalStructure] ([ConfigurationItemId]);

GO

CREATE INDEX [IX_ConfigurationItemOrganizationalStructure_DralaDexId] ON [ConfigurationItemOrganizationalStructure] ([DralaDexId]);

GO

CREATE INDEX [IX_ConfigurationItemOrganizationalStructure_OrganizationalStructureId] ON [ConfigurationItemOrganizationalStructure] ([OrganizationalStructureId]);

GO

CREATE INDEX [IX_ConfigurationItemRelation_ChildConfigurationItemId] ON [ConfigurationItemRelation] ([ChildConfigurationItemId]);

GO

CREATE INDEX [IX_ConfigurationItemRelation_ConfigurationItemRelationTypeId] ON [ConfigurationItemRelation] ([ConfigurationItemRelationTypeId]);

GO

CREATE INDEX [IX_ConfigurationItemRelation_CreatedByUserId] ON [ConfigurationItemRelation] ([CreatedByUserId]);

GO

CREATE INDEX [IX_ConfigurationItemRelation_CreatingIssueId] ON [ConfigurationItemRelation] ([CreatingIssueId]);

GO

CREATE INDEX [IX_ConfigurationItemRelation_CreatingIssueRelationId] ON [ConfigurationItemRelation] ([CreatingIssueRelationId]);

GO

CREATE INDEX [IX_ConfigurationItemRelation_RemovingIssueId] ON [ConfigurationItemRelation] ([RemovingIssueId]);

GO

CREATE INDEX [IX_ConfigurationItemRelation_RemovingIssueRelationId] ON [ConfigurationItemRelation] ([RemovingIssueRelationId]);

GO

CREATE INDEX [IX_ConfigurationItemRelation_DralaDexId] ON [ConfigurationItemRelation] ([DralaDexId]);

GO

CREATE INDEX [IX_ConfigurationItemRelation_LocationStructureId] ON [ConfigurationItemRelation] ([LocationStructureId]);

GO

CREATE INDEX [IX_ConfigurationItemRelation_OrganizationalStructureId] ON [ConfigurationItemRelation] ([OrganizationalStructureId]);

GO

CREATE INDEX [IX_ConfigurationItemRelation_ParentConfigurationItemId] ON [ConfigurationItemRelation] ([ParentConfigurationItemId]);

GO

CREATE INDEX [IX_ConfigurationItemRelation_RemovedByUserId] ON [ConfigurationItemRelation] ([RemovedByUserId]);

GO

CREATE INDEX [IX_ConfigurationItemRelation_UpdatedByUserId] ON [ConfigurationItemRelation] ([UpdatedByUserId]);

GO

CREATE INDEX [IX_ConfigurationItemRelationAttributeValue_DefinitionId] ON [ConfigurationItemRelationAttributeValue] ([DefinitionId]);

GO

CREATE INDEX [IX_ConfigurationItemRelationAttributeValue_DictionaryValueId] ON [ConfigurationItemRelationAttributeValue] ([DictionaryValueId]);

GO

CREATE INDEX [IX_ConfigurationItemRelationAttributeValue_DralaDexId] ON [ConfigurationItemRelationAttributeValue] ([DralaDexId]);

GO

CREATE INDEX [IX_ConfigurationItemRelationAttributeValue_ParentId] ON [ConfigurationItemRelationAttributeValue] ([ParentId]);

GO

CREATE INDEX [IX_ConfigurationItemRelationHistory_AttributeDefinitionId] ON [ConfigurationItemRelationHistory] ([AttributeDefinitionId]);

GO

CREATE INDEX [IX_ConfigurationItemRelationHistory_CreatedById] ON [ConfigurationItemRelationHistory] ([CreatedById]);

GO

CREATE INDEX [IX_ConfigurationItemRelationHistory_DralaDexId] ON [ConfigurationItemRelationHistory] ([DralaDexId]);

GO

CREATE INDEX [IX_ConfigurationItemRelationHistory_ModifiedById] ON [ConfigurationItemRelationHistory] ([ModifiedById]);

GO

CREATE INDEX [IX_ConfigurationItemRelationHistory_RelationId] ON [ConfigurationItemRelationHistory] ([RelationId]);

GO

CREATE INDEX [IX_ConfigurationItemRelationHistory_RemovedById] ON [ConfigurationItemRelationHistory] ([RemovedById]);

GO

CREATE INDEX [IX_ConfigurationItemRelationPermit_ChildConfigurationItemTypeId] ON [ConfigurationItemRelationPermit] ([ChildConfigurationItemTypeId]);

GO

CREATE INDEX [IX_ConfigurationItemRelationPermit_ConfigurationItemRelationTypeId] ON [ConfigurationItemRelationPermit] ([ConfigurationItemRelationTypeId]);

GO

CREATE INDEX [IX_ConfigurationItemRelationPermit_DralaDexId] ON [ConfigurationItemRelationPermit] ([DralaDexId]);

GO

CREATE INDEX [IX_ConfigurationItemRelationPermit_ParentConfigurationItemTypeId] ON [ConfigurationItemRelationPermit] ([ParentConfigurationItemTypeId]);

GO

CREATE INDEX [IX_ConfigurationItemRelationType_DralaDexId] ON [ConfigurationItemRelationType] ([DralaDexId]);

GO

CREATE INDEX [IX_ConfigurationItemRelationType_InverseNameId] ON [ConfigurationItemRelationType] ([InverseNameId]);

GO

CREATE INDEX [IX_ConfigurationItemRelationType_NameId] ON [ConfigurationItemRelationType] ([NameId]);

GO

CREATE INDEX [IX_ConfigurationItemRelationTypeAttribute_ConfigurationItemRelationAttributeId] ON [ConfigurationItemRelationTypeAttribute] ([ConfigurationItemRelationAttributeId]);

GO

CREATE INDEX [IX_ConfigurationItemRelationTypeAttribute_ConfigurationItemRelationTypeId] ON [ConfigurationItemRelationTypeAttribute] ([ConfigurationItemRelationTypeId]);

GO

CREATE INDEX [IX_ConfigurationItemRelationTypeAttribute_DralaDexId] ON [ConfigurationItemRelationTypeAttribute] ([DralaDexId]);

GO

CREATE INDEX [IX_ConfigurationItemSchedule_ConfigurationItemId] ON [ConfigurationItemSchedule] ([ConfigurationItemId]);

GO

CREATE INDEX [IX_ConfigurationItemSchedule_DralaDexId] ON [ConfigurationItemSchedule] ([DralaDexId]);

GO

CREATE INDEX [IX_ConfigurationItemSchedule_ScheduleDefinitionId] ON [ConfigurationItemSchedule] ([ScheduleDefinitionId]);

GO

CREATE INDEX [IX_ConfigurationOverride_AgentId] ON [ConfigurationOverride] ([AgentId]);

GO

CREATE INDEX [IX_ConfigurationOverride_DralaDexId] ON [ConfigurationOverride] ([DralaDexId]);

GO

CREATE INDEX [IX_ConfigurationOverride_LocationStructureId] ON [ConfigurationOverride] ([LocationStructureId]);

GO

CREATE INDEX [IX_ConfigurationOverride_OrganizationalStructureId] ON [ConfigurationOverride] ([OrganizationalStructureId]);

GO

CREATE INDEX [IX_ConfigurationOverride_UserId] ON [ConfigurationOverride] ([UserId]);

GO

CREATE INDEX [IX_Contact_DomainControllerId] ON [Contact] ([DomainControllerId]);

GO

CREATE INDEX [IX_Contact_DralaDexId] ON [Contact] ([DralaDexId]);

GO

CREATE INDEX [IX_Contact_RemovedById] ON [Contact] ([RemovedById]);

GO

CREATE INDEX [IX_ContactAttributeValue_DefinitionId] ON [ContactAttributeValue] ([DefinitionId]);

GO

CREATE INDEX [IX_ContactAttributeValue_DictionaryValueId] ON [ContactAttributeValue] ([DictionaryValueId]);

GO

CREATE INDEX [IX_ContactAttributeValue_DralaDexId] ON [ContactAttributeValue] ([DralaDexId]);

GO

CREATE INDEX [IX_ContactAttributeValue_ParentId] ON [ContactAttributeValue] ([ParentId]);

GO

CREATE INDEX [IX_ContactRelation_ContactId] ON [ContactRelation] ([ContactId]);

GO

CREATE INDEX [IX_ContactRelation_DralaDexId] ON [ContactRelation] ([DralaDexId]);

GO

CREATE INDEX [IX_ContactRelation_OrganizationId] ON [ContactRelation] ([OrganizationId]);

GO

CREATE INDEX [IX_ContactRelation_PersonId] ON [ContactRelation] ([PersonId]);

GO

CREATE INDEX [IX_CostCenter_DralaDexId] ON [CostCenter] ([DralaDexId]);

GO

CREATE INDEX [IX_CostCenterAttributeValue_DefinitionId] ON [CostCenterAttributeValue] ([DefinitionId]);

GO

CREATE INDEX [IX_CostCenterAttributeValue_DictionaryValueId] ON [CostCenterAttributeValue] ([DictionaryValueId]);

GO

CREATE INDEX [IX_CostCenterAttributeValue_DralaDexId] ON [CostCenterAttributeValue] ([DralaDexId]);

GO

CREATE INDEX [IX_CostCenterAttributeValue_ParentId] ON [CostCenterAttributeValue] ([ParentId]);

GO

CREATE INDEX [IX_CostCenterRelation_CostCenterId] ON [CostCenterRelation] ([CostCenterId]);

GO

CREATE INDEX [IX_CostCenterRelation_DralaDexId] ON [CostCenterRelation] ([DralaDexId]);

GO

CREATE INDEX [IX_CostCenterRelation_FileAttachmentId] ON [CostCenterRelation] ([FileAttachmentId]);

GO

CREATE INDEX [IX_Credential_DralaDexId] ON [Credential] ([DralaDexId]);

GO

CREATE INDEX [IX_CredentialSNMP_CredentialId] ON [CredentialSNMP] ([CredentialId]);

GO

CREATE INDEX [IX_CredentialSNMP_DralaDexId] ON [CredentialSNMP] ([DralaDexId]);

GO

CREATE INDEX [IX_CredentialWindows_CredentialId] ON [CredentialWindows] ([CredentialId]);

GO

CREATE INDEX [IX_CredentialWindows_DralaDexId] ON [CredentialWindows] ([DralaDexId]);

GO

CREATE INDEX [IX_CRUContractChangeHistory_CRUContractHistoryId] ON [CRUContractChangeHistory] ([CRUContractHistoryId]);

GO

CREATE INDEX [IX_CRUContractChangeHistory_DralaDexId] ON [CRUContractChangeHistory] ([DralaDexId]);

GO

CREATE INDEX [IX_CRUContractHistory_DralaDexId] ON [CRUContractHistory] ([DralaDexId]);

GO

CREATE INDEX [IX_CRUContractPartyHistory_CRUContractHistoryId] ON [CRUContractPartyHistory] ([CRUContractHistoryId]);

GO

CREATE INDEX [IX_CRUContractPartyHistory_DralaDexId] ON [CRUContractPartyHistory] ([DralaDexId]);

GO

CREATE INDEX [IX_Dashboard_DralaDexId] ON [Dashboard] ([DralaDexId]);

GO

CREATE INDEX [IX_Dashboard_UserIdentityId] ON [Dashboard] ([UserIdentityId]);

GO

CREATE INDEX [IX_DashboardIssueCategories_DashboardId] ON [DashboardIssueCategories] ([DashboardId]);

GO

CREATE INDEX [IX_DashboardIssueCategories_DralaDexId] ON [DashboardIssueCategories] ([DralaDexId]);

GO

CREATE INDEX [IX_DashboardIssueCategories_IssueCategoryId] ON [DashboardIssueCategories] ([IssueCategoryId]);

GO

CREATE INDEX [IX_DashboardUserConditionalGroups_DashboardId] ON [DashboardUserConditionalGroups] ([DashboardId]);

GO

CREATE INDEX [IX_DashboardUserConditionalGroups_DralaDexId] ON [DashboardUserConditionalGroups] ([DralaDexId]);

GO

CREATE INDEX [IX_DashboardUserConditionalGroups_UserConditionalGroupId] ON [DashboardUserConditionalGroups] ([UserConditionalGroupId]);

GO

CREATE INDEX [IX_DashboardWidget_DashboardId] ON [DashboardWidget] ([DashboardId]);

GO

CREATE INDEX [IX_DashboardWidget_DefinitionId] ON [DashboardWidget] ([DefinitionId]);

GO

CREATE INDEX [IX_DashboardWidget_DralaDexId] ON [DashboardWidget] ([DralaDexId]);

GO

CREATE INDEX [IX_DatabaseConnection_DralaDexId] ON [DatabaseConnection] ([DralaDexId]);

GO

CREATE INDEX [IX_DataFileImport_DralaDexId] ON [DataFileImport] ([DralaDexId]);

GO

CREATE INDEX [IX_DataFileImport_ImportFileId] ON [DataFileImport] ([ImportFileId]);

GO

CREATE INDEX [IX_DataSeeding_DralaDexId] ON [DataSeeding] ([DralaDexId]);

GO

CREATE INDEX [IX_DataSourceSynchronizationConfig_DralaDexId] ON [DataSourceSynchronizationConfig] ([DralaDexId]);

GO

CREATE INDEX [IX_DataSourceSynchronizationConfig_TaskSchedulerDefinitionId] ON [DataSourceSynchronizationConfig] ([TaskSchedulerDefinitionId]);

GO

CREATE INDEX [IX_DeputyManager_DeputyId] ON [DeputyManager] ([DeputyId]);

GO

CREATE INDEX [IX_DeputyManager_DralaDexId] ON [DeputyManager] ([DralaDexId]);

GO

CREATE INDEX [IX_DeputyManager_ManagerId] ON [DeputyManager] ([ManagerId]);

GO

CREATE INDEX [IX_DictionaryDefinition_DralaDexId] ON [DictionaryDefinition] ([DralaDexId]);

GO

CREATE INDEX [IX_DictionaryValue_DictionaryDefinitionId] ON [DictionaryValue] ([DictionaryDefinitionId]);

GO

CREATE INDEX [IX_DictionaryValue_DralaDexId] ON [DictionaryValue] ([DralaDexId]);

GO

CREATE INDEX [IX_DictionaryValueUserConditionalGroup_DictionaryValueId] ON [DictionaryValueUserConditionalGroup] ([DictionaryValueId]);

GO

CREATE INDEX [IX_DictionaryValueUserConditionalGroup_DralaDexId] ON [DictionaryValueUserConditionalGroup] ([DralaDexId]);

GO

CREATE INDEX [IX_DictionaryValueUserConditionalGroup_UserConditionalGroupId] ON [DictionaryValueUserConditionalGroup] ([UserConditionalGroupId]);

GO

CREATE INDEX [IX_DirectoryServiceSynchronizationConfig_DomainControllerId] ON [DirectoryServiceSynchronizationConfig] ([DomainControllerId]);

GO

CREATE INDEX [IX_DirectoryServiceSynchronizationConfig_DralaDexId] ON [DirectoryServiceSynchronizationConfig] ([DralaDexId]);

GO

CREATE INDEX [IX_DirectoryServiceSynchronizationConfig_OrganizationId] ON [DirectoryServiceSynchronizationConfig] ([OrganizationId]);

GO

CREATE INDEX [IX_DirectoryServiceSynchronizationConfig_TaskSchedulerDefinitionId] ON [DirectoryServiceSynchronizationConfig] ([TaskSchedulerDefinitionId]);

GO

CREATE INDEX [IX_DirectoryServiceSynchronizationLog_DomainControllerId] ON [DirectoryServiceSynchronizationLog] ([DomainControllerId]);

GO

CREATE INDEX [IX_DirectoryServiceSynchronizationLog_DralaDexId] ON [DirectoryServiceSynchronizationLog] ([DralaDexId]);

GO

CREATE INDEX [IX_DirectoryServiceWorkstation_AgentId] ON [DirectoryServiceWorkstation] ([AgentId]);

GO

CREATE INDEX [IX_DirectoryServiceWorkstation_DomainControllerId] ON [DirectoryServiceWorkstation] ([DomainControllerId]);

GO

CREATE INDEX [IX_DirectoryServiceWorkstation_DralaDexId] ON [DirectoryServiceWorkstation] ([DralaDexId]);

GO

CREATE INDEX [IX_DirectoryServiceWorkstation_ManagedById] ON [DirectoryServiceWorkstation] ([ManagedById]);

GO

CREATE INDEX [IX_DirectoryServiceWorkstation_OrganizationalStructureId] ON [DirectoryServiceWorkstation] ([OrganizationalStructureId]);

GO

CREATE INDEX [IX_Document_ContractingOrganizationId] ON [Document] ([ContractingOrganizationId]);

GO

CREATE INDEX [IX_Document_CreatedByUserId] ON [Document] ([CreatedByUserId]);

GO

CREATE INDEX [IX_Document_DocumentStatusId] ON [Document] ([DocumentStatusId]);

GO

CREATE INDEX [IX_Document_DocumentTypeId] ON [Document] ([DocumentTypeId]);

GO

CREATE INDEX [IX_Document_DralaDexId] ON [Document] ([DralaDexId]);

GO

CREATE INDEX [IX_Document_LocationStructureId] ON [Document] ([LocationStructureId]);

GO

CREATE INDEX [IX_Document_OrganizationalStructureId] ON [Document] ([OrganizationalStructureId]);

GO

CREATE INDEX [IX_Document_RecipientId] ON [Document] ([RecipientId]);

GO

CREATE INDEX [IX_Document_RecipientOrganizationId] ON [Document] ([RecipientOrganizationId]);

GO

CREATE INDEX [IX_Document_RemovedByUserId] ON [Document] ([RemovedByUserId]);

GO

CREATE INDEX [IX_Document_SenderId] ON [Document] ([SenderId]);

GO

CREATE INDEX [IX_Document_SenderOrganizationId] ON [Document] ([SenderOrganizationId]);

GO

CREATE INDEX [IX_Document_UpdatedByUserId] ON [Document] ([UpdatedByUserId]);

GO

CREATE INDEX [IX_DocumentAttributeValues_DefinitionId] ON [DocumentAttributeValues] ([DefinitionId]);

GO

CREATE INDEX [IX_DocumentAttributeValues_DictionaryValueId] ON [DocumentAttributeValues] ([DictionaryValueId]);

GO

CREATE INDEX [IX_DocumentAttributeValues_DralaDexId] ON [DocumentAttributeValues] ([DralaDexId]);

GO

CREATE INDEX [IX_DocumentAttributeValues_ParentId] ON [DocumentAttributeValues] ([ParentId]);

GO

CREATE INDEX [IX_DocumentFormDefinition_DocumentTypeId] ON [DocumentFormDefinition] ([DocumentTypeId]);

GO

CREATE INDEX [IX_DocumentFormDefinition_DralaDexId] ON [DocumentFormDefinition] ([DralaDexId]);

GO

CREATE INDEX [IX_DocumentFormDefinition_FormDefinitionId] ON [DocumentFormDefinition] ([FormDefinitionId]);

GO

CREATE INDEX [IX_DocumentHistory_AttributeDefinitionId] ON [DocumentHistory] ([AttributeDefinitionId]);

GO

CREATE INDEX [IX_DocumentHistory_CreatedById] ON [DocumentHistory] ([CreatedById]);

GO

CREATE INDEX [IX_DocumentHistory_DocumentId] ON [DocumentHistory] ([DocumentId]);

GO

CREATE INDEX [IX_DocumentHistory_DralaDexId] ON [DocumentHistory] ([DralaDexId]);

GO

CREATE INDEX [IX_DocumentHistory_ModifiedById] ON [DocumentHistory] ([ModifiedById]);

GO

CREATE INDEX [IX_DocumentHistory_RemovedById] ON [DocumentHistory] ([RemovedById]);

GO

CREATE INDEX [IX_DocumentRelation_ContactId] ON [DocumentRelation] ([ContactId]);

GO

CREATE INDEX [IX_DocumentRelation_CostCenterId] ON [DocumentRelation] ([CostCenterId]);

GO

CREATE INDEX [IX_DocumentRelation_DocumentId] ON [DocumentRelation] ([DocumentId]);

GO

CREATE INDEX [IX_DocumentRelation_DocumentRelationContextId] ON [DocumentRelation] ([DocumentRelationContextId]);

GO

CREATE INDEX [IX_DocumentRelation_DralaDexId] ON [DocumentRelation] ([DralaDexId]);

GO

CREATE INDEX [IX_DocumentRelation_FileAttachmentId] ON [DocumentRelation] ([FileAttachmentId]);

GO

CREATE INDEX [IX_DocumentRelation_OrganizationId] ON [DocumentRelation] ([OrganizationId]);

GO

CREATE INDEX [IX_DocumentRelation_ParentDocumentId] ON [DocumentRelation] ([ParentDocumentId]);

GO

CREATE INDEX [IX_DocumentRelation_PersonId] ON [DocumentRelation] ([PersonId]);

GO

CREATE INDEX [IX_DocumentRelation_ProcessingActivitiesRecordId] ON [DocumentRelation] ([ProcessingActivitiesRecordId]);

GO

CREATE INDEX [IX_DocumentRelation_SLADefinitionId] ON [DocumentRelation] ([SLADefinitionId]);

GO

CREATE INDEX [IX_DocumentRelationContexts_DralaDexId] ON [DocumentRelationContexts] ([DralaDexId]);

GO

CREATE INDEX [IX_DocumentStatus_DralaDexId] ON [DocumentStatus] ([DralaDexId]);

GO

CREATE INDEX [IX_DocumentType_DralaDexId] ON [DocumentType] ([DralaDexId]);

GO

CREATE INDEX [IX_DocumentType_IconFileResourceId] ON [DocumentType] ([IconFileResourceId]);

GO

CREATE INDEX [IX_DomainController_DralaDexId] ON [DomainController] ([DralaDexId]);

GO

CREATE INDEX [IX_EventDefinition_DralaDexId] ON [EventDefinition] ([DralaDexId]);

GO

CREATE INDEX [IX_FileRepository_DralaDexId] ON [FileRepository] ([DralaDexId]);

GO

CREATE INDEX [IX_FileResource_CreatedByUserId] ON [FileResource] ([CreatedByUserId]);

GO

CREATE INDEX [IX_FileResource_DralaDexId] ON [FileResource] ([DralaDexId]);

GO

CREATE INDEX [IX_FileResource_FileRepositoryId] ON [FileResource] ([FileRepositoryId]);

GO

CREATE INDEX [IX_FormAttribute_AttributeId] ON [FormAttribute] ([AttributeId]);

GO

CREATE INDEX [IX_FormAttribute_DralaDexId] ON [FormAttribute] ([DralaDexId]);

GO

CREATE INDEX [IX_FormAttribute_FormAttributeTabId] ON [FormAttribute] ([FormAttributeTabId]);

GO

CREATE INDEX [IX_FormAttribute_FormId] ON [FormAttribute] ([FormId]);

GO

CREATE INDEX [IX_FormAttribute_ParentId] ON [FormAttribute] ([ParentId]);

GO

CREATE INDEX [IX_FormAttribute_SelectViewDefinitionId] ON [FormAttribute] ([SelectViewDefinitionId]);

GO

CREATE INDEX [IX_FormAttributeCondition_DralaDexId] ON [FormAttributeCondition] ([DralaDexId]);

GO

CREATE INDEX [IX_FormAttributeCondition_FormAttributeId] ON [FormAttributeCondition] ([FormAttributeId]);

GO

CREATE INDEX [IX_FormAttributeCondition_LeftOperandAttributeId] ON [FormAttributeCondition] ([LeftOperandAttributeId]);

GO

CREATE INDEX [IX_FormAttributeTab_DralaDexId] ON [FormAttributeTab] ([DralaDexId]);

GO

CREATE INDEX [IX_FormAttributeTab_FormId] ON [FormAttributeTab] ([FormId]);

GO

CREATE INDEX [IX_FormAttributeTab_LabelId] ON [FormAttributeTab] ([LabelId]);

GO

CREATE INDEX [IX_FormDefinition_DralaDexId] ON [FormDefinition] ([DralaDexId]);

GO

CREATE INDEX [IX_FormDefinition_RemovedById] ON [FormDefinition] ([RemovedById]);

GO

CREATE INDEX [IX_FormDefinitionCondition_DralaDexId] ON [FormDefinitionCondition] ([DralaDexId]);

GO

CREATE INDEX [IX_FormDefinitionCondition_FormDefinitionId] ON [FormDefinitionCondition] ([FormDefinitionId]);

GO

CREATE INDEX [IX_GSMModemConfiguration_DralaDexId] ON [GSMModemConfiguration] ([DralaDexId]);

GO

CREATE INDEX [IX_HttpRequestActionQueue_DralaDexId] ON [HttpRequestActionQueue] ([DralaDexId]);

GO

CREATE INDEX [IX_Issue_AssigneeGroupId] ON [Issue] ([AssigneeGroupId]);

GO

CREATE INDEX [IX_Issue_AuthorAgentId] ON [Issue] ([AuthorAgentId]);

GO

CREATE INDEX [IX_Issue_AuthorId] ON [Issue] ([AuthorId]);

GO

CREATE INDEX [IX_Issue_AuthorOrganizationId] ON [Issue] ([AuthorOrganizationId]);

GO

CREATE INDEX [IX_Issue_CommunicationChannelId] ON [Issue] ([CommunicationChannelId]);

GO

CREATE INDEX [IX_Issue_CreatedDate] ON [Issue] ([CreatedDate]);

GO

CREATE INDEX [IX_Issue_DralaDexId] ON [Issue] ([DralaDexId]);

GO

CREATE INDEX [IX_Issue_IssueCategoryId] ON [Issue] ([IssueCategoryId]);

GO

CREATE INDEX [IX_Issue_IssueImpactId] ON [Issue] ([IssueImpactId]);

GO

CREATE INDEX [IX_Issue_IssuePriorityId] ON [Issue] ([IssuePriorityId]);

GO

CREATE INDEX [IX_Issue_IssueStatusId] ON [Issue] ([IssueStatusId]);

GO

CREATE INDEX [IX_Issue_IssueTypeId] ON [Issue] ([IssueTypeId]);

GO

CREATE INDEX [IX_Issue_IssueUrgencyId] ON [Issue] ([IssueUrgencyId]);

GO

CREATE INDEX [IX_Issue_IsTemplate] ON [Issue] ([IsTemplate]);

GO

CREATE INDEX [IX_Issue_JiraIssuePriorityId] ON [Issue] ([JiraIssuePriorityId]);

GO

CREATE INDEX [IX_Issue_JiraIssueStatusId] ON [Issue] ([JiraIssueStatusId]);

GO

CREATE INDEX [IX_Issue_JiraProjectId] ON [Issue] ([JiraProjectId]);

GO

CREATE INDEX [IX_Issue_JiraTransferredById] ON [Issue] ([JiraTransferredById]);

GO

CREATE INDEX [IX_Issue_LastCommentUserIdentityId] ON [Issue] ([LastCommentUserIdentityId]);

GO

CREATE INDEX [IX_Issue_MailBoxConfigurationId] ON [Issue] ([MailBoxConfigurationId]);

GO

CREATE INDEX [IX_Issue_Number] ON [Issue] ([Number]);

GO

CREATE INDEX [IX_Issue_ObserverGroupId] ON [Issue] ([ObserverGroupId]);

GO

CREATE INDEX [IX_Issue_RemovedById] ON [Issue] ([RemovedById]);

GO

CREATE INDEX [IX_Issue_ReporterId] ON [Issue] ([ReporterId]);

GO

CREATE INDEX [IX_Issue_ReporterLocationStructureId] ON [Issue] ([ReporterLocationStructureId]);

GO

CREATE INDEX [IX_Issue_ReporterOrganizationalStructureId] ON [Issue] ([ReporterOrganizationalStructureId]);

GO

CREATE INDEX [IX_Issue_ReporterOrganizationId] ON [Issue] ([ReporterOrganizationId]);

GO

CREATE INDEX [IX_Issue_ReporterUserGroupId] ON [Issue] ([ReporterUserGroupId]);

GO

CREATE INDEX [IX_Issue_ResumedById] ON [Issue] ([ResumedById]);

GO

CREATE INDEX [IX_Issue_ServiceRecipientId] ON [Issue] ([ServiceRecipientId]);

GO

CREATE INDEX [IX_Issue_ServiceRecipientLocationStructureId] ON [Issue] ([ServiceRecipientLocationStructureId]);

GO

CREATE INDEX [IX_Issue_ServiceRecipientOrganizationalStructureId] ON [Issue] ([ServiceRecipientOrganizationalStructureId]);

GO

CREATE INDEX [IX_Issue_UnconfirmedById] ON [Issue] ([UnconfirmedById]);

GO

CREATE INDEX [IX_Issue_UpdatedDate] ON [Issue] ([UpdatedDate]);

GO

CREATE INDEX [IX_Issue_WorkflowFormId] ON [Issue] ([WorkflowFormId]);

GO

CREATE INDEX [IX_Issue_WorkflowId] ON [Issue] ([WorkflowId]);

GO

CREATE INDEX [IX_Issue_WorkflowStageId] ON [Issue] ([WorkflowStageId]);

GO

CREATE INDEX [IX_IssueApproval_AcceptanceFormId] ON [IssueApproval] ([AcceptanceFormId]);

GO

CREATE INDEX [IX_IssueApproval_ApprovalById] ON [IssueApproval] ([ApprovalById]);

GO

CREATE INDEX [IX_IssueApproval_CreatedByUserId] ON [IssueApproval] ([CreatedByUserId]);

GO

CREATE INDEX [IX_IssueApproval_DralaDexId] ON [IssueApproval] ([DralaDexId]);

GO

CREATE INDEX [IX_IssueApproval_IssueCommentId] ON [IssueApproval] ([IssueCommentId]);

GO

CREATE INDEX [IX_IssueApproval_IssueId] ON [IssueApproval] ([IssueId]);

GO

CREATE INDEX [IX_IssueApproval_RejectionFormId] ON [IssueApproval] ([RejectionFormId]);

GO

CREATE INDEX [IX_IssueApproval_SecurityTokenId] ON [IssueApproval] ([SecurityTokenId]);

GO

CREATE INDEX [IX_IssueApproval_WorkflowApprovalId] ON [IssueApproval] ([WorkflowApprovalId]);

GO

CREATE INDEX [IX_IssueApproval_WorkflowStageId] ON [IssueApproval] ([WorkflowStageId]);

GO

CREATE INDEX [IX_IssueApprovalRelation_DralaDexId] ON [IssueApprovalRelation] ([DralaDexId]);

GO

CREATE INDEX [IX_IssueApprovalRelation_IssueApprovalId] ON [IssueApprovalRelation] ([IssueApprovalId]);

GO

CREATE INDEX [IX_IssueApprovalRelation_IssueRelationId] ON [IssueApprovalRelation] ([IssueRelationId]);

GO

CREATE INDEX [IX_IssueAssigneePersonAggregateTime_AssigneeGroupId] ON [IssueAssigneePersonAggregateTime] ([AssigneeGroupId]);

GO

CREATE INDEX [IX_IssueAssigneePersonAggregateTime_AssigneePersonId] ON [IssueAssigneePersonAggregateTime] ([AssigneePersonId]);

GO

CREATE INDEX [IX_IssueAssigneePersonAggregateTime_DralaDexId] ON [IssueAssigneePersonAggregateTime] ([DralaDexId]);

GO

CREATE INDEX [IX_IssueAssigneePersonAggregateTime_IssueId] ON [IssueAssigneePersonAggregateTime] ([IssueId]);

GO

CREATE INDEX [IX_IssueAttributeValue_DefinitionId] ON [IssueAttributeValue] ([DefinitionId]);

GO

CREATE INDEX [IX_IssueAttributeValue_DictionaryValueId] ON [IssueAttributeValue] ([DictionaryValueId]);

GO

CREATE INDEX [IX_IssueAttributeValue_DralaDexId] ON [IssueAttributeValue] ([DralaDexId]);

GO

CREATE INDEX [IX_IssueAttributeValue_ParentId] ON [IssueAttributeValue] ([ParentId]);

GO

CREATE INDEX [IX_IssueCategory_AnnouncementId] ON [IssueCategory] ([AnnouncementId]);

GO

CREATE INDEX [IX_IssueCategory_DescriptionId] ON [IssueCategory] ([DescriptionId]);

GO

CREATE INDEX [IX_IssueCategory_DralaDexId] ON [IssueCategory] ([DralaDexId]);

GO

CREATE INDEX [IX_IssueCategory_FullPathNameId] ON [IssueCategory] ([FullPathNameId]);

GO

CREATE INDEX [IX_IssueCategory_IconFileResourceId] ON [IssueCategory] ([IconFileResourceId]);

GO

CREATE INDEX [IX_IssueCategory_IssueTypeId] ON [IssueCategory] ([IssueTypeId]);

GO

CREATE INDEX [IX_IssueCategory_NameId] ON [IssueCategory] ([NameId]);

GO

CREATE INDEX [IX_IssueCategory_ParentId] ON [IssueCategory] ([ParentId]);

GO

CREATE INDEX [IX_IssueCategory_RemovedById] ON [IssueCategory] ([RemovedById]);

GO

CREATE INDEX [IX_IssueCategoryRelation_DralaDexId] ON [IssueCategoryRelation] ([DralaDexId]);

GO

CREATE INDEX [IX_IssueCategoryRelation_IssueCategoryId] ON [IssueCategoryRelation] ([IssueCategoryId]);

GO

CREATE INDEX [IX_IssueCategoryRelation_IssuePriorityId] ON [IssueCategoryRelation] ([IssuePriorityId]);

GO

CREATE INDEX [IX_IssueCategoryRelation_IssueStatusId] ON [IssueCategoryRelation] ([IssueStatusId]);

GO

CREATE INDEX [IX_IssueCategoryRelation_KnowledgeBaseCategoryId] ON [IssueCategoryRelation] ([KnowledgeBaseCategoryId]);

GO

CREATE INDEX [IX_IssueCategoryRelation_KnowledgeBaseId] ON [IssueCategoryRelation] ([KnowledgeBaseId]);

GO

CREATE INDEX [IX_IssueCategoryRelation_KnowledgeBasePostId] ON [IssueCategoryRelation] ([KnowledgeBasePostId]);

GO

CREATE INDEX [IX_IssueCategoryRelation_TagId] ON [IssueCategoryRelation] ([TagId]);

GO

CREATE INDEX [IX_IssueCategoryUserAccess_DralaDexId] ON [IssueCategoryUserAccess] ([DralaDexId]);

GO

CREATE INDEX [IX_IssueCategoryUserAccess_IssueCategoryId] ON [IssueCategoryUserAccess] ([IssueCategoryId]);

GO

CREATE INDEX [IX_IssueCategoryUserAccess_UserId] ON [IssueCategoryUserAccess] ([UserId]);

GO

CREATE INDEX [IX_IssueCategoryUserAccessQueue_DralaDexId] ON [IssueCategoryUserAccessQueue] ([DralaDexId]);

GO

CREATE INDEX [IX_IssueCategoryUserAccessQueue_UserId] ON [IssueCategoryUserAccessQueue] ([UserId]);

GO

CREATE INDEX [IX_IssueCommentAttachments_DralaDexId] ON [IssueCommentAttachments] ([DralaDexId]);

GO

CREATE INDEX [IX_IssueCommentAttachments_FileResourceId] ON [IssueCommentAttachments] ([FileResourceId]);

GO

CREATE INDEX [IX_IssueCommentAttachments_IssueCommentId] ON [IssueCommentAttachments] ([IssueCommentId]);

GO

CREATE INDEX [IX_IssueCommentMentions_DralaDexId] ON [IssueCommentMentions] ([DralaDexId]);

GO

CREATE INDEX [IX_IssueCommentMentions_IssueCommentId] ON [IssueCommentMentions] ([IssueCommentId]);

GO

CREATE INDEX [IX_IssueCommentMentions_PersonId] ON [IssueCommentMentions] ([PersonId]);

GO

CREATE INDEX [IX_IssueComments_DralaDexId] ON [IssueComments] ([DralaDexId]);

GO

CREATE INDEX [IX_IssueComments_IssueCommentTypeId] ON [IssueComments] ([IssueCommentTypeId]);

GO

CREATE INDEX [IX_IssueComments_IssueId] ON [IssueComments] ([IssueId]);

GO

CREATE INDEX [IX_IssueComments_IssuePriorityId] ON [IssueComments] ([IssuePriorityId]);

GO

CREATE INDEX [IX_IssueComments_IssueStatusId] ON [IssueComments] ([IssueStatusId]);

GO

CREATE INDEX [IX_IssueComments_MailBoxConfigurationId] ON [IssueComments] ([MailBoxConfigurationId]);

GO

CREATE INDEX [IX_IssueComments_UserIdentityId] ON [IssueComments] ([UserIdentityId]);

GO

CREATE INDEX [IX_IssueCommentTemplate_AuthorId] ON [IssueCommentTemplate] ([AuthorId]);

GO

CREATE INDEX [IX_IssueCommentTemplate_DralaDexId] ON [IssueCommentTemplate] ([DralaDexId]);

GO

CREATE INDEX [IX_IssueCommentTemplate_KnowledgeBasePostId] ON [IssueCommentTemplate] ([KnowledgeBasePostId]);

GO

CREATE INDEX [IX_IssueCommentTemplateCondition_DralaDexId] ON [IssueCommentTemplateCondition] ([DralaDexId]);

GO

CREATE INDEX [IX_IssueCommentTemplateCondition_IssueCommentTemplateId] ON [IssueCommentTemplateCondition] ([IssueCommentTemplateId]);

GO

CREATE INDEX [IX_IssueCommentType_DescriptionId] ON [IssueCommentType] ([DescriptionId]);

GO

CREATE INDEX [IX_IssueCommentType_DralaDexId] ON [IssueCommentType] ([DralaDexId]);

GO

CREATE INDEX [IX_IssueCommentType_NameId] ON [IssueCommentType] ([NameId]);

GO

CREATE INDEX [IX_IssueFormDefinition_DralaDexId] ON [IssueFormDefinition] ([DralaDexId]);

GO

CREATE INDEX [IX_IssueFormDefinition_FormDefinitionId] ON [IssueFormDefinition] ([FormDefinitionId]);

GO

CREATE INDEX [IX_IssueFormDefinition_IssueCategoryId] ON [IssueFormDefinition] ([IssueCategoryId]);

GO

CREATE INDEX [IX_IssueFormDefinition_IssueTypeId] ON [IssueFormDefinition] ([IssueTypeId]);

GO

CREATE INDEX [IX_IssueHistory_AttributeDefinitionId] ON [IssueHistory] ([AttributeDefinitionId]);

GO

CREATE INDEX [IX_IssueHistory_CreatedById] ON [IssueHistory] ([CreatedById]);

GO

CREATE INDEX [IX_IssueHistory_DralaDexId] ON [IssueHistory] ([DralaDexId]);

GO

CREATE INDEX [IX_IssueHistory_IssueId] ON [IssueHistory] ([IssueId]);

GO

CREATE INDEX [IX_IssueHistory_ModifiedById] ON [IssueHistory] ([ModifiedById]);

GO

CREATE INDEX [IX_IssueHistory_RemovedById] ON [IssueHistory] ([RemovedById]);

GO

CREATE INDEX [IX_IssueHttpRequestHistory_DralaDexId] ON [IssueHttpRequestHistory] ([DralaDexId]);

GO

CREATE INDEX [IX_IssueHttpRequestHistory_IssueId] ON [IssueHttpRequestHistory] ([IssueId]);

GO

CREATE INDEX [IX_IssueImpact_DralaDexId] ON [IssueImpact] ([DralaDexId]);

GO

CREATE INDEX [IX_IssueImpact_NameId] ON [IssueImpact] ([NameId]);

GO

CREATE INDEX [IX_IssuePreview_DralaDexId] ON [IssuePreview] ([DralaDexId]);

GO

CREATE INDEX [IX_IssuePreview_IssueId] ON [IssuePreview] ([IssueId]);

GO

CREATE INDEX [IX_IssuePreview_UserIdentityId] ON [IssuePreview] ([UserIdentityId]);

GO

CREATE INDEX [IX_IssuePriority_DralaDexId] ON [IssuePriority] ([DralaDexId]);

GO

CREATE INDEX [IX_IssuePriority_NameId] ON [IssuePriority] ([NameId]);

GO

CREATE INDEX [IX_IssuePriorityMatrix_DralaDexId] ON [IssuePriorityMatrix] ([DralaDexId]);

GO

CREATE INDEX [IX_IssuePriorityMatrix_IssueImpactId] ON [IssuePriorityMatrix] ([IssueImpactId]);

GO

CREATE INDEX [IX_IssuePriorityMatrix_IssuePriorityId] ON [IssuePriorityMatrix] ([IssuePriorityId]);

GO

CREATE INDEX [IX_IssuePriorityMatrix_IssueUrgencyId] ON [IssuePriorityMatrix] ([IssueUrgencyId]);

GO

CREATE INDEX [IX_IssueRelation_AbsentPersonId] ON [IssueRelation] ([AbsentPersonId]);

GO

CREATE INDEX [IX_IssueRelation_AssetId] ON [IssueRelation] ([AssetId]);

GO

CREATE INDEX [IX_IssueRelation_AttributeId] ON [IssueRelation] ([AttributeId]);

GO

CREATE INDEX [IX_IssueRelation_ConfigurationItemId] ON [IssueRelation] ([ConfigurationItemId]);

GO

CREATE INDEX [IX_IssueRelation_ContactId] ON [IssueRelation] ([ContactId]);

GO

CREATE INDEX [IX_IssueRelation_CostCenterId] ON [IssueRelation] ([CostCenterId]);

GO

CREATE INDEX [IX_IssueRelation_DocumentId] ON [IssueRelation] ([DocumentId]);

GO

CREATE INDEX [IX_IssueRelation_DralaDexId] ON [IssueRelation] ([DralaDexId]);

GO

CREATE INDEX [IX_IssueRelation_FileAttachmentId] ON [IssueRelation] ([FileAttachmentId]);

GO

CREATE INDEX [IX_IssueRelation_IssueId] ON [IssueRelation] ([IssueId]);

GO

CREATE INDEX [IX_IssueRelation_IssueRelationContextId] ON [IssueRelation] ([IssueRelationContextId]);

GO

CREATE INDEX [IX_IssueRelation_KnowledgeBasePostId] ON [IssueRelation] ([KnowledgeBasePostId]);

GO

CREATE INDEX [IX_IssueRelation_LocationStructureId] ON [IssueRelation] ([LocationStructureId]);

GO

CREATE INDEX [IX_IssueRelation_OrganizationalStructureId] ON [IssueRelation] ([OrganizationalStructureId]);

GO

CREATE INDEX [IX_IssueRelation_OrganizationId] ON [IssueRelation] ([OrganizationId]);

GO

CREATE INDEX [IX_IssueRelation_ParentIssueId] ON [IssueRelation] ([ParentIssueId]);

GO

CREATE INDEX [IX_IssueRelation_PersonId] ON [IssueRelation] ([PersonId]);

GO

CREATE INDEX [IX_IssueRelation_ProductId] ON [IssueRelation] ([ProductId]);

GO

CREATE INDEX [IX_IssueRelation_ProjectId] ON [IssueRelation] ([ProjectId]);

GO

CREATE INDEX [IX_IssueRelation_TaskId] ON [IssueRelation] ([TaskId]);

GO

CREATE INDEX [IX_IssueRelation_WarehouseDocumentId] ON [IssueRelation] ([WarehouseDocumentId]);

GO

CREATE INDEX [IX_IssueRelationAttributeValue_DefinitionId] ON [IssueRelationAttributeValue] ([DefinitionId]);

GO

CREATE INDEX [IX_IssueRelationAttributeValue_DictionaryValueId] ON [IssueRelationAttributeValue] ([DictionaryValueId]);

GO

CREATE INDEX [IX_IssueRelationAttributeValue_DralaDexId] ON [IssueRelationAttributeValue] ([DralaDexId]);

GO

CREATE INDEX [IX_IssueRelationAttributeValue_ParentId] ON [IssueRelationAttributeValue] ([ParentId]);

GO

CREATE INDEX [IX_IssueRelationContext_DralaDexId] ON [IssueRelationContext] ([DralaDexId]);

GO

CREATE INDEX [IX_IssueSLA_DralaDexId] ON [IssueSLA] ([DralaDexId]);

GO

CREATE INDEX [IX_IssueSLA_IssueId] ON [IssueSLA] ([IssueId]);

GO

CREATE INDEX [IX_IssueSLA_SLADefinitionId] ON [IssueSLA] ([SLADefinitionId]);

GO

CREATE INDEX [IX_IssueSLAHistory_DralaDexId] ON [IssueSLAHistory] ([DralaDexId]);

GO

CREATE INDEX [IX_IssueSLAHistory_IssueSLAId] ON [IssueSLAHistory] ([IssueSLAId]);

GO

CREATE INDEX [IX_IssueSolution_DralaDexId] ON [IssueSolution] ([DralaDexId]);

GO

CREATE INDEX [IX_IssueSolution_IssueId] ON [IssueSolution] ([IssueId]);

GO

CREATE INDEX [IX_IssueSolution_KnowledgeBasePostId] ON [IssueSolution] ([KnowledgeBasePostId]);

GO

CREATE INDEX [IX_IssueStatus_DralaDexId] ON [IssueStatus] ([DralaDexId]);

GO

CREATE INDEX [IX_IssueStatus_NameId] ON [IssueStatus] ([NameId]);

GO

CREATE INDEX [IX_IssueStatusAggregationTime_DralaDexId] ON [IssueStatusAggregationTime] ([DralaDexId]);

GO

CREATE INDEX [IX_IssueStatusAggregationTime_IssueId] ON [IssueStatusAggregationTime] ([IssueId]);

GO

CREATE INDEX [IX_IssueStatusAggregationTime_IssueStatusId] ON [IssueStatusAggregationTime] ([IssueStatusId]);

GO

CREATE INDEX [IX_IssueTags_DralaDexId] ON [IssueTags] ([DralaDexId]);

GO

CREATE INDEX [IX_IssueTags_IssueId] ON [IssueTags] ([IssueId]);

GO

CREATE INDEX [IX_IssueTags_TagId] ON [IssueTags] ([TagId]);

GO

CREATE INDEX [IX_IssueTemplate_DralaDexId] ON [IssueTemplate] ([DralaDexId]);

GO

CREATE INDEX [IX_IssueTemplate_IssueId] ON [IssueTemplate] ([IssueId]);

GO

CREATE INDEX [IX_IssueType_DralaDexId] ON [IssueType] ([DralaDexId]);

GO

CREATE INDEX [IX_IssueType_NameId] ON [IssueType] ([NameId]);

GO

CREATE INDEX [IX_IssueTypeStatus_DralaDexId] ON [IssueTypeStatus] ([DralaDexId]);

GO

CREATE INDEX [IX_IssueTypeStatus_IssueStatusId] ON [IssueTypeStatus] ([IssueStatusId]);

GO

CREATE INDEX [IX_IssueTypeStatus_IssueTypeId] ON [IssueTypeStatus] ([IssueTypeId]);

GO

CREATE INDEX [IX_IssueUrgency_DralaDexId] ON [IssueUrgency] ([DralaDexId]);

GO

CREATE INDEX [IX_IssueUrgency_NameId] ON [IssueUrgency] ([NameId]);

GO

CREATE INDEX [IX_IssueUserAccess_DralaDexId] ON [IssueUserAccess] ([DralaDexId]);

GO

CREATE INDEX [IX_IssueUserAccess_IssueId] ON [IssueUserAccess] ([IssueId]);

GO

CREATE INDEX [IX_IssueUserAccess_UserId] ON [IssueUserAccess] ([UserId]);

GO

CREATE INDEX [IX_IssueUserAccessQueue_DralaDexId] ON [IssueUserAccessQueue] ([DralaDexId]);

GO

CREATE INDEX [IX_IssueUserAccessQueue_IssueId] ON [IssueUserAccessQueue] ([IssueId]);

GO

CREATE INDEX [IX_IssueUserAccessQueue_UserId] ON [IssueUserAccessQueue] ([UserId]);

GO

CREATE INDEX [IX_IssueWorkflowForm_DralaDexId] ON [IssueWorkflowForm] ([DralaDexId]);

GO

CREATE INDEX [IX_IssueWorkflowForm_IssueId] ON [IssueWorkflowForm] ([IssueId]);

GO

CREATE INDEX [IX_IssueWorkflowForm_ToBeFillById] ON [IssueWorkflowForm] ([ToBeFillById]);

GO

CREATE INDEX [IX_IssueWorkflowForm_WorkflowFormId] ON [IssueWorkflowForm] ([WorkflowFormId]);

GO

CREATE INDEX [IX_IssueWorkflowForm_WorkflowStageId] ON [IssueWorkflowForm] ([WorkflowStageId]);

GO

CREATE INDEX [IX_IssueWorkflowStageAction_CreatedByUserId] ON [IssueWorkflowStageAction] ([CreatedByUserId]);

GO

CREATE INDEX [IX_IssueWorkflowStageAction_DralaDexId] ON [IssueWorkflowStageAction] ([DralaDexId]);

GO

CREATE INDEX [IX_IssueWorkflowStageAction_IssueId] ON [IssueWorkflowStageAction] ([IssueId]);

GO

CREATE INDEX [IX_IssueWorkflowStageAction_ProcessedByPersonId] ON [IssueWorkflowStageAction] ([ProcessedByPersonId]);

GO

CREATE INDEX [IX_IssueWorkflowStageAction_RemovedByUserId] ON [IssueWorkflowStageAction] ([RemovedByUserId]);

GO

CREATE INDEX [IX_IssueWorkflowStageAction_ToBeProcessByAnyMemberOfUserGroupId] ON [IssueWorkflowStageAction] ([ToBeProcessByAnyMemberOfUserGroupId]);

GO

CREATE INDEX [IX_IssueWorkflowStageAction_ToBeProcessById] ON [IssueWorkflowStageAction] ([ToBeProcessById]);

GO

CREATE INDEX [IX_IssueWorkflowStageAction_UpdatedByUserId] ON [IssueWorkflowStageAction] ([UpdatedByUserId]);

GO

CREATE INDEX [IX_IssueWorkflowStageAction_WorkflowStageActionId] ON [IssueWorkflowStageAction] ([WorkflowStageActionId]);

GO

CREATE INDEX [IX_IssueWorkflowStageAction_WorkflowStageId] ON [IssueWorkflowStageAction] ([WorkflowStageId]);

GO

CREATE INDEX [IX_IssueWorkLogs_DralaDexId] ON [IssueWorkLogs] ([DralaDexId]);

GO

CREATE INDEX [IX_IssueWorkLogs_IssueId] ON [IssueWorkLogs] ([IssueId]);

GO

CREATE INDEX [IX_IssueWorkLogs_PersonId] ON [IssueWorkLogs] ([PersonId]);

GO

CREATE INDEX [IX_IssueWorkLogs_WorklogTypeId] ON [IssueWorkLogs] ([WorklogTypeId]);

GO

CREATE INDEX [IX_JiraIssuePriority_DralaDexId] ON [JiraIssuePriority] ([DralaDexId]);

GO

CREATE INDEX [IX_JiraIssuePriority_NameId] ON [JiraIssuePriority] ([NameId]);

GO

CREATE INDEX [IX_JiraIssueStatus_DralaDexId] ON [JiraIssueStatus] ([DralaDexId]);

GO

CREATE INDEX [IX_JiraIssueStatus_FullPathNameId] ON [JiraIssueStatus] ([FullPathNameId]);

GO

CREATE INDEX [IX_JiraIssueStatus_JiraProjectId] ON [JiraIssueStatus] ([JiraProjectId]);

GO

CREATE INDEX [IX_JiraIssueStatus_NameId] ON [JiraIssueStatus] ([NameId]);

GO

CREATE INDEX [IX_JiraProject_DralaDexId] ON [JiraProject] ([DralaDexId]);

GO

CREATE INDEX [IX_KnowledgeBase_DescriptionId] ON [KnowledgeBase] ([DescriptionId]);

GO

CREATE INDEX [IX_KnowledgeBase_DralaDexId] ON [KnowledgeBase] ([DralaDexId]);

GO

CREATE INDEX [IX_KnowledgeBase_NameId] ON [KnowledgeBase] ([NameId]);

GO

CREATE INDEX [IX_KnowledgeBaseCategory_DescriptionId] ON [KnowledgeBaseCategory] ([DescriptionId]);

GO

CREATE INDEX [IX_KnowledgeBaseCategory_DralaDexId] ON [KnowledgeBaseCategory] ([DralaDexId]);

GO

CREATE INDEX [IX_KnowledgeBaseCategory_KnowledgeBaseId] ON [KnowledgeBaseCategory] ([KnowledgeBaseId]);

GO

CREATE INDEX [IX_KnowledgeBaseCategory_NameId] ON [KnowledgeBaseCategory] ([NameId]);

GO

CREATE INDEX [IX_KnowledgeBaseCategory_ParentId] ON [KnowledgeBaseCategory] ([ParentId]);

GO

CREATE INDEX [IX_KnowledgeBasePost_AuthorId] ON [KnowledgeBasePost] ([AuthorId]);

GO

CREATE INDEX [IX_KnowledgeBasePost_BodyId] ON [KnowledgeBasePost] ([BodyId]);

GO

CREATE INDEX [IX_KnowledgeBasePost_DralaDexId] ON [KnowledgeBasePost] ([DralaDexId]);

GO

CREATE INDEX [IX_KnowledgeBasePost_LastAuthorId] ON [KnowledgeBasePost] ([LastAuthorId]);

GO

CREATE INDEX [IX_KnowledgeBasePost_ParentId] ON [KnowledgeBasePost] ([ParentId]);

GO

CREATE INDEX [IX_KnowledgeBasePost_PostStatusId] ON [KnowledgeBasePost] ([PostStatusId]);

GO

CREATE INDEX [IX_KnowledgeBasePost_SummaryId] ON [KnowledgeBasePost] ([SummaryId]);

GO

CREATE INDEX [IX_KnowledgeBasePost_TitleId] ON [KnowledgeBasePost] ([TitleId]);

GO

CREATE INDEX [IX_KnowledgeBasePostMarking_DralaDexId] ON [KnowledgeBasePostMarking] ([DralaDexId]);

GO

CREATE INDEX [IX_KnowledgeBasePostMarking_KnowledgeBasePostId] ON [KnowledgeBasePostMarking] ([KnowledgeBasePostId]);

GO

CREATE INDEX [IX_KnowledgeBasePostMarking_UserIdentityId] ON [KnowledgeBasePostMarking] ([UserIdentityId]);

GO

CREATE INDEX [IX_KnowledgeBasePostRating_DralaDexId] ON [KnowledgeBasePostRating] ([DralaDexId]);

GO

CREATE INDEX [IX_KnowledgeBasePostRating_KnowledgeBasePostId] ON [KnowledgeBasePostRating] ([KnowledgeBasePostId]);

GO

CREATE INDEX [IX_KnowledgeBasePostRating_UserIdentityId] ON [KnowledgeBasePostRating] ([UserIdentityId]);

GO

CREATE INDEX [IX_KnowledgeBasePostRelation_DralaDexId] ON [KnowledgeBasePostRelation] ([DralaDexId]);

GO

CREATE INDEX [IX_KnowledgeBasePostRelation_FileAttachmentId] ON [KnowledgeBasePostRelation] ([FileAttachmentId]);

GO

CREATE INDEX [IX_KnowledgeBasePostRelation_KnowledgeBaseCategoryId] ON [KnowledgeBasePostRelation] ([KnowledgeBaseCategoryId]);

GO

CREATE INDEX [IX_KnowledgeBasePostRelation_KnowledgeBaseId] ON [KnowledgeBasePostRelation] ([KnowledgeBaseId]);

GO

CREATE INDEX [IX_KnowledgeBasePostRelation_KnowledgeBasePostId] ON [KnowledgeBasePostRelation] ([KnowledgeBasePostId]);

GO

CREATE INDEX [IX_KnowledgeBasePostRelation_KnowledgeBasePostRelationContextId] ON [KnowledgeBasePostRelation] ([KnowledgeBasePostRelationContextId]);

GO

CREATE INDEX [IX_KnowledgeBasePostRelation_PersonId] ON [KnowledgeBasePostRelation] ([PersonId]);

GO

CREATE INDEX [IX_KnowledgeBasePostRelationContext_DralaDexId] ON [KnowledgeBasePostRelationContext] ([DralaDexId]);

GO

CREATE INDEX [IX_KnowledgeBasePostStatus_DralaDexId] ON [KnowledgeBasePostStatus] ([DralaDexId]);

GO

CREATE INDEX [IX_KnowledgeBasePostStatus_NameId] ON [KnowledgeBasePostStatus] ([NameId]);

GO

CREATE INDEX [IX_KnowledgeBasePostTags_DralaDexId] ON [KnowledgeBasePostTags] ([DralaDexId]);

GO

CREATE INDEX [IX_KnowledgeBasePostTags_KnowledgeBasePostId] ON [KnowledgeBasePostTags] ([KnowledgeBasePostId]);

GO

CREATE INDEX [IX_KnowledgeBasePostTags_TagId] ON [KnowledgeBasePostTags] ([TagId]);

GO

CREATE INDEX [IX_KnowledgeBasePostUserConditionalGroup_DralaDexId] ON [KnowledgeBasePostUserConditionalGroup] ([DralaDexId]);

GO

CREATE INDEX [IX_KnowledgeBasePostUserConditionalGroup_KnowledgeBasePostId] ON [KnowledgeBasePostUserConditionalGroup] ([KnowledgeBasePostId]);

GO

CREATE INDEX [IX_KnowledgeBasePostUserConditionalGroup_UserConditionalGroupId] ON [KnowledgeBasePostUserConditionalGroup] ([UserConditionalGroupId]);

GO

CREATE INDEX [IX_License_DralaDexId] ON [License] ([DralaDexId]);

GO

CREATE INDEX [IX_License_LicenseTypeId] ON [License] ([LicenseTypeId]);

GO

CREATE INDEX [IX_License_SoftwareProductId] ON [License] ([SoftwareProductId]);

GO

CREATE INDEX [IX_LicenseInventory_DistributorOrganizationId] ON [LicenseInventory] ([DistributorOrganizationId]);

GO

CREATE INDEX [IX_LicenseInventory_DralaDexId] ON [LicenseInventory] ([DralaDexId]);

GO

CREATE INDEX [IX_LicenseInventory_LicenseTypeId] ON [LicenseInventory] ([LicenseTypeId]);

GO

CREATE INDEX [IX_LicenseInventory_LocationStructureId] ON [LicenseInventory] ([LocationStructureId]);

GO

CREATE INDEX [IX_LicenseInventory_OrganizationalStructureId] ON [LicenseInventory] ([OrganizationalStructureId]);

GO

CREATE INDEX [IX_LicenseInventory_OrganizationId] ON [LicenseInventory] ([OrganizationId]);

GO

CREATE INDEX [IX_LicenseInventory_SoftwareProductId] ON [LicenseInventory] ([SoftwareProductId]);

GO

CREATE INDEX [IX_LicenseInventoryKey_DralaDexId] ON [LicenseInventoryKey] ([DralaDexId]);

GO

CREATE INDEX [IX_LicenseInventoryKey_LicenseInventoryId] ON [LicenseInventoryKey] ([LicenseInventoryId]);

GO

CREATE INDEX [IX_LicenseType_DralaDexId] ON [LicenseType] ([DralaDexId]);

GO

CREATE INDEX [IX_LocationStructure_AgentConfigurationGroupId] ON [LocationStructure] ([AgentConfigurationGroupId]);

GO

CREATE INDEX [IX_LocationStructure_DralaDexId] ON [LocationStructure] ([DralaDexId]);

GO

CREATE INDEX [IX_LocationStructure_LocationStructureTypeId] ON [LocationStructure] ([LocationStructureTypeId]);

GO

CREATE INDEX [IX_LocationStructure_ManagedById] ON [LocationStructure] ([ManagedById]);

GO

CREATE INDEX [IX_LocationStructure_ManagedByUserGroupId] ON [LocationStructure] ([ManagedByUserGroupId]);

GO

CREATE INDEX [IX_LocationStructure_OrganizationId] ON [LocationStructure] ([OrganizationId]);

GO

CREATE INDEX [IX_LocationStructure_ParentId] ON [LocationStructure] ([ParentId]);

GO

CREATE INDEX [IX_LocationStructure_RemovedById] ON [LocationStructure] ([RemovedById]);

GO

CREATE INDEX [IX_LocationStructureType_DralaDexId] ON [LocationStructureType] ([DralaDexId]);

GO

CREATE INDEX [IX_MailBoxConfiguration_DralaDexId] ON [MailBoxConfiguration] ([DralaDexId]);

GO

CREATE INDEX [IX_MailBoxConfiguration_RedirectDroppedIncomingMailsTemplateId] ON [MailBoxConfiguration] ([RedirectDroppedIncomingMailsTemplateId]);

GO

CREATE INDEX [IX_MailBoxConfiguration_RemovedById] ON [MailBoxConfiguration] ([RemovedById]);

GO

CREATE INDEX [IX_MailFilters_DralaDexId] ON [MailFilters] ([DralaDexId]);

GO

CREATE INDEX [IX_MobileDeviceBackup_AgentId] ON [MobileDeviceBackup] ([AgentId]);

GO

CREATE INDEX [IX_MobileDeviceBackup_DralaDexId] ON [MobileDeviceBackup] ([DralaDexId]);

GO

CREATE INDEX [IX_MobileDeviceBackup_FileId] ON [MobileDeviceBackup] ([FileId]);

GO

CREATE INDEX [IX_MobileDeviceBatteryState_DralaDexId] ON [MobileDeviceBatteryState] ([DralaDexId]);

GO

CREATE INDEX [IX_MobileDeviceConnectivity_DralaDexId] ON [MobileDeviceConnectivity] ([DralaDexId]);

GO

CREATE INDEX [IX_MobileDeviceDataTransfer_AgentId] ON [MobileDeviceDataTransfer] ([AgentId]);

GO

CREATE INDEX [IX_MobileDeviceDataTransfer_DralaDexId] ON [MobileDeviceDataTransfer] ([DralaDexId]);

GO

CREATE INDEX [IX_MobileDeviceDataTransfer_UniqueMobileDeviceAppId] ON [MobileDeviceDataTransfer] ([UniqueMobileDeviceAppId]);

GO

CREATE INDEX [IX_MobileDeviceLocation_DralaDexId] ON [MobileDeviceLocation] ([DralaDexId]);

GO

CREATE INDEX [IX_MobileDeviceNotification_AgentId] ON [MobileDeviceNotification] ([AgentId]);

GO

CREATE INDEX [IX_MobileDeviceNotification_DralaDexId] ON [MobileDeviceNotification] ([DralaDexId]);

GO

CREATE INDEX [IX_MobileDevicePolicy_DralaDexId] ON [MobileDevicePolicy] ([DralaDexId]);

GO

CREATE INDEX [IX_MobileDevicePolicyRelation_AgentId] ON [MobileDevicePolicyRelation] ([AgentId]);

GO

CREATE INDEX [IX_MobileDevicePolicyRelation_DralaDexId] ON [MobileDevicePolicyRelation] ([DralaDexId]);

GO

CREATE INDEX [IX_MobileDevicePolicyRelation_MobileDevicePolicyId] ON [MobileDevicePolicyRelation] ([MobileDevicePolicyId]);

GO

CREATE INDEX [IX_MobileDeviceProfile_DralaDexId] ON [MobileDeviceProfile] ([DralaDexId]);

GO

CREATE INDEX [IX_MobileDeviceProfileRelation_AgentId] ON [MobileDeviceProfileRelation] ([AgentId]);

GO

CREATE INDEX [IX_MobileDeviceProfileRelation_DralaDexId] ON [MobileDeviceProfileRelation] ([DralaDexId]);

GO

CREATE INDEX [IX_MobileDeviceProfileRelation_MobileDeviceProfileId] ON [MobileDeviceProfileRelation] ([MobileDeviceProfileId]);

GO

CREATE INDEX [IX_MobileDeviceTask_AgentId] ON [MobileDeviceTask] ([AgentId]);

GO

CREATE INDEX [IX_MobileDeviceTask_DralaDexId] ON [MobileDeviceTask] ([DralaDexId]);

GO

CREATE INDEX [IX_MobileDeviceTask_RequestedById] ON [MobileDeviceTask] ([RequestedById]);

GO

CREATE INDEX [IX_NetworkDefinition_CredentialSnmpId] ON [NetworkDefinition] ([CredentialSnmpId]);

GO

CREATE INDEX [IX_NetworkDefinition_CredentialWindowsId] ON [NetworkDefinition] ([CredentialWindowsId]);

GO

CREATE INDEX [IX_NetworkDefinition_DralaDexId] ON [NetworkDefinition] ([DralaDexId]);

GO

CREATE INDEX [IX_NetworkHost_DralaDexId] ON [NetworkHost] ([DralaDexId]);

GO

CREATE INDEX [IX_NetworkHostInterface_DralaDexId] ON [NetworkHostInterface] ([DralaDexId]);

GO

CREATE INDEX [IX_NetworkHostInterface_NetworkDefinitionEFId] ON [NetworkHostInterface] ([NetworkDefinitionEFId]);

GO

CREATE INDEX [IX_NetworkHostInterface_NetworkHostId] ON [NetworkHostInterface] ([NetworkHostId]);

GO

CREATE INDEX [IX_NetworkHostInterfaceConnectionEFNetworkHostInterfaceEF_HostInterfacesId] ON [NetworkHostInterfaceConnectionEFNetworkHostInterfaceEF] ([HostInterfacesId]);

GO

CREATE INDEX [IX_NetworkScanConfiguration_DralaDexId] ON [NetworkScanConfiguration] ([DralaDexId]);

GO

CREATE INDEX [IX_NetworkScanConfiguration_TaskSchedulerDefinitionId] ON [NetworkScanConfiguration] ([TaskSchedulerDefinitionId]);

GO

CREATE INDEX [IX_NetworkScanLog_DralaDexId] ON [NetworkScanLog] ([DralaDexId]);

GO

CREATE INDEX [IX_NetworkScanLog_NetworkDefinitionId] ON [NetworkScanLog] ([NetworkDefinitionId]);

GO

CREATE INDEX [IX_NotificationQueue_DralaDexId] ON [NotificationQueue] ([DralaDexId]);

GO

CREATE INDEX [IX_NotificationQueue_RecipientId] ON [NotificationQueue] ([RecipientId]);

GO

CREATE INDEX [IX_NotificationTemplate_ContentId] ON [NotificationTemplate] ([ContentId]);

GO

CREATE INDEX [IX_NotificationTemplate_DralaDexId] ON [NotificationTemplate] ([DralaDexId]);

GO

CREATE INDEX [IX_NotificationTemplate_SubjectId] ON [NotificationTemplate] ([SubjectId]);

GO

CREATE INDEX [IX_Organization_DralaDexId] ON [Organization] ([DralaDexId]);

GO

CREATE INDEX [IX_Organization_LogoFileResourceId] ON [Organization] ([LogoFileResourceId]);

GO

CREATE INDEX [IX_Organization_OrganizationTypeId] ON [Organization] ([OrganizationTypeId]);

GO

CREATE INDEX [IX_OrganizationalStructure_AgentConfigurationGroupId] ON [OrganizationalStructure] ([AgentConfigurationGroupId]);

GO

CREATE INDEX [IX_OrganizationalStructure_DomainControllerId] ON [OrganizationalStructure] ([DomainControllerId]);

GO

CREATE INDEX [IX_OrganizationalStructure_DralaDexId] ON [OrganizationalStructure] ([DralaDexId]);

GO

CREATE INDEX [IX_OrganizationalStructure_ManagedById] ON [OrganizationalStructure] ([ManagedById]);

GO

CREATE INDEX [IX_OrganizationalStructure_ManagedByUserGroupId] ON [OrganizationalStructure] ([ManagedByUserGroupId]);

GO

CREATE INDEX [IX_OrganizationalStructure_OrganizationId] ON [OrganizationalStructure] ([OrganizationId]);

GO

CREATE INDEX [IX_OrganizationalStructure_ParentId] ON [OrganizationalStructure] ([ParentId]);

GO

CREATE INDEX [IX_OrganizationalStructure_RemovedById] ON [OrganizationalStructure] ([RemovedById]);

GO

CREATE INDEX [IX_OrganizationalStructureRelation_DralaDexId] ON [OrganizationalStructureRelation] ([DralaDexId]);

GO

CREATE INDEX [IX_OrganizationalStructureRelation_OrganizationalStructureId] ON [OrganizationalStructureRelation] ([OrganizationalStructureId]);

GO

CREATE INDEX [IX_OrganizationalStructureRelation_OrganizationalStructureRelationContextId] ON [OrganizationalStructureRelation] ([OrganizationalStructureRelationContextId]);

GO

CREATE INDEX [IX_OrganizationalStructureRelation_UserGroupId] ON [OrganizationalStructureRelation] ([UserGroupId]);

GO

CREATE INDEX [IX_OrganizationalStructureRelationContext_DralaDexId] ON [OrganizationalStructureRelationContext] ([DralaDexId]);

GO

CREATE INDEX [IX_OrganizationAttributeValue_DefinitionId] ON [OrganizationAttributeValue] ([DefinitionId]);

GO

CREATE INDEX [IX_OrganizationAttributeValue_DictionaryValueId] ON [OrganizationAttributeValue] ([DictionaryValueId]);

GO

CREATE INDEX [IX_OrganizationAttributeValue_DralaDexId] ON [OrganizationAttributeValue] ([DralaDexId]);

GO

CREATE INDEX [IX_OrganizationAttributeValue_ParentId] ON [OrganizationAttributeValue] ([ParentId]);

GO

CREATE INDEX [IX_OrganizationContractBillingRate_DralaDexId] ON [OrganizationContractBillingRate] ([DralaDexId]);

GO

CREATE INDEX [IX_OrganizationPerson_DralaDexId] ON [OrganizationPerson] ([DralaDexId]);

GO

CREATE INDEX [IX_OrganizationPerson_LocationStructureId] ON [OrganizationPerson] ([LocationStructureId]);

GO

CREATE INDEX [IX_OrganizationPerson_ManagerGroupId] ON [OrganizationPerson] ([ManagerGroupId]);

GO

CREATE INDEX [IX_OrganizationPerson_ManagerId] ON [OrganizationPerson] ([ManagerId]);

GO

CREATE INDEX [IX_OrganizationPerson_OrganizationalStructureId] ON [OrganizationPerson] ([OrganizationalStructureId]);

GO

CREATE INDEX [IX_OrganizationPerson_OrganizationId] ON [OrganizationPerson] ([OrganizationId]);

GO

CREATE INDEX [IX_OrganizationPerson_PersonId] ON [OrganizationPerson] ([PersonId]);

GO

CREATE INDEX [IX_OrganizationRelation_CostCenterId] ON [OrganizationRelation] ([CostCenterId]);

GO

CREATE INDEX [IX_OrganizationRelation_DralaDexId] ON [OrganizationRelation] ([DralaDexId]);

GO

CREATE INDEX [IX_OrganizationRelation_OrganizationContractBillingRateId] ON [OrganizationRelation] ([OrganizationContractBillingRateId]);

GO

CREATE INDEX [IX_OrganizationRelation_OrganizationId] ON [OrganizationRelation] ([OrganizationId]);

GO

CREATE INDEX [IX_OrganizationRelation_SLAContractId] ON [OrganizationRelation] ([SLAContractId]);

GO

CREATE INDEX [IX_OrganizationType_DralaDexId] ON [OrganizationType] ([DralaDexId]);

GO

CREATE INDEX [IX_Permission_DralaDexId] ON [Permission] ([DralaDexId]);

GO

CREATE INDEX [IX_Permission_ParentId] ON [Permission] ([ParentId]);

GO

CREATE INDEX [IX_Person_AgentConfigurationGroupId] ON [Person] ([AgentConfigurationGroupId]);

GO

CREATE INDEX [IX_Person_DomainControllerId] ON [Person] ([DomainControllerId]);

GO

CREATE INDEX [IX_Person_DralaDexId] ON [Person] ([DralaDexId]);

GO

CREATE INDEX [IX_Person_PhotoFileResourceId] ON [Person] ([PhotoFileResourceId]);

GO

CREATE INDEX [IX_Person_RemovedById] ON [Person] ([RemovedById]);

GO

CREATE INDEX [IX_PersonAbsence_AbsenceTypeId] ON [PersonAbsence] ([AbsenceTypeId]);

GO

CREATE INDEX [IX_PersonAbsence_DralaDexId] ON [PersonAbsence] ([DralaDexId]);

GO

CREATE INDEX [IX_PersonAbsence_PersonId] ON [PersonAbsence] ([PersonId]);

GO

CREATE INDEX [IX_PersonAbsence_SubstituteId] ON [PersonAbsence] ([SubstituteId]);

GO

CREATE INDEX [IX_PersonAbsenceType_DescriptionId] ON [PersonAbsenceType] ([DescriptionId]);

GO

CREATE INDEX [IX_PersonAbsenceType_DralaDexId] ON [PersonAbsenceType] ([DralaDexId]);

GO

CREATE INDEX [IX_PersonAbsenceType_NameId] ON [PersonAbsenceType] ([NameId]);

GO

CREATE INDEX [IX_PersonAttributeValue_DefinitionId] ON [PersonAttributeValue] ([DefinitionId]);

GO

CREATE INDEX [IX_PersonAttributeValue_DictionaryValueId] ON [PersonAttributeValue] ([DictionaryValueId]);

GO

CREATE INDEX [IX_PersonAttributeValue_DralaDexId] ON [PersonAttributeValue] ([DralaDexId]);

GO

CREATE INDEX [IX_PersonAttributeValue_ParentId] ON [PersonAttributeValue] ([ParentId]);

GO

CREATE INDEX [IX_PersonDuty_DralaDexId] ON [PersonDuty] ([DralaDexId]);

GO

CREATE INDEX [IX_PersonDuty_PersonId] ON [PersonDuty] ([PersonId]);

GO

CREATE INDEX [IX_PersonRelation_DralaDexId] ON [PersonRelation] ([DralaDexId]);

GO

CREATE INDEX [IX_PersonRelation_FileAttachmentId] ON [PersonRelation] ([FileAttachmentId]);

GO

CREATE INDEX [IX_PersonRelation_PersonId] ON [PersonRelation] ([PersonId]);

GO

CREATE INDEX [IX_PhysicalInventory_DralaDexId] ON [PhysicalInventory] ([DralaDexId]);

GO

CREATE INDEX [IX_PhysicalInventoryAssetState_DralaDexId] ON [PhysicalInventoryAssetState] ([DralaDexId]);

GO

CREATE INDEX [IX_PhysicalInventoryAssetState_NameId] ON [PhysicalInventoryAssetState] ([NameId]);

GO

CREATE INDEX [IX_PhysicalInventoryRelation_DralaDexId] ON [PhysicalInventoryRelation] ([DralaDexId]);

GO

CREATE INDEX [IX_PhysicalInventoryRelation_LocationStructureId] ON [PhysicalInventoryRelation] ([LocationStructureId]);

GO

CREATE INDEX [IX_PhysicalInventoryRelation_PhysicalInventoryId] ON [PhysicalInventoryRelation] ([PhysicalInventoryId]);

GO

CREATE INDEX [IX_PhysicalInventorySheetHeader_DralaDexId] ON [PhysicalInventorySheetHeader] ([DralaDexId]);

GO

CREATE INDEX [IX_PhysicalInventorySheetHeader_LocationStructureId] ON [PhysicalInventorySheetHeader] ([LocationStructureId]);

GO

CREATE INDEX [IX_PhysicalInventorySheetHeader_PhysicalInventoryId] ON [PhysicalInventorySheetHeader] ([PhysicalInventoryId]);

GO

CREATE INDEX [IX_PhysicalInventorySheetHeader_PhysicalInventoryTeamDefinitionId] ON [PhysicalInventorySheetHeader] ([PhysicalInventoryTeamDefinitionId]);

GO

CREATE INDEX [IX_PhysicalInventorySheetHeader_WorkerId] ON [PhysicalInventorySheetHeader] ([WorkerId]);

GO

CREATE INDEX [IX_PhysicalInventorySheetItem_AssetId] ON [PhysicalInventorySheetItem] ([AssetId]);

GO

CREATE INDEX [IX_PhysicalInventorySheetItem_AssetLocationStructureId] ON [PhysicalInventorySheetItem] ([AssetLocationStructureId]);

GO

CREATE INDEX [IX_PhysicalInventorySheetItem_AssetTypeId] ON [PhysicalInventorySheetItem] ([AssetTypeId]);

GO

CREATE INDEX [IX_PhysicalInventorySheetItem_DralaDexId] ON [PhysicalInventorySheetItem] ([DralaDexId]);

GO

CREATE INDEX [IX_PhysicalInventorySheetItem_PhysicalInventorySheetHeaderId] ON [PhysicalInventorySheetItem] ([PhysicalInventorySheetHeaderId]);

GO

CREATE INDEX [IX_PhysicalInventoryTeamDefinition_DralaDexId] ON [PhysicalInventoryTeamDefinition] ([DralaDexId]);

GO

CREATE INDEX [IX_PhysicalInventoryTeamWorker_DralaDexId] ON [PhysicalInventoryTeamWorker] ([DralaDexId]);

GO

CREATE INDEX [IX_PhysicalInventoryTeamWorker_PhysicalInventoryTeamDefinitionId] ON [PhysicalInventoryTeamWorker] ([PhysicalInventoryTeamDefinitionId]);

GO

CREATE INDEX [IX_PhysicalInventoryTeamWorker_WorkerId] ON [PhysicalInventoryTeamWorker] ([WorkerId]);

GO

CREATE INDEX [IX_ProcessingActivitiesRecord_DralaDexId] ON [ProcessingActivitiesRecord] ([DralaDexId]);

GO

CREATE INDEX [IX_Product_CreatedByUserId] ON [Product] ([CreatedByUserId]);

GO

CREATE INDEX [IX_Product_DescriptionId] ON [Product] ([DescriptionId]);

GO

CREATE INDEX [IX_Product_DralaDexId] ON [Product] ([DralaDexId]);

GO

CREATE INDEX [IX_Product_ImageFileResourceId] ON [Product] ([ImageFileResourceId]);

GO

CREATE INDEX [IX_Product_NameId] ON [Product] ([NameId]);

GO

CREATE INDEX [IX_Product_ProductTypeId] ON [Product] ([ProductTypeId]);

GO

CREATE INDEX [IX_Product_RemovedByUserId] ON [Product] ([RemovedByUserId]);

GO

CREATE INDEX [IX_Product_TaskTemplateDefinitionId] ON [Product] ([TaskTemplateDefinitionId]);

GO

CREATE INDEX [IX_Product_UpdatedByUserId] ON [Product] ([UpdatedByUserId]);

GO

CREATE INDEX [IX_ProductType_AssetTypeId] ON [ProductType] ([AssetTypeId]);

GO

CREATE INDEX [IX_ProductType_CreatedByUserId] ON [ProductType] ([CreatedByUserId]);

GO

CREATE INDEX [IX_ProductType_DescriptionId] ON [ProductType] ([DescriptionId]);

GO

CREATE INDEX [IX_ProductType_DralaDexId] ON [ProductType] ([DralaDexId]);

GO

CREATE INDEX [IX_ProductType_NameId] ON [ProductType] ([NameId]);

GO

CREATE INDEX [IX_ProductType_RemovedByUserId] ON [ProductType] ([RemovedByUserId]);

GO

CREATE INDEX [IX_ProductType_UpdatedByUserId] ON [ProductType] ([UpdatedByUserId]);

GO

CREATE INDEX [IX_Project_DralaDexId] ON [Project] ([DralaDexId]);

GO

CREATE INDEX [IX_ProtocolDefinition_DralaDexId] ON [ProtocolDefinition] ([DralaDexId]);

GO

CREATE INDEX [IX_ProtocolDefinition_ReportFileId] ON [ProtocolDefinition] ([ReportFileId]);

GO

CREATE INDEX [IX_ProtocolDefinition_VendorReportFileId] ON [ProtocolDefinition] ([VendorReportFileId]);

GO

CREATE INDEX [IX_ProtocolRelation_AssetId] ON [ProtocolRelation] ([AssetId]);

GO

CREATE INDEX [IX_ProtocolRelation_ConfirmationById] ON [ProtocolRelation] ([ConfirmationById]);

GO

CREATE INDEX [IX_ProtocolRelation_DralaDexId] ON [ProtocolRelation] ([DralaDexId]);

GO

CREATE INDEX [IX_ProtocolRelation_FileId] ON [ProtocolRelation] ([FileId]);

GO

CREATE INDEX [IX_ProtocolRelation_IssueId] ON [ProtocolRelation] ([IssueId]);

GO

CREATE INDEX [IX_ProtocolRelation_PersonId] ON [ProtocolRelation] ([PersonId]);

GO

CREATE INDEX [IX_ProtocolRelation_ProtocolDefinitionId] ON [ProtocolRelation] ([ProtocolDefinitionId]);

GO

CREATE INDEX [IX_ReportDefinition_DralaDexId] ON [ReportDefinition] ([DralaDexId]);

GO

CREATE INDEX [IX_ReportDefinition_NameId] ON [ReportDefinition] ([NameId]);

GO

CREATE INDEX [IX_ReportDefinition_ReportDefinitionTypeId] ON [ReportDefinition] ([ReportDefinitionTypeId]);

GO

CREATE INDEX [IX_ReportDefinition_UserIdentityId] ON [ReportDefinition] ([UserIdentityId]);

GO

CREATE INDEX [IX_ReportDefinitionType_DralaDexId] ON [ReportDefinitionType] ([DralaDexId]);

GO

CREATE INDEX [IX_ReportDefinitionType_NameId] ON [ReportDefinitionType] ([NameId]);

GO

CREATE INDEX [IX_Role_DralaDexId] ON [Role] ([DralaDexId]);

GO

CREATE INDEX [IX_RolePermission_DralaDexId] ON [RolePermission] ([DralaDexId]);

GO

CREATE INDEX [IX_RolePermission_PermissionId] ON [RolePermission] ([PermissionId]);

GO

CREATE INDEX [IX_RuleActionDefinition_DralaDexId] ON [RuleActionDefinition] ([DralaDexId]);

GO

CREATE INDEX [IX_RuleActionDefinition_ParentActionId] ON [RuleActionDefinition] ([ParentActionId]);

GO

CREATE INDEX [IX_RuleActionQueue_DralaDexId] ON [RuleActionQueue] ([DralaDexId]);

GO

CREATE INDEX [IX_RuleActionRelation_ActionId] ON [RuleActionRelation] ([ActionId]);

GO

CREATE INDEX [IX_RuleActionRelation_DralaDexId] ON [RuleActionRelation] ([DralaDexId]);

GO

CREATE INDEX [IX_RuleActionRelation_RuleId] ON [RuleActionRelation] ([RuleId]);

GO

CREATE INDEX [IX_RuleActionType_DralaDexId] ON [RuleActionType] ([DralaDexId]);

GO

CREATE INDEX [IX_RuleActionType_NameId] ON [RuleActionType] ([NameId]);

GO

CREATE INDEX [IX_RuleConditionActionRelation_ActionId] ON [RuleConditionActionRelation] ([ActionId]);

GO

CREATE INDEX [IX_RuleConditionActionRelation_ConditionId] ON [RuleConditionActionRelation] ([ConditionId]);

GO

CREATE INDEX [IX_RuleConditionActionRelation_DralaDexId] ON [RuleConditionActionRelation] ([DralaDexId]);

GO

CREATE INDEX [IX_RuleConditionDefinition_ContinueWithCheckIfFalse] ON [RuleConditionDefinition] ([ContinueWithCheckIfFalse]);

GO

CREATE INDEX [IX_RuleConditionDefinition_ContinueWithCheckIfTrue] ON [RuleConditionDefinition] ([ContinueWithCheckIfTrue]);

GO

CREATE INDEX [IX_RuleConditionDefinition_DralaDexId] ON [RuleConditionDefinition] ([DralaDexId]);

GO

CREATE INDEX [IX_RuleConditionDefinition_LeftOperandAttributeId] ON [RuleConditionDefinition] ([LeftOperandAttributeId]);

GO

CREATE INDEX [IX_RuleConditionDefinition_ParentConditionId] ON [RuleConditionDefinition] ([ParentConditionId]);

GO

CREATE INDEX [IX_RuleConditionDefinition_RuleId] ON [RuleConditionDefinition] ([RuleId]);

GO

CREATE INDEX [IX_RuleDefinition_DralaDexId] ON [RuleDefinition] ([DralaDexId]);

GO

CREATE INDEX [IX_RuleDefinition_ScheduleId] ON [RuleDefinition] ([ScheduleId]);

GO

CREATE INDEX [IX_RuleDefinition_StartingConditionId] ON [RuleDefinition] ([StartingConditionId]);

GO

CREATE INDEX [IX_RuleEventRelation_DralaDexId] ON [RuleEventRelation] ([DralaDexId]);

GO

CREATE INDEX [IX_RuleEventRelation_EventId] ON [RuleEventRelation] ([EventId]);

GO

CREATE INDEX [IX_RuleEventRelation_RuleId] ON [RuleEventRelation] ([RuleId]);

GO

CREATE INDEX [IX_ScanARP_DralaDexId] ON [ScanARP] ([DralaDexId]);

GO

CREATE INDEX [IX_ScanARP_ScanSoftwareId] ON [ScanARP] ([ScanSoftwareId]);

GO

CREATE INDEX [IX_ScanARP_UniqueARPId] ON [ScanARP] ([UniqueARPId]);

GO

CREATE INDEX [IX_ScanFile_DralaDexId] ON [ScanFile] ([DralaDexId]);

GO

CREATE INDEX [IX_ScanFile_ScanFileDetailEFId] ON [ScanFile] ([ScanFileDetailEFId]);

GO

CREATE INDEX [IX_ScanFile_UniqueFileEFId] ON [ScanFile] ([UniqueFileEFId]);

GO

CREATE INDEX [IX_ScanFileDetail_DralaDexId] ON [ScanFileDetail] ([DralaDexId]);

GO

CREATE INDEX [IX_ScanFileDetail_ScanFileId] ON [ScanFileDetail] ([ScanFileId]);

GO

CREATE INDEX [IX_ScanFileDetail_UniqueFileId] ON [ScanFileDetail] ([UniqueFileId]);

GO

CREATE INDEX [IX_ScanFileDetail_UniquePathId] ON [ScanFileDetail] ([UniquePathId]);

GO

CREATE INDEX [IX_ScanHardware_AgentId] ON [ScanHardware] ([AgentId]);

GO

CREATE INDEX [IX_ScanHardware_DralaDexId] ON [ScanHardware] ([DralaDexId]);

GO

CREATE INDEX [IX_ScanHardware_NetworkHostId] ON [ScanHardware] ([NetworkHostId]);

GO

CREATE INDEX [IX_ScanMobileDeviceApp_ConductedScanEFId] ON [ScanMobileDeviceApp] ([ConductedScanEFId]);

GO

CREATE INDEX [IX_ScanMobileDeviceApp_DralaDexId] ON [ScanMobileDeviceApp] ([DralaDexId]);

GO

CREATE INDEX [IX_ScanMobileDeviceApp_ScanSoftwareId] ON [ScanMobileDeviceApp] ([ScanSoftwareId]);

GO

CREATE INDEX [IX_ScanMobileDeviceApp_UniqueMobileDeviceAppId] ON [ScanMobileDeviceApp] ([UniqueMobileDeviceAppId]);

GO

CREATE INDEX [IX_ScanMobileDeviceHardware_DralaDexId] ON [ScanMobileDeviceHardware] ([DralaDexId]);

GO

CREATE INDEX [IX_ScanMobileDeviceHardware_ScanHardwareId] ON [ScanMobileDeviceHardware] ([ScanHardwareId]);

GO

CREATE INDEX [IX_ScanMobileDeviceHardwareSIM_AgentId] ON [ScanMobileDeviceHardwareSIM] ([AgentId]);

GO

CREATE INDEX [IX_ScanMobileDeviceHardwareSIM_DralaDexId] ON [ScanMobileDeviceHardwareSIM] ([DralaDexId]);

GO

CREATE INDEX [IX_ScanMobileDeviceSIM_DralaDexId] ON [ScanMobileDeviceSIM] ([DralaDexId]);

GO

CREATE INDEX [IX_ScanMobileDeviceSIM_ScanMobileDeviceHardwareSIMId] ON [ScanMobileDeviceSIM] ([ScanMobileDeviceHardwareSIMId]);

GO

CREATE INDEX [IX_ScanSoftware_AgentId] ON [ScanSoftware] ([AgentId]);

GO

CREATE INDEX [IX_ScanSoftware_DralaDexId] ON [ScanSoftware] ([DralaDexId]);

GO

CREATE INDEX [IX_ScanSoftware_ScanFileDetailEFId] ON [ScanSoftware] ([ScanFileDetailEFId]);

GO

CREATE INDEX [IX_ScanSoftware_ScanFileId] ON [ScanSoftware] ([ScanFileId]);

GO

CREATE INDEX [IX_ScanSoftware_UniqueFileEFId] ON [ScanSoftware] ([UniqueFileEFId]);

GO

CREATE INDEX [IX_ScanWindowsBios_DralaDexId] ON [ScanWindowsBios] ([DralaDexId]);

GO

CREATE INDEX [IX_ScanWindowsBios_ScanWindowsId] ON [ScanWindowsBios] ([ScanWindowsId]);

GO

CREATE INDEX [IX_ScanWindowsDiskDrive_DralaDexId] ON [ScanWindowsDiskDrive] ([DralaDexId]);

GO

CREATE INDEX [IX_ScanWindowsDiskDrive_ScanWindowsId] ON [ScanWindowsDiskDrive] ([ScanWindowsId]);

GO

CREATE INDEX [IX_ScanWindowsMonitor_DralaDexId] ON [ScanWindowsMonitor] ([DralaDexId]);

GO

CREATE INDEX [IX_ScanWindowsMonitor_ScanWindowsId] ON [ScanWindowsMonitor] ([ScanWindowsId]);

GO

CREATE INDEX [IX_ScanWindowsMotherboard_DralaDexId] ON [ScanWindowsMotherboard] ([DralaDexId]);

GO

CREATE INDEX [IX_ScanWindowsMotherboard_ScanWindowsId] ON [ScanWindowsMotherboard] ([ScanWindowsId]);

GO

CREATE INDEX [IX_ScanWindowsNetworkAdapter_DralaDexId] ON [ScanWindowsNetworkAdapter] ([DralaDexId]);

GO

CREATE INDEX [IX_ScanWindowsNetworkAdapter_ScanWindowsId] ON [ScanWindowsNetworkAdapter] ([ScanWindowsId]);

GO

CREATE INDEX [IX_ScanWindowsOperatingSystem_DralaDexId] ON [ScanWindowsOperatingSystem] ([DralaDexId]);

GO

CREATE INDEX [IX_ScanWindowsOperatingSystem_ScanWindowsId] ON [ScanWindowsOperatingSystem] ([ScanWindowsId]);

GO

CREATE INDEX [IX_ScanWindowsPhysicalMemory_DralaDexId] ON [ScanWindowsPhysicalMemory] ([DralaDexId]);

GO

CREATE INDEX [IX_ScanWindowsPhysicalMemory_ScanWindowsId] ON [ScanWindowsPhysicalMemory] ([ScanWindowsId]);

GO

CREATE INDEX [IX_ScanWindowsProcessor_DralaDexId] ON [ScanWindowsProcessor] ([DralaDexId]);

GO

CREATE INDEX [IX_ScanWindowsProcessor_ScanWindowsId] ON [ScanWindowsProcessor] ([ScanWindowsId]);

GO

CREATE INDEX [IX_ScanWindowsUserAccount_DralaDexId] ON [ScanWindowsUserAccount] ([DralaDexId]);

GO

CREATE INDEX [IX_ScanWindowsUserAccount_ScanWindowsId] ON [ScanWindowsUserAccount] ([ScanWindowsId]);

GO

CREATE INDEX [IX_ScanWindowsVideoController_DralaDexId] ON [ScanWindowsVideoController] ([DralaDexId]);

GO

CREATE INDEX [IX_ScanWindowsVideoController_ScanWindowsId] ON [ScanWindowsVideoController] ([ScanWindowsId]);

GO

CREATE INDEX [IX_ScheduleDefinition_DralaDexId] ON [ScheduleDefinition] ([DralaDexId]);

GO

CREATE INDEX [IX_ScheduleDefinitionAssigneeEF_DralaDexId] ON [ScheduleDefinitionAssigneeEF] ([DralaDexId]);

GO

CREATE INDEX [IX_ScheduleDefinitionAssigneeEF_ScheduleDefinitionEFId] ON [ScheduleDefinitionAssigneeEF] ([ScheduleDefinitionEFId]);

GO

CREATE INDEX [IX_ScheduleDefinitionNotificationTemplateEF_DralaDexId] ON [ScheduleDefinitionNotificationTemplateEF] ([DralaDexId]);

GO

CREATE INDEX [IX_ScheduleDefinitionNotificationTemplateEF_ScheduleDefinitionEFId] ON [ScheduleDefinitionNotificationTemplateEF] ([ScheduleDefinitionEFId]);

GO

CREATE INDEX [IX_ScheduleDefinitionNotificationTimingEF_DralaDexId] ON [ScheduleDefinitionNotificationTimingEF] ([DralaDexId]);

GO

CREATE INDEX [IX_ScheduleDefinitionNotificationTimingEF_ScheduleDefinitionEFId] ON [ScheduleDefinitionNotificationTimingEF] ([ScheduleDefinitionEFId]);

GO

CREATE INDEX [IX_ScheduledRuleQueue_DralaDexId] ON [ScheduledRuleQueue] ([DralaDexId]);

GO

CREATE INDEX [IX_ScheduledRuleQueue_RuleId] ON [ScheduledRuleQueue] ([RuleId]);

GO

CREATE INDEX [IX_ScheduleExcludedDay_ScheduleDefinitionId] ON [ScheduleExcludedDay] ([ScheduleDefinitionId]);

GO

CREATE INDEX [IX_SecurityToken_DralaDexId] ON [SecurityToken] ([DralaDexId]);

GO

CREATE INDEX [IX_ServiceCategories_DescriptionId] ON [ServiceCategories] ([DescriptionId]);

GO

CREATE INDEX [IX_ServiceCategories_DralaDexId] ON [ServiceCategories] ([DralaDexId]);

GO

CREATE INDEX [IX_ServiceCategories_FullPathNameId] ON [ServiceCategories] ([FullPathNameId]);

GO

CREATE INDEX [IX_ServiceCategories_NameId] ON [ServiceCategories] ([NameId]);

GO

CREATE INDEX [IX_ServiceCategories_ParentId] ON [ServiceCategories] ([ParentId]);

GO

CREATE INDEX [IX_ServiceCategories_RemovedById] ON [ServiceCategories] ([RemovedById]);

GO

CREATE INDEX [IX_SLACondition_DralaDexId] ON [SLACondition] ([DralaDexId]);

GO

CREATE INDEX [IX_SLACondition_LeftOperandAttributeId] ON [SLACondition] ([LeftOperandAttributeId]);

GO

CREATE INDEX [IX_SLACondition_SLADefinitionId] ON [SLACondition] ([SLADefinitionId]);

GO

CREATE INDEX [IX_SLADefinition_DralaDexId] ON [SLADefinition] ([DralaDexId]);

GO

CREATE INDEX [IX_SLADefinition_ScheduleDefinitionId] ON [SLADefinition] ([ScheduleDefinitionId]);

GO

CREATE INDEX [IX_SoftwareProduct_DralaDexId] ON [SoftwareProduct] ([DralaDexId]);

GO

CREATE INDEX [IX_Tags_DralaDexId] ON [Tags] ([DralaDexId]);

GO

CREATE INDEX [IX_Task_AuthorId] ON [Task] ([AuthorId]);

GO

CREATE INDEX [IX_Task_CompletedById] ON [Task] ([CompletedById]);

GO

CREATE INDEX [IX_Task_DralaDexId] ON [Task] ([DralaDexId]);

GO

CREATE INDEX [IX_TaskSchedulerDefinition_DralaDexId] ON [TaskSchedulerDefinition] ([DralaDexId]);

GO

CREATE INDEX [IX_TaskSchedulerDefinition_RecurenceOptionsId] ON [TaskSchedulerDefinition] ([RecurenceOptionsId]);

GO

CREATE INDEX [IX_TaskTemplate_CreatedById] ON [TaskTemplate] ([CreatedById]);

GO

CREATE INDEX [IX_TaskTemplate_DralaDexId] ON [TaskTemplate] ([DralaDexId]);

GO

CREATE INDEX [IX_TaskTemplateDefinition_DralaDexId] ON [TaskTemplateDefinition] ([DralaDexId]);

GO

CREATE INDEX [IX_TranslationEntry_DralaDexId] ON [TranslationEntry] ([DralaDexId]);

GO

CREATE INDEX [IX_TranslationEntry_TranslationId] ON [TranslationEntry] ([TranslationId]);

GO

CREATE INDEX [IX_Translations_DralaDexId] ON [Translations] ([DralaDexId]);

GO

CREATE INDEX [IX_UIConfiguration_DralaDexId] ON [UIConfiguration] ([DralaDexId]);

GO

CREATE INDEX [IX_UIConfiguration_UIViewDefinitionId] ON [UIConfiguration] ([UIViewDefinitionId]);

GO

CREATE INDEX [IX_UIItemTemplates_DralaDexId] ON [UIItemTemplates] ([DralaDexId]);

GO

CREATE INDEX [IX_UIItemTemplateUIViewDefinitions_DralaDexId] ON [UIItemTemplateUIViewDefinitions] ([DralaDexId]);

GO

CREATE INDEX [IX_UIItemTemplateUIViewDefinitions_UIItemTemplateId] ON [UIItemTemplateUIViewDefinitions] ([UIItemTemplateId]);

GO

CREATE INDEX [IX_UIItemTemplateUIViewDefinitions_UIViewDefinitionId] ON [UIItemTemplateUIViewDefinitions] ([UIViewDefinitionId]);

GO

CREATE INDEX [IX_UIViewDataFilter_DralaDexId] ON [UIViewDataFilter] ([DralaDexId]);

GO

CREATE INDEX [IX_UIViewDataFilter_UIViewDefinitionId] ON [UIViewDataFilter] ([UIViewDefinitionId]);

GO

CREATE INDEX [IX_UIViewDefinition_DralaDexId] ON [UIViewDefinition] ([DralaDexId]);

GO

CREATE INDEX [IX_UIViewDefinitionUserConditionalGroups_DralaDexId] ON [UIViewDefinitionUserConditionalGroups] ([DralaDexId]);

GO

CREATE INDEX [IX_UIViewDefinitionUserConditionalGroups_UIViewDefinitionId] ON [UIViewDefinitionUserConditionalGroups] ([UIViewDefinitionId]);

GO

CREATE INDEX [IX_UIViewDefinitionUserConditionalGroups_UserConditionalGroupId] ON [UIViewDefinitionUserConditionalGroups] ([UserConditionalGroupId]);

GO

CREATE INDEX [IX_UniqueARP_DralaDexId] ON [UniqueARP] ([DralaDexId]);

GO

CREATE INDEX [IX_UniqueFile_DralaDexId] ON [UniqueFile] ([DralaDexId]);

GO

CREATE INDEX [IX_UniqueFile_Hash] ON [UniqueFile] ([Hash] DESC);

GO

CREATE INDEX [IX_UniqueFile_UniquePathEFId] ON [UniqueFile] ([UniquePathEFId]);

GO

CREATE INDEX [IX_UniqueFileEF_Sha256] ON [UniqueFile] ([Sha256] DESC);

GO

CREATE INDEX [IX_UniqueMobileDeviceApp_DralaDexId] ON [UniqueMobileDeviceApp] ([DralaDexId]);

GO

CREATE INDEX [IX_UniquePath_DralaDexId] ON [UniquePath] ([DralaDexId]);

GO

CREATE INDEX [IX_UserConcreteDataAccessGroup_DralaDexId] ON [UserConcreteDataAccessGroup] ([DralaDexId]);

GO

CREATE INDEX [IX_UserConcreteDataAccessGroup_UserConditionalDataAccessGroupId] ON [UserConcreteDataAccessGroup] ([UserConditionalDataAccessGroupId]);

GO

CREATE INDEX [IX_UserConcreteDataAccessGroup_UserIdentityId] ON [UserConcreteDataAccessGroup] ([UserIdentityId]);

GO

CREATE INDEX [IX_UserConcreteDataAccessLevel_DralaDexId] ON [UserConcreteDataAccessLevel] ([DralaDexId]);

GO

CREATE INDEX [IX_UserConcreteDataAccessLevel_UserConditionalDataAccessGroupId] ON [UserConcreteDataAccessLevel] ([UserConditionalDataAccessGroupId]);

GO

CREATE INDEX [IX_UserConcreteDataAccessLevel_UserConditionalGroupId] ON [UserConcreteDataAccessLevel] ([UserConditionalGroupId]);

GO

CREATE INDEX [IX_UserConcreteDataAccessLevel_UserIdentityId] ON [UserConcreteDataAccessLevel] ([UserIdentityId]);

GO

CREATE INDEX [IX_UserConcreteGroup_DralaDexId] ON [UserConcreteGroup] ([DralaDexId]);

GO

CREATE INDEX [IX_UserConcreteGroup_UserConditionalGroupId] ON [UserConcreteGroup] ([UserConditionalGroupId]);

GO

CREATE INDEX [IX_UserConcreteGroup_UserIdentityId] ON [UserConcreteGroup] ([UserIdentityId]);

GO

CREATE INDEX [IX_UserConditionalDataAccessGroup_DralaDexId] ON [UserConditionalDataAccessGroup] ([DralaDexId]);

GO

CREATE INDEX [IX_UserConditionalDataAccessGroup_UserConditionalGroupId] ON [UserConditionalDataAccessGroup] ([UserConditionalGroupId]);

GO

CREATE INDEX [IX_UserConditionalDataAccessLevel_DralaDexId] ON [UserConditionalDataAccessLevel] ([DralaDexId]);

GO

CREATE INDEX [IX_UserConditionalDataAccessLevel_UserConditionalDataAccessGroupId] ON [UserConditionalDataAccessLevel] ([UserConditionalDataAccessGroupId]);

GO

CREATE INDEX [IX_UserConditionalDataAccessLevel_UserConditionalGroupId] ON [UserConditionalDataAccessLevel] ([UserConditionalGroupId]);

GO

CREATE INDEX [IX_UserConditionalGroup_DralaDexId] ON [UserConditionalGroup] ([DralaDexId]);

GO

CREATE INDEX [IX_UserConditionDefinition_DralaDexId] ON [UserConditionDefinition] ([DralaDexId]);

GO

CREATE INDEX [IX_UserConditionDefinition_LeftOperandAttributeId] ON [UserConditionDefinition] ([LeftOperandAttributeId]);

GO

CREATE INDEX [IX_UserConditionDefinition_UserConditionalGroupId] ON [UserConditionDefinition] ([UserConditionalGroupId]);

GO

CREATE INDEX [IX_UserGroup_DefaultRoleId] ON [UserGroup] ([DefaultRoleId]);

GO

CREATE INDEX [IX_UserGroup_DomainControllerId] ON [UserGroup] ([DomainControllerId]);

GO

CREATE INDEX [IX_UserGroup_DralaDexId] ON [UserGroup] ([DralaDexId]);

GO

CREATE INDEX [IX_UserGroup_ManagedByPersonId] ON [UserGroup] ([ManagedByPersonId]);

GO

CREATE INDEX [IX_UserGroup_ManagedByUserGroupId] ON [UserGroup] ([ManagedByUserGroupId]);

GO

CREATE INDEX [IX_UserGroup_OrganizationalStructureId] ON [UserGroup] ([OrganizationalStructureId]);

GO

CREATE INDEX [IX_UserGroupMember_DralaDexId] ON [UserGroupMember] ([DralaDexId]);

GO

CREATE INDEX [IX_UserGroupMember_PersonId] ON [UserGroupMember] ([PersonId]);

GO

CREATE INDEX [IX_UserGroupMember_UserGroupId] ON [UserGroupMember] ([UserGroupId]);

GO

CREATE INDEX [IX_UserIdentity_DralaDexId] ON [UserIdentity] ([DralaDexId]);

GO

CREATE INDEX [IX_UserIdentity_LogoFileResourceId] ON [UserIdentity] ([LogoFileResourceId]);

GO

CREATE INDEX [IX_UserIdentity_PersonId] ON [UserIdentity] ([PersonId]);

GO

CREATE INDEX [IX_UserIdentity_RemovedById] ON [UserIdentity] ([RemovedById]);

GO

CREATE INDEX [IX_UserIdentityLogin_DralaDexId] ON [UserIdentityLogin] ([DralaDexId]);

GO

CREATE INDEX [IX_UserIdentityLogin_UserIdentityId] ON [UserIdentityLogin] ([UserIdentityId]);

GO

CREATE INDEX [IX_UserIdentityLogin_UserLoginId] ON [UserIdentityLogin] ([UserLoginId]);

GO

CREATE INDEX [IX_UserIdentityRole_DralaDexId] ON [UserIdentityRole] ([DralaDexId]);

GO

CREATE INDEX [IX_UserIdentityRole_RoleId] ON [UserIdentityRole] ([RoleId]);

GO

CREATE INDEX [IX_UserLogin_DefaultUserIdentityId] ON [UserLogin] ([DefaultUserIdentityId]);

GO

CREATE INDEX [IX_UserLogin_DomainControllerId] ON [UserLogin] ([DomainControllerId]);

GO

CREATE INDEX [IX_UserLogin_DralaDexId] ON [UserLogin] ([DralaDexId]);

GO

CREATE INDEX [IX_UserLogin_RemovedById] ON [UserLogin] ([RemovedById]);

GO

CREATE INDEX [IX_VCustomAttribute_DralaDexId] ON [VCustomAttribute] ([DralaDexId]);

GO

CREATE INDEX [IX_VDataStore_DralaDexId] ON [VDataStore] ([DralaDexId]);

GO

CREATE INDEX [IX_VInfrastructureElement_DralaDexId] ON [VInfrastructureElement] ([DralaDexId]);

GO

CREATE INDEX [IX_VInfrastructureElement_ParentId] ON [VInfrastructureElement] ([ParentId]);

GO

CREATE INDEX [IX_VInfrastructureElementCustomAttributeValue_DralaDexId] ON [VInfrastructureElementCustomAttributeValue] ([DralaDexId]);

GO

CREATE INDEX [IX_VInfrastructureElementCustomAttributeValue_VCustomAttributeId] ON [VInfrastructureElementCustomAttributeValue] ([VCustomAttributeId]);

GO

CREATE INDEX [IX_VInfrastructureElementCustomAttributeValue_VInfrastructureElementId] ON [VInfrastructureElementCustomAttributeValue] ([VInfrastructureElementId]);

GO

CREATE INDEX [IX_VInfrastructureElementDataStore_DralaDexId] ON [VInfrastructureElementDataStore] ([DralaDexId]);

GO

CREATE INDEX [IX_VInfrastructureElementDataStore_VDataStoreId] ON [VInfrastructureElementDataStore] ([VDataStoreId]);

GO

CREATE INDEX [IX_VInfrastructureElementDataStore_VInfrastructureElementId] ON [VInfrastructureElementDataStore] ([VInfrastructureElementId]);

GO

CREATE INDEX [IX_VInfrastructureElementNetwork_DralaDexId] ON [VInfrastructureElementNetwork] ([DralaDexId]);

GO

CREATE INDEX [IX_VInfrastructureElementNetwork_VInfrastructureElementId] ON [VInfrastructureElementNetwork] ([VInfrastructureElementId]);

GO

CREATE INDEX [IX_VInfrastructureElementNetwork_VNetworkId] ON [VInfrastructureElementNetwork] ([VNetworkId]);

GO

CREATE INDEX [IX_VInfrastructureElementResourcesUsage_DralaDexId] ON [VInfrastructureElementResourcesUsage] ([DralaDexId]);

GO

CREATE INDEX [IX_VInfrastructureElementResourcesUsage_VInfrastructureElementId] ON [VInfrastructureElementResourcesUsage] ([VInfrastructureElementId]);

GO

CREATE INDEX [IX_VInfrastructureElementTag_DralaDexId] ON [VInfrastructureElementTag] ([DralaDexId]);

GO

CREATE INDEX [IX_VInfrastructureElementTag_VCategoryId] ON [VInfrastructureElementTag] ([VCategoryId]);

GO

CREATE INDEX [IX_VInfrastructureElementTagCategory_DralaDexId] ON [VInfrastructureElementTagCategory] ([DralaDexId]);

GO

CREATE INDEX [IX_VInfrastructureElementTagRelation_DralaDexId] ON [VInfrastructureElementTagRelation] ([DralaDexId]);

GO

CREATE INDEX [IX_VInfrastructureElementTagRelation_VInfrastructureElementId] ON [VInfrastructureElementTagRelation] ([VInfrastructureElementId]);

GO

CREATE INDEX [IX_VInfrastructureElementTagRelation_VTagId] ON [VInfrastructureElementTagRelation] ([VTagId]);

GO

CREATE INDEX [IX_VNetwork_DralaDexId] ON [VNetwork] ([DralaDexId]);

GO

CREATE INDEX [IX_Warehouse_CreatedByUserId] ON [Warehouse] ([CreatedByUserId]);

GO

CREATE INDEX [IX_Warehouse_DescriptionId] ON [Warehouse] ([DescriptionId]);

GO

CREATE INDEX [IX_Warehouse_DralaDexId] ON [Warehouse] ([DralaDexId]);

GO

CREATE INDEX [IX_Warehouse_NameId] ON [Warehouse] ([NameId]);

GO

CREATE INDEX [IX_Warehouse_RemovedByUserId] ON [Warehouse] ([RemovedByUserId]);

GO

CREATE INDEX [IX_Warehouse_UpdatedByUserId] ON [Warehouse] ([UpdatedByUserId]);

GO

CREATE INDEX [IX_WarehouseDocument_ApprovedByUserId] ON [WarehouseDocument] ([ApprovedByUserId]);

GO

CREATE INDEX [IX_WarehouseDocument_CreatedByUserId] ON [WarehouseDocument] ([CreatedByUserId]);

GO

CREATE INDEX [IX_WarehouseDocument_DelivererId] ON [WarehouseDocument] ([DelivererId]);

GO

CREATE INDEX [IX_WarehouseDocument_DralaDexId] ON [WarehouseDocument] ([DralaDexId]);

GO

CREATE INDEX [IX_WarehouseDocument_IssueId] ON [WarehouseDocument] ([IssueId]);

GO

CREATE INDEX [IX_WarehouseDocument_RecipientId] ON [WarehouseDocument] ([RecipientId]);

GO

CREATE INDEX [IX_WarehouseDocument_RemovedByUserId] ON [WarehouseDocument] ([RemovedByUserId]);

GO

CREATE INDEX [IX_WarehouseDocument_SupplierId] ON [WarehouseDocument] ([SupplierId]);

GO

CREATE INDEX [IX_WarehouseDocument_TargetWarehouseId] ON [WarehouseDocument] ([TargetWarehouseId]);

GO

CREATE INDEX [IX_WarehouseDocument_UpdatedByUserId] ON [WarehouseDocument] ([UpdatedByUserId]);

GO

CREATE INDEX [IX_WarehouseDocument_WarehouseId] ON [WarehouseDocument] ([WarehouseId]);

GO

CREATE INDEX [IX_WarehouseDocumentItem_CreatedByUserId] ON [WarehouseDocumentItem] ([CreatedByUserId]);

GO

CREATE INDEX [IX_WarehouseDocumentItem_DralaDexId] ON [WarehouseDocumentItem] ([DralaDexId]);

GO

CREATE INDEX [IX_WarehouseDocumentItem_ProductId] ON [WarehouseDocumentItem] ([ProductId]);

GO

CREATE INDEX [IX_WarehouseDocumentItem_RemovedByUserId] ON [WarehouseDocumentItem] ([RemovedByUserId]);

GO

CREATE INDEX [IX_WarehouseDocumentItem_TargetWarehouseInventoryLocationId] ON [WarehouseDocumentItem] ([TargetWarehouseInventoryLocationId]);

GO

CREATE INDEX [IX_WarehouseDocumentItem_UpdatedByUserId] ON [WarehouseDocumentItem] ([UpdatedByUserId]);

GO

CREATE INDEX [IX_WarehouseDocumentItem_WarehouseDocumentId] ON [WarehouseDocumentItem] ([WarehouseDocumentId]);

GO

CREATE INDEX [IX_WarehouseDocumentItem_WarehouseInventoryId] ON [WarehouseDocumentItem] ([WarehouseInventoryId]);

GO

CREATE INDEX [IX_WarehouseDocumentItem_WarehouseInventoryLocationId] ON [WarehouseDocumentItem] ([WarehouseInventoryLocationId]);

GO

CREATE INDEX [IX_WarehouseInventory_CreatedByUserId] ON [WarehouseInventory] ([CreatedByUserId]);

GO

CREATE INDEX [IX_WarehouseInventory_DralaDexId] ON [WarehouseInventory] ([DralaDexId]);

GO

CREATE INDEX [IX_WarehouseInventory_ProductId] ON [WarehouseInventory] ([ProductId]);

GO

CREATE INDEX [IX_WarehouseInventory_RemovedByUserId] ON [WarehouseInventory] ([RemovedByUserId]);

GO

CREATE INDEX [IX_WarehouseInventory_UpdatedByUserId] ON [WarehouseInventory] ([UpdatedByUserId]);

GO

CREATE INDEX [IX_WarehouseInventory_WarehouseId] ON [WarehouseInventory] ([WarehouseId]);

GO

CREATE INDEX [IX_WarehouseInventoryHistory_CreatedByUserId] ON [WarehouseInventoryHistory] ([CreatedByUserId]);

GO

CREATE INDEX [IX_WarehouseInventoryHistory_DralaDexId] ON [WarehouseInventoryHistory] ([DralaDexId]);

GO

CREATE INDEX [IX_WarehouseInventoryHistory_ProductId] ON [WarehouseInventoryHistory] ([ProductId]);

GO

CREATE INDEX [IX_WarehouseInventoryHistory_UpdatedByUserId] ON [WarehouseInventoryHistory] ([UpdatedByUserId]);

GO

CREATE INDEX [IX_WarehouseInventoryHistory_WarehouseId] ON [WarehouseInventoryHistory] ([WarehouseId]);

GO

CREATE INDEX [IX_WarehouseInventoryHistory_WarehouseInventoryId] ON [WarehouseInventoryHistory] ([WarehouseInventoryId]);

GO

CREATE INDEX [IX_WarehouseInventoryLocation_CreatedByUserId] ON [WarehouseInventoryLocation] ([CreatedByUserId]);

GO

CREATE INDEX [IX_WarehouseInventoryLocation_DralaDexId] ON [WarehouseInventoryLocation] ([DralaDexId]);

GO

CREATE INDEX [IX_WarehouseInventoryLocation_ParentId] ON [WarehouseInventoryLocation] ([ParentId]);

GO

CREATE INDEX [IX_WarehouseInventoryLocation_RemovedByUserId] ON [WarehouseInventoryLocation] ([RemovedByUserId]);

GO

CREATE INDEX [IX_WarehouseInventoryLocation_UpdatedByUserId] ON [WarehouseInventoryLocation] ([UpdatedByUserId]);

GO

CREATE INDEX [IX_WarehouseInventoryLocation_WarehouseId] ON [WarehouseInventoryLocation] ([WarehouseId]);

GO

CREATE INDEX [IX_WarehouseInventoryMovement_CreatedByUserId] ON [WarehouseInventoryMovement] ([CreatedByUserId]);

GO

CREATE INDEX [IX_WarehouseInventoryMovement_DralaDexId] ON [WarehouseInventoryMovement] ([DralaDexId]);

GO

CREATE INDEX [IX_WarehouseInventoryMovement_ProductId] ON [WarehouseInventoryMovement] ([ProductId]);

GO

CREATE INDEX [IX_WarehouseInventoryMovement_UpdatedByUserId] ON [WarehouseInventoryMovement] ([UpdatedByUserId]);

GO

CREATE INDEX [IX_WarehouseInventoryMovement_WarehouseDocumentItemId] ON [WarehouseInventoryMovement] ([WarehouseDocumentItemId]);

GO

CREATE INDEX [IX_WarehouseInventoryMovement_WarehouseId] ON [WarehouseInventoryMovement] ([WarehouseId]);

GO

CREATE INDEX [IX_WarehouseInventoryRelation_CreatedByUserId] ON [WarehouseInventoryRelation] ([CreatedByUserId]);

GO

CREATE INDEX [IX_WarehouseInventoryRelation_DralaDexId] ON [WarehouseInventoryRelation] ([DralaDexId]);

GO

CREATE INDEX [IX_WarehouseInventoryRelation_RemovedByUserId] ON [WarehouseInventoryRelation] ([RemovedByUserId]);

GO

CREATE INDEX [IX_WarehouseInventoryRelation_UpdatedByUserId] ON [WarehouseInventoryRelation] ([UpdatedByUserId]);

GO

CREATE INDEX [IX_WarehouseInventoryRelation_WarehouseInventoryId] ON [WarehouseInventoryRelation] ([WarehouseInventoryId]);

GO

CREATE INDEX [IX_WarehouseInventoryRelation_WarehouseInventoryLocationId] ON [WarehouseInventoryRelation] ([WarehouseInventoryLocationId]);

GO

CREATE INDEX [IX_WidgetDefinition_DralaDexId] ON [WidgetDefinition] ([DralaDexId]);

GO

CREATE INDEX [IX_WidgetDefinition_TitleId] ON [WidgetDefinition] ([TitleId]);

GO

CREATE INDEX [IX_Workflow_DralaDexId] ON [Workflow] ([DralaDexId]);

GO

CREATE INDEX [IX_WorkflowApproval_DralaDexId] ON [WorkflowApproval] ([DralaDexId]);

GO

CREATE INDEX [IX_WorkflowCondition_DralaDexId] ON [WorkflowCondition] ([DralaDexId]);

GO

CREATE INDEX [IX_WorkflowCondition_LeftOperandAttributeId] ON [WorkflowCondition] ([LeftOperandAttributeId]);

GO

CREATE INDEX [IX_WorkflowCondition_WorkflowId] ON [WorkflowCondition] ([WorkflowId]);

GO

CREATE INDEX [IX_WorkflowConditionCheckQueue_DralaDexId] ON [WorkflowConditionCheckQueue] ([DralaDexId]);

GO

CREATE INDEX [IX_WorkflowConditionCheckQueue_IssueId] ON [WorkflowConditionCheckQueue] ([IssueId]);

GO

CREATE INDEX [IX_WorkflowConditionCheckQueue_WorkflowConditionId] ON [WorkflowConditionCheckQueue] ([WorkflowConditionId]);

GO

CREATE INDEX [IX_WorkflowConditionCheckQueue_WorkflowNodeId] ON [WorkflowConditionCheckQueue] ([WorkflowNodeId]);

GO

CREATE INDEX [IX_WorkflowForm_DralaDexId] ON [WorkflowForm] ([DralaDexId]);

GO

CREATE INDEX [IX_WorkflowForm_FormDefinitionId] ON [WorkflowForm] ([FormDefinitionId]);

GO

CREATE INDEX [IX_WorkflowHistory_ApprovedOrRejectedById] ON [WorkflowHistory] ([ApprovedOrRejectedById]);

GO

CREATE INDEX [IX_WorkflowHistory_DralaDexId] ON [WorkflowHistory] ([DralaDexId]);

GO

CREATE INDEX [IX_WorkflowHistory_IssueId] ON [WorkflowHistory] ([IssueId]);

GO

CREATE INDEX [IX_WorkflowHistory_NodeId] ON [WorkflowHistory] ([NodeId]);

GO

CREATE INDEX [IX_WorkflowHistory_PreviousNodeId] ON [WorkflowHistory] ([PreviousNodeId]);

GO

CREATE INDEX [IX_WorkflowHistory_StageActionId] ON [WorkflowHistory] ([StageActionId]);

GO

CREATE INDEX [IX_WorkflowHistory_StageId] ON [WorkflowHistory] ([StageId]);

GO

CREATE INDEX [IX_WorkflowHistory_WorkflowId] ON [WorkflowHistory] ([WorkflowId]);

GO

CREATE INDEX [IX_WorkflowNode_ApprovalId] ON [WorkflowNode] ([ApprovalId]);

GO

CREATE INDEX [IX_WorkflowNode_ConditionId] ON [WorkflowNode] ([ConditionId]);

GO

CREATE INDEX [IX_WorkflowNode_DralaDexId] ON [WorkflowNode] ([DralaDexId]);

GO

CREATE INDEX [IX_WorkflowNode_FormId] ON [WorkflowNode] ([FormId]);

GO

CREATE INDEX [IX_WorkflowNode_RemovedById] ON [WorkflowNode] ([RemovedById]);

GO

CREATE INDEX [IX_WorkflowNode_RuleActionId] ON [WorkflowNode] ([RuleActionId]);

GO

CREATE INDEX [IX_WorkflowNode_StageActionId] ON [WorkflowNode] ([StageActionId]);

GO

CREATE INDEX [IX_WorkflowNode_StageId] ON [WorkflowNode] ([StageId]);

GO

CREATE INDEX [IX_WorkflowNode_WorkflowId] ON [WorkflowNode] ([WorkflowId]);

GO

CREATE INDEX [IX_WorkflowNodeConnection_ChildNodeId] ON [WorkflowNodeConnection] ([ChildNodeId]);

GO

CREATE INDEX [IX_WorkflowNodeConnection_DralaDexId] ON [WorkflowNodeConnection] ([DralaDexId]);

GO

CREATE INDEX [IX_WorkflowNodeConnection_ParentNodeId] ON [WorkflowNodeConnection] ([ParentNodeId]);

GO

CREATE INDEX [IX_WorkflowStage_DralaDexId] ON [WorkflowStage] ([DralaDexId]);

GO

CREATE INDEX [IX_WorkflowStageAction_DralaDexId] ON [WorkflowStageAction] ([DralaDexId]);

GO

CREATE INDEX [IX_WorklogTypes_DralaDexId] ON [WorklogTypes] ([DralaDexId]);

GO

CREATE INDEX [IX_WorklogTypes_FullPathNameId] ON [WorklogTypes] ([FullPathNameId]);

GO

CREATE INDEX [IX_WorklogTypes_NameId] ON [WorklogTypes] ([NameId]);

GO

CREATE INDEX [IX_WorklogTypes_ParentId] ON [WorklogTypes] ([ParentId]);

GO

CREATE INDEX [IX_IssueCategoryUserAccess_IssueCategoryId_UserId] ON [IssueCategoryUserAccess] ([IssueCategoryId], [UserId]);

GO

ALTER TABLE [AuditEntryProperties] ADD CONSTRAINT [FK_AuditEntryProperties_AuditEntries_AuditEntryId] FOREIGN KEY ([AuditEntryId]) REFERENCES [AuditEntries] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [AgentConditionalGroup] ADD CONSTRAINT [FK_AgentConditionalGroup_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [AgentType] ADD CONSTRAINT [FK_AgentType_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [AIPromptDefinition] ADD CONSTRAINT [FK_AIPromptDefinition_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [AssetRelationContext] ADD CONSTRAINT [FK_AssetRelationContext_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [AssetVendor] ADD CONSTRAINT [FK_AssetVendor_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [AuditWebhostRuntime] ADD CONSTRAINT [FK_AuditWebhostRuntime_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ConfigurationGroup] ADD CONSTRAINT [FK_ConfigurationGroup_ConfigurationGroup_ParentId] FOREIGN KEY ([ParentId]) REFERENCES [ConfigurationGroup] ([Id]);

GO

ALTER TABLE [ConfigurationGroup] ADD CONSTRAINT [FK_ConfigurationGroup_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [CostCenter] ADD CONSTRAINT [FK_CostCenter_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [Credential] ADD CONSTRAINT [FK_Credential_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [DatabaseConnection] ADD CONSTRAINT [FK_DatabaseConnection_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [DataSeeding] ADD CONSTRAINT [FK_DataSeeding_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [DictionaryDefinition] ADD CONSTRAINT [FK_DictionaryDefinition_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [DocumentRelationContexts] ADD CONSTRAINT [FK_DocumentRelationContexts_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [DocumentStatus] ADD CONSTRAINT [FK_DocumentStatus_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [DomainController] ADD CONSTRAINT [FK_DomainController_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [EventDefinition] ADD CONSTRAINT [FK_EventDefinition_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [FileRepository] ADD CONSTRAINT [FK_FileRepository_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [GSMModemConfiguration] ADD CONSTRAINT [FK_GSMModemConfiguration_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [HttpRequestActionQueue] ADD CONSTRAINT [FK_HttpRequestActionQueue_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueRelationContext] ADD CONSTRAINT [FK_IssueRelationContext_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [JiraProject] ADD CONSTRAINT [FK_JiraProject_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [KnowledgeBasePostRelationContext] ADD CONSTRAINT [FK_KnowledgeBasePostRelationContext_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [LicenseType] ADD CONSTRAINT [FK_LicenseType_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [LocationStructureType] ADD CONSTRAINT [FK_LocationStructureType_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [MailFilters] ADD CONSTRAINT [FK_MailFilters_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [MobileDeviceBatteryState] ADD CONSTRAINT [FK_MobileDeviceBatteryState_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [MobileDeviceConnectivity] ADD CONSTRAINT [FK_MobileDeviceConnectivity_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [MobileDeviceLocation] ADD CONSTRAINT [FK_MobileDeviceLocation_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [MobileDevicePolicy] ADD CONSTRAINT [FK_MobileDevicePolicy_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [MobileDeviceProfile] ADD CONSTRAINT [FK_MobileDeviceProfile_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [OrganizationalStructureRelationContext] ADD CONSTRAINT [FK_OrganizationalStructureRelationContext_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [OrganizationContractBillingRate] ADD CONSTRAINT [FK_OrganizationContractBillingRate_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [OrganizationType] ADD CONSTRAINT [FK_OrganizationType_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [Permission] ADD CONSTRAINT [FK_Permission_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [Permission] ADD CONSTRAINT [FK_Permission_Permission_ParentId] FOREIGN KEY ([ParentId]) REFERENCES [Permission] ([Id]);

GO

ALTER TABLE [PhysicalInventory] ADD CONSTRAINT [FK_PhysicalInventory_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [PhysicalInventoryTeamDefinition] ADD CONSTRAINT [FK_PhysicalInventoryTeamDefinition_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ProcessingActivitiesRecord] ADD CONSTRAINT [FK_ProcessingActivitiesRecord_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [Project] ADD CONSTRAINT [FK_Project_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [Role] ADD CONSTRAINT [FK_Role_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [RuleActionDefinition] ADD CONSTRAINT [FK_RuleActionDefinition_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [RuleActionDefinition] ADD CONSTRAINT [FK_RuleActionDefinition_RuleActionDefinition_ParentActionId] FOREIGN KEY ([ParentActionId]) REFERENCES [RuleActionDefinition] ([Id]);

GO

ALTER TABLE [RuleActionQueue] ADD CONSTRAINT [FK_RuleActionQueue_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScheduleDefinition] ADD CONSTRAINT [FK_ScheduleDefinition_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [SecurityToken] ADD CONSTRAINT [FK_SecurityToken_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [SoftwareProduct] ADD CONSTRAINT [FK_SoftwareProduct_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [Tags] ADD CONSTRAINT [FK_Tags_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [TaskTemplateDefinition] ADD CONSTRAINT [FK_TaskTemplateDefinition_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [Translations] ADD CONSTRAINT [FK_Translations_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [UIItemTemplates] ADD CONSTRAINT [FK_UIItemTemplates_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [UIViewDefinition] ADD CONSTRAINT [FK_UIViewDefinition_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [UniqueARP] ADD CONSTRAINT [FK_UniqueARP_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [UniqueMobileDeviceApp] ADD CONSTRAINT [FK_UniqueMobileDeviceApp_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [UniquePath] ADD CONSTRAINT [FK_UniquePath_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [UserConditionalGroup] ADD CONSTRAINT [FK_UserConditionalGroup_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [VCustomAttribute] ADD CONSTRAINT [FK_VCustomAttribute_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [VDataStore] ADD CONSTRAINT [FK_VDataStore_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [VInfrastructureElement] ADD CONSTRAINT [FK_VInfrastructureElement_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [VInfrastructureElement] ADD CONSTRAINT [FK_VInfrastructureElement_VInfrastructureElement_ParentId] FOREIGN KEY ([ParentId]) REFERENCES [VInfrastructureElement] ([Id]);

GO

ALTER TABLE [VInfrastructureElementTagCategory] ADD CONSTRAINT [FK_VInfrastructureElementTagCategory_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [VNetwork] ADD CONSTRAINT [FK_VNetwork_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [Workflow] ADD CONSTRAINT [FK_Workflow_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [WorkflowApproval] ADD CONSTRAINT [FK_WorkflowApproval_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [WorkflowStage] ADD CONSTRAINT [FK_WorkflowStage_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [WorkflowStageAction] ADD CONSTRAINT [FK_WorkflowStageAction_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [TaskSchedulerDefinition] ADD CONSTRAINT [FK_TaskSchedulerDefinition_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [TaskSchedulerDefinition] ADD CONSTRAINT [FK_TaskSchedulerDefinition_RecurenceOptions_RecurenceOptionsId] FOREIGN KEY ([RecurenceOptionsId]) REFERENCES [RecurenceOptions] ([Id]);

GO

ALTER TABLE [AssetVendorModel] ADD CONSTRAINT [FK_AssetVendorModel_AssetVendor_VendorId] FOREIGN KEY ([VendorId]) REFERENCES [AssetVendor] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [AssetVendorModel] ADD CONSTRAINT [FK_AssetVendorModel_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [AuditTransaction] ADD CONSTRAINT [FK_AuditTransaction_AuditWebhostRuntime_AuditWebhostRuntimeId] FOREIGN KEY ([AuditWebhostRuntimeId]) REFERENCES [AuditWebhostRuntime] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [AuditTransaction] ADD CONSTRAINT [FK_AuditTransaction_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [Configuration] ADD CONSTRAINT [FK_Configuration_ConfigurationGroup_ConfigurationGroupId] FOREIGN KEY ([ConfigurationGroupId]) REFERENCES [ConfigurationGroup] ([Id]);

GO

ALTER TABLE [Configuration] ADD CONSTRAINT [FK_Configuration_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [CredentialSNMP] ADD CONSTRAINT [FK_CredentialSNMP_Credential_CredentialId] FOREIGN KEY ([CredentialId]) REFERENCES [Credential] ([Id]);

GO

ALTER TABLE [CredentialSNMP] ADD CONSTRAINT [FK_CredentialSNMP_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [CredentialWindows] ADD CONSTRAINT [FK_CredentialWindows_Credential_CredentialId] FOREIGN KEY ([CredentialId]) REFERENCES [Credential] ([Id]);

GO

ALTER TABLE [CredentialWindows] ADD CONSTRAINT [FK_CredentialWindows_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [DictionaryValue] ADD CONSTRAINT [FK_DictionaryValue_DictionaryDefinition_DictionaryDefinitionId] FOREIGN KEY ([DictionaryDefinitionId]) REFERENCES [DictionaryDefinition] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [DictionaryValue] ADD CONSTRAINT [FK_DictionaryValue_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [RolePermission] ADD CONSTRAINT [FK_RolePermission_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [RolePermission] ADD CONSTRAINT [FK_RolePermission_Permission_PermissionId] FOREIGN KEY ([PermissionId]) REFERENCES [Permission] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [RolePermission] ADD CONSTRAINT [FK_RolePermission_Role_RoleId] FOREIGN KEY ([RoleId]) REFERENCES [Role] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScheduleDefinitionAssigneeEF] ADD CONSTRAINT [FK_ScheduleDefinitionAssigneeEF_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScheduleDefinitionAssigneeEF] ADD CONSTRAINT [FK_ScheduleDefinitionAssigneeEF_ScheduleDefinition_ScheduleDefinitionEFId] FOREIGN KEY ([ScheduleDefinitionEFId]) REFERENCES [ScheduleDefinition] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScheduleDefinitionNotificationTemplateEF] ADD CONSTRAINT [FK_ScheduleDefinitionNotificationTemplateEF_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScheduleDefinitionNotificationTemplateEF] ADD CONSTRAINT [FK_ScheduleDefinitionNotificationTemplateEF_ScheduleDefinition_ScheduleDefinitionEFId] FOREIGN KEY ([ScheduleDefinitionEFId]) REFERENCES [ScheduleDefinition] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScheduleDefinitionNotificationTimingEF] ADD CONSTRAINT [FK_ScheduleDefinitionNotificationTimingEF_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScheduleDefinitionNotificationTimingEF] ADD CONSTRAINT [FK_ScheduleDefinitionNotificationTimingEF_ScheduleDefinition_ScheduleDefinitionEFId] FOREIGN KEY ([ScheduleDefinitionEFId]) REFERENCES [ScheduleDefinition] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScheduleDefinitionNotificationTimingNestedEntry] ADD CONSTRAINT [FK_ScheduleDefinitionNotificationTimingNestedEntry_ScheduleDefinition_ScheduleDefinitionEFId] FOREIGN KEY ([ScheduleDefinitionEFId]) REFERENCES [ScheduleDefinition] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScheduleExcludedDay] ADD CONSTRAINT [FK_ScheduleExcludedDay_ScheduleDefinition_ScheduleDefinitionId] FOREIGN KEY ([ScheduleDefinitionId]) REFERENCES [ScheduleDefinition] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [License] ADD CONSTRAINT [FK_License_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [License] ADD CONSTRAINT [FK_License_LicenseType_LicenseTypeId] FOREIGN KEY ([LicenseTypeId]) REFERENCES [LicenseType] ([Id]);

GO

ALTER TABLE [License] ADD CONSTRAINT [FK_License_SoftwareProduct_SoftwareProductId] FOREIGN KEY ([SoftwareProductId]) REFERENCES [SoftwareProduct] ([Id]);

GO

ALTER TABLE [AssetState] ADD CONSTRAINT [FK_AssetState_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [AssetState] ADD CONSTRAINT [FK_AssetState_Translations_NameId] FOREIGN KEY ([NameId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [CommunicationChannel] ADD CONSTRAINT [FK_CommunicationChannel_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [CommunicationChannel] ADD CONSTRAINT [FK_CommunicationChannel_Translations_NameId] FOREIGN KEY ([NameId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [ConfigurationItemRelationType] ADD CONSTRAINT [FK_ConfigurationItemRelationType_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ConfigurationItemRelationType] ADD CONSTRAINT [FK_ConfigurationItemRelationType_Translations_InverseNameId] FOREIGN KEY ([InverseNameId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [ConfigurationItemRelationType] ADD CONSTRAINT [FK_ConfigurationItemRelationType_Translations_NameId] FOREIGN KEY ([NameId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [IssueCommentType] ADD CONSTRAINT [FK_IssueCommentType_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueCommentType] ADD CONSTRAINT [FK_IssueCommentType_Translations_DescriptionId] FOREIGN KEY ([DescriptionId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [IssueCommentType] ADD CONSTRAINT [FK_IssueCommentType_Translations_NameId] FOREIGN KEY ([NameId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [IssueImpact] ADD CONSTRAINT [FK_IssueImpact_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueImpact] ADD CONSTRAINT [FK_IssueImpact_Translations_NameId] FOREIGN KEY ([NameId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [IssuePriority] ADD CONSTRAINT [FK_IssuePriority_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssuePriority] ADD CONSTRAINT [FK_IssuePriority_Translations_NameId] FOREIGN KEY ([NameId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [IssueStatus] ADD CONSTRAINT [FK_IssueStatus_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueStatus] ADD CONSTRAINT [FK_IssueStatus_Translations_NameId] FOREIGN KEY ([NameId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [IssueType] ADD CONSTRAINT [FK_IssueType_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueType] ADD CONSTRAINT [FK_IssueType_Translations_NameId] FOREIGN KEY ([NameId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [IssueUrgency] ADD CONSTRAINT [FK_IssueUrgency_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueUrgency] ADD CONSTRAINT [FK_IssueUrgency_Translations_NameId] FOREIGN KEY ([NameId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [JiraIssuePriority] ADD CONSTRAINT [FK_JiraIssuePriority_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [JiraIssuePriority] ADD CONSTRAINT [FK_JiraIssuePriority_Translations_NameId] FOREIGN KEY ([NameId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [JiraIssueStatus] ADD CONSTRAINT [FK_JiraIssueStatus_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [JiraIssueStatus] ADD CONSTRAINT [FK_JiraIssueStatus_JiraProject_JiraProjectId] FOREIGN KEY ([JiraProjectId]) REFERENCES [JiraProject] ([Id]);

GO

ALTER TABLE [JiraIssueStatus] ADD CONSTRAINT [FK_JiraIssueStatus_Translations_FullPathNameId] FOREIGN KEY ([FullPathNameId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [JiraIssueStatus] ADD CONSTRAINT [FK_JiraIssueStatus_Translations_NameId] FOREIGN KEY ([NameId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [KnowledgeBasePostStatus] ADD CONSTRAINT [FK_KnowledgeBasePostStatus_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [KnowledgeBasePostStatus] ADD CONSTRAINT [FK_KnowledgeBasePostStatus_Translations_NameId] FOREIGN KEY ([NameId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [NotificationTemplate] ADD CONSTRAINT [FK_NotificationTemplate_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [NotificationTemplate] ADD CONSTRAINT [FK_NotificationTemplate_Translations_ContentId] FOREIGN KEY ([ContentId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [NotificationTemplate] ADD CONSTRAINT [FK_NotificationTemplate_Translations_SubjectId] FOREIGN KEY ([SubjectId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [PersonAbsenceType] ADD CONSTRAINT [FK_PersonAbsenceType_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [PersonAbsenceType] ADD CONSTRAINT [FK_PersonAbsenceType_Translations_DescriptionId] FOREIGN KEY ([DescriptionId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [PersonAbsenceType] ADD CONSTRAINT [FK_PersonAbsenceType_Translations_NameId] FOREIGN KEY ([NameId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [PhysicalInventoryAssetState] ADD CONSTRAINT [FK_PhysicalInventoryAssetState_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [PhysicalInventoryAssetState] ADD CONSTRAINT [FK_PhysicalInventoryAssetState_Translations_NameId] FOREIGN KEY ([NameId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [ReportDefinitionType] ADD CONSTRAINT [FK_ReportDefinitionType_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ReportDefinitionType] ADD CONSTRAINT [FK_ReportDefinitionType_Translations_NameId] FOREIGN KEY ([NameId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [RuleActionType] ADD CONSTRAINT [FK_RuleActionType_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [RuleActionType] ADD CONSTRAINT [FK_RuleActionType_Translations_NameId] FOREIGN KEY ([NameId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [SLADefinition] ADD CONSTRAINT [FK_SLADefinition_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [SLADefinition] ADD CONSTRAINT [FK_SLADefinition_ScheduleDefinition_ScheduleDefinitionId] FOREIGN KEY ([ScheduleDefinitionId]) REFERENCES [ScheduleDefinition] ([Id]);

GO

ALTER TABLE [TranslationEntry] ADD CONSTRAINT [FK_TranslationEntry_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [TranslationEntry] ADD CONSTRAINT [FK_TranslationEntry_Translations_TranslationId] FOREIGN KEY ([TranslationId]) REFERENCES [Translations] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [WidgetDefinition] ADD CONSTRAINT [FK_WidgetDefinition_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [WidgetDefinition] ADD CONSTRAINT [FK_WidgetDefinition_Translations_TitleId] FOREIGN KEY ([TitleId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [WorklogTypes] ADD CONSTRAINT [FK_WorklogTypes_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [WorklogTypes] ADD CONSTRAINT [FK_WorklogTypes_Translations_FullPathNameId] FOREIGN KEY ([FullPathNameId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [WorklogTypes] ADD CONSTRAINT [FK_WorklogTypes_Translations_NameId] FOREIGN KEY ([NameId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [WorklogTypes] ADD CONSTRAINT [FK_WorklogTypes_WorklogTypes_ParentId] FOREIGN KEY ([ParentId]) REFERENCES [WorklogTypes] ([Id]);

GO

ALTER TABLE [UIConfiguration] ADD CONSTRAINT [FK_UIConfiguration_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [UIConfiguration] ADD CONSTRAINT [FK_UIConfiguration_UIViewDefinition_UIViewDefinitionId] FOREIGN KEY ([UIViewDefinitionId]) REFERENCES [UIViewDefinition] ([Id]);

GO

ALTER TABLE [UIItemTemplateUIViewDefinitions] ADD CONSTRAINT [FK_UIItemTemplateUIViewDefinitions_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [UIItemTemplateUIViewDefinitions] ADD CONSTRAINT [FK_UIItemTemplateUIViewDefinitions_UIItemTemplates_UIItemTemplateId] FOREIGN KEY ([UIItemTemplateId]) REFERENCES [UIItemTemplates] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [UIItemTemplateUIViewDefinitions] ADD CONSTRAINT [FK_UIItemTemplateUIViewDefinitions_UIViewDefinition_UIViewDefinitionId] FOREIGN KEY ([UIViewDefinitionId]) REFERENCES [UIViewDefinition] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [UIViewDataFilter] ADD CONSTRAINT [FK_UIViewDataFilter_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [UIViewDataFilter] ADD CONSTRAINT [FK_UIViewDataFilter_UIViewDefinition_UIViewDefinitionId] FOREIGN KEY ([UIViewDefinitionId]) REFERENCES [UIViewDefinition] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [UniqueFile] ADD CONSTRAINT [FK_UniqueFile_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [UniqueFile] ADD CONSTRAINT [FK_UniqueFile_UniquePath_UniquePathEFId] FOREIGN KEY ([UniquePathEFId]) REFERENCES [UniquePath] ([Id]);

GO

ALTER TABLE [UIViewDefinitionUserConditionalGroups] ADD CONSTRAINT [FK_UIViewDefinitionUserConditionalGroups_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [UIViewDefinitionUserConditionalGroups] ADD CONSTRAINT [FK_UIViewDefinitionUserConditionalGroups_UIViewDefinition_UIViewDefinitionId] FOREIGN KEY ([UIViewDefinitionId]) REFERENCES [UIViewDefinition] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [UIViewDefinitionUserConditionalGroups] ADD CONSTRAINT [FK_UIViewDefinitionUserConditionalGroups_UserConditionalGroup_UserConditionalGroupId] FOREIGN KEY ([UserConditionalGroupId]) REFERENCES [UserConditionalGroup] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [UserConditionalDataAccessGroup] ADD CONSTRAINT [FK_UserConditionalDataAccessGroup_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [UserConditionalDataAccessGroup] ADD CONSTRAINT [FK_UserConditionalDataAccessGroup_UserConditionalGroup_UserConditionalGroupId] FOREIGN KEY ([UserConditionalGroupId]) REFERENCES [UserConditionalGroup] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [VInfrastructureElementCustomAttributeValue] ADD CONSTRAINT [FK_VInfrastructureElementCustomAttributeValue_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [VInfrastructureElementCustomAttributeValue] ADD CONSTRAINT [FK_VInfrastructureElementCustomAttributeValue_VCustomAttribute_VCustomAttributeId] FOREIGN KEY ([VCustomAttributeId]) REFERENCES [VCustomAttribute] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [VInfrastructureElementCustomAttributeValue] ADD CONSTRAINT [FK_VInfrastructureElementCustomAttributeValue_VInfrastructureElement_VInfrastructureElementId] FOREIGN KEY ([VInfrastructureElementId]) REFERENCES [VInfrastructureElement] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [VInfrastructureElementDataStore] ADD CONSTRAINT [FK_VInfrastructureElementDataStore_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [VInfrastructureElementDataStore] ADD CONSTRAINT [FK_VInfrastructureElementDataStore_VDataStore_VDataStoreId] FOREIGN KEY ([VDataStoreId]) REFERENCES [VDataStore] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [VInfrastructureElementDataStore] ADD CONSTRAINT [FK_VInfrastructureElementDataStore_VInfrastructureElement_VInfrastructureElementId] FOREIGN KEY ([VInfrastructureElementId]) REFERENCES [VInfrastructureElement] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [VInfrastructureElementResourcesUsage] ADD CONSTRAINT [FK_VInfrastructureElementResourcesUsage_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [VInfrastructureElementResourcesUsage] ADD CONSTRAINT [FK_VInfrastructureElementResourcesUsage_VInfrastructureElement_VInfrastructureElementId] FOREIGN KEY ([VInfrastructureElementId]) REFERENCES [VInfrastructureElement] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [VInfrastructureElementTag] ADD CONSTRAINT [FK_VInfrastructureElementTag_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [VInfrastructureElementTag] ADD CONSTRAINT [FK_VInfrastructureElementTag_VInfrastructureElementTagCategory_VCategoryId] FOREIGN KEY ([VCategoryId]) REFERENCES [VInfrastructureElementTagCategory] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [VInfrastructureElementNetwork] ADD CONSTRAINT [FK_VInfrastructureElementNetwork_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [VInfrastructureElementNetwork] ADD CONSTRAINT [FK_VInfrastructureElementNetwork_VInfrastructureElement_VInfrastructureElementId] FOREIGN KEY ([VInfrastructureElementId]) REFERENCES [VInfrastructureElement] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [VInfrastructureElementNetwork] ADD CONSTRAINT [FK_VInfrastructureElementNetwork_VNetwork_VNetworkId] FOREIGN KEY ([VNetworkId]) REFERENCES [VNetwork] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [DataSourceSynchronizationConfig] ADD CONSTRAINT [FK_DataSourceSynchronizationConfig_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [DataSourceSynchronizationConfig] ADD CONSTRAINT [FK_DataSourceSynchronizationConfig_TaskSchedulerDefinition_TaskSchedulerDefinitionId] FOREIGN KEY ([TaskSchedulerDefinitionId]) REFERENCES [TaskSchedulerDefinition] ([Id]);

GO

ALTER TABLE [NetworkScanConfiguration] ADD CONSTRAINT [FK_NetworkScanConfiguration_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [NetworkScanConfiguration] ADD CONSTRAINT [FK_NetworkScanConfiguration_TaskSchedulerDefinition_TaskSchedulerDefinitionId] FOREIGN KEY ([TaskSchedulerDefinitionId]) REFERENCES [TaskSchedulerDefinition] ([Id]);

GO

ALTER TABLE [AuditDetail] ADD CONSTRAINT [FK_AuditDetail_AuditTransaction_AuditTransactionId] FOREIGN KEY ([AuditTransactionId]) REFERENCES [AuditTransaction] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [AuditDetail] ADD CONSTRAINT [FK_AuditDetail_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [NetworkDefinition] ADD CONSTRAINT [FK_NetworkDefinition_CredentialSNMP_CredentialSnmpId] FOREIGN KEY ([CredentialSnmpId]) REFERENCES [CredentialSNMP] ([Id]);

GO

ALTER TABLE [NetworkDefinition] ADD CONSTRAINT [FK_NetworkDefinition_CredentialWindows_CredentialWindowsId] FOREIGN KEY ([CredentialWindowsId]) REFERENCES [CredentialWindows] ([Id]);

GO

ALTER TABLE [NetworkDefinition] ADD CONSTRAINT [FK_NetworkDefinition_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [NetworkHost] ADD CONSTRAINT [FK_NetworkHost_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [DictionaryValueUserConditionalGroup] ADD CONSTRAINT [FK_DictionaryValueUserConditionalGroup_DictionaryValue_DictionaryValueId] FOREIGN KEY ([DictionaryValueId]) REFERENCES [DictionaryValue] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [DictionaryValueUserConditionalGroup] ADD CONSTRAINT [FK_DictionaryValueUserConditionalGroup_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [DictionaryValueUserConditionalGroup] ADD CONSTRAINT [FK_DictionaryValueUserConditionalGroup_UserConditionalGroup_UserConditionalGroupId] FOREIGN KEY ([UserConditionalGroupId]) REFERENCES [UserConditionalGroup] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueTypeStatus] ADD CONSTRAINT [FK_IssueTypeStatus_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueTypeStatus] ADD CONSTRAINT [FK_IssueTypeStatus_IssueStatus_IssueStatusId] FOREIGN KEY ([IssueStatusId]) REFERENCES [IssueStatus] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueTypeStatus] ADD CONSTRAINT [FK_IssueTypeStatus_IssueType_IssueTypeId] FOREIGN KEY ([IssueTypeId]) REFERENCES [IssueType] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssuePriorityMatrix] ADD CONSTRAINT [FK_IssuePriorityMatrix_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssuePriorityMatrix] ADD CONSTRAINT [FK_IssuePriorityMatrix_IssueImpact_IssueImpactId] FOREIGN KEY ([IssueImpactId]) REFERENCES [IssueImpact] ([Id]);

GO

ALTER TABLE [IssuePriorityMatrix] ADD CONSTRAINT [FK_IssuePriorityMatrix_IssuePriority_IssuePriorityId] FOREIGN KEY ([IssuePriorityId]) REFERENCES [IssuePriority] ([Id]);

GO

ALTER TABLE [IssuePriorityMatrix] ADD CONSTRAINT [FK_IssuePriorityMatrix_IssueUrgency_IssueUrgencyId] FOREIGN KEY ([IssueUrgencyId]) REFERENCES [IssueUrgency] ([Id]);

GO

ALTER TABLE [UserConditionalDataAccessLevel] ADD CONSTRAINT [FK_UserConditionalDataAccessLevel_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [UserConditionalDataAccessLevel] ADD CONSTRAINT [FK_UserConditionalDataAccessLevel_UserConditionalDataAccessGroup_UserConditionalDataAccessGroupId] FOREIGN KEY ([UserConditionalDataAccessGroupId]) REFERENCES [UserConditionalDataAccessGroup] ([Id]);

GO

ALTER TABLE [UserConditionalDataAccessLevel] ADD CONSTRAINT [FK_UserConditionalDataAccessLevel_UserConditionalGroup_UserConditionalGroupId] FOREIGN KEY ([UserConditionalGroupId]) REFERENCES [UserConditionalGroup] ([Id]);

GO

ALTER TABLE [VInfrastructureElementTagRelation] ADD CONSTRAINT [FK_VInfrastructureElementTagRelation_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [VInfrastructureElementTagRelation] ADD CONSTRAINT [FK_VInfrastructureElementTagRelation_VInfrastructureElementTag_VTagId] FOREIGN KEY ([VTagId]) REFERENCES [VInfrastructureElementTag] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [VInfrastructureElementTagRelation] ADD CONSTRAINT [FK_VInfrastructureElementTagRelation_VInfrastructureElement_VInfrastructureElementId] FOREIGN KEY ([VInfrastructureElementId]) REFERENCES [VInfrastructureElement] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [NetworkScanLog] ADD CONSTRAINT [FK_NetworkScanLog_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [NetworkScanLog] ADD CONSTRAINT [FK_NetworkScanLog_NetworkDefinition_NetworkDefinitionId] FOREIGN KEY ([NetworkDefinitionId]) REFERENCES [NetworkDefinition] ([Id]);

GO

ALTER TABLE [NetworkHostInterface] ADD CONSTRAINT [FK_NetworkHostInterface_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [NetworkHostInterface] ADD CONSTRAINT [FK_NetworkHostInterface_NetworkDefinition_NetworkDefinitionEFId] FOREIGN KEY ([NetworkDefinitionEFId]) REFERENCES [NetworkDefinition] ([Id]);

GO

ALTER TABLE [NetworkHostInterface] ADD CONSTRAINT [FK_NetworkHostInterface_NetworkHost_NetworkHostId] FOREIGN KEY ([NetworkHostId]) REFERENCES [NetworkHost] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [NetworkHostInterfaceConnectionEFNetworkHostInterfaceEF] ADD CONSTRAINT [FK_NetworkHostInterfaceConnectionEFNetworkHostInterfaceEF_NetworkHostInterface_HostInterfacesId] FOREIGN KEY ([HostInterfacesId]) REFERENCES [NetworkHostInterface] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [Agent] ADD CONSTRAINT [FK_Agent_AgentType_AgentTypeId] FOREIGN KEY ([AgentTypeId]) REFERENCES [AgentType] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [Agent] ADD CONSTRAINT [FK_Agent_ConfigurationGroup_ConfigurationGroupId] FOREIGN KEY ([ConfigurationGroupId]) REFERENCES [ConfigurationGroup] ([Id]);

GO

ALTER TABLE [Agent] ADD CONSTRAINT [FK_Agent_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [Agent] ADD CONSTRAINT [FK_Agent_MobileDeviceBatteryState_LastMobileDeviceBatteryStateId] FOREIGN KEY ([LastMobileDeviceBatteryStateId]) REFERENCES [MobileDeviceBatteryState] ([Id]);

GO

ALTER TABLE [Agent] ADD CONSTRAINT [FK_Agent_MobileDeviceConnectivity_MobileDeviceConnectivityId] FOREIGN KEY ([MobileDeviceConnectivityId]) REFERENCES [MobileDeviceConnectivity] ([Id]);

GO

ALTER TABLE [Agent] ADD CONSTRAINT [FK_Agent_MobileDeviceLocation_LastMobileDeviceLocationId] FOREIGN KEY ([LastMobileDeviceLocationId]) REFERENCES [MobileDeviceLocation] ([Id]);

GO

ALTER TABLE [Agent] ADD CONSTRAINT [FK_Agent_OrganizationalStructure_OrganizationalStructureId] FOREIGN KEY ([OrganizationalStructureId]) REFERENCES [OrganizationalStructure] ([Id]);

GO

ALTER TABLE [Agent] ADD CONSTRAINT [FK_Agent_Person_ArchivingById] FOREIGN KEY ([ArchivingById]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [Agent] ADD CONSTRAINT [FK_Agent_Person_LastLoggedPersonId] FOREIGN KEY ([LastLoggedPersonId]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [Agent] ADD CONSTRAINT [FK_Agent_Person_LiquidatedById] FOREIGN KEY ([LiquidatedById]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [Agent] ADD CONSTRAINT [FK_Agent_Person_UsedById] FOREIGN KEY ([UsedById]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [Agent] ADD CONSTRAINT [FK_Agent_ScanHardware_LastScanHardwareId] FOREIGN KEY ([LastScanHardwareId]) REFERENCES [ScanHardware] ([Id]);

GO

ALTER TABLE [Agent] ADD CONSTRAINT [FK_Agent_ScanMobileDeviceHardwareSIM_LastScanMobileDeviceHardwareSIMId] FOREIGN KEY ([LastScanMobileDeviceHardwareSIMId]) REFERENCES [ScanMobileDeviceHardwareSIM] ([Id]);

GO

ALTER TABLE [Agent] ADD CONSTRAINT [FK_Agent_ScanSoftware_LastScanSoftwareId] FOREIGN KEY ([LastScanSoftwareId]) REFERENCES [ScanSoftware] ([Id]);

GO

ALTER TABLE [Agent] ADD CONSTRAINT [FK_Agent_UserIdentity_RemovedById] FOREIGN KEY ([RemovedById]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [MobileDeviceDataTransfer] ADD CONSTRAINT [FK_MobileDeviceDataTransfer_Agent_AgentId] FOREIGN KEY ([AgentId]) REFERENCES [Agent] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [MobileDeviceDataTransfer] ADD CONSTRAINT [FK_MobileDeviceDataTransfer_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [MobileDeviceDataTransfer] ADD CONSTRAINT [FK_MobileDeviceDataTransfer_UniqueMobileDeviceApp_UniqueMobileDeviceAppId] FOREIGN KEY ([UniqueMobileDeviceAppId]) REFERENCES [UniqueMobileDeviceApp] ([Id]);

GO

ALTER TABLE [MobileDeviceNotification] ADD CONSTRAINT [FK_MobileDeviceNotification_Agent_AgentId] FOREIGN KEY ([AgentId]) REFERENCES [Agent] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [MobileDeviceNotification] ADD CONSTRAINT [FK_MobileDeviceNotification_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [MobileDevicePolicyRelation] ADD CONSTRAINT [FK_MobileDevicePolicyRelation_Agent_AgentId] FOREIGN KEY ([AgentId]) REFERENCES [Agent] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [MobileDevicePolicyRelation] ADD CONSTRAINT [FK_MobileDevicePolicyRelation_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [MobileDevicePolicyRelation] ADD CONSTRAINT [FK_MobileDevicePolicyRelation_MobileDevicePolicy_MobileDevicePolicyId] FOREIGN KEY ([MobileDevicePolicyId]) REFERENCES [MobileDevicePolicy] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [MobileDeviceProfileRelation] ADD CONSTRAINT [FK_MobileDeviceProfileRelation_Agent_AgentId] FOREIGN KEY ([AgentId]) REFERENCES [Agent] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [MobileDeviceProfileRelation] ADD CONSTRAINT [FK_MobileDeviceProfileRelation_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [MobileDeviceProfileRelation] ADD CONSTRAINT [FK_MobileDeviceProfileRelation_MobileDeviceProfile_MobileDeviceProfileId] FOREIGN KEY ([MobileDeviceProfileId]) REFERENCES [MobileDeviceProfile] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScanHardware] ADD CONSTRAINT [FK_ScanHardware_Agent_AgentId] FOREIGN KEY ([AgentId]) REFERENCES [Agent] ([Id]);

GO

ALTER TABLE [ScanHardware] ADD CONSTRAINT [FK_ScanHardware_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScanHardware] ADD CONSTRAINT [FK_ScanHardware_NetworkHost_NetworkHostId] FOREIGN KEY ([NetworkHostId]) REFERENCES [NetworkHost] ([Id]);

GO

ALTER TABLE [ScanMobileDeviceHardwareSIM] ADD CONSTRAINT [FK_ScanMobileDeviceHardwareSIM_Agent_AgentId] FOREIGN KEY ([AgentId]) REFERENCES [Agent] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScanMobileDeviceHardwareSIM] ADD CONSTRAINT [FK_ScanMobileDeviceHardwareSIM_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScanMobileDeviceHardware] ADD CONSTRAINT [FK_ScanMobileDeviceHardware_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScanMobileDeviceHardware] ADD CONSTRAINT [FK_ScanMobileDeviceHardware_ScanHardware_ScanHardwareId] FOREIGN KEY ([ScanHardwareId]) REFERENCES [ScanHardware] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScanWindowsBios] ADD CONSTRAINT [FK_ScanWindowsBios_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScanWindowsBios] ADD CONSTRAINT [FK_ScanWindowsBios_ScanHardware_ScanWindowsId] FOREIGN KEY ([ScanWindowsId]) REFERENCES [ScanHardware] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScanWindowsDiskDrive] ADD CONSTRAINT [FK_ScanWindowsDiskDrive_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScanWindowsDiskDrive] ADD CONSTRAINT [FK_ScanWindowsDiskDrive_ScanHardware_ScanWindowsId] FOREIGN KEY ([ScanWindowsId]) REFERENCES [ScanHardware] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScanWindowsMonitor] ADD CONSTRAINT [FK_ScanWindowsMonitor_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScanWindowsMonitor] ADD CONSTRAINT [FK_ScanWindowsMonitor_ScanHardware_ScanWindowsId] FOREIGN KEY ([ScanWindowsId]) REFERENCES [ScanHardware] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScanWindowsMotherboard] ADD CONSTRAINT [FK_ScanWindowsMotherboard_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScanWindowsMotherboard] ADD CONSTRAINT [FK_ScanWindowsMotherboard_ScanHardware_ScanWindowsId] FOREIGN KEY ([ScanWindowsId]) REFERENCES [ScanHardware] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScanWindowsNetworkAdapter] ADD CONSTRAINT [FK_ScanWindowsNetworkAdapter_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScanWindowsNetworkAdapter] ADD CONSTRAINT [FK_ScanWindowsNetworkAdapter_ScanHardware_ScanWindowsId] FOREIGN KEY ([ScanWindowsId]) REFERENCES [ScanHardware] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScanWindowsOperatingSystem] ADD CONSTRAINT [FK_ScanWindowsOperatingSystem_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScanWindowsOperatingSystem] ADD CONSTRAINT [FK_ScanWindowsOperatingSystem_ScanHardware_ScanWindowsId] FOREIGN KEY ([ScanWindowsId]) REFERENCES [ScanHardware] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScanWindowsPhysicalMemory] ADD CONSTRAINT [FK_ScanWindowsPhysicalMemory_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScanWindowsPhysicalMemory] ADD CONSTRAINT [FK_ScanWindowsPhysicalMemory_ScanHardware_ScanWindowsId] FOREIGN KEY ([ScanWindowsId]) REFERENCES [ScanHardware] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScanWindowsProcessor] ADD CONSTRAINT [FK_ScanWindowsProcessor_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScanWindowsProcessor] ADD CONSTRAINT [FK_ScanWindowsProcessor_ScanHardware_ScanWindowsId] FOREIGN KEY ([ScanWindowsId]) REFERENCES [ScanHardware] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScanWindowsUserAccount] ADD CONSTRAINT [FK_ScanWindowsUserAccount_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScanWindowsUserAccount] ADD CONSTRAINT [FK_ScanWindowsUserAccount_ScanHardware_ScanWindowsId] FOREIGN KEY ([ScanWindowsId]) REFERENCES [ScanHardware] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScanWindowsVideoController] ADD CONSTRAINT [FK_ScanWindowsVideoController_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScanWindowsVideoController] ADD CONSTRAINT [FK_ScanWindowsVideoController_ScanHardware_ScanWindowsId] FOREIGN KEY ([ScanWindowsId]) REFERENCES [ScanHardware] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScanMobileDeviceSIM] ADD CONSTRAINT [FK_ScanMobileDeviceSIM_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScanMobileDeviceSIM] ADD CONSTRAINT [FK_ScanMobileDeviceSIM_ScanMobileDeviceHardwareSIM_ScanMobileDeviceHardwareSIMId] FOREIGN KEY ([ScanMobileDeviceHardwareSIMId]) REFERENCES [ScanMobileDeviceHardwareSIM] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [AgentAttributeValue] ADD CONSTRAINT [FK_AgentAttributeValue_Agent_ParentId] FOREIGN KEY ([ParentId]) REFERENCES [Agent] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [AgentAttributeValue] ADD CONSTRAINT [FK_AgentAttributeValue_DictionaryValue_DictionaryValueId] FOREIGN KEY ([DictionaryValueId]) REFERENCES [DictionaryValue] ([Id]);

GO

ALTER TABLE [AgentAttributeValue] ADD CONSTRAINT [FK_AgentAttributeValue_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [AgentAttributeValue] ADD CONSTRAINT [FK_AgentAttributeValue_AttributeDefinition_DefinitionId] FOREIGN KEY ([DefinitionId]) REFERENCES [AttributeDefinition] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [Announcement] ADD CONSTRAINT [FK_Announcement_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [Announcement] ADD CONSTRAINT [FK_Announcement_Translations_ContentId] FOREIGN KEY ([ContentId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [Announcement] ADD CONSTRAINT [FK_Announcement_Translations_TitleId] FOREIGN KEY ([TitleId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [Announcement] ADD CONSTRAINT [FK_Announcement_WidgetDefinition_WidgetDefinitionId] FOREIGN KEY ([WidgetDefinitionId]) REFERENCES [WidgetDefinition] ([Id]);

GO

ALTER TABLE [Announcement] ADD CONSTRAINT [FK_Announcement_Person_AuthorId] FOREIGN KEY ([AuthorId]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [AnnouncementUserConditionalGroup] ADD CONSTRAINT [FK_AnnouncementUserConditionalGroup_Announcement_AnnouncementId] FOREIGN KEY ([AnnouncementId]) REFERENCES [Announcement] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [AnnouncementUserConditionalGroup] ADD CONSTRAINT [FK_AnnouncementUserConditionalGroup_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [AnnouncementUserConditionalGroup] ADD CONSTRAINT [FK_AnnouncementUserConditionalGroup_UserConditionalGroup_UserConditionalGroupId] FOREIGN KEY ([UserConditionalGroupId]) REFERENCES [UserConditionalGroup] ([Id]);

GO

ALTER TABLE [AnnouncementOrganizationalStructure] ADD CONSTRAINT [FK_AnnouncementOrganizationalStructure_Announcement_AnnouncementId] FOREIGN KEY ([AnnouncementId]) REFERENCES [Announcement] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [AnnouncementOrganizationalStructure] ADD CONSTRAINT [FK_AnnouncementOrganizationalStructure_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [AnnouncementOrganizationalStructure] ADD CONSTRAINT [FK_AnnouncementOrganizationalStructure_OrganizationalStructure_OrganizationalStructureId] FOREIGN KEY ([OrganizationalStructureId]) REFERENCES [OrganizationalStructure] ([Id]);

GO

ALTER TABLE [AnnouncementUserConfirmation] ADD CONSTRAINT [FK_AnnouncementUserConfirmation_Announcement_AnnouncementId] FOREIGN KEY ([AnnouncementId]) REFERENCES [Announcement] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [AnnouncementUserConfirmation] ADD CONSTRAINT [FK_AnnouncementUserConfirmation_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [AnnouncementUserConfirmation] ADD CONSTRAINT [FK_AnnouncementUserConfirmation_Person_UserId] FOREIGN KEY ([UserId]) REFERENCES [Person] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [AnnouncementUserGroup] ADD CONSTRAINT [FK_AnnouncementUserGroup_Announcement_AnnouncementId] FOREIGN KEY ([AnnouncementId]) REFERENCES [Announcement] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [AnnouncementUserGroup] ADD CONSTRAINT [FK_AnnouncementUserGroup_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [AnnouncementUserGroup] ADD CONSTRAINT [FK_AnnouncementUserGroup_UserGroup_UserGroupId] FOREIGN KEY ([UserGroupId]) REFERENCES [UserGroup] ([Id]);

GO

ALTER TABLE [Asset] ADD CONSTRAINT [FK_Asset_Agent_AgentId] FOREIGN KEY ([AgentId]) REFERENCES [Agent] ([Id]);

GO

ALTER TABLE [Asset] ADD CONSTRAINT [FK_Asset_AssetState_AssetStateId] FOREIGN KEY ([AssetStateId]) REFERENCES [AssetState] ([Id]);

GO

ALTER TABLE [Asset] ADD CONSTRAINT [FK_Asset_DomainController_DomainControllerId] FOREIGN KEY ([DomainControllerId]) REFERENCES [DomainController] ([Id]);

GO

ALTER TABLE [Asset] ADD CONSTRAINT [FK_Asset_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [Asset] ADD CONSTRAINT [FK_Asset_License_LicenseId] FOREIGN KEY ([LicenseId]) REFERENCES [License] ([Id]);

GO

ALTER TABLE [Asset] ADD CONSTRAINT [FK_Asset_NetworkHost_NetworkHostId] FOREIGN KEY ([NetworkHostId]) REFERENCES [NetworkHost] ([Id]);

GO

ALTER TABLE [Asset] ADD CONSTRAINT [FK_Asset_PhysicalInventory_LastPhysicalInventoryId] FOREIGN KEY ([LastPhysicalInventoryId]) REFERENCES [PhysicalInventory] ([Id]);

GO

ALTER TABLE [Asset] ADD CONSTRAINT [FK_Asset_AssetCIType_AssetTypeId] FOREIGN KEY ([AssetTypeId]) REFERENCES [AssetCIType] ([Id]);

GO

ALTER TABLE [Asset] ADD CONSTRAINT [FK_Asset_DirectoryServiceWorkstation_DirectoryServiceWorkstationId] FOREIGN KEY ([DirectoryServiceWorkstationId]) REFERENCES [DirectoryServiceWorkstation] ([Id]);

GO

ALTER TABLE [Asset] ADD CONSTRAINT [FK_Asset_FileResource_ImageFileResourceId] FOREIGN KEY ([ImageFileResourceId]) REFERENCES [FileResource] ([Id]);

GO

ALTER TABLE [Asset] ADD CONSTRAINT [FK_Asset_LicenseInventory_LicenseInventoryId] FOREIGN KEY ([LicenseInventoryId]) REFERENCES [LicenseInventory] ([Id]);

GO

ALTER TABLE [Asset] ADD CONSTRAINT [FK_Asset_LocationStructure_LocationStructureId] FOREIGN KEY ([LocationStructureId]) REFERENCES [LocationStructure] ([Id]);

GO

ALTER TABLE [Asset] ADD CONSTRAINT [FK_Asset_Organization_DistributorOrganizationId] FOREIGN KEY ([DistributorOrganizationId]) REFERENCES [Organization] ([Id]);

GO

ALTER TABLE [Asset] ADD CONSTRAINT [FK_Asset_Organization_OrganizationId] FOREIGN KEY ([OrganizationId]) REFERENCES [Organization] ([Id]);

GO

ALTER TABLE [Asset] ADD CONSTRAINT [FK_Asset_OrganizationalStructure_OrganizationalStructureId] FOREIGN KEY ([OrganizationalStructureId]) REFERENCES [OrganizationalStructure] ([Id]);

GO

ALTER TABLE [Asset] ADD CONSTRAINT [FK_Asset_Person_ArchivingById] FOREIGN KEY ([ArchivingById]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [Asset] ADD CONSTRAINT [FK_Asset_Person_LiquidatedById] FOREIGN KEY ([LiquidatedById]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [Asset] ADD CONSTRAINT [FK_Asset_Person_ManagedById] FOREIGN KEY ([ManagedById]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [Asset] ADD CONSTRAINT [FK_Asset_Person_OldUsedById] FOREIGN KEY ([OldUsedById]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [Asset] ADD CONSTRAINT [FK_Asset_Person_ReceiptConfirmationById] FOREIGN KEY ([ReceiptConfirmationById]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [Asset] ADD CONSTRAINT [FK_Asset_Person_ReturnConfirmationById] FOREIGN KEY ([ReturnConfirmationById]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [Asset] ADD CONSTRAINT [FK_Asset_Person_UsedById] FOREIGN KEY ([UsedById]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [Asset] ADD CONSTRAINT [FK_Asset_Product_ProductId] FOREIGN KEY ([ProductId]) REFERENCES [Product] ([Id]);

GO

ALTER TABLE [Asset] ADD CONSTRAINT [FK_Asset_UserIdentity_CreatedByUserId] FOREIGN KEY ([CreatedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [Asset] ADD CONSTRAINT [FK_Asset_UserIdentity_RemovedByUserId] FOREIGN KEY ([RemovedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [Asset] ADD CONSTRAINT [FK_Asset_UserIdentity_UpdatedByUserId] FOREIGN KEY ([UpdatedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [Asset] ADD CONSTRAINT [FK_Asset_WarehouseInventoryLocation_WarehouseInventoryLocationId] FOREIGN KEY ([WarehouseInventoryLocationId]) REFERENCES [WarehouseInventoryLocation] ([Id]);

GO

ALTER TABLE [Asset] ADD CONSTRAINT [FK_Asset_Warehouse_WarehouseId] FOREIGN KEY ([WarehouseId]) REFERENCES [Warehouse] ([Id]);

GO

ALTER TABLE [AssetAttributeValue] ADD CONSTRAINT [FK_AssetAttributeValue_Asset_ParentId] FOREIGN KEY ([ParentId]) REFERENCES [Asset] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [AssetAttributeValue] ADD CONSTRAINT [FK_AssetAttributeValue_DictionaryValue_DictionaryValueId] FOREIGN KEY ([DictionaryValueId]) REFERENCES [DictionaryValue] ([Id]);

GO

ALTER TABLE [AssetAttributeValue] ADD CONSTRAINT [FK_AssetAttributeValue_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [AssetAttributeValue] ADD CONSTRAINT [FK_AssetAttributeValue_AttributeDefinition_DefinitionId] FOREIGN KEY ([DefinitionId]) REFERENCES [AttributeDefinition] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [AssetCIType] ADD CONSTRAINT [FK_AssetCIType_AssetCIType_ParentId] FOREIGN KEY ([ParentId]) REFERENCES [AssetCIType] ([Id]);

GO

ALTER TABLE [AssetCIType] ADD CONSTRAINT [FK_AssetCIType_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [AssetCIType] ADD CONSTRAINT [FK_AssetCIType_Translations_DescriptionId] FOREIGN KEY ([DescriptionId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [AssetCIType] ADD CONSTRAINT [FK_AssetCIType_Translations_FullPathNameId] FOREIGN KEY ([FullPathNameId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [AssetCIType] ADD CONSTRAINT [FK_AssetCIType_Translations_NameId] FOREIGN KEY ([NameId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [AssetCIType] ADD CONSTRAINT [FK_AssetCIType_FileResource_IconFileResourceId] FOREIGN KEY ([IconFileResourceId]) REFERENCES [FileResource] ([Id]);

GO

ALTER TABLE [ConfigurationItemRelationPermit] ADD CONSTRAINT [FK_ConfigurationItemRelationPermit_AssetCIType_ChildConfigurationItemTypeId] FOREIGN KEY ([ChildConfigurationItemTypeId]) REFERENCES [AssetCIType] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ConfigurationItemRelationPermit] ADD CONSTRAINT [FK_ConfigurationItemRelationPermit_AssetCIType_ParentConfigurationItemTypeId] FOREIGN KEY ([ParentConfigurationItemTypeId]) REFERENCES [AssetCIType] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ConfigurationItemRelationPermit] ADD CONSTRAINT [FK_ConfigurationItemRelationPermit_ConfigurationItemRelationType_ConfigurationItemRelationTypeId] FOREIGN KEY ([ConfigurationItemRelationTypeId]) REFERENCES [ConfigurationItemRelationType] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ConfigurationItemRelationPermit] ADD CONSTRAINT [FK_ConfigurationItemRelationPermit_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [AssetCITypeFormAttribute] ADD CONSTRAINT [FK_AssetCITypeFormAttribute_AssetCIType_AssetCITypeId] FOREIGN KEY ([AssetCITypeId]) REFERENCES [AssetCIType] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [AssetCITypeFormAttribute] ADD CONSTRAINT [FK_AssetCITypeFormAttribute_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [AssetCITypeFormAttribute] ADD CONSTRAINT [FK_AssetCITypeFormAttribute_AttributeDefinition_AttributeId] FOREIGN KEY ([AttributeId]) REFERENCES [AttributeDefinition] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [AssetHistory] ADD CONSTRAINT [FK_AssetHistory_Asset_AssetId] FOREIGN KEY ([AssetId]) REFERENCES [Asset] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [AssetHistory] ADD CONSTRAINT [FK_AssetHistory_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [AssetHistory] ADD CONSTRAINT [FK_AssetHistory_AttributeDefinition_AttributeDefinitionId] FOREIGN KEY ([AttributeDefinitionId]) REFERENCES [AttributeDefinition] ([Id]);

GO

ALTER TABLE [AssetHistory] ADD CONSTRAINT [FK_AssetHistory_UserIdentity_CreatedById] FOREIGN KEY ([CreatedById]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [AssetHistory] ADD CONSTRAINT [FK_AssetHistory_UserIdentity_ModifiedById] FOREIGN KEY ([ModifiedById]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [AssetHistory] ADD CONSTRAINT [FK_AssetHistory_UserIdentity_RemovedById] FOREIGN KEY ([RemovedById]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [AssetRelation] ADD CONSTRAINT [FK_AssetRelation_AssetRelationContext_AssetRelationContextId] FOREIGN KEY ([AssetRelationContextId]) REFERENCES [AssetRelationContext] ([Id]);

GO

ALTER TABLE [AssetRelation] ADD CONSTRAINT [FK_AssetRelation_Asset_AssetId] FOREIGN KEY ([AssetId]) REFERENCES [Asset] ([Id]);

GO

ALTER TABLE [AssetRelation] ADD CONSTRAINT [FK_AssetRelation_Asset_ParentAssetId] FOREIGN KEY ([ParentAssetId]) REFERENCES [Asset] ([Id]);

GO

ALTER TABLE [AssetRelation] ADD CONSTRAINT [FK_AssetRelation_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [AssetRelation] ADD CONSTRAINT [FK_AssetRelation_Document_DocumentId] FOREIGN KEY ([DocumentId]) REFERENCES [Document] ([Id]);

GO

ALTER TABLE [AssetRelation] ADD CONSTRAINT [FK_AssetRelation_FileResource_FileAttachmentId] FOREIGN KEY ([FileAttachmentId]) REFERENCES [FileResource] ([Id]);

GO

ALTER TABLE [AssetRelation] ADD CONSTRAINT [FK_AssetRelation_Organization_OrganizationId] FOREIGN KEY ([OrganizationId]) REFERENCES [Organization] ([Id]);

GO

ALTER TABLE [AssetRelation] ADD CONSTRAINT [FK_AssetRelation_OrganizationalStructure_OrganizationalStructureId] FOREIGN KEY ([OrganizationalStructureId]) REFERENCES [OrganizationalStructure] ([Id]);

GO

ALTER TABLE [AttributeDefinition] ADD CONSTRAINT [FK_AttributeDefinition_ConfigurationItemRelationType_CIRelationTypeId] FOREIGN KEY ([CIRelationTypeId]) REFERENCES [ConfigurationItemRelationType] ([Id]);

GO

ALTER TABLE [AttributeDefinition] ADD CONSTRAINT [FK_AttributeDefinition_DictionaryDefinition_DictionaryDefinitionId] FOREIGN KEY ([DictionaryDefinitionId]) REFERENCES [DictionaryDefinition] ([Id]);

GO

ALTER TABLE [AttributeDefinition] ADD CONSTRAINT [FK_AttributeDefinition_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [AttributeDefinition] ADD CONSTRAINT [FK_AttributeDefinition_Translations_LabelId] FOREIGN KEY ([LabelId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [ConfigurationItemRelationTypeAttribute] ADD CONSTRAINT [FK_ConfigurationItemRelationTypeAttribute_AttributeDefinition_ConfigurationItemRelationAttributeId] FOREIGN KEY ([ConfigurationItemRelationAttributeId]) REFERENCES [AttributeDefinition] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ConfigurationItemRelationTypeAttribute] ADD CONSTRAINT [FK_ConfigurationItemRelationTypeAttribute_ConfigurationItemRelationType_ConfigurationItemRelationTypeId] FOREIGN KEY ([ConfigurationItemRelationTypeId]) REFERENCES [ConfigurationItemRelationType] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ConfigurationItemRelationTypeAttribute] ADD CONSTRAINT [FK_ConfigurationItemRelationTypeAttribute_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [CostCenterAttributeValue] ADD CONSTRAINT [FK_CostCenterAttributeValue_AttributeDefinition_DefinitionId] FOREIGN KEY ([DefinitionId]) REFERENCES [AttributeDefinition] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [CostCenterAttributeValue] ADD CONSTRAINT [FK_CostCenterAttributeValue_CostCenter_ParentId] FOREIGN KEY ([ParentId]) REFERENCES [CostCenter] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [CostCenterAttributeValue] ADD CONSTRAINT [FK_CostCenterAttributeValue_DictionaryValue_DictionaryValueId] FOREIGN KEY ([DictionaryValueId]) REFERENCES [DictionaryValue] ([Id]);

GO

ALTER TABLE [CostCenterAttributeValue] ADD CONSTRAINT [FK_CostCenterAttributeValue_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [SLACondition] ADD CONSTRAINT [FK_SLACondition_AttributeDefinition_LeftOperandAttributeId] FOREIGN KEY ([LeftOperandAttributeId]) REFERENCES [AttributeDefinition] ([Id]);

GO

ALTER TABLE [SLACondition] ADD CONSTRAINT [FK_SLACondition_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [SLACondition] ADD CONSTRAINT [FK_SLACondition_SLADefinition_SLADefinitionId] FOREIGN KEY ([SLADefinitionId]) REFERENCES [SLADefinition] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [UserConditionDefinition] ADD CONSTRAINT [FK_UserConditionDefinition_AttributeDefinition_LeftOperandAttributeId] FOREIGN KEY ([LeftOperandAttributeId]) REFERENCES [AttributeDefinition] ([Id]);

GO

ALTER TABLE [UserConditionDefinition] ADD CONSTRAINT [FK_UserConditionDefinition_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [UserConditionDefinition] ADD CONSTRAINT [FK_UserConditionDefinition_UserConditionalGroup_UserConditionalGroupId] FOREIGN KEY ([UserConditionalGroupId]) REFERENCES [UserConditionalGroup] ([Id]);

GO

ALTER TABLE [WorkflowCondition] ADD CONSTRAINT [FK_WorkflowCondition_AttributeDefinition_LeftOperandAttributeId] FOREIGN KEY ([LeftOperandAttributeId]) REFERENCES [AttributeDefinition] ([Id]);

GO

ALTER TABLE [WorkflowCondition] ADD CONSTRAINT [FK_WorkflowCondition_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [WorkflowCondition] ADD CONSTRAINT [FK_WorkflowCondition_Workflow_WorkflowId] FOREIGN KEY ([WorkflowId]) REFERENCES [Workflow] ([Id]);

GO

ALTER TABLE [AuditLogon] ADD CONSTRAINT [FK_AuditLogon_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [AuditLogon] ADD CONSTRAINT [FK_AuditLogon_Person_UserId] FOREIGN KEY ([UserId]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [ConfigurationItem] ADD CONSTRAINT [FK_ConfigurationItem_AssetCIType_CITypeId] FOREIGN KEY ([CITypeId]) REFERENCES [AssetCIType] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ConfigurationItem] ADD CONSTRAINT [FK_ConfigurationItem_Asset_AssetId] FOREIGN KEY ([AssetId]) REFERENCES [Asset] ([Id]);

GO

ALTER TABLE [ConfigurationItem] ADD CONSTRAINT [FK_ConfigurationItem_DomainController_DomainControllerId] FOREIGN KEY ([DomainControllerId]) REFERENCES [DomainController] ([Id]);

GO

ALTER TABLE [ConfigurationItem] ADD CONSTRAINT [FK_ConfigurationItem_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ConfigurationItem] ADD CONSTRAINT [FK_ConfigurationItem_License_LicenseId] FOREIGN KEY ([LicenseId]) REFERENCES [License] ([Id]);

GO

ALTER TABLE [ConfigurationItem] ADD CONSTRAINT [FK_ConfigurationItem_VInfrastructureElement_VInfrastructureElementId] FOREIGN KEY ([VInfrastructureElementId]) REFERENCES [VInfrastructureElement] ([Id]);

GO

ALTER TABLE [ConfigurationItem] ADD CONSTRAINT [FK_ConfigurationItem_Document_DocumentId] FOREIGN KEY ([DocumentId]) REFERENCES [Document] ([Id]);

GO

ALTER TABLE [ConfigurationItem] ADD CONSTRAINT [FK_ConfigurationItem_LicenseInventory_LicenseInventoryId] FOREIGN KEY ([LicenseInventoryId]) REFERENCES [LicenseInventory] ([Id]);

GO

ALTER TABLE [ConfigurationItem] ADD CONSTRAINT [FK_ConfigurationItem_LocationStructure_LocationStructureId] FOREIGN KEY ([LocationStructureId]) REFERENCES [LocationStructure] ([Id]);

GO

ALTER TABLE [ConfigurationItem] ADD CONSTRAINT [FK_ConfigurationItem_Organization_OrganizationId] FOREIGN KEY ([OrganizationId]) REFERENCES [Organization] ([Id]);

GO

ALTER TABLE [ConfigurationItem] ADD CONSTRAINT [FK_ConfigurationItem_OrganizationalStructure_OrganizationalStructureId] FOREIGN KEY ([OrganizationalStructureId]) REFERENCES [OrganizationalStructure] ([Id]);

GO

ALTER TABLE [ConfigurationItem] ADD CONSTRAINT [FK_ConfigurationItem_Person_ArchivingById] FOREIGN KEY ([ArchivingById]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [ConfigurationItem] ADD CONSTRAINT [FK_ConfigurationItem_Person_LiquidatedById] FOREIGN KEY ([LiquidatedById]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [ConfigurationItem] ADD CONSTRAINT [FK_ConfigurationItem_Person_ManagedByPersonId] FOREIGN KEY ([ManagedByPersonId]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [ConfigurationItem] ADD CONSTRAINT [FK_ConfigurationItem_Person_PersonId] FOREIGN KEY ([PersonId]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [ConfigurationItem] ADD CONSTRAINT [FK_ConfigurationItem_Person_RemovedById] FOREIGN KEY ([RemovedById]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [ConfigurationItem] ADD CONSTRAINT [FK_ConfigurationItem_UserGroup_ManagedByUserGroupId] FOREIGN KEY ([ManagedByUserGroupId]) REFERENCES [UserGroup] ([Id]);

GO

ALTER TABLE [ConfigurationItem] ADD CONSTRAINT [FK_ConfigurationItem_UserGroup_UserGroupId] FOREIGN KEY ([UserGroupId]) REFERENCES [UserGroup] ([Id]);

GO

ALTER TABLE [ConfigurationItemAttributeValues] ADD CONSTRAINT [FK_ConfigurationItemAttributeValues_AttributeDefinition_DefinitionId] FOREIGN KEY ([DefinitionId]) REFERENCES [AttributeDefinition] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ConfigurationItemAttributeValues] ADD CONSTRAINT [FK_ConfigurationItemAttributeValues_ConfigurationItem_ParentId] FOREIGN KEY ([ParentId]) REFERENCES [ConfigurationItem] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ConfigurationItemAttributeValues] ADD CONSTRAINT [FK_ConfigurationItemAttributeValues_DictionaryValue_DictionaryValueId] FOREIGN KEY ([DictionaryValueId]) REFERENCES [DictionaryValue] ([Id]);

GO

ALTER TABLE [ConfigurationItemAttributeValues] ADD CONSTRAINT [FK_ConfigurationItemAttributeValues_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ConfigurationItemSchedule] ADD CONSTRAINT [FK_ConfigurationItemSchedule_ConfigurationItem_ConfigurationItemId] FOREIGN KEY ([ConfigurationItemId]) REFERENCES [ConfigurationItem] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ConfigurationItemSchedule] ADD CONSTRAINT [FK_ConfigurationItemSchedule_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ConfigurationItemSchedule] ADD CONSTRAINT [FK_ConfigurationItemSchedule_ScheduleDefinition_ScheduleDefinitionId] FOREIGN KEY ([ScheduleDefinitionId]) REFERENCES [ScheduleDefinition] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ConfigurationItemDiagrams] ADD CONSTRAINT [FK_ConfigurationItemDiagrams_ConfigurationItem_ConfigurationItemId] FOREIGN KEY ([ConfigurationItemId]) REFERENCES [ConfigurationItem] ([Id]);

GO

ALTER TABLE [ConfigurationItemDiagrams] ADD CONSTRAINT [FK_ConfigurationItemDiagrams_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ConfigurationItemDiagrams] ADD CONSTRAINT [FK_ConfigurationItemDiagrams_Person_OwnerId] FOREIGN KEY ([OwnerId]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [ConfigurationItemHistory] ADD CONSTRAINT [FK_ConfigurationItemHistory_AttributeDefinition_AttributeDefinitionId] FOREIGN KEY ([AttributeDefinitionId]) REFERENCES [AttributeDefinition] ([Id]);

GO

ALTER TABLE [ConfigurationItemHistory] ADD CONSTRAINT [FK_ConfigurationItemHistory_ConfigurationItem_ConfigurationItemId] FOREIGN KEY ([ConfigurationItemId]) REFERENCES [ConfigurationItem] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ConfigurationItemHistory] ADD CONSTRAINT [FK_ConfigurationItemHistory_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ConfigurationItemHistory] ADD CONSTRAINT [FK_ConfigurationItemHistory_UserIdentity_CreatedById] FOREIGN KEY ([CreatedById]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [ConfigurationItemHistory] ADD CONSTRAINT [FK_ConfigurationItemHistory_UserIdentity_ModifiedById] FOREIGN KEY ([ModifiedById]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [ConfigurationItemHistory] ADD CONSTRAINT [FK_ConfigurationItemHistory_UserIdentity_RemovedById] FOREIGN KEY ([RemovedById]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [ConfigurationItemNoteAttachments] ADD CONSTRAINT [FK_ConfigurationItemNoteAttachments_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ConfigurationItemNoteAttachments] ADD CONSTRAINT [FK_ConfigurationItemNoteAttachments_ConfigurationItemNotes_ConfigurationItemNoteId] FOREIGN KEY ([ConfigurationItemNoteId]) REFERENCES [ConfigurationItemNotes] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ConfigurationItemNoteAttachments] ADD CONSTRAINT [FK_ConfigurationItemNoteAttachments_FileResource_FileResourceId] FOREIGN KEY ([FileResourceId]) REFERENCES [FileResource] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ConfigurationItemNotes] ADD CONSTRAINT [FK_ConfigurationItemNotes_ConfigurationItem_ConfigurationItemId] FOREIGN KEY ([ConfigurationItemId]) REFERENCES [ConfigurationItem] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ConfigurationItemNotes] ADD CONSTRAINT [FK_ConfigurationItemNotes_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ConfigurationItemNotes] ADD CONSTRAINT [FK_ConfigurationItemNotes_UserIdentity_CreatedByUserId] FOREIGN KEY ([CreatedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [ConfigurationItemNotes] ADD CONSTRAINT [FK_ConfigurationItemNotes_UserIdentity_UpdatedByUserId] FOREIGN KEY ([UpdatedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [ConfigurationItemOrganizationalStructure] ADD CONSTRAINT [FK_ConfigurationItemOrganizationalStructure_ConfigurationItem_ConfigurationItemId] FOREIGN KEY ([ConfigurationItemId]) REFERENCES [ConfigurationItem] ([Id]);

GO

ALTER TABLE [ConfigurationItemOrganizationalStructure] ADD CONSTRAINT [FK_ConfigurationItemOrganizationalStructure_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ConfigurationItemOrganizationalStructure] ADD CONSTRAINT [FK_ConfigurationItemOrganizationalStructure_OrganizationalStructure_OrganizationalStructureId] FOREIGN KEY ([OrganizationalStructureId]) REFERENCES [OrganizationalStructure] ([Id]);

GO

ALTER TABLE [ConfigurationItemRelation] ADD CONSTRAINT [FK_ConfigurationItemRelation_ConfigurationItemRelationType_ConfigurationItemRelationTypeId] FOREIGN KEY ([ConfigurationItemRelationTypeId]) REFERENCES [ConfigurationItemRelationType] ([Id]);

GO

ALTER TABLE [ConfigurationItemRelation] ADD CONSTRAINT [FK_ConfigurationItemRelation_ConfigurationItem_ChildConfigurationItemId] FOREIGN KEY ([ChildConfigurationItemId]) REFERENCES [ConfigurationItem] ([Id]);

GO

ALTER TABLE [ConfigurationItemRelation] ADD CONSTRAINT [FK_ConfigurationItemRelation_ConfigurationItem_ParentConfigurationItemId] FOREIGN KEY ([ParentConfigurationItemId]) REFERENCES [ConfigurationItem] ([Id]);

GO

ALTER TABLE [ConfigurationItemRelation] ADD CONSTRAINT [FK_ConfigurationItemRelation_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ConfigurationItemRelation] ADD CONSTRAINT [FK_ConfigurationItemRelation_IssueRelation_CreatingIssueRelationId] FOREIGN KEY ([CreatingIssueRelationId]) REFERENCES [IssueRelation] ([Id]);

GO

ALTER TABLE [ConfigurationItemRelation] ADD CONSTRAINT [FK_ConfigurationItemRelation_Issue_CreatingIssueId] FOREIGN KEY ([CreatingIssueId]) REFERENCES [Issue] ([Id]);

GO

ALTER TABLE [ConfigurationItemRelation] ADD CONSTRAINT [FK_ConfigurationItemRelation_LocationStructure_LocationStructureId] FOREIGN KEY ([LocationStructureId]) REFERENCES [LocationStructure] ([Id]);

GO

ALTER TABLE [ConfigurationItemRelation] ADD CONSTRAINT [FK_ConfigurationItemRelation_OrganizationalStructure_OrganizationalStructureId] FOREIGN KEY ([OrganizationalStructureId]) REFERENCES [OrganizationalStructure] ([Id]);

GO

ALTER TABLE [ConfigurationItemRelation] ADD CONSTRAINT [FK_ConfigurationItemRelation_UserIdentity_CreatedByUserId] FOREIGN KEY ([CreatedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [ConfigurationItemRelation] ADD CONSTRAINT [FK_ConfigurationItemRelation_UserIdentity_RemovedByUserId] FOREIGN KEY ([RemovedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [ConfigurationItemRelation] ADD CONSTRAINT [FK_ConfigurationItemRelation_UserIdentity_UpdatedByUserId] FOREIGN KEY ([UpdatedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [ConfigurationItemRelation] ADD CONSTRAINT [FK_ConfigurationItemRelation_IssueRelation_RemovingIssueRelationId] FOREIGN KEY ([RemovingIssueRelationId]) REFERENCES [IssueRelation] ([Id]);

GO

ALTER TABLE [ConfigurationItemRelation] ADD CONSTRAINT [FK_ConfigurationItemRelation_Issue_RemovingIssueId] FOREIGN KEY ([RemovingIssueId]) REFERENCES [Issue] ([Id]);

GO

ALTER TABLE [ConfigurationItemRelationAttributeValue] ADD CONSTRAINT [FK_ConfigurationItemRelationAttributeValue_AttributeDefinition_DefinitionId] FOREIGN KEY ([DefinitionId]) REFERENCES [AttributeDefinition] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ConfigurationItemRelationAttributeValue] ADD CONSTRAINT [FK_ConfigurationItemRelationAttributeValue_ConfigurationItemRelation_ParentId] FOREIGN KEY ([ParentId]) REFERENCES [ConfigurationItemRelation] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ConfigurationItemRelationAttributeValue] ADD CONSTRAINT [FK_ConfigurationItemRelationAttributeValue_DictionaryValue_DictionaryValueId] FOREIGN KEY ([DictionaryValueId]) REFERENCES [DictionaryValue] ([Id]);

GO

ALTER TABLE [ConfigurationItemRelationAttributeValue] ADD CONSTRAINT [FK_ConfigurationItemRelationAttributeValue_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ConfigurationItemRelationHistory] ADD CONSTRAINT [FK_ConfigurationItemRelationHistory_AttributeDefinition_AttributeDefinitionId] FOREIGN KEY ([AttributeDefinitionId]) REFERENCES [AttributeDefinition] ([Id]);

GO

ALTER TABLE [ConfigurationItemRelationHistory] ADD CONSTRAINT [FK_ConfigurationItemRelationHistory_ConfigurationItemRelation_RelationId] FOREIGN KEY ([RelationId]) REFERENCES [ConfigurationItemRelation] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ConfigurationItemRelationHistory] ADD CONSTRAINT [FK_ConfigurationItemRelationHistory_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ConfigurationItemRelationHistory] ADD CONSTRAINT [FK_ConfigurationItemRelationHistory_UserIdentity_CreatedById] FOREIGN KEY ([CreatedById]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [ConfigurationItemRelationHistory] ADD CONSTRAINT [FK_ConfigurationItemRelationHistory_UserIdentity_ModifiedById] FOREIGN KEY ([ModifiedById]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [ConfigurationItemRelationHistory] ADD CONSTRAINT [FK_ConfigurationItemRelationHistory_UserIdentity_RemovedById] FOREIGN KEY ([RemovedById]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [ConfigurationOverride] ADD CONSTRAINT [FK_ConfigurationOverride_Agent_AgentId] FOREIGN KEY ([AgentId]) REFERENCES [Agent] ([Id]);

GO

ALTER TABLE [ConfigurationOverride] ADD CONSTRAINT [FK_ConfigurationOverride_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ConfigurationOverride] ADD CONSTRAINT [FK_ConfigurationOverride_LocationStructure_LocationStructureId] FOREIGN KEY ([LocationStructureId]) REFERENCES [LocationStructure] ([Id]);

GO

ALTER TABLE [ConfigurationOverride] ADD CONSTRAINT [FK_ConfigurationOverride_OrganizationalStructure_OrganizationalStructureId] FOREIGN KEY ([OrganizationalStructureId]) REFERENCES [OrganizationalStructure] ([Id]);

GO

ALTER TABLE [ConfigurationOverride] ADD CONSTRAINT [FK_ConfigurationOverride_Person_UserId] FOREIGN KEY ([UserId]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [Contact] ADD CONSTRAINT [FK_Contact_DomainController_DomainControllerId] FOREIGN KEY ([DomainControllerId]) REFERENCES [DomainController] ([Id]);

GO

ALTER TABLE [Contact] ADD CONSTRAINT [FK_Contact_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]);

GO

ALTER TABLE [Contact] ADD CONSTRAINT [FK_Contact_Person_RemovedById] FOREIGN KEY ([RemovedById]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [ContactAttributeValue] ADD CONSTRAINT [FK_ContactAttributeValue_AttributeDefinition_DefinitionId] FOREIGN KEY ([DefinitionId]) REFERENCES [AttributeDefinition] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ContactAttributeValue] ADD CONSTRAINT [FK_ContactAttributeValue_Contact_ParentId] FOREIGN KEY ([ParentId]) REFERENCES [Contact] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ContactAttributeValue] ADD CONSTRAINT [FK_ContactAttributeValue_DictionaryValue_DictionaryValueId] FOREIGN KEY ([DictionaryValueId]) REFERENCES [DictionaryValue] ([Id]);

GO

ALTER TABLE [ContactAttributeValue] ADD CONSTRAINT [FK_ContactAttributeValue_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ContactRelation] ADD CONSTRAINT [FK_ContactRelation_Contact_ContactId] FOREIGN KEY ([ContactId]) REFERENCES [Contact] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ContactRelation] ADD CONSTRAINT [FK_ContactRelation_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ContactRelation] ADD CONSTRAINT [FK_ContactRelation_Organization_OrganizationId] FOREIGN KEY ([OrganizationId]) REFERENCES [Organization] ([Id]);

GO

ALTER TABLE [ContactRelation] ADD CONSTRAINT [FK_ContactRelation_Person_PersonId] FOREIGN KEY ([PersonId]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [CostCenterRelation] ADD CONSTRAINT [FK_CostCenterRelation_CostCenter_CostCenterId] FOREIGN KEY ([CostCenterId]) REFERENCES [CostCenter] ([Id]);

GO

ALTER TABLE [CostCenterRelation] ADD CONSTRAINT [FK_CostCenterRelation_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [CostCenterRelation] ADD CONSTRAINT [FK_CostCenterRelation_FileResource_FileAttachmentId] FOREIGN KEY ([FileAttachmentId]) REFERENCES [FileResource] ([Id]);

GO

ALTER TABLE [CRUContractChangeHistory] ADD CONSTRAINT [FK_CRUContractChangeHistory_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [CRUContractChangeHistory] ADD CONSTRAINT [FK_CRUContractChangeHistory_CRUContractHistory_CRUContractHistoryId] FOREIGN KEY ([CRUContractHistoryId]) REFERENCES [CRUContractHistory] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [CRUContractHistory] ADD CONSTRAINT [FK_CRUContractHistory_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [CRUContractPartyHistory] ADD CONSTRAINT [FK_CRUContractPartyHistory_CRUContractHistory_CRUContractHistoryId] FOREIGN KEY ([CRUContractHistoryId]) REFERENCES [CRUContractHistory] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [CRUContractPartyHistory] ADD CONSTRAINT [FK_CRUContractPartyHistory_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [Dashboard] ADD CONSTRAINT [FK_Dashboard_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [Dashboard] ADD CONSTRAINT [FK_Dashboard_UserIdentity_UserIdentityId] FOREIGN KEY ([UserIdentityId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [DashboardUserConditionalGroups] ADD CONSTRAINT [FK_DashboardUserConditionalGroups_Dashboard_DashboardId] FOREIGN KEY ([DashboardId]) REFERENCES [Dashboard] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [DashboardUserConditionalGroups] ADD CONSTRAINT [FK_DashboardUserConditionalGroups_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [DashboardUserConditionalGroups] ADD CONSTRAINT [FK_DashboardUserConditionalGroups_UserConditionalGroup_UserConditionalGroupId] FOREIGN KEY ([UserConditionalGroupId]) REFERENCES [UserConditionalGroup] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [DashboardWidget] ADD CONSTRAINT [FK_DashboardWidget_Dashboard_DashboardId] FOREIGN KEY ([DashboardId]) REFERENCES [Dashboard] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [DashboardWidget] ADD CONSTRAINT [FK_DashboardWidget_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [DashboardWidget] ADD CONSTRAINT [FK_DashboardWidget_WidgetDefinition_DefinitionId] FOREIGN KEY ([DefinitionId]) REFERENCES [WidgetDefinition] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [DashboardIssueCategories] ADD CONSTRAINT [FK_DashboardIssueCategories_Dashboard_DashboardId] FOREIGN KEY ([DashboardId]) REFERENCES [Dashboard] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [DashboardIssueCategories] ADD CONSTRAINT [FK_DashboardIssueCategories_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [DashboardIssueCategories] ADD CONSTRAINT [FK_DashboardIssueCategories_IssueCategory_IssueCategoryId] FOREIGN KEY ([IssueCategoryId]) REFERENCES [IssueCategory] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [DataFileImport] ADD CONSTRAINT [FK_DataFileImport_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [DataFileImport] ADD CONSTRAINT [FK_DataFileImport_FileResource_ImportFileId] FOREIGN KEY ([ImportFileId]) REFERENCES [FileResource] ([Id]);

GO

ALTER TABLE [DeputyManager] ADD CONSTRAINT [FK_DeputyManager_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [DeputyManager] ADD CONSTRAINT [FK_DeputyManager_Person_DeputyId] FOREIGN KEY ([DeputyId]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [DeputyManager] ADD CONSTRAINT [FK_DeputyManager_Person_ManagerId] FOREIGN KEY ([ManagerId]) REFERENCES [Person] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [DirectoryServiceSynchronizationConfig] ADD CONSTRAINT [FK_DirectoryServiceSynchronizationConfig_DomainController_DomainControllerId] FOREIGN KEY ([DomainControllerId]) REFERENCES [DomainController] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [DirectoryServiceSynchronizationConfig] ADD CONSTRAINT [FK_DirectoryServiceSynchronizationConfig_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [DirectoryServiceSynchronizationConfig] ADD CONSTRAINT [FK_DirectoryServiceSynchronizationConfig_TaskSchedulerDefinition_TaskSchedulerDefinitionId] FOREIGN KEY ([TaskSchedulerDefinitionId]) REFERENCES [TaskSchedulerDefinition] ([Id]);

GO

ALTER TABLE [DirectoryServiceSynchronizationConfig] ADD CONSTRAINT [FK_DirectoryServiceSynchronizationConfig_Organization_OrganizationId] FOREIGN KEY ([OrganizationId]) REFERENCES [Organization] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [DirectoryServiceSynchronizationLog] ADD CONSTRAINT [FK_DirectoryServiceSynchronizationLog_DomainController_DomainControllerId] FOREIGN KEY ([DomainControllerId]) REFERENCES [DomainController] ([Id]);

GO

ALTER TABLE [DirectoryServiceSynchronizationLog] ADD CONSTRAINT [FK_DirectoryServiceSynchronizationLog_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [DirectoryServiceWorkstation] ADD CONSTRAINT [FK_DirectoryServiceWorkstation_Agent_AgentId] FOREIGN KEY ([AgentId]) REFERENCES [Agent] ([Id]);

GO

ALTER TABLE [DirectoryServiceWorkstation] ADD CONSTRAINT [FK_DirectoryServiceWorkstation_DomainController_DomainControllerId] FOREIGN KEY ([DomainControllerId]) REFERENCES [DomainController] ([Id]);

GO

ALTER TABLE [DirectoryServiceWorkstation] ADD CONSTRAINT [FK_DirectoryServiceWorkstation_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [DirectoryServiceWorkstation] ADD CONSTRAINT [FK_DirectoryServiceWorkstation_OrganizationalStructure_OrganizationalStructureId] FOREIGN KEY ([OrganizationalStructureId]) REFERENCES [OrganizationalStructure] ([Id]);

GO

ALTER TABLE [DirectoryServiceWorkstation] ADD CONSTRAINT [FK_DirectoryServiceWorkstation_Person_ManagedById] FOREIGN KEY ([ManagedById]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [Document] ADD CONSTRAINT [FK_Document_DocumentStatus_DocumentStatusId] FOREIGN KEY ([DocumentStatusId]) REFERENCES [DocumentStatus] ([Id]);

GO

ALTER TABLE [Document] ADD CONSTRAINT [FK_Document_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [Document] ADD CONSTRAINT [FK_Document_DocumentType_DocumentTypeId] FOREIGN KEY ([DocumentTypeId]) REFERENCES [DocumentType] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [Document] ADD CONSTRAINT [FK_Document_LocationStructure_LocationStructureId] FOREIGN KEY ([LocationStructureId]) REFERENCES [LocationStructure] ([Id]);

GO

ALTER TABLE [Document] ADD CONSTRAINT [FK_Document_Organization_ContractingOrganizationId] FOREIGN KEY ([ContractingOrganizationId]) REFERENCES [Organization] ([Id]);

GO

ALTER TABLE [Document] ADD CONSTRAINT [FK_Document_Organization_RecipientOrganizationId] FOREIGN KEY ([RecipientOrganizationId]) REFERENCES [Organization] ([Id]);

GO

ALTER TABLE [Document] ADD CONSTRAINT [FK_Document_Organization_SenderOrganizationId] FOREIGN KEY ([SenderOrganizationId]) REFERENCES [Organization] ([Id]);

GO

ALTER TABLE [Document] ADD CONSTRAINT [FK_Document_OrganizationalStructure_OrganizationalStructureId] FOREIGN KEY ([OrganizationalStructureId]) REFERENCES [OrganizationalStructure] ([Id]);

GO

ALTER TABLE [Document] ADD CONSTRAINT [FK_Document_Person_RecipientId] FOREIGN KEY ([RecipientId]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [Document] ADD CONSTRAINT [FK_Document_Person_SenderId] FOREIGN KEY ([SenderId]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [Document] ADD CONSTRAINT [FK_Document_UserIdentity_CreatedByUserId] FOREIGN KEY ([CreatedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [Document] ADD CONSTRAINT [FK_Document_UserIdentity_RemovedByUserId] FOREIGN KEY ([RemovedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [Document] ADD CONSTRAINT [FK_Document_UserIdentity_UpdatedByUserId] FOREIGN KEY ([UpdatedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [DocumentAttributeValues] ADD CONSTRAINT [FK_DocumentAttributeValues_AttributeDefinition_DefinitionId] FOREIGN KEY ([DefinitionId]) REFERENCES [AttributeDefinition] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [DocumentAttributeValues] ADD CONSTRAINT [FK_DocumentAttributeValues_DictionaryValue_DictionaryValueId] FOREIGN KEY ([DictionaryValueId]) REFERENCES [DictionaryValue] ([Id]);

GO

ALTER TABLE [DocumentAttributeValues] ADD CONSTRAINT [FK_DocumentAttributeValues_Document_ParentId] FOREIGN KEY ([ParentId]) REFERENCES [Document] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [DocumentAttributeValues] ADD CONSTRAINT [FK_DocumentAttributeValues_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [DocumentFormDefinition] ADD CONSTRAINT [FK_DocumentFormDefinition_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [DocumentFormDefinition] ADD CONSTRAINT [FK_DocumentFormDefinition_DocumentType_DocumentTypeId] FOREIGN KEY ([DocumentTypeId]) REFERENCES [DocumentType] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [DocumentFormDefinition] ADD CONSTRAINT [FK_DocumentFormDefinition_FormDefinition_FormDefinitionId] FOREIGN KEY ([FormDefinitionId]) REFERENCES [FormDefinition] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [DocumentHistory] ADD CONSTRAINT [FK_DocumentHistory_AttributeDefinition_AttributeDefinitionId] FOREIGN KEY ([AttributeDefinitionId]) REFERENCES [AttributeDefinition] ([Id]);

GO

ALTER TABLE [DocumentHistory] ADD CONSTRAINT [FK_DocumentHistory_Document_DocumentId] FOREIGN KEY ([DocumentId]) REFERENCES [Document] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [DocumentHistory] ADD CONSTRAINT [FK_DocumentHistory_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [DocumentHistory] ADD CONSTRAINT [FK_DocumentHistory_UserIdentity_CreatedById] FOREIGN KEY ([CreatedById]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [DocumentHistory] ADD CONSTRAINT [FK_DocumentHistory_UserIdentity_ModifiedById] FOREIGN KEY ([ModifiedById]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [DocumentHistory] ADD CONSTRAINT [FK_DocumentHistory_UserIdentity_RemovedById] FOREIGN KEY ([RemovedById]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [DocumentRelation] ADD CONSTRAINT [FK_DocumentRelation_Contact_ContactId] FOREIGN KEY ([ContactId]) REFERENCES [Contact] ([Id]);

GO

ALTER TABLE [DocumentRelation] ADD CONSTRAINT [FK_DocumentRelation_CostCenter_CostCenterId] FOREIGN KEY ([CostCenterId]) REFERENCES [CostCenter] ([Id]);

GO

ALTER TABLE [DocumentRelation] ADD CONSTRAINT [FK_DocumentRelation_DocumentRelationContexts_DocumentRelationContextId] FOREIGN KEY ([DocumentRelationContextId]) REFERENCES [DocumentRelationContexts] ([Id]);

GO

ALTER TABLE [DocumentRelation] ADD CONSTRAINT [FK_DocumentRelation_Document_DocumentId] FOREIGN KEY ([DocumentId]) REFERENCES [Document] ([Id]);

GO

ALTER TABLE [DocumentRelation] ADD CONSTRAINT [FK_DocumentRelation_Document_ParentDocumentId] FOREIGN KEY ([ParentDocumentId]) REFERENCES [Document] ([Id]);

GO

ALTER TABLE [DocumentRelation] ADD CONSTRAINT [FK_DocumentRelation_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [DocumentRelation] ADD CONSTRAINT [FK_DocumentRelation_ProcessingActivitiesRecord_ProcessingActivitiesRecordId] FOREIGN KEY ([ProcessingActivitiesRecordId]) REFERENCES [ProcessingActivitiesRecord] ([Id]);

GO

ALTER TABLE [DocumentRelation] ADD CONSTRAINT [FK_DocumentRelation_SLADefinition_SLADefinitionId] FOREIGN KEY ([SLADefinitionId]) REFERENCES [SLADefinition] ([Id]);

GO

ALTER TABLE [DocumentRelation] ADD CONSTRAINT [FK_DocumentRelation_FileResource_FileAttachmentId] FOREIGN KEY ([FileAttachmentId]) REFERENCES [FileResource] ([Id]);

GO

ALTER TABLE [DocumentRelation] ADD CONSTRAINT [FK_DocumentRelation_Organization_OrganizationId] FOREIGN KEY ([OrganizationId]) REFERENCES [Organization] ([Id]);

GO

ALTER TABLE [DocumentRelation] ADD CONSTRAINT [FK_DocumentRelation_Person_PersonId] FOREIGN KEY ([PersonId]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [DocumentType] ADD CONSTRAINT [FK_DocumentType_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [DocumentType] ADD CONSTRAINT [FK_DocumentType_FileResource_IconFileResourceId] FOREIGN KEY ([IconFileResourceId]) REFERENCES [FileResource] ([Id]);

GO

ALTER TABLE [FileResource] ADD CONSTRAINT [FK_FileResource_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [FileResource] ADD CONSTRAINT [FK_FileResource_FileRepository_FileRepositoryId] FOREIGN KEY ([FileRepositoryId]) REFERENCES [FileRepository] ([Id]);

GO

ALTER TABLE [FileResource] ADD CONSTRAINT [FK_FileResource_UserIdentity_CreatedByUserId] FOREIGN KEY ([CreatedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [MobileDeviceBackup] ADD CONSTRAINT [FK_MobileDeviceBackup_Agent_AgentId] FOREIGN KEY ([AgentId]) REFERENCES [Agent] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [MobileDeviceBackup] ADD CONSTRAINT [FK_MobileDeviceBackup_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [MobileDeviceBackup] ADD CONSTRAINT [FK_MobileDeviceBackup_FileResource_FileId] FOREIGN KEY ([FileId]) REFERENCES [FileResource] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [Organization] ADD CONSTRAINT [FK_Organization_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [Organization] ADD CONSTRAINT [FK_Organization_FileResource_LogoFileResourceId] FOREIGN KEY ([LogoFileResourceId]) REFERENCES [FileResource] ([Id]);

GO

ALTER TABLE [Organization] ADD CONSTRAINT [FK_Organization_OrganizationType_OrganizationTypeId] FOREIGN KEY ([OrganizationTypeId]) REFERENCES [OrganizationType] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [Person] ADD CONSTRAINT [FK_Person_ConfigurationGroup_AgentConfigurationGroupId] FOREIGN KEY ([AgentConfigurationGroupId]) REFERENCES [ConfigurationGroup] ([Id]);

GO

ALTER TABLE [Person] ADD CONSTRAINT [FK_Person_DomainController_DomainControllerId] FOREIGN KEY ([DomainControllerId]) REFERENCES [DomainController] ([Id]);

GO

ALTER TABLE [Person] ADD CONSTRAINT [FK_Person_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE NO ACTION;

GO

ALTER TABLE [Person] ADD CONSTRAINT [FK_Person_FileResource_PhotoFileResourceId] FOREIGN KEY ([PhotoFileResourceId]) REFERENCES [FileResource] ([Id]);

GO

ALTER TABLE [Person] ADD CONSTRAINT [FK_Person_Person_RemovedById] FOREIGN KEY ([RemovedById]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [ProtocolDefinition] ADD CONSTRAINT [FK_ProtocolDefinition_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ProtocolDefinition] ADD CONSTRAINT [FK_ProtocolDefinition_FileResource_ReportFileId] FOREIGN KEY ([ReportFileId]) REFERENCES [FileResource] ([Id]);

GO

ALTER TABLE [ProtocolDefinition] ADD CONSTRAINT [FK_ProtocolDefinition_FileResource_VendorReportFileId] FOREIGN KEY ([VendorReportFileId]) REFERENCES [FileResource] ([Id]);

GO

ALTER TABLE [OrganizationAttributeValue] ADD CONSTRAINT [FK_OrganizationAttributeValue_AttributeDefinition_DefinitionId] FOREIGN KEY ([DefinitionId]) REFERENCES [AttributeDefinition] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [OrganizationAttributeValue] ADD CONSTRAINT [FK_OrganizationAttributeValue_DictionaryValue_DictionaryValueId] FOREIGN KEY ([DictionaryValueId]) REFERENCES [DictionaryValue] ([Id]);

GO

ALTER TABLE [OrganizationAttributeValue] ADD CONSTRAINT [FK_OrganizationAttributeValue_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [OrganizationAttributeValue] ADD CONSTRAINT [FK_OrganizationAttributeValue_Organization_ParentId] FOREIGN KEY ([ParentId]) REFERENCES [Organization] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [OrganizationRelation] ADD CONSTRAINT [FK_OrganizationRelation_CostCenter_CostCenterId] FOREIGN KEY ([CostCenterId]) REFERENCES [CostCenter] ([Id]);

GO

ALTER TABLE [OrganizationRelation] ADD CONSTRAINT [FK_OrganizationRelation_Document_SLAContractId] FOREIGN KEY ([SLAContractId]) REFERENCES [Document] ([Id]);

GO

ALTER TABLE [OrganizationRelation] ADD CONSTRAINT [FK_OrganizationRelation_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [OrganizationRelation] ADD CONSTRAINT [FK_OrganizationRelation_OrganizationContractBillingRate_OrganizationContractBillingRateId] FOREIGN KEY ([OrganizationContractBillingRateId]) REFERENCES [OrganizationContractBillingRate] ([Id]);

GO

ALTER TABLE [OrganizationRelation] ADD CONSTRAINT [FK_OrganizationRelation_Organization_OrganizationId] FOREIGN KEY ([OrganizationId]) REFERENCES [Organization] ([Id]);

GO

ALTER TABLE [IssueCategory] ADD CONSTRAINT [FK_IssueCategory_Announcement_AnnouncementId] FOREIGN KEY ([AnnouncementId]) REFERENCES [Announcement] ([Id]);

GO

ALTER TABLE [IssueCategory] ADD CONSTRAINT [FK_IssueCategory_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueCategory] ADD CONSTRAINT [FK_IssueCategory_FileResource_IconFileResourceId] FOREIGN KEY ([IconFileResourceId]) REFERENCES [FileResource] ([Id]);

GO

ALTER TABLE [IssueCategory] ADD CONSTRAINT [FK_IssueCategory_IssueCategory_ParentId] FOREIGN KEY ([ParentId]) REFERENCES [IssueCategory] ([Id]);

GO

ALTER TABLE [IssueCategory] ADD CONSTRAINT [FK_IssueCategory_IssueType_IssueTypeId] FOREIGN KEY ([IssueTypeId]) REFERENCES [IssueType] ([Id]);

GO

ALTER TABLE [IssueCategory] ADD CONSTRAINT [FK_IssueCategory_Person_RemovedById] FOREIGN KEY ([RemovedById]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [IssueCategory] ADD CONSTRAINT [FK_IssueCategory_Translations_DescriptionId] FOREIGN KEY ([DescriptionId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [IssueCategory] ADD CONSTRAINT [FK_IssueCategory_Translations_FullPathNameId] FOREIGN KEY ([FullPathNameId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [IssueCategory] ADD CONSTRAINT [FK_IssueCategory_Translations_NameId] FOREIGN KEY ([NameId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [IssueCategoryUserAccessQueue] ADD CONSTRAINT [FK_IssueCategoryUserAccessQueue_Person_UserId] FOREIGN KEY ([UserId]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [IssueCategoryUserAccessQueue] ADD CONSTRAINT [FK_IssueCategoryUserAccessQueue_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [KnowledgeBasePost] ADD CONSTRAINT [FK_KnowledgeBasePost_AuthorId] FOREIGN KEY ([AuthorId]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [KnowledgeBasePost] ADD CONSTRAINT [FK_KnowledgeBasePost_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]);

GO

ALTER TABLE [KnowledgeBasePost] ADD CONSTRAINT [FK_KnowledgeBasePost_KnowledgeBasePostStatus_PostStatusId] FOREIGN KEY ([PostStatusId]) REFERENCES [KnowledgeBasePostStatus] ([Id]);

GO

ALTER TABLE [KnowledgeBasePost] ADD CONSTRAINT [FK_KnowledgeBasePost_KnowledgeBasePost_ParentId] FOREIGN KEY ([ParentId]) REFERENCES [KnowledgeBasePost] ([Id]);

GO

ALTER TABLE [KnowledgeBasePost] ADD CONSTRAINT [FK_KnowledgeBasePost_LastAuthorId] FOREIGN KEY ([LastAuthorId]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [KnowledgeBasePost] ADD CONSTRAINT [FK_KnowledgeBasePost_Translations_BodyId] FOREIGN KEY ([BodyId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [KnowledgeBasePost] ADD CONSTRAINT [FK_KnowledgeBasePost_Translations_SummaryId] FOREIGN KEY ([SummaryId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [KnowledgeBasePost] ADD CONSTRAINT [FK_KnowledgeBasePost_Translations_TitleId] FOREIGN KEY ([TitleId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [MobileDeviceTask] ADD CONSTRAINT [FK_MobileDeviceTask_Agent_AgentId] FOREIGN KEY ([AgentId]) REFERENCES [Agent] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [MobileDeviceTask] ADD CONSTRAINT [FK_MobileDeviceTask_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [MobileDeviceTask] ADD CONSTRAINT [FK_MobileDeviceTask_Person_RequestedById] FOREIGN KEY ([RequestedById]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [NotificationQueue] ADD CONSTRAINT [FK_NotificationQueue_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [NotificationQueue] ADD CONSTRAINT [FK_NotificationQueue_Person_RecipientId] FOREIGN KEY ([RecipientId]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [PersonAttributeValue] ADD CONSTRAINT [FK_PersonAttributeValue_AttributeDefinition_DefinitionId] FOREIGN KEY ([DefinitionId]) REFERENCES [AttributeDefinition] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [PersonAttributeValue] ADD CONSTRAINT [FK_PersonAttributeValue_DictionaryValue_DictionaryValueId] FOREIGN KEY ([DictionaryValueId]) REFERENCES [DictionaryValue] ([Id]);

GO

ALTER TABLE [PersonAttributeValue] ADD CONSTRAINT [FK_PersonAttributeValue_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [PersonAttributeValue] ADD CONSTRAINT [FK_PersonAttributeValue_Person_ParentId] FOREIGN KEY ([ParentId]) REFERENCES [Person] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [PersonDuty] ADD CONSTRAINT [FK_PersonDuty_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [PersonDuty] ADD CONSTRAINT [FK_PersonDuty_Person_PersonId] FOREIGN KEY ([PersonId]) REFERENCES [Person] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [PersonRelation] ADD CONSTRAINT [FK_PersonRelation_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [PersonRelation] ADD CONSTRAINT [FK_PersonRelation_FileResource_FileAttachmentId] FOREIGN KEY ([FileAttachmentId]) REFERENCES [FileResource] ([Id]);

GO

ALTER TABLE [PersonRelation] ADD CONSTRAINT [FK_PersonRelation_Person_PersonId] FOREIGN KEY ([PersonId]) REFERENCES [Person] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [PhysicalInventoryTeamWorker] ADD CONSTRAINT [FK_PhysicalInventoryTeamWorker_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [PhysicalInventoryTeamWorker] ADD CONSTRAINT [FK_PhysicalInventoryTeamWorker_Person_WorkerId] FOREIGN KEY ([WorkerId]) REFERENCES [Person] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [PhysicalInventoryTeamWorker] ADD CONSTRAINT [FK_PhysicalInventoryTeamWorker_PhysicalInventoryTeamDefinition_PhysicalInventoryTeamDefinitionId] FOREIGN KEY ([PhysicalInventoryTeamDefinitionId]) REFERENCES [PhysicalInventoryTeamDefinition] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ServiceCategories] ADD CONSTRAINT [FK_ServiceCategories_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ServiceCategories] ADD CONSTRAINT [FK_ServiceCategories_Person_RemovedById] FOREIGN KEY ([RemovedById]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [ServiceCategories] ADD CONSTRAINT [FK_ServiceCategories_ServiceCategories_ParentId] FOREIGN KEY ([ParentId]) REFERENCES [ServiceCategories] ([Id]);

GO

ALTER TABLE [ServiceCategories] ADD CONSTRAINT [FK_ServiceCategories_Translations_DescriptionId] FOREIGN KEY ([DescriptionId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [ServiceCategories] ADD CONSTRAINT [FK_ServiceCategories_Translations_FullPathNameId] FOREIGN KEY ([FullPathNameId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [ServiceCategories] ADD CONSTRAINT [FK_ServiceCategories_Translations_NameId] FOREIGN KEY ([NameId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [Task] ADD CONSTRAINT [FK_Task_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [Task] ADD CONSTRAINT [FK_Task_Person_AuthorId] FOREIGN KEY ([AuthorId]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [Task] ADD CONSTRAINT [FK_Task_Person_CompletedById] FOREIGN KEY ([CompletedById]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [UserIdentity] ADD CONSTRAINT [FK_UserIdentity_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [UserIdentity] ADD CONSTRAINT [FK_UserIdentity_FileResource_LogoFileResourceId] FOREIGN KEY ([LogoFileResourceId]) REFERENCES [FileResource] ([Id]);

GO

ALTER TABLE [UserIdentity] ADD CONSTRAINT [FK_UserIdentity_Person_PersonId] FOREIGN KEY ([PersonId]) REFERENCES [Person] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [UserIdentity] ADD CONSTRAINT [FK_UserIdentity_Person_RemovedById] FOREIGN KEY ([RemovedById]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [IssueCategoryUserAccess] ADD CONSTRAINT [FK_IssueCategoryUserAccess_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueCategoryUserAccess] ADD CONSTRAINT [FK_IssueCategoryUserAccess_IssueCategory_IssueCategoryId] FOREIGN KEY ([IssueCategoryId]) REFERENCES [IssueCategory] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueCategoryUserAccess] ADD CONSTRAINT [FK_IssueCategoryUserAccess_Person_UserId] FOREIGN KEY ([UserId]) REFERENCES [Person] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueCommentTemplate] ADD CONSTRAINT [FK_IssueCommentTemplate_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueCommentTemplate] ADD CONSTRAINT [FK_IssueCommentTemplate_KnowledgeBasePost_KnowledgeBasePostId] FOREIGN KEY ([KnowledgeBasePostId]) REFERENCES [KnowledgeBasePost] ([Id]);

GO

ALTER TABLE [IssueCommentTemplate] ADD CONSTRAINT [FK_IssueCommentTemplate_Person_AuthorId] FOREIGN KEY ([AuthorId]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [KnowledgeBasePostTags] ADD CONSTRAINT [FK_KnowledgeBasePostTags_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [KnowledgeBasePostTags] ADD CONSTRAINT [FK_KnowledgeBasePostTags_KnowledgeBasePost_KnowledgeBasePostId] FOREIGN KEY ([KnowledgeBasePostId]) REFERENCES [KnowledgeBasePost] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [KnowledgeBasePostTags] ADD CONSTRAINT [FK_KnowledgeBasePostTags_Tags_TagId] FOREIGN KEY ([TagId]) REFERENCES [Tags] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [KnowledgeBasePostUserConditionalGroup] ADD CONSTRAINT [FK_KnowledgeBasePostUserConditionalGroup_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [KnowledgeBasePostUserConditionalGroup] ADD CONSTRAINT [FK_KnowledgeBasePostUserConditionalGroup_KnowledgeBasePost_KnowledgeBasePostId] FOREIGN KEY ([KnowledgeBasePostId]) REFERENCES [KnowledgeBasePost] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [KnowledgeBasePostUserConditionalGroup] ADD CONSTRAINT [FK_KnowledgeBasePostUserConditionalGroup_UserConditionalGroup_UserConditionalGroupId] FOREIGN KEY ([UserConditionalGroupId]) REFERENCES [UserConditionalGroup] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [FormDefinition] ADD CONSTRAINT [FK_FormDefinition_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [FormDefinition] ADD CONSTRAINT [FK_FormDefinition_UserIdentity_RemovedById] FOREIGN KEY ([RemovedById]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [KnowledgeBase] ADD CONSTRAINT [FK_KnowledgeBase_DralaDex] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]);

GO

ALTER TABLE [KnowledgeBase] ADD CONSTRAINT [FK_KnowledgeBase_Translations_DescriptionId] FOREIGN KEY ([DescriptionId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [KnowledgeBase] ADD CONSTRAINT [FK_KnowledgeBase_Translations_NameId] FOREIGN KEY ([NameId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [KnowledgeBasePostMarking] ADD CONSTRAINT [FK_KnowledgeBasePostMarking_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [KnowledgeBasePostMarking] ADD CONSTRAINT [FK_KnowledgeBasePostMarking_KnowledgeBasePost_KnowledgeBasePostId] FOREIGN KEY ([KnowledgeBasePostId]) REFERENCES [KnowledgeBasePost] ([Id]);

GO

ALTER TABLE [KnowledgeBasePostMarking] ADD CONSTRAINT [FK_KnowledgeBasePostMarking_UserIdentity_UserIdentityId] FOREIGN KEY ([UserIdentityId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [KnowledgeBasePostRating] ADD CONSTRAINT [FK_KnowledgeBasePostRating_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [KnowledgeBasePostRating] ADD CONSTRAINT [FK_KnowledgeBasePostRating_KnowledgeBasePost_KnowledgeBasePostId] FOREIGN KEY ([KnowledgeBasePostId]) REFERENCES [KnowledgeBasePost] ([Id]);

GO

ALTER TABLE [KnowledgeBasePostRating] ADD CONSTRAINT [FK_KnowledgeBasePostRating_UserIdentity_UserIdentityId] FOREIGN KEY ([UserIdentityId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [MailBoxConfiguration] ADD CONSTRAINT [FK_MailBoxConfiguration_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [MailBoxConfiguration] ADD CONSTRAINT [FK_MailBoxConfiguration_NotificationTemplate_RedirectDroppedIncomingMailsTemplateId] FOREIGN KEY ([RedirectDroppedIncomingMailsTemplateId]) REFERENCES [NotificationTemplate] ([Id]);

GO

ALTER TABLE [MailBoxConfiguration] ADD CONSTRAINT [FK_MailBoxConfiguration_UserIdentity_RemovedById] FOREIGN KEY ([RemovedById]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [PersonAbsence] ADD CONSTRAINT [FK_PersonAbsence_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [PersonAbsence] ADD CONSTRAINT [FK_PersonAbsence_PersonAbsenceType_AbsenceTypeId] FOREIGN KEY ([AbsenceTypeId]) REFERENCES [PersonAbsenceType] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [PersonAbsence] ADD CONSTRAINT [FK_PersonAbsence_Person_PersonId] FOREIGN KEY ([PersonId]) REFERENCES [Person] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [PersonAbsence] ADD CONSTRAINT [FK_PersonAbsence_Person_SubstituteId] FOREIGN KEY ([SubstituteId]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [ProductType] ADD CONSTRAINT [FK_ProductType_AssetCIType_AssetTypeId] FOREIGN KEY ([AssetTypeId]) REFERENCES [AssetCIType] ([Id]);

GO

ALTER TABLE [ProductType] ADD CONSTRAINT [FK_ProductType_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ProductType] ADD CONSTRAINT [FK_ProductType_Translations_DescriptionId] FOREIGN KEY ([DescriptionId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [ProductType] ADD CONSTRAINT [FK_ProductType_Translations_NameId] FOREIGN KEY ([NameId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [ProductType] ADD CONSTRAINT [FK_ProductType_UserIdentity_CreatedByUserId] FOREIGN KEY ([CreatedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [ProductType] ADD CONSTRAINT [FK_ProductType_UserIdentity_RemovedByUserId] FOREIGN KEY ([RemovedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [ProductType] ADD CONSTRAINT [FK_ProductType_UserIdentity_UpdatedByUserId] FOREIGN KEY ([UpdatedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [ReportDefinition] ADD CONSTRAINT [FK_ReportDefinition_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ReportDefinition] ADD CONSTRAINT [FK_ReportDefinition_ReportDefinitionType_ReportDefinitionTypeId] FOREIGN KEY ([ReportDefinitionTypeId]) REFERENCES [ReportDefinitionType] ([Id]);

GO

ALTER TABLE [ReportDefinition] ADD CONSTRAINT [FK_ReportDefinition_Translations_NameId] FOREIGN KEY ([NameId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [ReportDefinition] ADD CONSTRAINT [FK_ReportDefinition_UserIdentity_UserIdentityId] FOREIGN KEY ([UserIdentityId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [TaskTemplate] ADD CONSTRAINT [FK_TaskTemplate_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [TaskTemplate] ADD CONSTRAINT [FK_TaskTemplate_UserIdentity_CreatedById] FOREIGN KEY ([CreatedById]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [UserConcreteDataAccessGroup] ADD CONSTRAINT [FK_UserConcreteDataAccessGroup_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [UserConcreteDataAccessGroup] ADD CONSTRAINT [FK_UserConcreteDataAccessGroup_UserConditionalDataAccessGroup_UserConditionalDataAccessGroupId] FOREIGN KEY ([UserConditionalDataAccessGroupId]) REFERENCES [UserConditionalDataAccessGroup] ([Id]);

GO

ALTER TABLE [UserConcreteDataAccessGroup] ADD CONSTRAINT [FK_UserConcreteDataAccessGroup_UserIdentity_UserIdentityId] FOREIGN KEY ([UserIdentityId]) REFERENCES [UserIdentity] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [UserConcreteDataAccessLevel] ADD CONSTRAINT [FK_UserConcreteDataAccessLevel_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [UserConcreteDataAccessLevel] ADD CONSTRAINT [FK_UserConcreteDataAccessLevel_UserConditionalDataAccessGroup_UserConditionalDataAccessGroupId] FOREIGN KEY ([UserConditionalDataAccessGroupId]) REFERENCES [UserConditionalDataAccessGroup] ([Id]);

GO

ALTER TABLE [UserConcreteDataAccessLevel] ADD CONSTRAINT [FK_UserConcreteDataAccessLevel_UserConditionalGroup_UserConditionalGroupId] FOREIGN KEY ([UserConditionalGroupId]) REFERENCES [UserConditionalGroup] ([Id]);

GO

ALTER TABLE [UserConcreteDataAccessLevel] ADD CONSTRAINT [FK_UserConcreteDataAccessLevel_UserIdentity_UserIdentityId] FOREIGN KEY ([UserIdentityId]) REFERENCES [UserIdentity] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [UserConcreteGroup] ADD CONSTRAINT [FK_UserConcreteGroup_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [UserConcreteGroup] ADD CONSTRAINT [FK_UserConcreteGroup_UserConditionalGroup_UserConditionalGroupId] FOREIGN KEY ([UserConditionalGroupId]) REFERENCES [UserConditionalGroup] ([Id]);

GO

ALTER TABLE [UserConcreteGroup] ADD CONSTRAINT [FK_UserConcreteGroup_UserIdentity_UserIdentityId] FOREIGN KEY ([UserIdentityId]) REFERENCES [UserIdentity] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [UserIdentityRole] ADD CONSTRAINT [FK_UserIdentityRole_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [UserIdentityRole] ADD CONSTRAINT [FK_UserIdentityRole_Role_RoleId] FOREIGN KEY ([RoleId]) REFERENCES [Role] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [UserIdentityRole] ADD CONSTRAINT [FK_UserIdentityRole_UserIdentity_UserIdentityId] FOREIGN KEY ([UserIdentityId]) REFERENCES [UserIdentity] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [UserLogin] ADD CONSTRAINT [FK_UserLogin_DomainController_DomainControllerId] FOREIGN KEY ([DomainControllerId]) REFERENCES [DomainController] ([Id]);

GO

ALTER TABLE [UserLogin] ADD CONSTRAINT [FK_UserLogin_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [UserLogin] ADD CONSTRAINT [FK_UserLogin_Person_RemovedById] FOREIGN KEY ([RemovedById]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [UserLogin] ADD CONSTRAINT [FK_UserLogin_UserIdentity_DefaultUserIdentityId] FOREIGN KEY ([DefaultUserIdentityId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [Warehouse] ADD CONSTRAINT [FK_Warehouse_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [Warehouse] ADD CONSTRAINT [FK_Warehouse_Translations_DescriptionId] FOREIGN KEY ([DescriptionId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [Warehouse] ADD CONSTRAINT [FK_Warehouse_Translations_NameId] FOREIGN KEY ([NameId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [Warehouse] ADD CONSTRAINT [FK_Warehouse_UserIdentity_CreatedByUserId] FOREIGN KEY ([CreatedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [Warehouse] ADD CONSTRAINT [FK_Warehouse_UserIdentity_RemovedByUserId] FOREIGN KEY ([RemovedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [Warehouse] ADD CONSTRAINT [FK_Warehouse_UserIdentity_UpdatedByUserId] FOREIGN KEY ([UpdatedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [IssueCommentTemplateCondition] ADD CONSTRAINT [FK_IssueCommentTemplateCondition_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueCommentTemplateCondition] ADD CONSTRAINT [FK_IssueCommentTemplateCondition_IssueCommentTemplate_IssueCommentTemplateId] FOREIGN KEY ([IssueCommentTemplateId]) REFERENCES [IssueCommentTemplate] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [FormAttributeTab] ADD CONSTRAINT [FK_FormAttributeTab_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [FormAttributeTab] ADD CONSTRAINT [FK_FormAttributeTab_FormDefinition_FormId] FOREIGN KEY ([FormId]) REFERENCES [FormDefinition] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [FormAttributeTab] ADD CONSTRAINT [FK_FormAttributeTab_Translations_LabelId] FOREIGN KEY ([LabelId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [FormDefinitionCondition] ADD CONSTRAINT [FK_FormDefinitionCondition_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [FormDefinitionCondition] ADD CONSTRAINT [FK_FormDefinitionCondition_FormDefinition_FormDefinitionId] FOREIGN KEY ([FormDefinitionId]) REFERENCES [FormDefinition] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueFormDefinition] ADD CONSTRAINT [FK_IssueFormDefinition_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueFormDefinition] ADD CONSTRAINT [FK_IssueFormDefinition_FormDefinition_FormDefinitionId] FOREIGN KEY ([FormDefinitionId]) REFERENCES [FormDefinition] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueFormDefinition] ADD CONSTRAINT [FK_IssueFormDefinition_IssueCategory_IssueCategoryId] FOREIGN KEY ([IssueCategoryId]) REFERENCES [IssueCategory] ([Id]);

GO

ALTER TABLE [IssueFormDefinition] ADD CONSTRAINT [FK_IssueFormDefinition_IssueType_IssueTypeId] FOREIGN KEY ([IssueTypeId]) REFERENCES [IssueType] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [WorkflowForm] ADD CONSTRAINT [FK_WorkflowForm_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [WorkflowForm] ADD CONSTRAINT [FK_WorkflowForm_FormDefinition_FormDefinitionId] FOREIGN KEY ([FormDefinitionId]) REFERENCES [FormDefinition] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [KnowledgeBaseCategory] ADD CONSTRAINT [FK_KnowledgeBaseCategory_DralaDex] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]);

GO

ALTER TABLE [KnowledgeBaseCategory] ADD CONSTRAINT [FK_KnowledgeBaseCategory_KnowledgeBase] FOREIGN KEY ([KnowledgeBaseId]) REFERENCES [KnowledgeBase] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [KnowledgeBaseCategory] ADD CONSTRAINT [FK_KnowledgeBaseCategory_Parent] FOREIGN KEY ([ParentId]) REFERENCES [KnowledgeBaseCategory] ([Id]);

GO

ALTER TABLE [KnowledgeBaseCategory] ADD CONSTRAINT [FK_KnowledgeBaseCategory_Translations_DescriptionId] FOREIGN KEY ([DescriptionId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [KnowledgeBaseCategory] ADD CONSTRAINT [FK_KnowledgeBaseCategory_Translations_NameId] FOREIGN KEY ([NameId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [Product] ADD CONSTRAINT [FK_Product_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [Product] ADD CONSTRAINT [FK_Product_FileResource_ImageFileResourceId] FOREIGN KEY ([ImageFileResourceId]) REFERENCES [FileResource] ([Id]);

GO

ALTER TABLE [Product] ADD CONSTRAINT [FK_Product_ProductType_ProductTypeId] FOREIGN KEY ([ProductTypeId]) REFERENCES [ProductType] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [Product] ADD CONSTRAINT [FK_Product_TaskTemplateDefinition_TaskTemplateDefinitionId] FOREIGN KEY ([TaskTemplateDefinitionId]) REFERENCES [TaskTemplateDefinition] ([Id]);

GO

ALTER TABLE [Product] ADD CONSTRAINT [FK_Product_Translations_DescriptionId] FOREIGN KEY ([DescriptionId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [Product] ADD CONSTRAINT [FK_Product_Translations_NameId] FOREIGN KEY ([NameId]) REFERENCES [Translations] ([Id]);

GO

ALTER TABLE [Product] ADD CONSTRAINT [FK_Product_UserIdentity_CreatedByUserId] FOREIGN KEY ([CreatedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [Product] ADD CONSTRAINT [FK_Product_UserIdentity_RemovedByUserId] FOREIGN KEY ([RemovedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [Product] ADD CONSTRAINT [FK_Product_UserIdentity_UpdatedByUserId] FOREIGN KEY ([UpdatedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [UserIdentityLogin] ADD CONSTRAINT [FK_UserIdentityLogin_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [UserIdentityLogin] ADD CONSTRAINT [FK_UserIdentityLogin_UserIdentity_UserIdentityId] FOREIGN KEY ([UserIdentityId]) REFERENCES [UserIdentity] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [UserIdentityLogin] ADD CONSTRAINT [FK_UserIdentityLogin_UserLogin_UserLoginId] FOREIGN KEY ([UserLoginId]) REFERENCES [UserLogin] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [WarehouseInventoryLocation] ADD CONSTRAINT [FK_WarehouseInventoryLocation_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [WarehouseInventoryLocation] ADD CONSTRAINT [FK_WarehouseInventoryLocation_UserIdentity_CreatedByUserId] FOREIGN KEY ([CreatedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [WarehouseInventoryLocation] ADD CONSTRAINT [FK_WarehouseInventoryLocation_UserIdentity_RemovedByUserId] FOREIGN KEY ([RemovedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [WarehouseInventoryLocation] ADD CONSTRAINT [FK_WarehouseInventoryLocation_UserIdentity_UpdatedByUserId] FOREIGN KEY ([UpdatedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [WarehouseInventoryLocation] ADD CONSTRAINT [FK_WarehouseInventoryLocation_WarehouseInventoryLocation_ParentId] FOREIGN KEY ([ParentId]) REFERENCES [WarehouseInventoryLocation] ([Id]);

GO

ALTER TABLE [WarehouseInventoryLocation] ADD CONSTRAINT [FK_WarehouseInventoryLocation_Warehouse_WarehouseId] FOREIGN KEY ([WarehouseId]) REFERENCES [Warehouse] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [FormAttribute] ADD CONSTRAINT [FK_FormAttribute_AttributeDefinition_AttributeId] FOREIGN KEY ([AttributeId]) REFERENCES [AttributeDefinition] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [FormAttribute] ADD CONSTRAINT [FK_FormAttribute_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [FormAttribute] ADD CONSTRAINT [FK_FormAttribute_FormAttributeTab_FormAttributeTabId] FOREIGN KEY ([FormAttributeTabId]) REFERENCES [FormAttributeTab] ([Id]);

GO

ALTER TABLE [FormAttribute] ADD CONSTRAINT [FK_FormAttribute_FormAttribute_ParentId] FOREIGN KEY ([ParentId]) REFERENCES [FormAttribute] ([Id]);

GO

ALTER TABLE [FormAttribute] ADD CONSTRAINT [FK_FormAttribute_FormDefinition_FormId] FOREIGN KEY ([FormId]) REFERENCES [FormDefinition] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [FormAttribute] ADD CONSTRAINT [FK_FormAttribute_UIViewDefinition_SelectViewDefinitionId] FOREIGN KEY ([SelectViewDefinitionId]) REFERENCES [UIViewDefinition] ([Id]);

GO

ALTER TABLE [WorkflowNode] ADD CONSTRAINT [FK_WorkflowNode_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [WorkflowNode] ADD CONSTRAINT [FK_WorkflowNode_Person_RemovedById] FOREIGN KEY ([RemovedById]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [WorkflowNode] ADD CONSTRAINT [FK_WorkflowNode_RuleActionDefinition_RuleActionId] FOREIGN KEY ([RuleActionId]) REFERENCES [RuleActionDefinition] ([Id]);

GO

ALTER TABLE [WorkflowNode] ADD CONSTRAINT [FK_WorkflowNode_WorkflowApproval_ApprovalId] FOREIGN KEY ([ApprovalId]) REFERENCES [WorkflowApproval] ([Id]);

GO

ALTER TABLE [WorkflowNode] ADD CONSTRAINT [FK_WorkflowNode_WorkflowCondition_ConditionId] FOREIGN KEY ([ConditionId]) REFERENCES [WorkflowCondition] ([Id]);

GO

ALTER TABLE [WorkflowNode] ADD CONSTRAINT [FK_WorkflowNode_WorkflowForm_FormId] FOREIGN KEY ([FormId]) REFERENCES [WorkflowForm] ([Id]);

GO

ALTER TABLE [WorkflowNode] ADD CONSTRAINT [FK_WorkflowNode_WorkflowStageAction_StageActionId] FOREIGN KEY ([StageActionId]) REFERENCES [WorkflowStageAction] ([Id]);

GO

ALTER TABLE [WorkflowNode] ADD CONSTRAINT [FK_WorkflowNode_WorkflowStage_StageId] FOREIGN KEY ([StageId]) REFERENCES [WorkflowStage] ([Id]);

GO

ALTER TABLE [WorkflowNode] ADD CONSTRAINT [FK_WorkflowNode_Workflow_WorkflowId] FOREIGN KEY ([WorkflowId]) REFERENCES [Workflow] ([Id]);

GO

ALTER TABLE [IssueCategoryRelation] ADD CONSTRAINT [FK_IssueCategoryRelation_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueCategoryRelation] ADD CONSTRAINT [FK_IssueCategoryRelation_IssueCategory_IssueCategoryId] FOREIGN KEY ([IssueCategoryId]) REFERENCES [IssueCategory] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueCategoryRelation] ADD CONSTRAINT [FK_IssueCategoryRelation_IssuePriority_IssuePriorityId] FOREIGN KEY ([IssuePriorityId]) REFERENCES [IssuePriority] ([Id]);

GO

ALTER TABLE [IssueCategoryRelation] ADD CONSTRAINT [FK_IssueCategoryRelation_IssueStatus_IssueStatusId] FOREIGN KEY ([IssueStatusId]) REFERENCES [IssueStatus] ([Id]);

GO

ALTER TABLE [IssueCategoryRelation] ADD CONSTRAINT [FK_IssueCategoryRelation_KnowledgeBaseCategory_KnowledgeBaseCategoryId] FOREIGN KEY ([KnowledgeBaseCategoryId]) REFERENCES [KnowledgeBaseCategory] ([Id]);

GO

ALTER TABLE [IssueCategoryRelation] ADD CONSTRAINT [FK_IssueCategoryRelation_KnowledgeBasePost_KnowledgeBasePostId] FOREIGN KEY ([KnowledgeBasePostId]) REFERENCES [KnowledgeBasePost] ([Id]);

GO

ALTER TABLE [IssueCategoryRelation] ADD CONSTRAINT [FK_IssueCategoryRelation_KnowledgeBase_KnowledgeBaseId] FOREIGN KEY ([KnowledgeBaseId]) REFERENCES [KnowledgeBase] ([Id]);

GO

ALTER TABLE [IssueCategoryRelation] ADD CONSTRAINT [FK_IssueCategoryRelation_Tags_TagId] FOREIGN KEY ([TagId]) REFERENCES [Tags] ([Id]);

GO

ALTER TABLE [KnowledgeBasePostRelation] ADD CONSTRAINT [FK_KnowledgeBasePostRelation_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [KnowledgeBasePostRelation] ADD CONSTRAINT [FK_KnowledgeBasePostRelation_FileResource_FileAttachmentId] FOREIGN KEY ([FileAttachmentId]) REFERENCES [FileResource] ([Id]);

GO

ALTER TABLE [KnowledgeBasePostRelation] ADD CONSTRAINT [FK_KnowledgeBasePostRelation_KnowledgeBaseCategory_KnowledgeBaseCategoryId] FOREIGN KEY ([KnowledgeBaseCategoryId]) REFERENCES [KnowledgeBaseCategory] ([Id]);

GO

ALTER TABLE [KnowledgeBasePostRelation] ADD CONSTRAINT [FK_KnowledgeBasePostRelation_KnowledgeBasePostRelationContext_KnowledgeBasePostRelationContextId] FOREIGN KEY ([KnowledgeBasePostRelationContextId]) REFERENCES [KnowledgeBasePostRelationContext] ([Id]);

GO

ALTER TABLE [KnowledgeBasePostRelation] ADD CONSTRAINT [FK_KnowledgeBasePostRelation_KnowledgeBasePost_KnowledgeBasePostId] FOREIGN KEY ([KnowledgeBasePostId]) REFERENCES [KnowledgeBasePost] ([Id]);

GO

ALTER TABLE [KnowledgeBasePostRelation] ADD CONSTRAINT [FK_KnowledgeBasePostRelation_KnowledgeBase_KnowledgeBaseId] FOREIGN KEY ([KnowledgeBaseId]) REFERENCES [KnowledgeBase] ([Id]);

GO

ALTER TABLE [KnowledgeBasePostRelation] ADD CONSTRAINT [FK_KnowledgeBasePostRelation_Person_PersonId] FOREIGN KEY ([PersonId]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [WarehouseInventory] ADD CONSTRAINT [FK_WarehouseInventory_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [WarehouseInventory] ADD CONSTRAINT [FK_WarehouseInventory_Product_ProductId] FOREIGN KEY ([ProductId]) REFERENCES [Product] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [WarehouseInventory] ADD CONSTRAINT [FK_WarehouseInventory_UserIdentity_CreatedByUserId] FOREIGN KEY ([CreatedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [WarehouseInventory] ADD CONSTRAINT [FK_WarehouseInventory_UserIdentity_RemovedByUserId] FOREIGN KEY ([RemovedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [WarehouseInventory] ADD CONSTRAINT [FK_WarehouseInventory_UserIdentity_UpdatedByUserId] FOREIGN KEY ([UpdatedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [WarehouseInventory] ADD CONSTRAINT [FK_WarehouseInventory_Warehouse_WarehouseId] FOREIGN KEY ([WarehouseId]) REFERENCES [Warehouse] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [FormAttributeCondition] ADD CONSTRAINT [FK_FormAttributeCondition_AttributeDefinition_LeftOperandAttributeId] FOREIGN KEY ([LeftOperandAttributeId]) REFERENCES [AttributeDefinition] ([Id]);

GO

ALTER TABLE [FormAttributeCondition] ADD CONSTRAINT [FK_FormAttributeCondition_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [FormAttributeCondition] ADD CONSTRAINT [FK_FormAttributeCondition_FormAttribute_FormAttributeId] FOREIGN KEY ([FormAttributeId]) REFERENCES [FormAttribute] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [WorkflowNodeConnection] ADD CONSTRAINT [FK_WorkflowNodeConnection_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [WorkflowNodeConnection] ADD CONSTRAINT [FK_WorkflowNodeConnection_WorkflowNode_ChildNodeId] FOREIGN KEY ([ChildNodeId]) REFERENCES [WorkflowNode] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [WorkflowNodeConnection] ADD CONSTRAINT [FK_WorkflowNodeConnection_WorkflowNode_ParentNodeId] FOREIGN KEY ([ParentNodeId]) REFERENCES [WorkflowNode] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [WarehouseInventoryHistory] ADD CONSTRAINT [FK_WarehouseInventoryHistory_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [WarehouseInventoryHistory] ADD CONSTRAINT [FK_WarehouseInventoryHistory_Product_ProductId] FOREIGN KEY ([ProductId]) REFERENCES [Product] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [WarehouseInventoryHistory] ADD CONSTRAINT [FK_WarehouseInventoryHistory_UserIdentity_CreatedByUserId] FOREIGN KEY ([CreatedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [WarehouseInventoryHistory] ADD CONSTRAINT [FK_WarehouseInventoryHistory_UserIdentity_UpdatedByUserId] FOREIGN KEY ([UpdatedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [WarehouseInventoryHistory] ADD CONSTRAINT [FK_WarehouseInventoryHistory_WarehouseInventory_WarehouseInventoryId] FOREIGN KEY ([WarehouseInventoryId]) REFERENCES [WarehouseInventory] ([Id]);

GO

ALTER TABLE [WarehouseInventoryHistory] ADD CONSTRAINT [FK_WarehouseInventoryHistory_Warehouse_WarehouseId] FOREIGN KEY ([WarehouseId]) REFERENCES [Warehouse] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [WarehouseInventoryRelation] ADD CONSTRAINT [FK_WarehouseInventoryRelation_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [WarehouseInventoryRelation] ADD CONSTRAINT [FK_WarehouseInventoryRelation_UserIdentity_CreatedByUserId] FOREIGN KEY ([CreatedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [WarehouseInventoryRelation] ADD CONSTRAINT [FK_WarehouseInventoryRelation_UserIdentity_RemovedByUserId] FOREIGN KEY ([RemovedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [WarehouseInventoryRelation] ADD CONSTRAINT [FK_WarehouseInventoryRelation_UserIdentity_UpdatedByUserId] FOREIGN KEY ([UpdatedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [WarehouseInventoryRelation] ADD CONSTRAINT [FK_WarehouseInventoryRelation_WarehouseInventoryLocation_WarehouseInventoryLocationId] FOREIGN KEY ([WarehouseInventoryLocationId]) REFERENCES [WarehouseInventoryLocation] ([Id]);

GO

ALTER TABLE [WarehouseInventoryRelation] ADD CONSTRAINT [FK_WarehouseInventoryRelation_WarehouseInventory_WarehouseInventoryId] FOREIGN KEY ([WarehouseInventoryId]) REFERENCES [WarehouseInventory] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [Issue] ADD CONSTRAINT [FK_Issue_Agent_AuthorAgentId] FOREIGN KEY ([AuthorAgentId]) REFERENCES [Agent] ([Id]);

GO

ALTER TABLE [Issue] ADD CONSTRAINT [FK_Issue_CommunicationChannel_CommunicationChannelId] FOREIGN KEY ([CommunicationChannelId]) REFERENCES [CommunicationChannel] ([Id]);

GO

ALTER TABLE [Issue] ADD CONSTRAINT [FK_Issue_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [Issue] ADD CONSTRAINT [FK_Issue_IssueCategory_IssueCategoryId] FOREIGN KEY ([IssueCategoryId]) REFERENCES [IssueCategory] ([Id]);

GO

ALTER TABLE [Issue] ADD CONSTRAINT [FK_Issue_IssueImpact_IssueImpactId] FOREIGN KEY ([IssueImpactId]) REFERENCES [IssueImpact] ([Id]);

GO

ALTER TABLE [Issue] ADD CONSTRAINT [FK_Issue_IssuePriority_IssuePriorityId] FOREIGN KEY ([IssuePriorityId]) REFERENCES [IssuePriority] ([Id]);

GO

ALTER TABLE [Issue] ADD CONSTRAINT [FK_Issue_IssueStatus_IssueStatusId] FOREIGN KEY ([IssueStatusId]) REFERENCES [IssueStatus] ([Id]);

GO

ALTER TABLE [Issue] ADD CONSTRAINT [FK_Issue_IssueType_IssueTypeId] FOREIGN KEY ([IssueTypeId]) REFERENCES [IssueType] ([Id]);

GO

ALTER TABLE [Issue] ADD CONSTRAINT [FK_Issue_IssueUrgency_IssueUrgencyId] FOREIGN KEY ([IssueUrgencyId]) REFERENCES [IssueUrgency] ([Id]);

GO

ALTER TABLE [Issue] ADD CONSTRAINT [FK_Issue_JiraIssuePriority_JiraIssuePriorityId] FOREIGN KEY ([JiraIssuePriorityId]) REFERENCES [JiraIssuePriority] ([Id]);

GO

ALTER TABLE [Issue] ADD CONSTRAINT [FK_Issue_JiraIssueStatus_JiraIssueStatusId] FOREIGN KEY ([JiraIssueStatusId]) REFERENCES [JiraIssueStatus] ([Id]);

GO

ALTER TABLE [Issue] ADD CONSTRAINT [FK_Issue_JiraProject_JiraProjectId] FOREIGN KEY ([JiraProjectId]) REFERENCES [JiraProject] ([Id]);

GO

ALTER TABLE [Issue] ADD CONSTRAINT [FK_Issue_MailBoxConfiguration_MailBoxConfigurationId] FOREIGN KEY ([MailBoxConfigurationId]) REFERENCES [MailBoxConfiguration] ([Id]);

GO

ALTER TABLE [Issue] ADD CONSTRAINT [FK_Issue_Organization_AuthorOrganizationId] FOREIGN KEY ([AuthorOrganizationId]) REFERENCES [Organization] ([Id]);

GO

ALTER TABLE [Issue] ADD CONSTRAINT [FK_Issue_Organization_ReporterOrganizationId] FOREIGN KEY ([ReporterOrganizationId]) REFERENCES [Organization] ([Id]);

GO

ALTER TABLE [Issue] ADD CONSTRAINT [FK_Issue_Person_AuthorId] FOREIGN KEY ([AuthorId]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [Issue] ADD CONSTRAINT [FK_Issue_Person_JiraTransferredById] FOREIGN KEY ([JiraTransferredById]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [Issue] ADD CONSTRAINT [FK_Issue_Person_ReporterId] FOREIGN KEY ([ReporterId]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [Issue] ADD CONSTRAINT [FK_Issue_Person_ResumedById] FOREIGN KEY ([ResumedById]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [Issue] ADD CONSTRAINT [FK_Issue_Person_ServiceRecipientId] FOREIGN KEY ([ServiceRecipientId]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [Issue] ADD CONSTRAINT [FK_Issue_Person_UnconfirmedById] FOREIGN KEY ([UnconfirmedById]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [Issue] ADD CONSTRAINT [FK_Issue_UserIdentity_LastCommentUserIdentityId] FOREIGN KEY ([LastCommentUserIdentityId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [Issue] ADD CONSTRAINT [FK_Issue_UserIdentity_RemovedById] FOREIGN KEY ([RemovedById]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [Issue] ADD CONSTRAINT [FK_Issue_WorkflowForm_WorkflowFormId] FOREIGN KEY ([WorkflowFormId]) REFERENCES [WorkflowForm] ([Id]);

GO

ALTER TABLE [Issue] ADD CONSTRAINT [FK_Issue_WorkflowStage_WorkflowStageId] FOREIGN KEY ([WorkflowStageId]) REFERENCES [WorkflowStage] ([Id]);

GO

ALTER TABLE [Issue] ADD CONSTRAINT [FK_Issue_Workflow_WorkflowId] FOREIGN KEY ([WorkflowId]) REFERENCES [Workflow] ([Id]);

GO

ALTER TABLE [Issue] ADD CONSTRAINT [FK_Issue_LocationStructure_ReporterLocationStructureId] FOREIGN KEY ([ReporterLocationStructureId]) REFERENCES [LocationStructure] ([Id]);

GO

ALTER TABLE [Issue] ADD CONSTRAINT [FK_Issue_LocationStructure_ServiceRecipientLocationStructureId] FOREIGN KEY ([ServiceRecipientLocationStructureId]) REFERENCES [LocationStructure] ([Id]);

GO

ALTER TABLE [Issue] ADD CONSTRAINT [FK_Issue_OrganizationalStructure_ReporterOrganizationalStructureId] FOREIGN KEY ([ReporterOrganizationalStructureId]) REFERENCES [OrganizationalStructure] ([Id]);

GO

ALTER TABLE [Issue] ADD CONSTRAINT [FK_Issue_OrganizationalStructure_ServiceRecipientOrganizationalStructureId] FOREIGN KEY ([ServiceRecipientOrganizationalStructureId]) REFERENCES [OrganizationalStructure] ([Id]);

GO

ALTER TABLE [Issue] ADD CONSTRAINT [FK_Issue_UserGroup_AssigneeGroupId] FOREIGN KEY ([AssigneeGroupId]) REFERENCES [UserGroup] ([Id]);

GO

ALTER TABLE [Issue] ADD CONSTRAINT [FK_Issue_UserGroup_ObserverGroupId] FOREIGN KEY ([ObserverGroupId]) REFERENCES [UserGroup] ([Id]);

GO

ALTER TABLE [Issue] ADD CONSTRAINT [FK_Issue_UserGroup_ReporterUserGroupId] FOREIGN KEY ([ReporterUserGroupId]) REFERENCES [UserGroup] ([Id]);

GO

ALTER TABLE [IssueAttributeValue] ADD CONSTRAINT [FK_IssueAttributeValue_AttributeDefinition_DefinitionId] FOREIGN KEY ([DefinitionId]) REFERENCES [AttributeDefinition] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueAttributeValue] ADD CONSTRAINT [FK_IssueAttributeValue_DictionaryValue_DictionaryValueId] FOREIGN KEY ([DictionaryValueId]) REFERENCES [DictionaryValue] ([Id]);

GO

ALTER TABLE [IssueAttributeValue] ADD CONSTRAINT [FK_IssueAttributeValue_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueAttributeValue] ADD CONSTRAINT [FK_IssueAttributeValue_Issue_ParentId] FOREIGN KEY ([ParentId]) REFERENCES [Issue] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueComments] ADD CONSTRAINT [FK_IssueComments_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueComments] ADD CONSTRAINT [FK_IssueComments_IssueCommentType_IssueCommentTypeId] FOREIGN KEY ([IssueCommentTypeId]) REFERENCES [IssueCommentType] ([Id]);

GO

ALTER TABLE [IssueComments] ADD CONSTRAINT [FK_IssueComments_IssuePriority_IssuePriorityId] FOREIGN KEY ([IssuePriorityId]) REFERENCES [IssuePriority] ([Id]);

GO

ALTER TABLE [IssueComments] ADD CONSTRAINT [FK_IssueComments_IssueStatus_IssueStatusId] FOREIGN KEY ([IssueStatusId]) REFERENCES [IssueStatus] ([Id]);

GO

ALTER TABLE [IssueComments] ADD CONSTRAINT [FK_IssueComments_Issue_IssueId] FOREIGN KEY ([IssueId]) REFERENCES [Issue] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueComments] ADD CONSTRAINT [FK_IssueComments_MailBoxConfiguration_MailBoxConfigurationId] FOREIGN KEY ([MailBoxConfigurationId]) REFERENCES [MailBoxConfiguration] ([Id]);

GO

ALTER TABLE [IssueComments] ADD CONSTRAINT [FK_IssueComments_UserIdentity_UserIdentityId] FOREIGN KEY ([UserIdentityId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [IssueHistory] ADD CONSTRAINT [FK_IssueHistory_AttributeDefinition_AttributeDefinitionId] FOREIGN KEY ([AttributeDefinitionId]) REFERENCES [AttributeDefinition] ([Id]);

GO

ALTER TABLE [IssueHistory] ADD CONSTRAINT [FK_IssueHistory_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueHistory] ADD CONSTRAINT [FK_IssueHistory_Issue_IssueId] FOREIGN KEY ([IssueId]) REFERENCES [Issue] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueHistory] ADD CONSTRAINT [FK_IssueHistory_UserIdentity_CreatedById] FOREIGN KEY ([CreatedById]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [IssueHistory] ADD CONSTRAINT [FK_IssueHistory_UserIdentity_ModifiedById] FOREIGN KEY ([ModifiedById]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [IssueHistory] ADD CONSTRAINT [FK_IssueHistory_UserIdentity_RemovedById] FOREIGN KEY ([RemovedById]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [IssueHttpRequestHistory] ADD CONSTRAINT [FK_IssueHttpRequestHistory_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueHttpRequestHistory] ADD CONSTRAINT [FK_IssueHttpRequestHistory_Issue_IssueId] FOREIGN KEY ([IssueId]) REFERENCES [Issue] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssuePreview] ADD CONSTRAINT [FK_IssuePreview_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssuePreview] ADD CONSTRAINT [FK_IssuePreview_Issue_IssueId] FOREIGN KEY ([IssueId]) REFERENCES [Issue] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssuePreview] ADD CONSTRAINT [FK_IssuePreview_UserIdentity_UserIdentityId] FOREIGN KEY ([UserIdentityId]) REFERENCES [UserIdentity] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueSLA] ADD CONSTRAINT [FK_IssueSLA_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueSLA] ADD CONSTRAINT [FK_IssueSLA_Issue_IssueId] FOREIGN KEY ([IssueId]) REFERENCES [Issue] ([Id]);

GO

ALTER TABLE [IssueSLA] ADD CONSTRAINT [FK_IssueSLA_SLADefinition_SLADefinitionId] FOREIGN KEY ([SLADefinitionId]) REFERENCES [SLADefinition] ([Id]);

GO

ALTER TABLE [IssueSolution] ADD CONSTRAINT [FK_IssueSolution_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueSolution] ADD CONSTRAINT [FK_IssueSolution_Issue_IssueId] FOREIGN KEY ([IssueId]) REFERENCES [Issue] ([Id]);

GO

ALTER TABLE [IssueSolution] ADD CONSTRAINT [FK_IssueSolution_KnowledgeBasePost_KnowledgeBasePostId] FOREIGN KEY ([KnowledgeBasePostId]) REFERENCES [KnowledgeBasePost] ([Id]);

GO

ALTER TABLE [IssueStatusAggregationTime] ADD CONSTRAINT [FK_IssueStatusAggregationTime_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueStatusAggregationTime] ADD CONSTRAINT [FK_IssueStatusAggregationTime_IssueStatus_IssueStatusId] FOREIGN KEY ([IssueStatusId]) REFERENCES [IssueStatus] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueStatusAggregationTime] ADD CONSTRAINT [FK_IssueStatusAggregationTime_Issue_IssueId] FOREIGN KEY ([IssueId]) REFERENCES [Issue] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueTags] ADD CONSTRAINT [FK_IssueTags_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueTags] ADD CONSTRAINT [FK_IssueTags_Issue_IssueId] FOREIGN KEY ([IssueId]) REFERENCES [Issue] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueTags] ADD CONSTRAINT [FK_IssueTags_Tags_TagId] FOREIGN KEY ([TagId]) REFERENCES [Tags] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueTemplate] ADD CONSTRAINT [FK_IssueTemplate_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueTemplate] ADD CONSTRAINT [FK_IssueTemplate_Issue_IssueId] FOREIGN KEY ([IssueId]) REFERENCES [Issue] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueUserAccess] ADD CONSTRAINT [FK_IssueUserAccess_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueUserAccess] ADD CONSTRAINT [FK_IssueUserAccess_Issue_IssueId] FOREIGN KEY ([IssueId]) REFERENCES [Issue] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueUserAccess] ADD CONSTRAINT [FK_IssueUserAccess_Person_UserId] FOREIGN KEY ([UserId]) REFERENCES [Person] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueUserAccessQueue] ADD CONSTRAINT [FK_IssueUserAccessQueue_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueUserAccessQueue] ADD CONSTRAINT [FK_IssueUserAccessQueue_Issue_IssueId] FOREIGN KEY ([IssueId]) REFERENCES [Issue] ([Id]);

GO

ALTER TABLE [IssueUserAccessQueue] ADD CONSTRAINT [FK_IssueUserAccessQueue_Person_UserId] FOREIGN KEY ([UserId]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [IssueWorkflowForm] ADD CONSTRAINT [FK_IssueWorkflowForm_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueWorkflowForm] ADD CONSTRAINT [FK_IssueWorkflowForm_Issue_IssueId] FOREIGN KEY ([IssueId]) REFERENCES [Issue] ([Id]);

GO

ALTER TABLE [IssueWorkflowForm] ADD CONSTRAINT [FK_IssueWorkflowForm_Person_ToBeFillById] FOREIGN KEY ([ToBeFillById]) REFERENCES [Person] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueWorkflowForm] ADD CONSTRAINT [FK_IssueWorkflowForm_WorkflowForm_WorkflowFormId] FOREIGN KEY ([WorkflowFormId]) REFERENCES [WorkflowForm] ([Id]);

GO

ALTER TABLE [IssueWorkflowForm] ADD CONSTRAINT [FK_IssueWorkflowForm_WorkflowStage_WorkflowStageId] FOREIGN KEY ([WorkflowStageId]) REFERENCES [WorkflowStage] ([Id]);

GO

ALTER TABLE [IssueWorkLogs] ADD CONSTRAINT [FK_IssueWorkLogs_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueWorkLogs] ADD CONSTRAINT [FK_IssueWorkLogs_Issue_IssueId] FOREIGN KEY ([IssueId]) REFERENCES [Issue] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueWorkLogs] ADD CONSTRAINT [FK_IssueWorkLogs_Person_PersonId] FOREIGN KEY ([PersonId]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [IssueWorkLogs] ADD CONSTRAINT [FK_IssueWorkLogs_WorklogTypes_WorklogTypeId] FOREIGN KEY ([WorklogTypeId]) REFERENCES [WorklogTypes] ([Id]);

GO

ALTER TABLE [ProtocolRelation] ADD CONSTRAINT [FK_ProtocolRelation_Asset_AssetId] FOREIGN KEY ([AssetId]) REFERENCES [Asset] ([Id]);

GO

ALTER TABLE [ProtocolRelation] ADD CONSTRAINT [FK_ProtocolRelation_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ProtocolRelation] ADD CONSTRAINT [FK_ProtocolRelation_FileResource_FileId] FOREIGN KEY ([FileId]) REFERENCES [FileResource] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ProtocolRelation] ADD CONSTRAINT [FK_ProtocolRelation_Issue_IssueId] FOREIGN KEY ([IssueId]) REFERENCES [Issue] ([Id]);

GO

ALTER TABLE [ProtocolRelation] ADD CONSTRAINT [FK_ProtocolRelation_Person_ConfirmationById] FOREIGN KEY ([ConfirmationById]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [ProtocolRelation] ADD CONSTRAINT [FK_ProtocolRelation_Person_PersonId] FOREIGN KEY ([PersonId]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [ProtocolRelation] ADD CONSTRAINT [FK_ProtocolRelation_ProtocolDefinition_ProtocolDefinitionId] FOREIGN KEY ([ProtocolDefinitionId]) REFERENCES [ProtocolDefinition] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [WarehouseDocument] ADD CONSTRAINT [FK_WarehouseDocument_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [WarehouseDocument] ADD CONSTRAINT [FK_WarehouseDocument_Issue_IssueId] FOREIGN KEY ([IssueId]) REFERENCES [Issue] ([Id]);

GO

ALTER TABLE [WarehouseDocument] ADD CONSTRAINT [FK_WarehouseDocument_Organization_SupplierId] FOREIGN KEY ([SupplierId]) REFERENCES [Organization] ([Id]);

GO

ALTER TABLE [WarehouseDocument] ADD CONSTRAINT [FK_WarehouseDocument_Person_DelivererId] FOREIGN KEY ([DelivererId]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [WarehouseDocument] ADD CONSTRAINT [FK_WarehouseDocument_Person_RecipientId] FOREIGN KEY ([RecipientId]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [WarehouseDocument] ADD CONSTRAINT [FK_WarehouseDocument_UserIdentity_ApprovedByUserId] FOREIGN KEY ([ApprovedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [WarehouseDocument] ADD CONSTRAINT [FK_WarehouseDocument_UserIdentity_CreatedByUserId] FOREIGN KEY ([CreatedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [WarehouseDocument] ADD CONSTRAINT [FK_WarehouseDocument_UserIdentity_RemovedByUserId] FOREIGN KEY ([RemovedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [WarehouseDocument] ADD CONSTRAINT [FK_WarehouseDocument_UserIdentity_UpdatedByUserId] FOREIGN KEY ([UpdatedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [WarehouseDocument] ADD CONSTRAINT [FK_WarehouseDocument_Warehouse_TargetWarehouseId] FOREIGN KEY ([TargetWarehouseId]) REFERENCES [Warehouse] ([Id]);

GO

ALTER TABLE [WarehouseDocument] ADD CONSTRAINT [FK_WarehouseDocument_Warehouse_WarehouseId] FOREIGN KEY ([WarehouseId]) REFERENCES [Warehouse] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [WorkflowConditionCheckQueue] ADD CONSTRAINT [FK_WorkflowConditionCheckQueue_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [WorkflowConditionCheckQueue] ADD CONSTRAINT [FK_WorkflowConditionCheckQueue_Issue_IssueId] FOREIGN KEY ([IssueId]) REFERENCES [Issue] ([Id]);

GO

ALTER TABLE [WorkflowConditionCheckQueue] ADD CONSTRAINT [FK_WorkflowConditionCheckQueue_WorkflowCondition_WorkflowConditionId] FOREIGN KEY ([WorkflowConditionId]) REFERENCES [WorkflowCondition] ([Id]);

GO

ALTER TABLE [WorkflowConditionCheckQueue] ADD CONSTRAINT [FK_WorkflowConditionCheckQueue_WorkflowNode_WorkflowNodeId] FOREIGN KEY ([WorkflowNodeId]) REFERENCES [WorkflowNode] ([Id]);

GO

ALTER TABLE [WorkflowHistory] ADD CONSTRAINT [FK_WorkflowHistory_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [WorkflowHistory] ADD CONSTRAINT [FK_WorkflowHistory_Issue_IssueId] FOREIGN KEY ([IssueId]) REFERENCES [Issue] ([Id]);

GO

ALTER TABLE [WorkflowHistory] ADD CONSTRAINT [FK_WorkflowHistory_Person_ApprovedOrRejectedById] FOREIGN KEY ([ApprovedOrRejectedById]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [WorkflowHistory] ADD CONSTRAINT [FK_WorkflowHistory_WorkflowNode_NodeId] FOREIGN KEY ([NodeId]) REFERENCES [WorkflowNode] ([Id]);

GO

ALTER TABLE [WorkflowHistory] ADD CONSTRAINT [FK_WorkflowHistory_WorkflowNode_PreviousNodeId] FOREIGN KEY ([PreviousNodeId]) REFERENCES [WorkflowNode] ([Id]);

GO

ALTER TABLE [WorkflowHistory] ADD CONSTRAINT [FK_WorkflowHistory_WorkflowStageAction_StageActionId] FOREIGN KEY ([StageActionId]) REFERENCES [WorkflowStageAction] ([Id]);

GO

ALTER TABLE [WorkflowHistory] ADD CONSTRAINT [FK_WorkflowHistory_WorkflowStage_StageId] FOREIGN KEY ([StageId]) REFERENCES [WorkflowStage] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [WorkflowHistory] ADD CONSTRAINT [FK_WorkflowHistory_Workflow_WorkflowId] FOREIGN KEY ([WorkflowId]) REFERENCES [Workflow] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueApproval] ADD CONSTRAINT [FK_IssueApproval_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueApproval] ADD CONSTRAINT [FK_IssueApproval_FormDefinition_AcceptanceFormId] FOREIGN KEY ([AcceptanceFormId]) REFERENCES [FormDefinition] ([Id]);

GO

ALTER TABLE [IssueApproval] ADD CONSTRAINT [FK_IssueApproval_FormDefinition_RejectionFormId] FOREIGN KEY ([RejectionFormId]) REFERENCES [FormDefinition] ([Id]);

GO

ALTER TABLE [IssueApproval] ADD CONSTRAINT [FK_IssueApproval_IssueComments_IssueCommentId] FOREIGN KEY ([IssueCommentId]) REFERENCES [IssueComments] ([Id]);

GO

ALTER TABLE [IssueApproval] ADD CONSTRAINT [FK_IssueApproval_Issue_IssueId] FOREIGN KEY ([IssueId]) REFERENCES [Issue] ([Id]);

GO

ALTER TABLE [IssueApproval] ADD CONSTRAINT [FK_IssueApproval_Person_ApprovalById] FOREIGN KEY ([ApprovalById]) REFERENCES [Person] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueApproval] ADD CONSTRAINT [FK_IssueApproval_SecurityToken_SecurityTokenId] FOREIGN KEY ([SecurityTokenId]) REFERENCES [SecurityToken] ([Id]);

GO

ALTER TABLE [IssueApproval] ADD CONSTRAINT [FK_IssueApproval_UserIdentity_CreatedByUserId] FOREIGN KEY ([CreatedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [IssueApproval] ADD CONSTRAINT [FK_IssueApproval_WorkflowApproval_WorkflowApprovalId] FOREIGN KEY ([WorkflowApprovalId]) REFERENCES [WorkflowApproval] ([Id]);

GO

ALTER TABLE [IssueApproval] ADD CONSTRAINT [FK_IssueApproval_WorkflowStage_WorkflowStageId] FOREIGN KEY ([WorkflowStageId]) REFERENCES [WorkflowStage] ([Id]);

GO

ALTER TABLE [IssueCommentAttachments] ADD CONSTRAINT [FK_IssueCommentAttachments_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueCommentAttachments] ADD CONSTRAINT [FK_IssueCommentAttachments_FileResource_FileResourceId] FOREIGN KEY ([FileResourceId]) REFERENCES [FileResource] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueCommentAttachments] ADD CONSTRAINT [FK_IssueCommentAttachments_IssueComments_IssueCommentId] FOREIGN KEY ([IssueCommentId]) REFERENCES [IssueComments] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueCommentMentions] ADD CONSTRAINT [FK_IssueCommentMentions_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueCommentMentions] ADD CONSTRAINT [FK_IssueCommentMentions_IssueComments_IssueCommentId] FOREIGN KEY ([IssueCommentId]) REFERENCES [IssueComments] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueCommentMentions] ADD CONSTRAINT [FK_IssueCommentMentions_Person_PersonId] FOREIGN KEY ([PersonId]) REFERENCES [Person] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueSLAHistory] ADD CONSTRAINT [FK_IssueSLAHistory_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueSLAHistory] ADD CONSTRAINT [FK_IssueSLAHistory_IssueSLA_IssueSLAId] FOREIGN KEY ([IssueSLAId]) REFERENCES [IssueSLA] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [WarehouseDocumentItem] ADD CONSTRAINT [FK_WarehouseDocumentItem_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [WarehouseDocumentItem] ADD CONSTRAINT [FK_WarehouseDocumentItem_Product_ProductId] FOREIGN KEY ([ProductId]) REFERENCES [Product] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [WarehouseDocumentItem] ADD CONSTRAINT [FK_WarehouseDocumentItem_UserIdentity_CreatedByUserId] FOREIGN KEY ([CreatedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [WarehouseDocumentItem] ADD CONSTRAINT [FK_WarehouseDocumentItem_UserIdentity_RemovedByUserId] FOREIGN KEY ([RemovedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [WarehouseDocumentItem] ADD CONSTRAINT [FK_WarehouseDocumentItem_UserIdentity_UpdatedByUserId] FOREIGN KEY ([UpdatedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [WarehouseDocumentItem] ADD CONSTRAINT [FK_WarehouseDocumentItem_WarehouseDocument_WarehouseDocumentId] FOREIGN KEY ([WarehouseDocumentId]) REFERENCES [WarehouseDocument] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [WarehouseDocumentItem] ADD CONSTRAINT [FK_WarehouseDocumentItem_WarehouseInventoryLocation_TargetWarehouseInventoryLocationId] FOREIGN KEY ([TargetWarehouseInventoryLocationId]) REFERENCES [WarehouseInventoryLocation] ([Id]);

GO

ALTER TABLE [WarehouseDocumentItem] ADD CONSTRAINT [FK_WarehouseDocumentItem_WarehouseInventoryLocation_WarehouseInventoryLocationId] FOREIGN KEY ([WarehouseInventoryLocationId]) REFERENCES [WarehouseInventoryLocation] ([Id]);

GO

ALTER TABLE [WarehouseDocumentItem] ADD CONSTRAINT [FK_WarehouseDocumentItem_WarehouseInventory_WarehouseInventoryId] FOREIGN KEY ([WarehouseInventoryId]) REFERENCES [WarehouseInventory] ([Id]);

GO

ALTER TABLE [WarehouseInventoryMovement] ADD CONSTRAINT [FK_WarehouseInventoryMovement_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [WarehouseInventoryMovement] ADD CONSTRAINT [FK_WarehouseInventoryMovement_Product_ProductId] FOREIGN KEY ([ProductId]) REFERENCES [Product] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [WarehouseInventoryMovement] ADD CONSTRAINT [FK_WarehouseInventoryMovement_UserIdentity_CreatedByUserId] FOREIGN KEY ([CreatedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [WarehouseInventoryMovement] ADD CONSTRAINT [FK_WarehouseInventoryMovement_UserIdentity_UpdatedByUserId] FOREIGN KEY ([UpdatedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [WarehouseInventoryMovement] ADD CONSTRAINT [FK_WarehouseInventoryMovement_WarehouseDocumentItem_WarehouseDocumentItemId] FOREIGN KEY ([WarehouseDocumentItemId]) REFERENCES [WarehouseDocumentItem] ([Id]);

GO

ALTER TABLE [WarehouseInventoryMovement] ADD CONSTRAINT [FK_WarehouseInventoryMovement_Warehouse_WarehouseId] FOREIGN KEY ([WarehouseId]) REFERENCES [Warehouse] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueApprovalRelation] ADD CONSTRAINT [FK_IssueApprovalRelation_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueApprovalRelation] ADD CONSTRAINT [FK_IssueApprovalRelation_IssueApproval_IssueApprovalId] FOREIGN KEY ([IssueApprovalId]) REFERENCES [IssueApproval] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueApprovalRelation] ADD CONSTRAINT [FK_IssueApprovalRelation_IssueRelation_IssueRelationId] FOREIGN KEY ([IssueRelationId]) REFERENCES [IssueRelation] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueAssigneePersonAggregateTime] ADD CONSTRAINT [FK_IssueAssigneePersonAggregateTime_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueAssigneePersonAggregateTime] ADD CONSTRAINT [FK_IssueAssigneePersonAggregateTime_Issue_IssueId] FOREIGN KEY ([IssueId]) REFERENCES [Issue] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueAssigneePersonAggregateTime] ADD CONSTRAINT [FK_IssueAssigneePersonAggregateTime_Person_AssigneePersonId] FOREIGN KEY ([AssigneePersonId]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [IssueAssigneePersonAggregateTime] ADD CONSTRAINT [FK_IssueAssigneePersonAggregateTime_UserGroup_AssigneeGroupId] FOREIGN KEY ([AssigneeGroupId]) REFERENCES [UserGroup] ([Id]);

GO

ALTER TABLE [IssueRelation] ADD CONSTRAINT [FK_IssueRelation_Asset_AssetId] FOREIGN KEY ([AssetId]) REFERENCES [Asset] ([Id]);

GO

ALTER TABLE [IssueRelation] ADD CONSTRAINT [FK_IssueRelation_AttributeDefinition_AttributeId] FOREIGN KEY ([AttributeId]) REFERENCES [AttributeDefinition] ([Id]);

GO

ALTER TABLE [IssueRelation] ADD CONSTRAINT [FK_IssueRelation_ConfigurationItem_ConfigurationItemId] FOREIGN KEY ([ConfigurationItemId]) REFERENCES [ConfigurationItem] ([Id]);

GO

ALTER TABLE [IssueRelation] ADD CONSTRAINT [FK_IssueRelation_Contact_ContactId] FOREIGN KEY ([ContactId]) REFERENCES [Contact] ([Id]);

GO

ALTER TABLE [IssueRelation] ADD CONSTRAINT [FK_IssueRelation_CostCenter_CostCenterId] FOREIGN KEY ([CostCenterId]) REFERENCES [CostCenter] ([Id]);

GO

ALTER TABLE [IssueRelation] ADD CONSTRAINT [FK_IssueRelation_Document_DocumentId] FOREIGN KEY ([DocumentId]) REFERENCES [Document] ([Id]);

GO

ALTER TABLE [IssueRelation] ADD CONSTRAINT [FK_IssueRelation_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueRelation] ADD CONSTRAINT [FK_IssueRelation_FileResource_FileAttachmentId] FOREIGN KEY ([FileAttachmentId]) REFERENCES [FileResource] ([Id]);

GO

ALTER TABLE [IssueRelation] ADD CONSTRAINT [FK_IssueRelation_IssueRelationContext_IssueRelationContextId] FOREIGN KEY ([IssueRelationContextId]) REFERENCES [IssueRelationContext] ([Id]);

GO

ALTER TABLE [IssueRelation] ADD CONSTRAINT [FK_IssueRelation_Issue_IssueId] FOREIGN KEY ([IssueId]) REFERENCES [Issue] ([Id]);

GO

ALTER TABLE [IssueRelation] ADD CONSTRAINT [FK_IssueRelation_Issue_ParentIssueId] FOREIGN KEY ([ParentIssueId]) REFERENCES [Issue] ([Id]);

GO

ALTER TABLE [IssueRelation] ADD CONSTRAINT [FK_IssueRelation_KnowledgeBasePost_KnowledgeBasePostId] FOREIGN KEY ([KnowledgeBasePostId]) REFERENCES [KnowledgeBasePost] ([Id]);

GO

ALTER TABLE [IssueRelation] ADD CONSTRAINT [FK_IssueRelation_Organization_OrganizationId] FOREIGN KEY ([OrganizationId]) REFERENCES [Organization] ([Id]);

GO

ALTER TABLE [IssueRelation] ADD CONSTRAINT [FK_IssueRelation_Person_AbsentPersonId] FOREIGN KEY ([AbsentPersonId]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [IssueRelation] ADD CONSTRAINT [FK_IssueRelation_Person_PersonId] FOREIGN KEY ([PersonId]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [IssueRelation] ADD CONSTRAINT [FK_IssueRelation_Product_ProductId] FOREIGN KEY ([ProductId]) REFERENCES [Product] ([Id]);

GO

ALTER TABLE [IssueRelation] ADD CONSTRAINT [FK_IssueRelation_Project_ProjectId] FOREIGN KEY ([ProjectId]) REFERENCES [Project] ([Id]);

GO

ALTER TABLE [IssueRelation] ADD CONSTRAINT [FK_IssueRelation_Task_TaskId] FOREIGN KEY ([TaskId]) REFERENCES [Task] ([Id]);

GO

ALTER TABLE [IssueRelation] ADD CONSTRAINT [FK_IssueRelation_WarehouseDocument_WarehouseDocumentId] FOREIGN KEY ([WarehouseDocumentId]) REFERENCES [WarehouseDocument] ([Id]);

GO

ALTER TABLE [IssueRelation] ADD CONSTRAINT [FK_IssueRelation_LocationStructure_LocationStructureId] FOREIGN KEY ([LocationStructureId]) REFERENCES [LocationStructure] ([Id]);

GO

ALTER TABLE [IssueRelation] ADD CONSTRAINT [FK_IssueRelation_OrganizationalStructure_OrganizationalStructureId] FOREIGN KEY ([OrganizationalStructureId]) REFERENCES [OrganizationalStructure] ([Id]);

GO

ALTER TABLE [IssueRelationAttributeValue] ADD CONSTRAINT [FK_IssueRelationAttributeValue_AttributeDefinition_DefinitionId] FOREIGN KEY ([DefinitionId]) REFERENCES [AttributeDefinition] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueRelationAttributeValue] ADD CONSTRAINT [FK_IssueRelationAttributeValue_DictionaryValue_DictionaryValueId] FOREIGN KEY ([DictionaryValueId]) REFERENCES [DictionaryValue] ([Id]);

GO

ALTER TABLE [IssueRelationAttributeValue] ADD CONSTRAINT [FK_IssueRelationAttributeValue_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueRelationAttributeValue] ADD CONSTRAINT [FK_IssueRelationAttributeValue_IssueRelation_ParentId] FOREIGN KEY ([ParentId]) REFERENCES [IssueRelation] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueWorkflowStageAction] ADD CONSTRAINT [FK_IssueWorkflowStageAction_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [IssueWorkflowStageAction] ADD CONSTRAINT [FK_IssueWorkflowStageAction_Issue_IssueId] FOREIGN KEY ([IssueId]) REFERENCES [Issue] ([Id]);

GO

ALTER TABLE [IssueWorkflowStageAction] ADD CONSTRAINT [FK_IssueWorkflowStageAction_Person_ProcessedByPersonId] FOREIGN KEY ([ProcessedByPersonId]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [IssueWorkflowStageAction] ADD CONSTRAINT [FK_IssueWorkflowStageAction_Person_ToBeProcessById] FOREIGN KEY ([ToBeProcessById]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [IssueWorkflowStageAction] ADD CONSTRAINT [FK_IssueWorkflowStageAction_UserIdentity_CreatedByUserId] FOREIGN KEY ([CreatedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [IssueWorkflowStageAction] ADD CONSTRAINT [FK_IssueWorkflowStageAction_UserIdentity_RemovedByUserId] FOREIGN KEY ([RemovedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [IssueWorkflowStageAction] ADD CONSTRAINT [FK_IssueWorkflowStageAction_UserIdentity_UpdatedByUserId] FOREIGN KEY ([UpdatedByUserId]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [IssueWorkflowStageAction] ADD CONSTRAINT [FK_IssueWorkflowStageAction_WorkflowStageAction_WorkflowStageActionId] FOREIGN KEY ([WorkflowStageActionId]) REFERENCES [WorkflowStageAction] ([Id]);

GO

ALTER TABLE [IssueWorkflowStageAction] ADD CONSTRAINT [FK_IssueWorkflowStageAction_WorkflowStage_WorkflowStageId] FOREIGN KEY ([WorkflowStageId]) REFERENCES [WorkflowStage] ([Id]);

GO

ALTER TABLE [IssueWorkflowStageAction] ADD CONSTRAINT [FK_IssueWorkflowStageAction_UserGroup_ToBeProcessByAnyMemberOfUserGroupId] FOREIGN KEY ([ToBeProcessByAnyMemberOfUserGroupId]) REFERENCES [UserGroup] ([Id]);

GO

ALTER TABLE [LicenseInventory] ADD CONSTRAINT [FK_LicenseInventory_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [LicenseInventory] ADD CONSTRAINT [FK_LicenseInventory_LicenseType_LicenseTypeId] FOREIGN KEY ([LicenseTypeId]) REFERENCES [LicenseType] ([Id]);

GO

ALTER TABLE [LicenseInventory] ADD CONSTRAINT [FK_LicenseInventory_Organization_DistributorOrganizationId] FOREIGN KEY ([DistributorOrganizationId]) REFERENCES [Organization] ([Id]);

GO

ALTER TABLE [LicenseInventory] ADD CONSTRAINT [FK_LicenseInventory_Organization_OrganizationId] FOREIGN KEY ([OrganizationId]) REFERENCES [Organization] ([Id]);

GO

ALTER TABLE [LicenseInventory] ADD CONSTRAINT [FK_LicenseInventory_SoftwareProduct_SoftwareProductId] FOREIGN KEY ([SoftwareProductId]) REFERENCES [SoftwareProduct] ([Id]);

GO

ALTER TABLE [LicenseInventory] ADD CONSTRAINT [FK_LicenseInventory_LocationStructure_LocationStructureId] FOREIGN KEY ([LocationStructureId]) REFERENCES [LocationStructure] ([Id]);

GO

ALTER TABLE [LicenseInventory] ADD CONSTRAINT [FK_LicenseInventory_OrganizationalStructure_OrganizationalStructureId] FOREIGN KEY ([OrganizationalStructureId]) REFERENCES [OrganizationalStructure] ([Id]);

GO

ALTER TABLE [LicenseInventoryKey] ADD CONSTRAINT [FK_LicenseInventoryKey_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [LicenseInventoryKey] ADD CONSTRAINT [FK_LicenseInventoryKey_LicenseInventory_LicenseInventoryId] FOREIGN KEY ([LicenseInventoryId]) REFERENCES [LicenseInventory] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [LocationStructure] ADD CONSTRAINT [FK_LocationStructure_ConfigurationGroup_AgentConfigurationGroupId] FOREIGN KEY ([AgentConfigurationGroupId]) REFERENCES [ConfigurationGroup] ([Id]);

GO

ALTER TABLE [LocationStructure] ADD CONSTRAINT [FK_LocationStructure_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE NO ACTION;

GO

ALTER TABLE [LocationStructure] ADD CONSTRAINT [FK_LocationStructure_LocationStructureType_LocationStructureTypeId] FOREIGN KEY ([LocationStructureTypeId]) REFERENCES [LocationStructureType] ([Id]) ON DELETE NO ACTION;

GO

ALTER TABLE [LocationStructure] ADD CONSTRAINT [FK_LocationStructure_LocationStructure_ParentId] FOREIGN KEY ([ParentId]) REFERENCES [LocationStructure] ([Id]);

GO

ALTER TABLE [LocationStructure] ADD CONSTRAINT [FK_LocationStructure_Organization_OrganizationId] FOREIGN KEY ([OrganizationId]) REFERENCES [Organization] ([Id]) ON DELETE NO ACTION;

GO

ALTER TABLE [LocationStructure] ADD CONSTRAINT [FK_LocationStructure_Person_ManagedById] FOREIGN KEY ([ManagedById]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [LocationStructure] ADD CONSTRAINT [FK_LocationStructure_UserIdentity_RemovedById] FOREIGN KEY ([RemovedById]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [LocationStructure] ADD CONSTRAINT [FK_LocationStructure_UserGroup_ManagedByUserGroupId] FOREIGN KEY ([ManagedByUserGroupId]) REFERENCES [UserGroup] ([Id]);

GO

ALTER TABLE [PhysicalInventoryRelation] ADD CONSTRAINT [FK_PhysicalInventoryRelation_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [PhysicalInventoryRelation] ADD CONSTRAINT [FK_PhysicalInventoryRelation_LocationStructure_LocationStructureId] FOREIGN KEY ([LocationStructureId]) REFERENCES [LocationStructure] ([Id]);

GO

ALTER TABLE [PhysicalInventoryRelation] ADD CONSTRAINT [FK_PhysicalInventoryRelation_PhysicalInventory_PhysicalInventoryId] FOREIGN KEY ([PhysicalInventoryId]) REFERENCES [PhysicalInventory] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [PhysicalInventorySheetHeader] ADD CONSTRAINT [FK_PhysicalInventorySheetHeader_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [PhysicalInventorySheetHeader] ADD CONSTRAINT [FK_PhysicalInventorySheetHeader_LocationStructure_LocationStructureId] FOREIGN KEY ([LocationStructureId]) REFERENCES [LocationStructure] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [PhysicalInventorySheetHeader] ADD CONSTRAINT [FK_PhysicalInventorySheetHeader_Person_WorkerId] FOREIGN KEY ([WorkerId]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [PhysicalInventorySheetHeader] ADD CONSTRAINT [FK_PhysicalInventorySheetHeader_PhysicalInventoryTeamDefinition_PhysicalInventoryTeamDefinitionId] FOREIGN KEY ([PhysicalInventoryTeamDefinitionId]) REFERENCES [PhysicalInventoryTeamDefinition] ([Id]);

GO

ALTER TABLE [PhysicalInventorySheetHeader] ADD CONSTRAINT [FK_PhysicalInventorySheetHeader_PhysicalInventory_PhysicalInventoryId] FOREIGN KEY ([PhysicalInventoryId]) REFERENCES [PhysicalInventory] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [PhysicalInventorySheetItem] ADD CONSTRAINT [FK_PhysicalInventorySheetItem_AssetCIType_AssetTypeId] FOREIGN KEY ([AssetTypeId]) REFERENCES [AssetCIType] ([Id]);

GO

ALTER TABLE [PhysicalInventorySheetItem] ADD CONSTRAINT [FK_PhysicalInventorySheetItem_Asset_AssetId] FOREIGN KEY ([AssetId]) REFERENCES [Asset] ([Id]);

GO

ALTER TABLE [PhysicalInventorySheetItem] ADD CONSTRAINT [FK_PhysicalInventorySheetItem_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [PhysicalInventorySheetItem] ADD CONSTRAINT [FK_PhysicalInventorySheetItem_LocationStructure_AssetLocationStructureId] FOREIGN KEY ([AssetLocationStructureId]) REFERENCES [LocationStructure] ([Id]);

GO

ALTER TABLE [PhysicalInventorySheetItem] ADD CONSTRAINT [FK_PhysicalInventorySheetItem_PhysicalInventorySheetHeader_PhysicalInventorySheetHeaderId] FOREIGN KEY ([PhysicalInventorySheetHeaderId]) REFERENCES [PhysicalInventorySheetHeader] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [OrganizationalStructure] ADD CONSTRAINT [FK_OrganizationalStructure_ConfigurationGroup_AgentConfigurationGroupId] FOREIGN KEY ([AgentConfigurationGroupId]) REFERENCES [ConfigurationGroup] ([Id]);

GO

ALTER TABLE [OrganizationalStructure] ADD CONSTRAINT [FK_OrganizationalStructure_DomainController_DomainControllerId] FOREIGN KEY ([DomainControllerId]) REFERENCES [DomainController] ([Id]);

GO

ALTER TABLE [OrganizationalStructure] ADD CONSTRAINT [FK_OrganizationalStructure_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE NO ACTION;

GO

ALTER TABLE [OrganizationalStructure] ADD CONSTRAINT [FK_OrganizationalStructure_Organization_OrganizationId] FOREIGN KEY ([OrganizationId]) REFERENCES [Organization] ([Id]) ON DELETE NO ACTION;

GO

ALTER TABLE [OrganizationalStructure] ADD CONSTRAINT [FK_OrganizationalStructure_OrganizationalStructure_ParentId] FOREIGN KEY ([ParentId]) REFERENCES [OrganizationalStructure] ([Id]);

GO

ALTER TABLE [OrganizationalStructure] ADD CONSTRAINT [FK_OrganizationalStructure_Person_ManagedById] FOREIGN KEY ([ManagedById]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [OrganizationalStructure] ADD CONSTRAINT [FK_OrganizationalStructure_UserIdentity_RemovedById] FOREIGN KEY ([RemovedById]) REFERENCES [UserIdentity] ([Id]);

GO

ALTER TABLE [OrganizationalStructure] ADD CONSTRAINT [FK_OrganizationalStructure_UserGroup_ManagedByUserGroupId] FOREIGN KEY ([ManagedByUserGroupId]) REFERENCES [UserGroup] ([Id]);

GO

ALTER TABLE [UserGroup] ADD CONSTRAINT [FK_UserGroup_DomainController_DomainControllerId] FOREIGN KEY ([DomainControllerId]) REFERENCES [DomainController] ([Id]);

GO

ALTER TABLE [UserGroup] ADD CONSTRAINT [FK_UserGroup_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [UserGroup] ADD CONSTRAINT [FK_UserGroup_OrganizationalStructure_OrganizationalStructureId] FOREIGN KEY ([OrganizationalStructureId]) REFERENCES [OrganizationalStructure] ([Id]);

GO

ALTER TABLE [UserGroup] ADD CONSTRAINT [FK_UserGroup_Person_ManagedByPersonId] FOREIGN KEY ([ManagedByPersonId]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [UserGroup] ADD CONSTRAINT [FK_UserGroup_Role_DefaultRoleId] FOREIGN KEY ([DefaultRoleId]) REFERENCES [Role] ([Id]);

GO

ALTER TABLE [UserGroup] ADD CONSTRAINT [FK_UserGroup_UserGroup_ManagedByUserGroupId] FOREIGN KEY ([ManagedByUserGroupId]) REFERENCES [UserGroup] ([Id]);

GO

ALTER TABLE [OrganizationalStructureRelation] ADD CONSTRAINT [FK_OrganizationalStructureRelation_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [OrganizationalStructureRelation] ADD CONSTRAINT [FK_OrganizationalStructureRelation_OrganizationalStructureRelationContext_OrganizationalStructureRelationContextId] FOREIGN KEY ([OrganizationalStructureRelationContextId]) REFERENCES [OrganizationalStructureRelationContext] ([Id]);

GO

ALTER TABLE [OrganizationalStructureRelation] ADD CONSTRAINT [FK_OrganizationalStructureRelation_OrganizationalStructure_OrganizationalStructureId] FOREIGN KEY ([OrganizationalStructureId]) REFERENCES [OrganizationalStructure] ([Id]);

GO

ALTER TABLE [OrganizationalStructureRelation] ADD CONSTRAINT [FK_OrganizationalStructureRelation_UserGroup_UserGroupId] FOREIGN KEY ([UserGroupId]) REFERENCES [UserGroup] ([Id]);

GO

ALTER TABLE [OrganizationPerson] ADD CONSTRAINT [FK_OrganizationPerson_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [OrganizationPerson] ADD CONSTRAINT [FK_OrganizationPerson_LocationStructure_LocationStructureId] FOREIGN KEY ([LocationStructureId]) REFERENCES [LocationStructure] ([Id]);

GO

ALTER TABLE [OrganizationPerson] ADD CONSTRAINT [FK_OrganizationPerson_Organization_OrganizationId] FOREIGN KEY ([OrganizationId]) REFERENCES [Organization] ([Id]);

GO

ALTER TABLE [OrganizationPerson] ADD CONSTRAINT [FK_OrganizationPerson_OrganizationalStructure_OrganizationalStructureId] FOREIGN KEY ([OrganizationalStructureId]) REFERENCES [OrganizationalStructure] ([Id]);

GO

ALTER TABLE [OrganizationPerson] ADD CONSTRAINT [FK_OrganizationPerson_Person_ManagerId] FOREIGN KEY ([ManagerId]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [OrganizationPerson] ADD CONSTRAINT [FK_OrganizationPerson_Person_PersonId] FOREIGN KEY ([PersonId]) REFERENCES [Person] ([Id]);

GO

ALTER TABLE [OrganizationPerson] ADD CONSTRAINT [FK_OrganizationPerson_UserGroup_ManagerGroupId] FOREIGN KEY ([ManagerGroupId]) REFERENCES [UserGroup] ([Id]);

GO

ALTER TABLE [UserGroupMember] ADD CONSTRAINT [FK_UserGroupMember_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [UserGroupMember] ADD CONSTRAINT [FK_UserGroupMember_Person_PersonId] FOREIGN KEY ([PersonId]) REFERENCES [Person] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [UserGroupMember] ADD CONSTRAINT [FK_UserGroupMember_UserGroup_UserGroupId] FOREIGN KEY ([UserGroupId]) REFERENCES [UserGroup] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [RuleActionRelation] ADD CONSTRAINT [FK_RuleActionRelation_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [RuleActionRelation] ADD CONSTRAINT [FK_RuleActionRelation_RuleActionDefinition_ActionId] FOREIGN KEY ([ActionId]) REFERENCES [RuleActionDefinition] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [RuleActionRelation] ADD CONSTRAINT [FK_RuleActionRelation_RuleDefinition_RuleId] FOREIGN KEY ([RuleId]) REFERENCES [RuleDefinition] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [RuleConditionActionRelation] ADD CONSTRAINT [FK_RuleConditionActionRelation_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [RuleConditionActionRelation] ADD CONSTRAINT [FK_RuleConditionActionRelation_RuleActionDefinition_ActionId] FOREIGN KEY ([ActionId]) REFERENCES [RuleActionDefinition] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [RuleConditionActionRelation] ADD CONSTRAINT [FK_RuleConditionActionRelation_RuleConditionDefinition_ConditionId] FOREIGN KEY ([ConditionId]) REFERENCES [RuleConditionDefinition] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [RuleConditionDefinition] ADD CONSTRAINT [FK_RuleConditionDefinition_AttributeDefinition_LeftOperandAttributeId] FOREIGN KEY ([LeftOperandAttributeId]) REFERENCES [AttributeDefinition] ([Id]);

GO

ALTER TABLE [RuleConditionDefinition] ADD CONSTRAINT [FK_RuleConditionDefinition_ContinueWithCheckIfFalse] FOREIGN KEY ([ContinueWithCheckIfFalse]) REFERENCES [RuleConditionDefinition] ([Id]);

GO

ALTER TABLE [RuleConditionDefinition] ADD CONSTRAINT [FK_RuleConditionDefinition_ContinueWithCheckIfTrue] FOREIGN KEY ([ContinueWithCheckIfTrue]) REFERENCES [RuleConditionDefinition] ([Id]);

GO

ALTER TABLE [RuleConditionDefinition] ADD CONSTRAINT [FK_RuleConditionDefinition_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [RuleConditionDefinition] ADD CONSTRAINT [FK_RuleConditionDefinition_RuleConditionDefinition_ParentConditionId] FOREIGN KEY ([ParentConditionId]) REFERENCES [RuleConditionDefinition] ([Id]);

GO

ALTER TABLE [RuleConditionDefinition] ADD CONSTRAINT [FK_RuleConditionDefinition_RuleDefinition_RuleId] FOREIGN KEY ([RuleId]) REFERENCES [RuleDefinition] ([Id]);

GO

ALTER TABLE [RuleDefinition] ADD CONSTRAINT [FK_RuleDefinition_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [RuleDefinition] ADD CONSTRAINT [FK_RuleDefinition_RuleConditionDefinition_StartingConditionId] FOREIGN KEY ([StartingConditionId]) REFERENCES [RuleConditionDefinition] ([Id]);

GO

ALTER TABLE [RuleDefinition] ADD CONSTRAINT [FK_RuleDefinition_TaskSchedulerDefinition_ScheduleId] FOREIGN KEY ([ScheduleId]) REFERENCES [TaskSchedulerDefinition] ([Id]);

GO

ALTER TABLE [RuleEventRelation] ADD CONSTRAINT [FK_RuleEventRelation_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [RuleEventRelation] ADD CONSTRAINT [FK_RuleEventRelation_EventDefinition_EventId] FOREIGN KEY ([EventId]) REFERENCES [EventDefinition] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [RuleEventRelation] ADD CONSTRAINT [FK_RuleEventRelation_RuleDefinition_RuleId] FOREIGN KEY ([RuleId]) REFERENCES [RuleDefinition] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScheduledRuleQueue] ADD CONSTRAINT [FK_ScheduledRuleQueue_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScheduledRuleQueue] ADD CONSTRAINT [FK_ScheduledRuleQueue_RuleDefinition_RuleId] FOREIGN KEY ([RuleId]) REFERENCES [RuleDefinition] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScanARP] ADD CONSTRAINT [FK_ScanARP_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScanARP] ADD CONSTRAINT [FK_ScanARP_UniqueARP_UniqueARPId] FOREIGN KEY ([UniqueARPId]) REFERENCES [UniqueARP] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScanARP] ADD CONSTRAINT [FK_ScanARP_ScanSoftware_ScanSoftwareId] FOREIGN KEY ([ScanSoftwareId]) REFERENCES [ScanSoftware] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScanFile] ADD CONSTRAINT [FK_ScanFile_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScanFile] ADD CONSTRAINT [FK_ScanFile_UniqueFile_UniqueFileEFId] FOREIGN KEY ([UniqueFileEFId]) REFERENCES [UniqueFile] ([Id]);

GO

ALTER TABLE [ScanFile] ADD CONSTRAINT [FK_ScanFile_ScanFileDetail_ScanFileDetailEFId] FOREIGN KEY ([ScanFileDetailEFId]) REFERENCES [ScanFileDetail] ([Id]);

GO

ALTER TABLE [ScanFileDetail] ADD CONSTRAINT [FK_ScanFileDetail_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScanFileDetail] ADD CONSTRAINT [FK_ScanFileDetail_ScanFile_ScanFileId] FOREIGN KEY ([ScanFileId]) REFERENCES [ScanFile] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScanFileDetail] ADD CONSTRAINT [FK_ScanFileDetail_UniqueFile_UniqueFileId] FOREIGN KEY ([UniqueFileId]) REFERENCES [UniqueFile] ([Id]);

GO

ALTER TABLE [ScanFileDetail] ADD CONSTRAINT [FK_ScanFileDetail_UniquePath_UniquePathId] FOREIGN KEY ([UniquePathId]) REFERENCES [UniquePath] ([Id]);

GO

ALTER TABLE [ScanSoftware] ADD CONSTRAINT [FK_ScanSoftware_Agent_AgentId] FOREIGN KEY ([AgentId]) REFERENCES [Agent] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScanSoftware] ADD CONSTRAINT [FK_ScanSoftware_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScanSoftware] ADD CONSTRAINT [FK_ScanSoftware_ScanFileDetail_ScanFileDetailEFId] FOREIGN KEY ([ScanFileDetailEFId]) REFERENCES [ScanFileDetail] ([Id]);

GO

ALTER TABLE [ScanSoftware] ADD CONSTRAINT [FK_ScanSoftware_ScanFile_ScanFileId] FOREIGN KEY ([ScanFileId]) REFERENCES [ScanFile] ([Id]);

GO

ALTER TABLE [ScanSoftware] ADD CONSTRAINT [FK_ScanSoftware_UniqueFile_UniqueFileEFId] FOREIGN KEY ([UniqueFileEFId]) REFERENCES [UniqueFile] ([Id]);

GO

ALTER TABLE [ScanMobileDeviceApp] ADD CONSTRAINT [FK_ScanMobileDeviceApp_DralaDex_DralaDexId] FOREIGN KEY ([DralaDexId]) REFERENCES [DralaDex] ([Id]) ON DELETE CASCADE;

GO

ALTER TABLE [ScanMobileDeviceApp] ADD CONSTRAINT [FK_ScanMobileDeviceApp_ScanSoftware_ScanSoftwareId] FOREIGN KEY ([ScanSoftwareId]) REFERENCES [ScanSoftware] ([Id]);

GO

ALTER TABLE [ScanMobileDeviceApp] ADD CONSTRAINT [FK_ScanMobileDeviceApp_UniqueMobileDeviceApp_UniqueMobileDeviceAppId] FOREIGN KEY ([UniqueMobileDeviceAppId]) REFERENCES [UniqueMobileDeviceApp] ([Id]) ON DELETE CASCADE;

GO

