CREATE TABLE IF NOT EXISTS "__EFMigrationsHistory" (
    "MigrationId" character varying(150) NOT NULL,
    "ProductVersion" character varying(32) NOT NULL,
    CONSTRAINT "PK___EFMigrationsHistory" PRIMARY KEY ("MigrationId")
);

DO $EF$
BEGIN
    IF NOT EXISTS(SELECT 1 FROM pg_namespace WHERE nspname = 'dir') THEN
        CREATE SCHEMA dir;
    END IF;
END $EF$;

CREATE TABLE "AuditEntries" (
    "Id" uuid NOT NULL,
    "EntitySetName" text,
    "EntityTypeName" text,
    "State" integer NOT NULL,
    "StateName" text,
    "CreatedBy" text,
    "CreatedDate" timestamp without time zone NOT NULL,
    CONSTRAINT "PK_AuditEntries" PRIMARY KEY ("Id")
);

CREATE TABLE "DralaDex" (
    "Id" uuid NOT NULL,
    "Name" text,
    "Description" text,
    "IsEnabled" boolean NOT NULL,
    CONSTRAINT "PK_DralaDex" PRIMARY KEY ("Id")
);

CREATE TABLE "RecurenceOptions" (
    "Id" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    "RecurenceType" integer,
    "Interval" integer NOT NULL,
    "DaysOfWeek" integer NOT NULL,
    "OrdinalIndex" integer NOT NULL,
    "DaysOfMonth" bigint NOT NULL,
    "MonthIndex" integer NOT NULL,
    CONSTRAINT "PK_RecurenceOptions" PRIMARY KEY ("Id")
);

CREATE TABLE "ServiceAccounts" (
    "Id" uuid NOT NULL,
    "ExternalId" uuid NOT NULL,
    "Name" text,
    "SecretHash" text,
    "Status" integer NOT NULL,
    "RoleId" uuid,
    "CreatedAtUtc" timestamp without time zone NOT NULL,
    CONSTRAINT "PK_ServiceAccounts" PRIMARY KEY ("Id")
);

CREATE TABLE "SystemConfiguration" (
    "Id" uuid NOT NULL,
    "Key" text,
    "Value" text,
    CONSTRAINT "PK_SystemConfiguration" PRIMARY KEY ("Id")
);

CREATE TABLE "WorkSchedule" (
    "Id" uuid NOT NULL,
    "Closed" boolean NOT NULL,
    "WebhostId" uuid NOT NULL,
    "WorkerId" uuid NOT NULL,
    "WorkerType" integer NOT NULL,
    "CreatedDate" timestamp without time zone NOT NULL,
    "UpdatedDate" timestamp without time zone NOT NULL,
    "ScheduledDate" timestamp without time zone NOT NULL,
    "StartedDate" timestamp without time zone,
    "FinishedDate" timestamp without time zone,
    "Status" integer NOT NULL,
    "StatusMessage" text,
    CONSTRAINT "PK_WorkSchedule" PRIMARY KEY ("Id")
);

CREATE TABLE "AuditEntryProperties" (
    "Id" uuid NOT NULL,
    "AuditEntryId" uuid NOT NULL,
    "RelationName" text,
    "PropertyName" text,
    "OldValue" text,
    "NewValue" text,
    CONSTRAINT "PK_AuditEntryProperties" PRIMARY KEY ("Id")
);

CREATE TABLE "AgentConditionalGroup" (
    "Id" uuid NOT NULL,
    "Name" text,
    "Description" text,
    "Filters" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_AgentConditionalGroup" PRIMARY KEY ("Id")
);

CREATE TABLE "AgentType" (
    "Id" uuid NOT NULL,
    "Name" text,
    "Description" text,
    "SystemCode" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_AgentType" PRIMARY KEY ("Id")
);

CREATE TABLE "AIPromptDefinition" (
    "Id" uuid NOT NULL,
    "Text" text,
    "ShortcutText" text,
    "ShortcutIcon" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_AIPromptDefinition" PRIMARY KEY ("Id")
);

CREATE TABLE "AssetRelationContext" (
    "Id" uuid NOT NULL,
    "RelationType" smallint,
    "Name" text,
    "UserDefined" boolean NOT NULL,
    "SystemCode" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_AssetRelationContext" PRIMARY KEY ("Id")
);

CREATE TABLE "AssetVendor" (
    "Id" uuid NOT NULL,
    "Name" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_AssetVendor" PRIMARY KEY ("Id")
);

CREATE TABLE "AuditWebhostRuntime" (
    "Id" uuid NOT NULL,
    "StartDate" timestamp without time zone NOT NULL,
    "Host" text,
    "Version" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_AuditWebhostRuntime" PRIMARY KEY ("Id")
);

CREATE TABLE "ConfigurationGroup" (
    "Id" uuid NOT NULL,
    "Name" text,
    "ParentId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ConfigurationGroup" PRIMARY KEY ("Id")
);

CREATE TABLE "CostCenter" (
    "Id" uuid NOT NULL,
    "Name" text,
    "Number" text,
    "SubNumber" text,
    "Description" text,
    "LastAutoNumber" integer NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_CostCenter" PRIMARY KEY ("Id")
);

CREATE TABLE "Credential" (
    "Id" uuid NOT NULL,
    "CredentialType" integer NOT NULL,
    "CredentialData" text,
    "DralaDexId" uuid NOT NULL,
    "RemovedDate" timestamp without time zone,
    "RemovedById" uuid,
    "Name" character varying(255),
    "Description" text,
    CONSTRAINT "PK_Credential" PRIMARY KEY ("Id")
);

CREATE TABLE "DatabaseConnection" (
    "Id" uuid NOT NULL,
    "Name" text,
    "DatabaseEngine" integer NOT NULL,
    "Server" text,
    "DatabaseName" text,
    "ServiceName" text,
    "SID" text,
    "UserName" text,
    "Password" text,
    "DBAPrivilege" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_DatabaseConnection" PRIMARY KEY ("Id")
);

CREATE TABLE "DataSeeding" (
    "Id" uuid NOT NULL,
    "LastSeedingName" text,
    "LastSeedingDate" timestamp without time zone,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_DataSeeding" PRIMARY KEY ("Id")
);

CREATE TABLE "DictionaryDefinition" (
    "Id" uuid NOT NULL,
    "Name" text,
    "Title" text,
    "Description" character varying(500),
    "Source" character varying(100),
    "SourceType" integer NOT NULL,
    "IsTree" boolean NOT NULL,
    "DictionaryValueType" integer NOT NULL,
    "SystemDictionaryCode" uuid,
    "DralaDexId" uuid NOT NULL,
    "RemovedDate" timestamp without time zone,
    "RemovedById" uuid,
    CONSTRAINT "PK_DictionaryDefinition" PRIMARY KEY ("Id")
);

CREATE TABLE "DocumentRelationContexts" (
    "Id" uuid NOT NULL,
    "RelationType" integer,
    "Name" text,
    "UserDefined" boolean NOT NULL,
    "SystemCode" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_DocumentRelationContexts" PRIMARY KEY ("Id")
);

CREATE TABLE "DocumentStatus" (
    "Id" uuid NOT NULL,
    "Name" text,
    "Color" text,
    "SystemStatusCode" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_DocumentStatus" PRIMARY KEY ("Id")
);

CREATE TABLE "DomainController" (
    "Id" uuid NOT NULL,
    "Name" text,
    "DataSource" integer NOT NULL,
    "DomainControllerAddress" text,
    "Port" integer NOT NULL,
    "Username" text,
    "Password" text,
    "SSL" boolean NOT NULL,
    "ValidateRemoteCertificate" boolean NOT NULL,
    "BaseDN" text,
    "SearchFilter" text,
    "FilterOUs" text,
    "DomainServerType" integer NOT NULL,
    "Pagination" boolean NOT NULL,
    "DisplayValue" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_DomainController" PRIMARY KEY ("Id")
);

CREATE TABLE "EventDefinition" (
    "Id" uuid NOT NULL,
    "Code" integer NOT NULL,
    "Name" text,
    "Description" text,
    "Module" integer NOT NULL,
    "BusinessObject" integer,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_EventDefinition" PRIMARY KEY ("Id")
);

CREATE TABLE "FileRepository" (
    "Id" uuid NOT NULL,
    "Name" text,
    "Configuration" text,
    "Type" integer NOT NULL,
    "Default" boolean NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_FileRepository" PRIMARY KEY ("Id")
);

CREATE TABLE "GSMModemConfiguration" (
    "Id" uuid NOT NULL,
    "Name" text,
    "COMPortName" text,
    "COMPortSpeed" integer NOT NULL,
    "COMPortDataBitsNumber" integer NOT NULL,
    "COMPortParityMode" integer,
    "COMPortStopBitsNumber" double precision NOT NULL,
    "IsDefault" boolean NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_GSMModemConfiguration" PRIMARY KEY ("Id")
);

CREATE TABLE "HttpRequestActionQueue" (
    "Id" uuid NOT NULL,
    "IssueId" uuid,
    "Name" text,
    "RequestUrl" text,
    "Content" text,
    "HttpMethodType" integer NOT NULL,
    "AuthorizationType" integer NOT NULL,
    "Headers" text,
    "AuthorizationParameters" text,
    "DisableSSL" boolean NOT NULL,
    "Status" integer NOT NULL,
    "ExecutionTimeInSeconds" double precision NOT NULL,
    "Result" text,
    "Error" text,
    "CreatedDate" timestamp without time zone,
    "ExecutedDate" timestamp without time zone,
    "RuleDefinitionId" uuid,
    "ParentId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_HttpRequestActionQueue" PRIMARY KEY ("Id")
);

CREATE TABLE "IssueRelationContext" (
    "Id" uuid NOT NULL,
    "RelationType" smallint,
    "Name" text,
    "UserDefined" boolean NOT NULL,
    "SystemCode" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_IssueRelationContext" PRIMARY KEY ("Id")
);

CREATE TABLE "JiraProject" (
    "Id" uuid NOT NULL,
    "Name" text,
    "Key" text,
    "Disabled" boolean NOT NULL,
    "DralaDexId" uuid NOT NULL,
    "JiraId" text,
    CONSTRAINT "PK_JiraProject" PRIMARY KEY ("Id")
);

CREATE TABLE "KnowledgeBasePostRelationContext" (
    "Id" uuid NOT NULL,
    "RelationType" smallint,
    "Name" text,
    "UserDefined" boolean NOT NULL,
    "SystemCode" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_KnowledgeBasePostRelationContext" PRIMARY KEY ("Id")
);

CREATE TABLE "LicenseType" (
    "Id" uuid NOT NULL,
    "Name" text,
    "Disabled" boolean NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_LicenseType" PRIMARY KEY ("Id")
);

CREATE TABLE "LocationStructureType" (
    "Id" uuid NOT NULL,
    "Name" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_LocationStructureType" PRIMARY KEY ("Id")
);

CREATE TABLE "MailFilters" (
    "Id" uuid NOT NULL,
    "Entry" text,
    "FilterType" integer NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_MailFilters" PRIMARY KEY ("Id")
);

CREATE TABLE "MobileDeviceBatteryState" (
    "Id" uuid NOT NULL,
    "AgentId" uuid NOT NULL,
    "CurrentLevel" integer NOT NULL,
    "Health" integer NOT NULL,
    "IsCharging" boolean NOT NULL,
    "Temperature" integer NOT NULL,
    "StateDate" timestamp without time zone NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_MobileDeviceBatteryState" PRIMARY KEY ("Id")
);

CREATE TABLE "MobileDeviceConnectivity" (
    "Id" uuid NOT NULL,
    "IsWiFiEnabled" boolean NOT NULL,
    "IsMobileDataEnabled" boolean NOT NULL,
    "IsNFCEnabled" boolean NOT NULL,
    "IsBluetoothEnabled" boolean NOT NULL,
    "IsLocationEnabled" boolean NOT NULL,
    "WiFiSSID" text,
    "WiFiBSSID" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_MobileDeviceConnectivity" PRIMARY KEY ("Id")
);

CREATE TABLE "MobileDeviceLocation" (
    "Id" uuid NOT NULL,
    "AgentId" uuid NOT NULL,
    "Latitude" double precision NOT NULL,
    "Longitude" double precision NOT NULL,
    "City" text,
    "CreatedDate" timestamp without time zone NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_MobileDeviceLocation" PRIMARY KEY ("Id")
);

CREATE TABLE "MobileDevicePolicy" (
    "Id" uuid NOT NULL,
    "Name" text,
    "PolicyType" integer NOT NULL,
    "Parameters" text,
    "Description" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_MobileDevicePolicy" PRIMARY KEY ("Id")
);

CREATE TABLE "MobileDeviceProfile" (
    "Id" uuid NOT NULL,
    "Name" text,
    "ProfileType" integer NOT NULL,
    "Parameters" text,
    "Description" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_MobileDeviceProfile" PRIMARY KEY ("Id")
);

CREATE TABLE "OrganizationalStructureRelationContext" (
    "Id" uuid NOT NULL,
    "RelationType" smallint,
    "Name" text,
    "UserDefined" boolean NOT NULL,
    "SystemCode" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_OrganizationalStructureRelationContext" PRIMARY KEY ("Id")
);

CREATE TABLE "OrganizationContractBillingRate" (
    "Id" uuid NOT NULL,
    "Name" text,
    "BillingKind" integer NOT NULL,
    "BillingPeriod" integer NOT NULL,
    "SubscriptionAmount" numeric NOT NULL,
    "HourlyAmount" numeric NOT NULL,
    "HourlyAmountOvertime" numeric NOT NULL,
    "HoursLimit" integer NOT NULL,
    "SubscriptionHoursLimit" integer NOT NULL,
    "UnitDurationInMinutes" integer NOT NULL,
    "HourlyBillingRounding" interval,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_OrganizationContractBillingRate" PRIMARY KEY ("Id")
);

CREATE TABLE "OrganizationType" (
    "Id" uuid NOT NULL,
    "Name" text,
    "Description" text,
    "SystemCode" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_OrganizationType" PRIMARY KEY ("Id")
);

CREATE TABLE "Permission" (
    "Id" uuid NOT NULL,
    "Context" integer NOT NULL,
    "Command" integer NOT NULL,
    "RoleId" uuid,
    "Intent" integer NOT NULL,
    "Scope" integer NOT NULL,
    "ParentId" uuid,
    "Code" integer NOT NULL,
    "Name" text,
    "Description" text,
    "DralaDexId" uuid NOT NULL,
    "RemovedDate" timestamp without time zone,
    "RemovedById" uuid,
    CONSTRAINT "PK_Permission" PRIMARY KEY ("Id")
);

CREATE TABLE "PhysicalInventory" (
    "Id" uuid NOT NULL,
    "Name" text,
    "InventoryStart" timestamp without time zone NOT NULL,
    "InventoryEnd" timestamp without time zone,
    "LocationStructureFormattedPath" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_PhysicalInventory" PRIMARY KEY ("Id")
);

CREATE TABLE "PhysicalInventoryTeamDefinition" (
    "Id" uuid NOT NULL,
    "Name" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_PhysicalInventoryTeamDefinition" PRIMARY KEY ("Id")
);

CREATE TABLE "ProcessingActivitiesRecord" (
    "Id" uuid NOT NULL,
    "Number" text,
    "Name" text,
    "DataSetOld" text,
    "OrganizationalUnit" text,
    "ProcessingPurpose" text,
    "PeopleCategories" text,
    "DataCategories" text,
    "LegalBasis" text,
    "DataSource" text,
    "PlannedDateRemoveOfDataCategories" text,
    "CoAdministrator" text,
    "Processor" text,
    "RecipientCategories" text,
    "SoftwareName" text,
    "SecurityMeasuresDescription" text,
    "DataProtectionImpactAssessment" text,
    "Transfer" text,
    "TransferDocumentation" text,
    "AuthorizationRequired" boolean NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ProcessingActivitiesRecord" PRIMARY KEY ("Id")
);

CREATE TABLE "Project" (
    "Id" uuid NOT NULL,
    "Name" text,
    "Description" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_Project" PRIMARY KEY ("Id")
);

CREATE TABLE "Role" (
    "Id" uuid NOT NULL,
    "Name" text,
    "Description" text,
    "IsAgent" boolean NOT NULL,
    "BusinessApprover" boolean NOT NULL,
    "SystemCode" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_Role" PRIMARY KEY ("Id")
);

CREATE TABLE "RuleActionDefinition" (
    "Id" uuid NOT NULL,
    "ActionCode" integer NOT NULL,
    "Name" text,
    "Parameters" text,
    "Description" text,
    "ParentActionId" uuid,
    "Module" integer NOT NULL,
    "BusinessObject" integer,
    "WithResult" boolean NOT NULL,
    "RepeatInErrorCase" boolean NOT NULL,
    "SystemActionCode" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_RuleActionDefinition" PRIMARY KEY ("Id")
);

CREATE TABLE "RuleActionQueue" (
    "Id" uuid NOT NULL,
    "RuleActionDefinitionId" uuid,
    "ActionCode" integer NOT NULL,
    "Name" text,
    "Parameters" text,
    "Module" integer NOT NULL,
    "IssueId" uuid,
    "Status" integer NOT NULL,
    "Result" text,
    "Error" text,
    "WithResult" boolean NOT NULL,
    "RepeatInErrorCase" boolean NOT NULL,
    "CreatedDate" timestamp without time zone,
    "ExecutedDate" timestamp without time zone,
    "RuleDefinitionId" uuid,
    "WorkflowNodeId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_RuleActionQueue" PRIMARY KEY ("Id")
);

CREATE TABLE "ScheduleDefinition" (
    "Id" uuid NOT NULL,
    "ValidityTo" timestamp without time zone,
    "ValidityFrom" timestamp without time zone,
    "Name" character varying(50),
    "Description" text,
    "UiLink" character varying(50),
    "WorkingHoursRemainingAtTrigger" bigint,
    "WorkingHoursRemainingAtTriggerTimespan" interval,
    "NextOccurrenceTriggerTimeUtc" timestamp without time zone,
    "WeekOfMonthInterval" integer NOT NULL,
    "MonthInterval" integer NOT NULL,
    "WeekOfMonth" integer NOT NULL,
    "TriggerType" integer NOT NULL,
    "RecurrencePattern" integer NOT NULL,
    "DayInterval" integer NOT NULL,
    "EveryDay" boolean,
    "EveryMonday" boolean,
    "EveryTuesday" boolean,
    "EveryWednesday" boolean,
    "EveryThursday" boolean,
    "EveryFriday" boolean,
    "EverySaturday" boolean,
    "EverySunday" boolean,
    "EveryJanuary" boolean,
    "EveryFebruary" boolean,
    "EveryMarch" boolean,
    "EveryApril" boolean,
    "EveryMay" boolean,
    "EveryJune" boolean,
    "EveryJuly" boolean,
    "EveryAugust" boolean,
    "EverySeptember" boolean,
    "EveryOctober" boolean,
    "EveryNovember" boolean,
    "EveryDecember" boolean,
    "HasEndDate" boolean NOT NULL,
    "EndDate" timestamp without time zone,
    "StartHours" integer NOT NULL,
    "StartMinutes" integer NOT NULL,
    "EndHours" integer NOT NULL,
    "EndMinutes" integer NOT NULL,
    "DralaDexId" uuid NOT NULL,
    "RemovedDate" timestamp without time zone,
    "RemovedById" uuid,
    "Monday_DayType" integer,
    "Monday_Start" interval,
    "Monday_End" interval,
    "Monday_TimeRanges" text,
    "Tuesday_DayType" integer,
    "Tuesday_Start" interval,
    "Tuesday_End" interval,
    "Tuesday_TimeRanges" text,
    "Wenesday_DayType" integer,
    "Wenesday_Start" interval,
    "Wenesday_End" interval,
    "Wenesday_TimeRanges" text,
    "Thursday_DayType" integer,
    "Thursday_Start" interval,
    "Thursday_End" interval,
    "Thursday_TimeRanges" text,
    "Friday_DayType" integer,
    "Friday_Start" interval,
    "Friday_End" interval,
    "Friday_TimeRanges" text,
    "Saturday_DayType" integer,
    "Saturday_Start" interval,
    "Saturday_End" interval,
    "Saturday_TimeRanges" text,
    "Sunday_DayType" integer,
    "Sunday_Start" interval,
    "Sunday_End" interval,
    "Sunday_TimeRanges" text,
    CONSTRAINT "PK_ScheduleDefinition" PRIMARY KEY ("Id")
);

CREATE TABLE "SecurityToken" (
    "Id" uuid NOT NULL,
    "Value" text,
    "TokenType" integer NOT NULL,
    "ExpirationDate" timestamp without time zone NOT NULL,
    "CreatedDate" timestamp without time zone NOT NULL,
    "Parameters" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_SecurityToken" PRIMARY KEY ("Id")
);

CREATE TABLE "SoftwareProduct" (
    "Id" uuid NOT NULL,
    "Name" text,
    "UniqueId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_SoftwareProduct" PRIMARY KEY ("Id")
);

CREATE TABLE "Tags" (
    "Id" uuid NOT NULL,
    "Title" text,
    "Color" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_Tags" PRIMARY KEY ("Id")
);

CREATE TABLE "TaskTemplateDefinition" (
    "Id" uuid NOT NULL,
    "Name" text,
    "Description" text,
    "ItmId" integer NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_TaskTemplateDefinition" PRIMARY KEY ("Id")
);

CREATE TABLE "Translations" (
    "Id" uuid NOT NULL,
    "TemplateIdentifier" uuid NOT NULL,
    "Type" integer NOT NULL,
    "PlaceholderSupport" integer NOT NULL,
    "Key" text,
    "IsSystem" boolean NOT NULL,
    "DralaDexId" uuid NOT NULL,
    "RemovedDate" timestamp without time zone,
    "RemovedById" uuid,
    CONSTRAINT "PK_Translations" PRIMARY KEY ("Id")
);

CREATE TABLE "UIItemTemplates" (
    "Id" uuid NOT NULL,
    "ObjectType" integer NOT NULL,
    "Name" text,
    "DataFilter" text,
    "DataFilterMapped" text,
    "Styles" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_UIItemTemplates" PRIMARY KEY ("Id")
);

CREATE TABLE "UIViewDefinition" (
    "Id" uuid NOT NULL,
    "Name" character varying(50),
    "UIAddNew" character varying(50),
    "UIDetails" character varying(50),
    "UIEdit" character varying(50),
    "Description" character varying(255),
    "DefaultFilter" character varying(255),
    "ExternalDefaultFilter" character varying(255),
    "LinqParameters" character varying(255),
    "ViewCode" text,
    "DefaultCode" uuid,
    "UserIdentityId" uuid,
    "IsPredefined" boolean NOT NULL,
    "IsUser" boolean NOT NULL,
    "IsAgent" boolean NOT NULL,
    "ViewType" integer NOT NULL,
    "IsDefault" boolean NOT NULL,
    "IsUserDefined" boolean NOT NULL,
    "DralaDexId" uuid NOT NULL,
    "RemovedDate" timestamp without time zone,
    "RemovedById" uuid,
    CONSTRAINT "PK_UIViewDefinition" PRIMARY KEY ("Id")
);

CREATE TABLE "UniqueARP" (
    "Id" uuid NOT NULL,
    "ARPHardwareType" integer NOT NULL,
    "IpAddress" text,
    "MacAddress" text,
    "CriticalityLevel" integer NOT NULL,
    "IsTruncated" boolean NOT NULL,
    "ARPName" text,
    "VulnerabilityMaxScore" double precision NOT NULL,
    "VulnerabilityCount" integer NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_UniqueARP" PRIMARY KEY ("Id")
);

CREATE TABLE "UniqueMobileDeviceApp" (
    "Id" uuid NOT NULL,
    "Name" text,
    "AppVersion" character varying(50),
    "PackageName" text,
    "IsSystem" boolean NOT NULL,
    "IconId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_UniqueMobileDeviceApp" PRIMARY KEY ("Id")
);

CREATE TABLE "UniquePath" (
    "Id" uuid NOT NULL,
    "UniqueFileDetailsVersion" integer NOT NULL,
    "Company" character varying(50),
    "Description" character varying(50),
    "FileName" character varying(50),
    "Path" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_UniquePath" PRIMARY KEY ("Id")
);

CREATE TABLE "UserConditionalGroup" (
    "Id" uuid NOT NULL,
    "Name" text,
    "Description" text,
    "CheckMode" integer NOT NULL,
    "Module" integer NOT NULL,
    "SystemTypeCode" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_UserConditionalGroup" PRIMARY KEY ("Id")
);

CREATE TABLE "VCustomAttribute" (
    "Id" uuid NOT NULL,
    "Name" text,
    "DataType" integer NOT NULL,
    "ObjectType" integer,
    "IdentificationKey" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_VCustomAttribute" PRIMARY KEY ("Id")
);

CREATE TABLE "VDataStore" (
    "Id" uuid NOT NULL,
    "Name" text,
    "IdentificationKey" text,
    "CapacityInMegabytes" integer NOT NULL,
    "FreeSpaceInMegabytes" integer NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_VDataStore" PRIMARY KEY ("Id")
);

CREATE TABLE "VInfrastructureElement" (
    "Id" uuid NOT NULL,
    "IsHost" boolean NOT NULL,
    "IsCluster" boolean NOT NULL,
    "Name" text,
    "Notes" text,
    "Status" integer NOT NULL,
    "State" integer NOT NULL,
    "Vendor" text,
    "Model" text,
    "DNSName" text,
    "IPv4Address" text,
    "OperatingSystem" text,
    "CPUMhz" integer NOT NULL,
    "CPUModel" text,
    "CPUCoresNumber" integer NOT NULL,
    "UptimeInSeconds" integer NOT NULL,
    "VirtualMachinesCount" integer NOT NULL,
    "VirtualizationSource" integer NOT NULL,
    "IdentificationKey" text,
    "ParentId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_VInfrastructureElement" PRIMARY KEY ("Id")
);

CREATE TABLE "VInfrastructureElementTagCategory" (
    "Id" uuid NOT NULL,
    "VIdUrn" text,
    "Name" text,
    "Description" text,
    "Cardinality" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_VInfrastructureElementTagCategory" PRIMARY KEY ("Id")
);

CREATE TABLE "VNetwork" (
    "Id" uuid NOT NULL,
    "Name" text,
    "IdentificationKey" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_VNetwork" PRIMARY KEY ("Id")
);

CREATE TABLE "VulnerabilitiesCveRecordEF" (
    "Id" uuid NOT NULL,
    "CveId" text,
    "Description" text,
    "CvssV31Score" double precision,
    "CvssV30Score" double precision,
    "CvssV2Score" double precision,
    "Severity" text,
    "Published" timestamp without time zone,
    "LastModified" timestamp without time zone,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_VulnerabilitiesCveRecordEF" PRIMARY KEY ("Id")
);

CREATE TABLE "Workflow" (
    "Id" uuid NOT NULL,
    "Name" text,
    "IsActive" boolean NOT NULL,
    "Removed" boolean NOT NULL,
    "Description" text,
    "IsIssueServiceByWorkflowStageActions" boolean NOT NULL,
    "Parameters" text,
    "Layout" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_Workflow" PRIMARY KEY ("Id")
);

CREATE TABLE "WorkflowApproval" (
    "Id" uuid NOT NULL,
    "Parameters" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_WorkflowApproval" PRIMARY KEY ("Id")
);

CREATE TABLE "WorkflowStage" (
    "Id" uuid NOT NULL,
    "OrderIndex" integer NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_WorkflowStage" PRIMARY KEY ("Id")
);

CREATE TABLE "WorkflowStageAction" (
    "Id" uuid NOT NULL,
    "OrderIndex" integer NOT NULL,
    "IsAutomatic" boolean NOT NULL,
    "OnlyForAgent" boolean NOT NULL,
    "Parameters" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_WorkflowStageAction" PRIMARY KEY ("Id")
);

CREATE TABLE "TaskSchedulerDefinition" (
    "Id" uuid NOT NULL,
    "Name" text,
    "Description" text,
    "IsEnabled" boolean NOT NULL,
    "StartDate" timestamp without time zone,
    "EventTime" interval NOT NULL,
    "ExpirationDate" timestamp without time zone,
    "IsRecursive" boolean NOT NULL,
    "RecurenceOptionsId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_TaskSchedulerDefinition" PRIMARY KEY ("Id")
);

CREATE TABLE "AssetVendorModel" (
    "Id" uuid NOT NULL,
    "Name" text,
    "VendorId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_AssetVendorModel" PRIMARY KEY ("Id")
);

CREATE TABLE "AuditTransaction" (
    "Id" uuid NOT NULL,
    "IdentityId" uuid NOT NULL,
    "AuditWebhostRuntimeId" uuid NOT NULL,
    "OperationDate" timestamp without time zone NOT NULL,
    "RuntimeMs" integer NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_AuditTransaction" PRIMARY KEY ("Id")
);

CREATE TABLE "Configuration" (
    "Id" uuid NOT NULL,
    "Key" text,
    "Value" text,
    "ConfigurationGroupId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_Configuration" PRIMARY KEY ("Id")
);

CREATE TABLE "CredentialSNMP" (
    "Id" uuid NOT NULL,
    "AuthPassword" character varying(50),
    "AuthProtocol" character varying(50),
    "CredentialId" uuid,
    "Name" character varying(255),
    "WriteCommunity" character varying(50),
    "ContextName" character varying(50),
    "Default" boolean,
    "Description" character varying(50),
    "EncryptPassword" character varying(50),
    "EncryptProtocol" character varying(50),
    "Port" integer NOT NULL,
    "ReadCommunity" character varying(50),
    "SecurityLevel" character varying(50),
    "SecurityName" character varying(50),
    "Version" character varying(50),
    "DralaDexId" uuid NOT NULL,
    "RemovedDate" timestamp without time zone,
    "RemovedById" uuid,
    CONSTRAINT "PK_CredentialSNMP" PRIMARY KEY ("Id")
);

CREATE TABLE "CredentialWindows" (
    "Id" uuid NOT NULL,
    "CredentialId" uuid,
    "Name" character varying(255),
    "Description" character varying(50),
    "DefaultLogin" boolean NOT NULL,
    "Domain" character varying(50),
    "Password" character varying(256),
    "Username" character varying(50),
    "DralaDexId" uuid NOT NULL,
    "RemovedDate" timestamp without time zone,
    "RemovedById" uuid,
    CONSTRAINT "PK_CredentialWindows" PRIMARY KEY ("Id")
);

CREATE TABLE "DictionaryValue" (
    "Id" uuid NOT NULL,
    "ExternalKey" character varying(50),
    "Value" character varying(50),
    "Description" character varying(50),
    "CultureCode" character varying(50),
    "OrderIndex" integer NOT NULL,
    "DictionaryDefinitionId" uuid NOT NULL,
    "FullPathValue" text,
    "ExternalName" text,
    "ParentId" uuid,
    "HiddenForSelection" boolean NOT NULL,
    "SystemValueCode" uuid,
    "DralaDexId" uuid NOT NULL,
    "RemovedDate" timestamp without time zone,
    "RemovedById" uuid,
    CONSTRAINT "PK_DictionaryValue" PRIMARY KEY ("Id")
);

CREATE TABLE "RolePermission" (
    "RoleId" uuid NOT NULL,
    "PermissionId" uuid NOT NULL,
    "PermissionType" integer NOT NULL,
    "Id" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    "RemovedDate" timestamp without time zone,
    "RemovedById" uuid,
    CONSTRAINT "PK_RolePermission" PRIMARY KEY ("RoleId", "PermissionId")
);

CREATE TABLE "ScheduleDefinitionAssigneeEF" (
    "Id" uuid NOT NULL,
    "ScheduleDefinitionEFId" uuid NOT NULL,
    "PersonId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    "RemovedDate" timestamp without time zone,
    "RemovedById" uuid,
    CONSTRAINT "PK_ScheduleDefinitionAssigneeEF" PRIMARY KEY ("Id")
);

CREATE TABLE "ScheduleDefinitionNotificationTemplateEF" (
    "Id" uuid NOT NULL,
    "ScheduleDefinitionEFId" uuid NOT NULL,
    "NotificationTemplateId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    "RemovedDate" timestamp without time zone,
    "RemovedById" uuid,
    CONSTRAINT "PK_ScheduleDefinitionNotificationTemplateEF" PRIMARY KEY ("Id")
);

CREATE TABLE "ScheduleDefinitionNotificationTimingEF" (
    "Id" uuid NOT NULL,
    "ScheduleDefinitionEFId" uuid NOT NULL,
    "MinutesBefore" integer NOT NULL,
    "DralaDexId" uuid NOT NULL,
    "RemovedDate" timestamp without time zone,
    "RemovedById" uuid,
    CONSTRAINT "PK_ScheduleDefinitionNotificationTimingEF" PRIMARY KEY ("Id")
);

CREATE TABLE "ScheduleDefinitionNotificationTimingNestedEntry" (
    "ScheduleDefinitionEFId" uuid NOT NULL,
    "Id" integer GENERATED BY DEFAULT AS IDENTITY,
    "MinutesBefore" integer NOT NULL,
    CONSTRAINT "PK_ScheduleDefinitionNotificationTimingNestedEntry" PRIMARY KEY ("ScheduleDefinitionEFId", "Id")
);

CREATE TABLE "ScheduleExcludedDay" (
    "Id" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    "ScheduleDefinitionId" uuid NOT NULL,
    "Date" timestamp without time zone NOT NULL,
    CONSTRAINT "PK_ScheduleExcludedDay" PRIMARY KEY ("Id")
);

CREATE TABLE "License" (
    "Id" uuid NOT NULL,
    "Name" text,
    "LicenseTypeId" uuid,
    "SoftwareProductId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_License" PRIMARY KEY ("Id")
);

CREATE TABLE "AssetState" (
    "Id" uuid NOT NULL,
    "NameOld" text,
    "NameId" uuid,
    "Color" text,
    "SystemStateCode" uuid,
    "Disabled" boolean NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_AssetState" PRIMARY KEY ("Id")
);

CREATE TABLE "CommunicationChannel" (
    "Id" uuid NOT NULL,
    "NameOld" text,
    "NameId" uuid,
    "SystemCode" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_CommunicationChannel" PRIMARY KEY ("Id")
);

CREATE TABLE "ConfigurationItemRelationType" (
    "Id" uuid NOT NULL,
    "NameOld" text,
    "NameId" uuid,
    "InverseNameOld" text,
    "InverseNameId" uuid,
    "Description" text,
    "AccessPermissionType" boolean NOT NULL,
    "SystemRelationCode" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ConfigurationItemRelationType" PRIMARY KEY ("Id")
);

CREATE TABLE "IssueCommentType" (
    "Id" uuid NOT NULL,
    "NameId" uuid,
    "DescriptionId" uuid,
    "SystemCode" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_IssueCommentType" PRIMARY KEY ("Id")
);

CREATE TABLE "IssueImpact" (
    "Id" uuid NOT NULL,
    "NameOld" text,
    "NameId" uuid,
    "Weight" integer,
    "Color" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_IssueImpact" PRIMARY KEY ("Id")
);

CREATE TABLE "IssuePriority" (
    "Id" uuid NOT NULL,
    "NameOld" text,
    "NameId" uuid,
    "Weight" integer,
    "Color" text,
    "ExternalKey" text,
    "ExternalName" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_IssuePriority" PRIMARY KEY ("Id")
);

CREATE TABLE "IssueStatus" (
    "Id" uuid NOT NULL,
    "NameOld" text,
    "NameId" uuid,
    "Color" text,
    "IsClosing" boolean NOT NULL,
    "AvailableForComment" boolean NOT NULL,
    "SystemStatusCode" uuid,
    "OrderIndex" integer,
    "ExternalKey" text,
    "ExternalName" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_IssueStatus" PRIMARY KEY ("Id")
);

CREATE TABLE "IssueType" (
    "Id" uuid NOT NULL,
    "NameOld" text,
    "NameId" uuid,
    "Mask" text,
    "ChangeMask" text,
    "Icon" text,
    "LastAutoNumber" integer NOT NULL,
    "LastAutoChangeNumber" integer NOT NULL,
    "SystemTypeCode" uuid,
    "OrderIndex" integer NOT NULL,
    "ExternalKey" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_IssueType" PRIMARY KEY ("Id")
);

CREATE TABLE "IssueUrgency" (
    "Id" uuid NOT NULL,
    "NameOld" text,
    "NameId" uuid,
    "Weight" integer,
    "Color" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_IssueUrgency" PRIMARY KEY ("Id")
);

CREATE TABLE "JiraIssuePriority" (
    "Id" uuid NOT NULL,
    "NameId" uuid,
    "Color" text,
    "DralaDexId" uuid NOT NULL,
    "JiraId" text,
    CONSTRAINT "PK_JiraIssuePriority" PRIMARY KEY ("Id")
);

CREATE TABLE "JiraIssueStatus" (
    "Id" uuid NOT NULL,
    "NameId" uuid,
    "FullPathNameId" uuid,
    "ProjectId" text,
    "JiraProjectId" uuid,
    "DralaDexId" uuid NOT NULL,
    "JiraId" text,
    CONSTRAINT "PK_JiraIssueStatus" PRIMARY KEY ("Id")
);

CREATE TABLE "KnowledgeBasePostStatus" (
    "Id" uuid NOT NULL,
    "NameOld" text,
    "NameId" uuid,
    "SystemStatusCode" integer,
    "OrderIndex" integer,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_KnowledgeBasePostStatus" PRIMARY KEY ("Id")
);

CREATE TABLE "NotificationTemplate" (
    "Id" uuid NOT NULL,
    "NotificationType" integer NOT NULL,
    "Name" text,
    "Recipients" text,
    "SubjectOld" text,
    "SubjectId" uuid,
    "ContentOld" text,
    "ContentId" uuid,
    "Description" text,
    "Module" integer,
    "BusinessObject" integer,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_NotificationTemplate" PRIMARY KEY ("Id")
);

CREATE TABLE "PersonAbsenceType" (
    "Id" uuid NOT NULL,
    "SystemTypeCode" integer,
    "NameOld" text,
    "NameId" uuid,
    "DescriptionOld" text,
    "DescriptionId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_PersonAbsenceType" PRIMARY KEY ("Id")
);

CREATE TABLE "PhysicalInventoryAssetState" (
    "Id" uuid NOT NULL,
    "NameId" uuid,
    "SystemStateCode" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_PhysicalInventoryAssetState" PRIMARY KEY ("Id")
);

CREATE TABLE "ReportDefinitionType" (
    "Id" uuid NOT NULL,
    "ReportType" integer NOT NULL,
    "Module" integer NOT NULL,
    "BusinessObject" integer NOT NULL,
    "NameId" uuid,
    "Hidden" boolean NOT NULL,
    "SystemCode" uuid,
    "OrderIndex" integer NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ReportDefinitionType" PRIMARY KEY ("Id")
);

CREATE TABLE "RuleActionType" (
    "Id" uuid NOT NULL,
    "ActionCode" integer NOT NULL,
    "ActionName" character varying(255),
    "NameId" uuid,
    "OrderIndex" numeric NOT NULL,
    "Module" integer NOT NULL,
    "BusinessObject" integer,
    "Hidden" boolean NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_RuleActionType" PRIMARY KEY ("Id")
);

CREATE TABLE "SLADefinition" (
    "Id" uuid NOT NULL,
    "IsActive" boolean NOT NULL,
    "Name" text,
    "SLAType" integer NOT NULL,
    "SLAAction" integer NOT NULL,
    "DurationInSeconds" integer NOT NULL,
    "Description" text,
    "OrderIndex" integer NOT NULL,
    "ScheduleDefinitionId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_SLADefinition" PRIMARY KEY ("Id")
);

CREATE TABLE "TranslationEntry" (
    "Id" uuid NOT NULL,
    "Text" text,
    "LanguageCode" integer NOT NULL,
    "XhtmlIdentifierResolutionSetting" integer NOT NULL,
    "TranslationId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    "RemovedDate" timestamp without time zone,
    "RemovedById" uuid,
    CONSTRAINT "PK_TranslationEntry" PRIMARY KEY ("Id")
);

CREATE TABLE "WidgetDefinition" (
    "Id" uuid NOT NULL,
    "Type" text,
    "TitleOld" text,
    "TitleId" uuid,
    "Parameters" text,
    "IsUser" boolean NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_WidgetDefinition" PRIMARY KEY ("Id")
);

CREATE TABLE "WorklogTypes" (
    "Id" uuid NOT NULL,
    "NameId" uuid,
    "FullPathNameId" uuid,
    "OrderIndex" integer,
    "ParentId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_WorklogTypes" PRIMARY KEY ("Id")
);

CREATE TABLE "UIConfiguration" (
    "Id" uuid NOT NULL,
    "Dynamic" boolean,
    "Filter" boolean NOT NULL,
    "Group" boolean NOT NULL,
    "Height" integer,
    "Sticky" boolean,
    "Sort" boolean NOT NULL,
    "Virtual" boolean,
    "Width" integer,
    "Index" integer NOT NULL,
    "Hidden" boolean NOT NULL,
    "Key" character varying(100),
    "LocalizationSettings" character varying(5000),
    "UIViewDefinitionId" uuid,
    "UserIdentityId" uuid,
    "Value" text,
    "DralaDexId" uuid NOT NULL,
    "RemovedDate" timestamp without time zone,
    "RemovedById" uuid,
    CONSTRAINT "PK_UIConfiguration" PRIMARY KEY ("Id")
);

CREATE TABLE "UIItemTemplateUIViewDefinitions" (
    "Id" uuid NOT NULL,
    "UIItemTemplateId" uuid NOT NULL,
    "UIViewDefinitionId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_UIItemTemplateUIViewDefinitions" PRIMARY KEY ("Id")
);

CREATE TABLE "UIViewDataFilter" (
    "Id" uuid NOT NULL,
    "Key" character varying(50),
    "Operator" character varying(4),
    "Linq" character varying(100),
    "LinqParameters" character varying(100),
    "Include" boolean NOT NULL,
    "UIViewDefinitionId" uuid NOT NULL,
    "UserIdentityId" uuid,
    "Value" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_UIViewDataFilter" PRIMARY KEY ("Id")
);

CREATE TABLE "UniqueFile" (
    "Id" uuid NOT NULL,
    "Size" bigint,
    "Hash" character varying(32),
    "Identifier" text,
    "Sha256" character varying(64),
    "IsExecutable" boolean NOT NULL,
    "IsDriver" boolean NOT NULL,
    "SoftwareType" integer NOT NULL,
    "UniquePathEFId" uuid,
    "IsInvalid" boolean NOT NULL,
    "FileName" text,
    "FileExtension" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_UniqueFile" PRIMARY KEY ("Id")
);

CREATE TABLE "UIViewDefinitionUserConditionalGroups" (
    "Id" uuid NOT NULL,
    "IsDefault" boolean NOT NULL,
    "IsSelected" boolean NOT NULL,
    "UIViewDefinitionId" uuid NOT NULL,
    "UserConditionalGroupId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    "RemovedDate" timestamp without time zone,
    "RemovedById" uuid,
    CONSTRAINT "PK_UIViewDefinitionUserConditionalGroups" PRIMARY KEY ("Id")
);

CREATE TABLE "UserConditionalDataAccessGroup" (
    "Id" uuid NOT NULL,
    "Name" text,
    "Description" text,
    "AccessLevel" integer NOT NULL,
    "SystemTypeCode" uuid,
    "UserConditionalGroupId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_UserConditionalDataAccessGroup" PRIMARY KEY ("Id")
);

CREATE TABLE "VInfrastructureElementCustomAttributeValue" (
    "Id" uuid NOT NULL,
    "VInfrastructureElementId" uuid NOT NULL,
    "VCustomAttributeId" uuid NOT NULL,
    "Value" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_VInfrastructureElementCustomAttributeValue" PRIMARY KEY ("Id")
);

CREATE TABLE "VInfrastructureElementDataStore" (
    "Id" uuid NOT NULL,
    "VInfrastructureElementId" uuid NOT NULL,
    "VDataStoreId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_VInfrastructureElementDataStore" PRIMARY KEY ("Id")
);

CREATE TABLE "VInfrastructureElementResourcesUsage" (
    "Id" uuid NOT NULL,
    "TotalCPUInMhz" integer NOT NULL,
    "CPUCoresNumber" integer NOT NULL,
    "CPUUsageInMhz" integer NOT NULL,
    "MemorySizeInMegabytes" integer NOT NULL,
    "MemoryUsageInMegabytes" integer NOT NULL,
    "TotalStorageInMegabytes" integer NOT NULL,
    "StorageUsageInMegabytes" integer NOT NULL,
    "VInfrastructureElementId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_VInfrastructureElementResourcesUsage" PRIMARY KEY ("Id")
);

CREATE TABLE "VInfrastructureElementTag" (
    "Id" uuid NOT NULL,
    "VCategoryId" uuid NOT NULL,
    "VIdUrn" text,
    "Name" text,
    "Description" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_VInfrastructureElementTag" PRIMARY KEY ("Id")
);

CREATE TABLE "VInfrastructureElementNetwork" (
    "Id" uuid NOT NULL,
    "VInfrastructureElementId" uuid NOT NULL,
    "VNetworkId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_VInfrastructureElementNetwork" PRIMARY KEY ("Id")
);

CREATE TABLE "VulnerabilitiesCpeMatchEF" (
    "Id" uuid NOT NULL,
    "Cpe23Uri" text,
    "Vendor" text,
    "Product" text,
    "Version" text,
    "VersionStartIncluding" text,
    "VersionEndExcluding" text,
    "Vulnerable" boolean NOT NULL,
    "VulnerabilitiesCveRecordId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_VulnerabilitiesCpeMatchEF" PRIMARY KEY ("Id")
);

CREATE TABLE "DataSourceSynchronizationConfig" (
    "Id" uuid NOT NULL,
    "Name" text,
    "Sources" text,
    "SourceType" integer NOT NULL,
    "SourceObjectType" integer NOT NULL,
    "DestinationObjectTypeId" uuid,
    "DestinationBusinessObject" integer NOT NULL,
    "ObjectsIdentification" text,
    "FieldMapping" text,
    "SynchronizationOptions" text,
    "Description" text,
    "IsActive" boolean NOT NULL,
    "Module" integer NOT NULL,
    "TaskSchedulerDefinitionId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_DataSourceSynchronizationConfig" PRIMARY KEY ("Id")
);

CREATE TABLE "NetworkScanConfiguration" (
    "Id" uuid NOT NULL,
    "NetworksToScan" text,
    "IsActive" boolean NOT NULL,
    "TaskSchedulerDefinitionId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_NetworkScanConfiguration" PRIMARY KEY ("Id")
);

CREATE TABLE "AuditDetail" (
    "Id" uuid NOT NULL,
    "AuditTransactionId" uuid NOT NULL,
    "ModifiedTable" text,
    "ModifiedColumn" text,
    "ModifiedRecord" uuid NOT NULL,
    "OldValue" text,
    "NewValue" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_AuditDetail" PRIMARY KEY ("Id")
);

CREATE TABLE "NetworkDefinition" (
    "Id" uuid NOT NULL,
    "Name" text,
    "Ipv4Address1" text,
    "Ipv4Address2" text,
    "SubnetMask" text,
    "CredentialSnmpId" uuid,
    "CredentialWindowsId" uuid,
    "IdentifyDevicesOnlyByNameOrIPAddress" boolean NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_NetworkDefinition" PRIMARY KEY ("Id")
);

CREATE TABLE "NetworkHost" (
    "Id" uuid NOT NULL,
    "DeviceType" integer,
    "IPv4Address" text,
    "IPv4NetworkAddress" text,
    "MacAddress" text,
    "SubnetMask" text,
    "DNSName" text,
    "SNMPName" text,
    "SNMPLocation" text,
    "SNMPDescription" text,
    "SNMPEnabled" boolean NOT NULL,
    "ReplyToPingTimeMs" integer,
    "LastScanDate" timestamp without time zone,
    "CreatedDate" timestamp without time zone,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_NetworkHost" PRIMARY KEY ("Id")
);

CREATE TABLE "DictionaryValueUserConditionalGroup" (
    "Id" uuid NOT NULL,
    "DictionaryValueId" uuid NOT NULL,
    "UserConditionalGroupId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_DictionaryValueUserConditionalGroup" PRIMARY KEY ("Id")
);

CREATE TABLE "IssueTypeStatus" (
    "Id" uuid NOT NULL,
    "IssueTypeId" uuid NOT NULL,
    "IssueStatusId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_IssueTypeStatus" PRIMARY KEY ("Id")
);

CREATE TABLE "IssuePriorityMatrix" (
    "Id" uuid NOT NULL,
    "IssueImpactId" uuid,
    "IssueUrgencyId" uuid,
    "IssuePriorityId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_IssuePriorityMatrix" PRIMARY KEY ("Id")
);

CREATE TABLE "UserConditionalDataAccessLevel" (
    "Id" uuid NOT NULL,
    "Name" text,
    "Description" text,
    "Module" integer,
    "BusinessObject" integer,
    "SubObject" integer,
    "AccessLevelType" integer NOT NULL,
    "AccessGranted" text,
    "AccessDenied" text,
    "UserConditionalGroupId" uuid,
    "UserConditionalDataAccessGroupId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_UserConditionalDataAccessLevel" PRIMARY KEY ("Id")
);

CREATE TABLE "VInfrastructureElementTagRelation" (
    "Id" uuid NOT NULL,
    "VInfrastructureElementId" uuid NOT NULL,
    "VTagId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_VInfrastructureElementTagRelation" PRIMARY KEY ("Id")
);

CREATE TABLE "AgentTaskScheduled" (
    "Id" uuid NOT NULL,
    "AgentTaskDefinitionId" uuid NOT NULL,
    "CreateDate" timestamp without time zone NOT NULL,
    "ScheduledExecutionDate" timestamp without time zone NOT NULL,
    "CreatedDTO" timestamp without time zone NOT NULL,
    "LastUpdatedDTO" timestamp without time zone NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_AgentTaskScheduled" PRIMARY KEY ("Id")
);

CREATE TABLE "NetworkScanLog" (
    "Id" uuid NOT NULL,
    "StartDate" timestamp without time zone NOT NULL,
    "EndDate" timestamp without time zone,
    "ScanType" integer NOT NULL,
    "Progress" integer NOT NULL,
    "NetworkDefinitionId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_NetworkScanLog" PRIMARY KEY ("Id")
);

CREATE TABLE "NetworkHostInterfaceConnectionEFNetworkHostInterfaceEF" (
    "ConnectionsId" uuid NOT NULL,
    "HostInterfacesId" uuid NOT NULL,
    CONSTRAINT "PK_NetworkHostInterfaceConnectionEFNetworkHostInterfaceEF" PRIMARY KEY ("ConnectionsId", "HostInterfacesId")
);

CREATE TABLE "Agent" (
    "Id" uuid NOT NULL,
    "IsActive" boolean NOT NULL,
    "RegistrationStatus" integer NOT NULL,
    "CreatedDate" timestamp without time zone NOT NULL,
    "LastSeenDate" timestamp without time zone NOT NULL,
    "LastRebootTime" timestamp without time zone,
    "FirstCheckInTime" timestamp without time zone,
    "LastCheckInTime" timestamp without time zone,
    "AgentTypeId" uuid NOT NULL,
    "AgentVersion" character varying(255),
    "Name" character varying(255),
    "NetworkName" text,
    "ServiceTag" text,
    "MotherBoardManufacturer" character varying(255),
    "MotherBoardModel" character varying(255),
    "MotherBoardVersion" character varying(255),
    "MotherBoardSerialNumber" character varying(255),
    "CpuModel" character varying(255),
    "HddSerialNumber" text,
    "HddType" character varying(255),
    "MemorySizeInMegabytes" integer,
    "MemoryMaxSize" character varying(255),
    "MemorySlotsNumber" character varying(255),
    "InstallationId" text,
    "LastIP" text,
    "ConnectionGatewayIP" character varying(255),
    "DNSServer1" character varying(255),
    "DNSServer2" character varying(255),
    "DHCPServer" character varying(255),
    "MacAddress" character varying(255),
    "Model" character varying(255),
    "Vendor" character varying(255),
    "IMEINo" character varying(255),
    "SerialNo" character varying(255),
    "OperatingSystem" character varying(255),
    "OperatingSystemVersion" character varying(255),
    "OperatingSystemBuildVersion" character varying(255),
    "SecureAndroidId" character varying(255),
    "FCMToken" character varying(4000),
    "LoggedUser" character varying(255),
    "LastLoggedUserLogin" character varying(255),
    "TeamViewerId" character varying(255),
    "DomainControllerName" character varying(255),
    "MobileDeviceActivationType" integer,
    "RemovedDate" timestamp without time zone,
    "AssetId" uuid,
    "ITMAgentId" integer NOT NULL,
    "OrganizationalStructureId" uuid,
    "LastScanSoftwareId" uuid,
    "LastScanFileId" uuid,
    "LastScanHardwareId" uuid,
    "LastScanMobileDeviceHardwareSIMId" uuid,
    "LastMobileDeviceLocationId" uuid,
    "MobileDeviceConnectivityId" uuid,
    "LastMobileDeviceBatteryStateId" uuid,
    "UsedById" uuid,
    "LastLoggedPersonId" uuid,
    "DomainControllerId" uuid,
    "ArchivingDate" timestamp without time zone,
    "ArchivingById" uuid,
    "LiquidatedDate" timestamp without time zone,
    "LiquidatedById" uuid,
    "RemovedById" uuid,
    "WarrantyExpired" timestamp without time zone,
    "ConfigurationGroupId" uuid,
    "IsInPrivateMode" boolean NOT NULL,
    "DisallowedUserAccountsWithAdministrativePrivileges" boolean,
    "ExternalKey" character varying(255),
    "ChassisType" character varying(255),
    "ChassisSerialNumber" character varying(255),
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_Agent" PRIMARY KEY ("Id")
);

CREATE TABLE "AgentTaskScheduledLog" (
    "Id" uuid NOT NULL,
    "AgentId" uuid NOT NULL,
    "AgentTaskScheduledId" uuid NOT NULL,
    "Status" integer NOT NULL,
    "RuntimeId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_AgentTaskScheduledLog" PRIMARY KEY ("Id")
);

CREATE TABLE "MobileDeviceDataTransfer" (
    "Id" uuid NOT NULL,
    "AgentId" uuid NOT NULL,
    "UniqueMobileDeviceAppId" uuid,
    "PackageName" text,
    "NetworkType" integer NOT NULL,
    "BytesSent" bigint NOT NULL,
    "BytesReceived" bigint NOT NULL,
    "TransferDate" timestamp without time zone NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_MobileDeviceDataTransfer" PRIMARY KEY ("Id")
);

CREATE TABLE "MobileDeviceNotification" (
    "Id" uuid NOT NULL,
    "NotificationType" integer NOT NULL,
    "NotificationDate" timestamp without time zone NOT NULL,
    "AgentId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_MobileDeviceNotification" PRIMARY KEY ("Id")
);

CREATE TABLE "MobileDevicePolicyRelation" (
    "Id" uuid NOT NULL,
    "AgentId" uuid NOT NULL,
    "MobileDevicePolicyId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_MobileDevicePolicyRelation" PRIMARY KEY ("Id")
);

CREATE TABLE "MobileDeviceProfileRelation" (
    "Id" uuid NOT NULL,
    "AgentId" uuid NOT NULL,
    "MobileDeviceProfileId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_MobileDeviceProfileRelation" PRIMARY KEY ("Id")
);

CREATE TABLE "ScanHardware" (
    "Id" uuid NOT NULL,
    "AgentId" uuid,
    "NetworkHostId" uuid,
    "ScanDate" timestamp without time zone,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ScanHardware" PRIMARY KEY ("Id")
);

CREATE TABLE "ScanMobileDeviceHardwareSIM" (
    "Id" uuid NOT NULL,
    "AgentId" uuid NOT NULL,
    "ScanDate" timestamp without time zone,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ScanMobileDeviceHardwareSIM" PRIMARY KEY ("Id")
);

CREATE TABLE "ScanMobileDeviceHardware" (
    "Id" uuid NOT NULL,
    "ScanHardwareId" uuid NOT NULL,
    "CPUCores" integer NOT NULL,
    "CPUArchitecture" text,
    "RAMBytes" bigint NOT NULL,
    "InternalStorageBytes" bigint NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ScanMobileDeviceHardware" PRIMARY KEY ("Id")
);

CREATE TABLE "ScanWindowsBios" (
    "Id" uuid NOT NULL,
    "Name" text,
    "Description" text,
    "InstallDate" timestamp without time zone NOT NULL,
    "Caption" text,
    "Status" text,
    "ScanWindowsId" uuid NOT NULL,
    "Manufacturer" text,
    "SMBIOSBIOSVersion" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ScanWindowsBios" PRIMARY KEY ("Id")
);

CREATE TABLE "ScanWindowsDiskDrive" (
    "Id" uuid NOT NULL,
    "Name" text,
    "Description" text,
    "InstallDate" timestamp without time zone NOT NULL,
    "Caption" text,
    "Status" text,
    "ScanWindowsId" uuid NOT NULL,
    "DeviceID" text,
    "FirmwareRevision" text,
    "InterfaceType" text,
    "Manufacturer" text,
    "Model" text,
    "Partitions" bigint NOT NULL,
    "SerialNumber" text,
    "Size" numeric(20,0) NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ScanWindowsDiskDrive" PRIMARY KEY ("Id")
);

CREATE TABLE "ScanWindowsMonitor" (
    "Id" uuid NOT NULL,
    "ScanWindowsId" uuid NOT NULL,
    "Name" text,
    "Description" text,
    "InstallDate" timestamp without time zone NOT NULL,
    "Caption" text,
    "Status" text,
    "Availability" integer NOT NULL,
    "Bandwidth" bigint NOT NULL,
    "ConfigManagerErrorCode" bigint NOT NULL,
    "ConfigManagerUserConfig" boolean NOT NULL,
    "CreationClassName" text,
    "DeviceID" text,
    "DisplayType" integer NOT NULL,
    "ErrorCleared" boolean NOT NULL,
    "ErrorDescription" text,
    "IsLocked" boolean NOT NULL,
    "LastErrorCode" bigint NOT NULL,
    "MonitorManufacturer" text,
    "MonitorType" text,
    "PixelsPerXLogicalInch" bigint NOT NULL,
    "PixelsPerYLogicalInch" bigint NOT NULL,
    "PNPDeviceID" text,
    "PowerManagementCapabilities" text,
    "PowerManagementSupported" boolean NOT NULL,
    "ScreenHeight" bigint NOT NULL,
    "ScreenWidth" bigint NOT NULL,
    "StatusInfo" integer NOT NULL,
    "SystemCreationClassName" text,
    "SystemName" text,
    "Active" boolean NOT NULL,
    "InstanceName" text,
    "ManufacturerName" text,
    "ManufacturerNameLength" integer NOT NULL,
    "ProductCodeID" text,
    "SerialNumberID" text,
    "WeekOfManufacture" smallint NOT NULL,
    "YearOfManufacture" integer NOT NULL,
    "UserFriendlyName" integer NOT NULL,
    "UserFriendlyNameLength" integer NOT NULL,
    "DisplayTransferCharacteristic" smallint NOT NULL,
    "MaxHorizontalImageSize" smallint NOT NULL,
    "MaxVerticalImageSize" smallint NOT NULL,
    "SupportedDisplayFeatures" text,
    "VideoInputType" smallint NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ScanWindowsMonitor" PRIMARY KEY ("Id")
);

CREATE TABLE "ScanWindowsMotherboard" (
    "Id" uuid NOT NULL,
    "Name" text,
    "Description" text,
    "InstallDate" timestamp without time zone NOT NULL,
    "Caption" text,
    "Status" text,
    "ScanWindowsId" uuid NOT NULL,
    "Manufacturer" text,
    "Product" text,
    "SerialNumber" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ScanWindowsMotherboard" PRIMARY KEY ("Id")
);

CREATE TABLE "ScanWindowsNetworkAdapter" (
    "Id" uuid NOT NULL,
    "Name" text,
    "Description" text,
    "InstallDate" timestamp without time zone NOT NULL,
    "Caption" text,
    "Status" text,
    "ScanWindowsId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ScanWindowsNetworkAdapter" PRIMARY KEY ("Id")
);

CREATE TABLE "ScanWindowsOperatingSystem" (
    "Id" uuid NOT NULL,
    "Name" text,
    "Description" text,
    "InstallDate" timestamp without time zone NOT NULL,
    "Caption" text,
    "Status" text,
    "ScanWindowsId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ScanWindowsOperatingSystem" PRIMARY KEY ("Id")
);

CREATE TABLE "ScanWindowsPhysicalMemory" (
    "Id" uuid NOT NULL,
    "Name" text,
    "Description" text,
    "InstallDate" timestamp without time zone NOT NULL,
    "Caption" text,
    "Status" text,
    "ScanWindowsId" uuid NOT NULL,
    "BankLabel" text,
    "Capacity" numeric(20,0) NOT NULL,
    "ConfiguredClockSpeed" bigint NOT NULL,
    "DeviceLocator" text,
    "Manufacturer" text,
    "MaxVoltage" bigint NOT NULL,
    "MinVoltage" bigint NOT NULL,
    "Model" text,
    "PartNumber" text,
    "SerialNumber" text,
    "Speed" bigint NOT NULL,
    "Tag" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ScanWindowsPhysicalMemory" PRIMARY KEY ("Id")
);

CREATE TABLE "ScanWindowsProcessor" (
    "Id" uuid NOT NULL,
    "Name" text,
    "Description" text,
    "InstallDate" timestamp without time zone NOT NULL,
    "Caption" text,
    "Status" text,
    "ScanWindowsId" uuid NOT NULL,
    "AssetTag" text,
    "Manufacturer" text,
    "SerialNumber" text,
    "NumberOfLogicalProcessors" bigint NOT NULL,
    "L2CacheSize" bigint NOT NULL,
    "L3CacheSize" bigint NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ScanWindowsProcessor" PRIMARY KEY ("Id")
);

CREATE TABLE "ScanWindowsUserAccount" (
    "Id" uuid NOT NULL,
    "ScanWindowsId" uuid NOT NULL,
    "Name" text,
    "Description" text,
    "InstallDate" timestamp without time zone NOT NULL,
    "Caption" text,
    "Status" text,
    "AccountType" bigint NOT NULL,
    "Disabled" boolean NOT NULL,
    "Domain" text,
    "FullName" text,
    "LocalAccount" boolean NOT NULL,
    "Lockout" boolean NOT NULL,
    "PasswordChangeable" boolean NOT NULL,
    "PasswordExpires" boolean NOT NULL,
    "PasswordRequired" boolean NOT NULL,
    "SID" text,
    "SIDType" integer NOT NULL,
    "_LocalAdmin" boolean NOT NULL,
    "_Disallowed" boolean,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ScanWindowsUserAccount" PRIMARY KEY ("Id")
);

CREATE TABLE "ScanWindowsVideoController" (
    "Id" uuid NOT NULL,
    "Name" text,
    "Description" text,
    "InstallDate" timestamp without time zone NOT NULL,
    "Caption" text,
    "Status" text,
    "ScanWindowsId" uuid NOT NULL,
    "AdapterCompatibility" text,
    "AdapterDACType" text,
    "AdapterRAM" bigint NOT NULL,
    "CurrentBitsPerPixel" bigint NOT NULL,
    "CurrentHorizontalResolution" bigint NOT NULL,
    "CurrentNumberOfColors" numeric(20,0) NOT NULL,
    "CurrentRefreshRate" bigint NOT NULL,
    "CurrentVerticalResolution" bigint NOT NULL,
    "DriverVersion" text,
    "VideoModeDescription" text,
    "VideoProcessor" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ScanWindowsVideoController" PRIMARY KEY ("Id")
);

CREATE TABLE "ScanMobileDeviceSIM" (
    "Id" uuid NOT NULL,
    "ScanMobileDeviceHardwareSIMId" uuid NOT NULL,
    "SlotIndex" integer NOT NULL,
    "IMEI" text,
    "OperatorName" text,
    "Number" text,
    "CountryISO" text,
    "MCC" text,
    "MNC" text,
    "IccId" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ScanMobileDeviceSIM" PRIMARY KEY ("Id")
);

CREATE TABLE "AgentActionDefinition" (
    "Id" uuid NOT NULL,
    "Name" character varying(255),
    "Description" character varying(1024),
    "ActionCode" integer NOT NULL,
    "Parameters" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_AgentActionDefinition" PRIMARY KEY ("Id")
);

CREATE TABLE "AgentTaskScheduledActionLog" (
    "Id" uuid NOT NULL,
    "AgentTaskScheduledLogId" uuid NOT NULL,
    "AgentActionDefinitionId" uuid NOT NULL,
    "Status" integer NOT NULL,
    "DurationInMilliseconds" integer NOT NULL,
    "ExitCode" integer,
    "StandardOutput" text,
    "ErrorOutput" text,
    "DomainName" text,
    "UserAccount" text,
    "Retries" integer NOT NULL,
    "MaxRetries" integer,
    "LastError" text,
    "InputData" text,
    "OutputData" text,
    "QueuePayload" text,
    "RuntimeId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_AgentTaskScheduledActionLog" PRIMARY KEY ("Id")
);

CREATE TABLE "AgentAttributeValue" (
    "Id" uuid NOT NULL,
    "DataType" integer NOT NULL,
    "BitValue" boolean,
    "DateTimeValue" timestamp without time zone,
    "NumericValue" double precision,
    "DecimalValue" numeric,
    "StringValue" text,
    "DictionaryValueId" uuid,
    "ParentId" uuid NOT NULL,
    "DefinitionId" uuid NOT NULL,
    "OrderIndex" integer NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_AgentAttributeValue" PRIMARY KEY ("Id")
);

CREATE TABLE "Announcement" (
    "Id" uuid NOT NULL,
    "PublishDate" timestamp without time zone,
    "ExpirationDate" timestamp without time zone,
    "AuthorId" uuid,
    "TitleOld" text,
    "TitleId" uuid,
    "ContentOld" text,
    "ContentId" uuid,
    "ConfirmationRequired" boolean NOT NULL,
    "WidgetDefinitionId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_Announcement" PRIMARY KEY ("Id")
);

CREATE TABLE "AnnouncementUserConditionalGroup" (
    "Id" uuid NOT NULL,
    "AnnouncementId" uuid NOT NULL,
    "UserConditionalGroupId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_AnnouncementUserConditionalGroup" PRIMARY KEY ("Id")
);

CREATE TABLE "AnnouncementOrganizationalStructure" (
    "Id" uuid NOT NULL,
    "AnnouncementId" uuid NOT NULL,
    "OrganizationalStructureId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_AnnouncementOrganizationalStructure" PRIMARY KEY ("Id")
);

CREATE TABLE "AnnouncementUserConfirmation" (
    "Id" uuid NOT NULL,
    "AnnouncementId" uuid NOT NULL,
    "UserId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_AnnouncementUserConfirmation" PRIMARY KEY ("Id")
);

CREATE TABLE "AnnouncementUserGroup" (
    "Id" uuid NOT NULL,
    "AnnouncementId" uuid NOT NULL,
    "UserGroupId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_AnnouncementUserGroup" PRIMARY KEY ("Id")
);

CREATE TABLE "Asset" (
    "Id" uuid NOT NULL,
    "Name" character varying(255),
    "DNSName" character varying(255),
    "Description" character varying(2048),
    "AssetTypeId" uuid NOT NULL,
    "DomainControllerId" uuid,
    "AssetStateId" uuid,
    "InventoryNo" character varying(255),
    "FinancialInventoryNo" character varying(255),
    "Vendor" character varying(255),
    "Distributor" character varying(255),
    "SerialNo" character varying(255),
    "PartNo" character varying(255),
    "PurchaseInvoiceNo" character varying(255),
    "PurchaseDate" timestamp without time zone,
    "PurchaseNetValue" real,
    "PurchaseVAT" real,
    "PurchaseGrossValue" real,
    "IMEINo" character varying(255),
    "IMSINo" character varying(255),
    "IPv4Address" character varying(255),
    "MacAddress" character varying(255),
    "Model" character varying(255),
    "ManufactureDate" timestamp without time zone,
    "WarrantyExpired" timestamp without time zone,
    "ExpiryDate" timestamp without time zone,
    "SupportDate" timestamp without time zone,
    "OperatingSystem" character varying(255),
    "OperatingSystemVersion" character varying(255),
    "CpuModel" character varying(255),
    "UsedById" uuid,
    "UsedByAssignmentDate" timestamp without time zone,
    "OldUsedById" uuid,
    "ManagedById" uuid,
    "DirectoryServiceObjectId" character varying(255),
    "LocationStructureId" uuid,
    "AgentId" uuid,
    "DirectoryServiceWorkstationId" uuid,
    "NetworkHostId" uuid,
    "TeamViewerId" character varying(255),
    "ExternalKey" character varying(255),
    "ProgetDeviceId" text,
    "LastReviewDate" timestamp without time zone,
    "NextReviewDate" timestamp without time zone,
    "LastSeenDate" timestamp without time zone,
    "UpdateDate" timestamp without time zone,
    "OrganizationId" uuid,
    "OrganizationalStructureId" uuid,
    "DistributorOrganizationId" uuid,
    "Department" text,
    "Location" character varying(255),
    "CostCenter" character varying(255),
    "PhoneNumber" text,
    "ArchivingDate" timestamp without time zone,
    "ArchivingById" uuid,
    "LiquidatedDate" timestamp without time zone,
    "LiquidatedById" uuid,
    "ReceiptConfirmationDate" timestamp without time zone,
    "ReceiptConfirmationById" uuid,
    "ReturnConfirmationDate" timestamp without time zone,
    "ReturnConfirmationById" uuid,
    "Color" text,
    "AutoNumber" integer NOT NULL,
    "ProductId" uuid,
    "WarehouseId" uuid,
    "WarehouseInventoryLocationId" uuid,
    "LastPhysicalInventoryId" uuid,
    "LicenseId" uuid,
    "LicenseInventoryId" uuid,
    "ImageFileResourceId" uuid,
    "Assigned" boolean NOT NULL,
    "DisplayValue" character varying(4000),
    "CreatedBy" text,
    "CreatedByUserId" uuid,
    "CreatedDate" timestamp without time zone NOT NULL,
    "UpdatedBy" text,
    "UpdatedByUserId" uuid,
    "UpdatedDate" timestamp without time zone NOT NULL,
    "RemovedBy" text,
    "RemovedByUserId" uuid,
    "RemovedDate" timestamp without time zone,
    "LoanEndDate" timestamp without time zone,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_Asset" PRIMARY KEY ("Id")
);

CREATE TABLE "AssetAttributeValue" (
    "Id" uuid NOT NULL,
    "DataType" integer NOT NULL,
    "BitValue" boolean,
    "DateTimeValue" timestamp without time zone,
    "NumericValue" double precision,
    "DecimalValue" numeric,
    "StringValue" text,
    "DictionaryValueId" uuid,
    "ParentId" uuid NOT NULL,
    "DefinitionId" uuid NOT NULL,
    "OrderIndex" integer NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_AssetAttributeValue" PRIMARY KEY ("Id")
);

CREATE TABLE "AssetCIType" (
    "Id" uuid NOT NULL,
    "NameOld" text,
    "NameId" uuid,
    "DescriptionOld" text,
    "DescriptionId" uuid,
    "ParentId" uuid,
    "CustomOrder" integer NOT NULL,
    "IconFileResourceId" uuid,
    "UserDefined" boolean NOT NULL,
    "SystemTypeCode" uuid,
    "LastAutoNumber" integer NOT NULL,
    "Mask" text,
    "AwailableForAssetCI" integer NOT NULL,
    "Icon" text,
    "Importance" integer NOT NULL,
    "HierarchyDepthToLoad" integer NOT NULL,
    "Code" text,
    "FullPathNameOld" text,
    "FullPathNameId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_AssetCIType" PRIMARY KEY ("Id")
);

CREATE TABLE "ConfigurationItemRelationPermit" (
    "Id" uuid NOT NULL,
    "ParentConfigurationItemTypeId" uuid NOT NULL,
    "ChildConfigurationItemTypeId" uuid NOT NULL,
    "ConfigurationItemRelationTypeId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ConfigurationItemRelationPermit" PRIMARY KEY ("Id")
);

CREATE TABLE "AssetCITypeFormAttribute" (
    "Id" uuid NOT NULL,
    "AssetCITypeId" uuid NOT NULL,
    "AttributeId" uuid NOT NULL,
    "LayoutSectionNumber" integer NOT NULL,
    "LayoutOrderIndex" integer NOT NULL,
    "AttributeRequired" boolean NOT NULL,
    "Label" text,
    "ControlOptions" text,
    "DefaultValue" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_AssetCITypeFormAttribute" PRIMARY KEY ("Id")
);

CREATE TABLE "AssetHistory" (
    "Id" uuid NOT NULL,
    "AssetId" uuid NOT NULL,
    "AttributeDefinitionId" uuid,
    "OldValueText" text,
    "NewValueText" text,
    "OldValueId" uuid,
    "NewValueId" uuid,
    "CreatedDate" timestamp without time zone,
    "RemovedDate" timestamp without time zone,
    "ModifiedAt" timestamp without time zone,
    "CreatedById" uuid,
    "RemovedById" uuid,
    "ModifiedById" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_AssetHistory" PRIMARY KEY ("Id")
);

CREATE TABLE "AssetRelation" (
    "Id" uuid NOT NULL,
    "AssetId" uuid,
    "ParentAssetId" uuid,
    "DocumentId" uuid,
    "OrganizationalStructureId" uuid,
    "FileAttachmentId" uuid,
    "OrganizationId" uuid,
    "AssetRelationContextId" uuid,
    "CreatedDate" timestamp without time zone,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_AssetRelation" PRIMARY KEY ("Id")
);

CREATE TABLE "AttributeDefinition" (
    "Id" uuid NOT NULL,
    "Name" character varying(255) NOT NULL,
    "LabelOld" text,
    "LabelId" uuid,
    "DataType" integer NOT NULL,
    "ControlType" integer NOT NULL,
    "ControlOptions" text,
    "DataSource" text,
    "DictionaryDefinitionId" uuid,
    "DataFormat" text,
    "Required" boolean NOT NULL DEFAULT FALSE,
    "UserDefined" boolean NOT NULL DEFAULT FALSE,
    "Module" integer NOT NULL DEFAULT 0,
    "BusinessObject" integer NOT NULL DEFAULT 0,
    "SystemAttributeCode" uuid,
    "AvailableForForm" boolean NOT NULL DEFAULT TRUE,
    "Unique" boolean NOT NULL DEFAULT FALSE,
    "UniqueExcludes" text,
    "SuggestValues" boolean NOT NULL,
    "IsVisibleOutsideForm" boolean NOT NULL DEFAULT TRUE,
    "OrderIndex" integer,
    "ToolTip" character varying(4000),
    "Mask" character varying(4000),
    "ValueDisplayTemplate" character varying(4000),
    "ExternalKey" character varying(255),
    "Currency" text,
    "CIRelationTypeId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_AttributeDefinition" PRIMARY KEY ("Id")
);

CREATE TABLE "ConfigurationItemRelationTypeAttribute" (
    "Id" uuid NOT NULL,
    "ConfigurationItemRelationTypeId" uuid NOT NULL,
    "ConfigurationItemRelationAttributeId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ConfigurationItemRelationTypeAttribute" PRIMARY KEY ("Id")
);

CREATE TABLE "CostCenterAttributeValue" (
    "Id" uuid NOT NULL,
    "DataType" integer NOT NULL,
    "BitValue" boolean,
    "DateTimeValue" timestamp without time zone,
    "NumericValue" double precision,
    "DecimalValue" numeric,
    "StringValue" text,
    "DictionaryValueId" uuid,
    "ParentId" uuid NOT NULL,
    "DefinitionId" uuid NOT NULL,
    "OrderIndex" integer NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_CostCenterAttributeValue" PRIMARY KEY ("Id")
);

CREATE TABLE "SLACondition" (
    "Id" uuid NOT NULL,
    "Name" text,
    "ConditionType" integer NOT NULL,
    "ActionType" integer,
    "Operator" text,
    "LeftOperandValue" text,
    "RightOperandValue" text,
    "OrderIndex" integer NOT NULL,
    "SLADefinitionId" uuid NOT NULL,
    "LeftOperandAttributeId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_SLACondition" PRIMARY KEY ("Id")
);

CREATE TABLE "UserConditionDefinition" (
    "Id" uuid NOT NULL,
    "Name" text,
    "Description" text,
    "Operator" text,
    "LeftOperandValue" text,
    "RightOperandValue" text,
    "UserConditionalGroupId" uuid,
    "LeftOperandAttributeId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_UserConditionDefinition" PRIMARY KEY ("Id")
);

CREATE TABLE "WorkflowCondition" (
    "Id" uuid NOT NULL,
    "Name" text,
    "ConditionKind" integer NOT NULL,
    "ConditionType" integer NOT NULL,
    "Operator" text,
    "LeftOperandValue" text,
    "RightOperandValue" text,
    "LeftOperandAttributeId" uuid,
    "WorkflowId" uuid,
    "PendingForExpectedResult" boolean NOT NULL,
    "ExpectedResult" boolean NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_WorkflowCondition" PRIMARY KEY ("Id")
);

CREATE TABLE "AuditLogon" (
    "Id" uuid NOT NULL,
    "UserId" uuid,
    "EnteredLogin" text,
    "SessionStartTime" timestamp without time zone NOT NULL,
    "SessionEndTime" timestamp without time zone,
    "IPAddress" text,
    "UserAgent" text,
    "IsSuccesfull" boolean NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_AuditLogon" PRIMARY KEY ("Id")
);

CREATE TABLE "ConfigurationItem" (
    "Id" uuid NOT NULL,
    "Name" character varying(255),
    "Description" character varying(2048),
    "DisplayValue" character varying(255),
    "CITypeId" uuid NOT NULL,
    "AssetId" uuid,
    "PersonId" uuid,
    "LicenseId" uuid,
    "LicenseInventoryId" uuid,
    "DocumentId" uuid,
    "OrganizationId" uuid,
    "UserGroupId" uuid,
    "ManagedByPersonId" uuid,
    "ManagedByUserGroupId" uuid,
    "DomainControllerId" uuid,
    "DirectoryServiceDn" character varying(4000),
    "DirectoryServiceObjectId" character varying(255),
    "ObjectId" character varying(255),
    "Disabled" boolean NOT NULL,
    "Fixed" boolean NOT NULL,
    "ArchivingDate" timestamp without time zone,
    "ArchivingById" uuid,
    "LiquidatedDate" timestamp without time zone,
    "LiquidatedById" uuid,
    "RemovedDate" timestamp without time zone,
    "RemovedById" uuid,
    "DeploymentDate" timestamp without time zone,
    "PositionX" numeric NOT NULL,
    "PositionY" numeric NOT NULL,
    "OrganizationalStructureId" uuid,
    "LocationStructureId" uuid,
    "VInfrastructureElementId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ConfigurationItem" PRIMARY KEY ("Id")
);

CREATE TABLE "ConfigurationItemAttributeValues" (
    "Id" uuid NOT NULL,
    "DataType" integer NOT NULL,
    "BitValue" boolean,
    "DateTimeValue" timestamp without time zone,
    "NumericValue" double precision,
    "DecimalValue" numeric,
    "StringValue" text,
    "DictionaryValueId" uuid,
    "ParentId" uuid NOT NULL,
    "DefinitionId" uuid NOT NULL,
    "OrderIndex" integer NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ConfigurationItemAttributeValues" PRIMARY KEY ("Id")
);

CREATE TABLE "ConfigurationItemSchedule" (
    "Id" uuid NOT NULL,
    "ConfigurationItemId" uuid NOT NULL,
    "ScheduleDefinitionId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ConfigurationItemSchedule" PRIMARY KEY ("Id")
);

CREATE TABLE "ConfigurationItemDiagrams" (
    "Id" uuid NOT NULL,
    "Name" text,
    "ConfigurationItemId" uuid,
    "DiagramData" text,
    "OwnerId" uuid,
    "AccessType" integer NOT NULL,
    "IsDefault" boolean NOT NULL,
    "IsTemplate" boolean NOT NULL,
    "IsSystem" boolean NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ConfigurationItemDiagrams" PRIMARY KEY ("Id")
);

CREATE TABLE "ConfigurationItemHistory" (
    "Id" uuid NOT NULL,
    "ConfigurationItemId" uuid NOT NULL,
    "AttributeDefinitionId" uuid,
    "OldValueText" text,
    "NewValueText" text,
    "OldValueId" uuid,
    "NewValueId" uuid,
    "CreatedDate" timestamp without time zone,
    "RemovedDate" timestamp without time zone,
    "ModifiedAt" timestamp without time zone,
    "CreatedById" uuid,
    "RemovedById" uuid,
    "ModifiedById" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ConfigurationItemHistory" PRIMARY KEY ("Id")
);

CREATE TABLE "ConfigurationItemNoteAttachments" (
    "Id" uuid NOT NULL,
    "ConfigurationItemNoteId" uuid NOT NULL,
    "FileResourceId" uuid NOT NULL,
    "ContentAttachment" boolean NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ConfigurationItemNoteAttachments" PRIMARY KEY ("Id")
);

CREATE TABLE "ConfigurationItemNotes" (
    "Id" uuid NOT NULL,
    "Content" text,
    "ContentPlainText" text,
    "OrderIndex" integer NOT NULL,
    "ConfigurationItemId" uuid NOT NULL,
    "CreatedByUserId" uuid,
    "CreatedDate" timestamp without time zone NOT NULL,
    "UpdatedByUserId" uuid,
    "UpdatedDate" timestamp without time zone NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ConfigurationItemNotes" PRIMARY KEY ("Id")
);

CREATE TABLE "ConfigurationItemOrganizationalStructure" (
    "Id" uuid NOT NULL,
    "ConfigurationItemId" uuid,
    "OrganizationalStructureId" uuid,
    "CreatedDate" timestamp without time zone,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ConfigurationItemOrganizationalStructure" PRIMARY KEY ("Id")
);

CREATE TABLE "ConfigurationItemRelation" (
    "Id" uuid NOT NULL,
    "ParentConfigurationItemId" uuid NOT NULL,
    "ChildConfigurationItemId" uuid NOT NULL,
    "ConfigurationItemRelationTypeId" uuid NOT NULL,
    "OrganizationalStructureId" uuid,
    "LocationStructureId" uuid,
    "CreatingIssueId" uuid,
    "CreatingIssueRelationId" uuid,
    "CreatedBy" character varying(255),
    "CreatedByUserId" uuid,
    "CreatedDate" timestamp without time zone NOT NULL,
    "UpdatedBy" text,
    "UpdatedByUserId" uuid,
    "UpdatedDate" timestamp without time zone NOT NULL,
    "RemovingIssueId" uuid,
    "RemovingIssueRelationId" uuid,
    "IsRemoved" boolean NOT NULL,
    "RemovedBy" character varying(255),
    "RemovedByUserId" uuid,
    "RemovedDate" timestamp without time zone,
    "InheritedFromUserGroup" boolean NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ConfigurationItemRelation" PRIMARY KEY ("Id")
);

CREATE TABLE "ConfigurationItemRelationAttributeValue" (
    "Id" uuid NOT NULL,
    "DataType" integer NOT NULL,
    "BitValue" boolean,
    "DateTimeValue" timestamp without time zone,
    "NumericValue" double precision,
    "DecimalValue" numeric,
    "StringValue" text,
    "DictionaryValueId" uuid,
    "ParentId" uuid NOT NULL,
    "DefinitionId" uuid NOT NULL,
    "OrderIndex" integer NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ConfigurationItemRelationAttributeValue" PRIMARY KEY ("Id")
);

CREATE TABLE "ConfigurationItemRelationHistory" (
    "Id" uuid NOT NULL,
    "RelationId" uuid NOT NULL,
    "AttributeDefinitionId" uuid,
    "OldValueText" text,
    "NewValueText" text,
    "OldValueId" uuid,
    "NewValueId" uuid,
    "CreatedDate" timestamp without time zone,
    "RemovedDate" timestamp without time zone,
    "ModifiedAt" timestamp without time zone,
    "CreatedById" uuid,
    "RemovedById" uuid,
    "ModifiedById" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ConfigurationItemRelationHistory" PRIMARY KEY ("Id")
);

CREATE TABLE "ConfigurationOverride" (
    "Id" uuid NOT NULL,
    "Key" text,
    "Value" text,
    "OrganizationalStructureId" uuid,
    "LocationStructureId" uuid,
    "AgentId" uuid,
    "UserId" uuid,
    "OverrideType" integer NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ConfigurationOverride" PRIMARY KEY ("Id")
);

CREATE TABLE "Contact" (
    "Id" uuid NOT NULL,
    "Name" character varying(255) NOT NULL,
    "EmailAddress" character varying(255),
    "ProxyEmailAddresses" character varying(4000),
    "MobilePhone" character varying(255),
    "StationaryPhone" character varying(255),
    "AddressCity" character varying(4000),
    "AddressStreet" character varying(4000),
    "AddressZipCode" character varying(4000),
    "AddressProvince" character varying(4000),
    "AddressCountry" character varying(4000),
    "Description" character varying(2048),
    "DirectoryServiceDn" character varying(4000),
    "DirectoryServiceObjectId" character varying(255),
    "ExternalKey" text,
    "DomainControllerId" uuid,
    "FaxNumber" character varying(255),
    "WWWAddress" character varying(255),
    "RemovedDate" timestamp without time zone,
    "RemovedById" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_Contact" PRIMARY KEY ("Id")
);

CREATE TABLE "ContactAttributeValue" (
    "Id" uuid NOT NULL,
    "DataType" integer NOT NULL,
    "BitValue" boolean,
    "DateTimeValue" timestamp without time zone,
    "NumericValue" double precision,
    "DecimalValue" numeric,
    "StringValue" text,
    "DictionaryValueId" uuid,
    "ParentId" uuid NOT NULL,
    "DefinitionId" uuid NOT NULL,
    "OrderIndex" integer NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ContactAttributeValue" PRIMARY KEY ("Id")
);

CREATE TABLE "ContactRelation" (
    "Id" uuid NOT NULL,
    "ContactId" uuid NOT NULL,
    "PersonId" uuid,
    "OrganizationId" uuid,
    "CreatedDate" timestamp without time zone,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ContactRelation" PRIMARY KEY ("Id")
);

CREATE TABLE "CostCenterRelation" (
    "Id" uuid NOT NULL,
    "CostCenterId" uuid,
    "FileAttachmentId" uuid,
    "CreatedDate" timestamp without time zone,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_CostCenterRelation" PRIMARY KEY ("Id")
);

CREATE TABLE "CRUContract" (
    "Id" uuid NOT NULL,
    "Number" character varying(255),
    "DateOfConclusion" date NOT NULL,
    "PeriodNumber" integer,
    "PeriodUnitTime" integer,
    "JSFPDepartment" character varying(255),
    "Subject" character varying(1500),
    "SubjectValue" numeric NOT NULL,
    "SubjectValueDescription" character varying(4000),
    "IsFinancedFromFunds" boolean NOT NULL,
    "Status" integer NOT NULL,
    "LastStatusChangeDate" timestamp without time zone,
    "WithdrawReason" text,
    "OxLocation" character varying(255),
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_CRUContract" PRIMARY KEY ("Id")
);

CREATE TABLE "CRUContractChange" (
    "Id" uuid NOT NULL,
    "Index" integer NOT NULL,
    "ChangeReason" integer NOT NULL,
    "ChangeDate" date NOT NULL,
    "Description" text,
    "CRUContractId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_CRUContractChange" PRIMARY KEY ("Id")
);

CREATE TABLE "CRUContractParty" (
    "Id" uuid NOT NULL,
    "CRUContractId" uuid NOT NULL,
    "Name" text,
    "AddressApartmentNumber" text,
    "AddressPropertyNumber" text,
    "AddressProvince" text,
    "AddressCommune" text,
    "AddressCounty" text,
    "AddressCountry" text,
    "AddressCity" text,
    "AddressStreet" text,
    "AddressZipCode" text,
    "NIP" text,
    "REGON" text,
    "NationalIdNumber" text,
    "PersonFirstName" text,
    "PersonLastName" text,
    "IsConsortium" boolean NOT NULL,
    "Index" integer NOT NULL,
    "PartyType" integer NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_CRUContractParty" PRIMARY KEY ("Id")
);

CREATE TABLE "CRUContractChangeHistory" (
    "Id" uuid NOT NULL,
    "Index" integer NOT NULL,
    "ChangeReason" integer NOT NULL,
    "ChangeDate" date NOT NULL,
    "Description" text,
    "CRUContractHistoryId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_CRUContractChangeHistory" PRIMARY KEY ("Id")
);

CREATE TABLE "CRUContractHistory" (
    "Id" uuid NOT NULL,
    "Version" integer NOT NULL,
    "Number" text,
    "AgreementId" uuid,
    "DateOfConclusion" date NOT NULL,
    "PeriodType" integer NOT NULL,
    "ConclusionDateStart" date,
    "ConclusionDateEnd" date,
    "PeriodNumber" integer,
    "PeriodUnitTime" integer,
    "JSFPDepartment" text,
    "Subject" text,
    "SubjectConfidentialityExclusionLegalBasis" integer,
    "SubjectConfidentialityExclusionLegalBasisOther" text,
    "SubjectConfidentialityExclusionAuthority" text,
    "SubjectValue" numeric NOT NULL,
    "SubjectValueConfidentialityExclusionLegalBasis" integer,
    "SubjectValueConfidentialityExclusionLegalBasisOther" text,
    "SubjectValueConfidentialityExclusionAuthority" text,
    "SubjectValueDescription" text,
    "IsFinancedFromFunds" boolean NOT NULL,
    "Status" integer NOT NULL,
    "EndDate" timestamp without time zone,
    "OxDepartment" text,
    "OxOrganizationalStructureId" uuid,
    "OxStatus" integer NOT NULL,
    "OxStatusChangeDate" timestamp without time zone,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_CRUContractHistory" PRIMARY KEY ("Id")
);

CREATE TABLE "CRUContractPartyHistory" (
    "Id" uuid NOT NULL,
    "CRUContractHistoryId" uuid NOT NULL,
    "Name" text,
    "AddressApartmentNumber" text,
    "AddressPropertyNumber" text,
    "AddressProvince" text,
    "AddressCommune" text,
    "AddressCounty" text,
    "AddressCountry" text,
    "AddressCity" text,
    "AddressStreet" text,
    "AddressZipCode" text,
    "NIP" text,
    "REGON" text,
    "NationalIdNumber" text,
    "PersonFirstName" text,
    "PersonLastName" text,
    "IsContractingOrganization" boolean NOT NULL,
    "IsConsortium" boolean NOT NULL,
    "Index" integer NOT NULL,
    "PartyType" integer NOT NULL,
    "InformationConfidentialityExclusionLegalBasis" integer,
    "InformationConfidentialityExclusionLegalBasisOther" text,
    "InformationConfidentialityExclusionAuthority" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_CRUContractPartyHistory" PRIMARY KEY ("Id")
);

CREATE TABLE "Dashboard" (
    "Id" uuid NOT NULL,
    "Name" text,
    "Description" text,
    "UserIdentityId" uuid,
    "IsDefault" boolean NOT NULL,
    "IsAgent" boolean NOT NULL,
    "IsUser" boolean NOT NULL,
    "Module" integer,
    "SystemTypeCode" uuid,
    "DefaultCode" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_Dashboard" PRIMARY KEY ("Id")
);

CREATE TABLE "DashboardUserConditionalGroups" (
    "Id" uuid NOT NULL,
    "DashboardId" uuid NOT NULL,
    "UserConditionalGroupId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_DashboardUserConditionalGroups" PRIMARY KEY ("Id")
);

CREATE TABLE "DashboardWidget" (
    "Id" uuid NOT NULL,
    "DefinitionId" uuid NOT NULL,
    "DashboardId" uuid NOT NULL,
    "X" integer NOT NULL,
    "Y" integer NOT NULL,
    "Width" integer NOT NULL,
    "Height" integer NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_DashboardWidget" PRIMARY KEY ("Id")
);

CREATE TABLE "DashboardIssueCategories" (
    "Id" uuid NOT NULL,
    "DashboardId" uuid NOT NULL,
    "IssueCategoryId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_DashboardIssueCategories" PRIMARY KEY ("Id")
);

CREATE TABLE "DataFileImport" (
    "Id" uuid NOT NULL,
    "Identification" text,
    "FieldsMapping" text,
    "ImportOptions" text,
    "ImportResult" text,
    "Status" integer NOT NULL,
    "Progress" integer NOT NULL,
    "Module" integer NOT NULL,
    "BusinessObject" integer NOT NULL,
    "StartDate" timestamp without time zone,
    "EndDate" timestamp without time zone,
    "CreatedDate" timestamp without time zone,
    "ImportFileId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_DataFileImport" PRIMARY KEY ("Id")
);

CREATE TABLE "DeputyManager" (
    "Id" uuid NOT NULL,
    "ManagerId" uuid NOT NULL,
    "DeputyId" uuid,
    "IsTemporal" boolean NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_DeputyManager" PRIMARY KEY ("Id")
);

CREATE TABLE "DirectoryServiceSynchronizationConfig" (
    "Id" uuid NOT NULL,
    "Name" text,
    "DomainControllerId" uuid NOT NULL,
    "OrganizationId" uuid NOT NULL,
    "IncludedOUs" text,
    "ExcludedOUs" text,
    "ObjectFilters" text,
    "ObjectsSynchronize" text,
    "ObjectsIdentification" text,
    "TaskSchedulerDefinitionId" uuid,
    "FieldMapping" text,
    "AdvancedOptions" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_DirectoryServiceSynchronizationConfig" PRIMARY KEY ("Id")
);

CREATE TABLE "DirectoryServiceSynchronizationLog" (
    "Id" uuid NOT NULL,
    "DomainControllerId" uuid,
    "StartDate" timestamp without time zone NOT NULL,
    "EndDate" timestamp without time zone,
    "SynchronizationResult" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_DirectoryServiceSynchronizationLog" PRIMARY KEY ("Id")
);

CREATE TABLE "DirectoryServiceWorkstation" (
    "Id" uuid NOT NULL,
    "Name" text,
    "DNSName" text,
    "Description" text,
    "LastLogon" timestamp without time zone,
    "OperatingSystem" text,
    "OperatingSystemVersion" text,
    "DirectoryServiceDn" text,
    "DirectoryServiceObjectId" text,
    "Disabled" boolean NOT NULL,
    "DisabledDate" timestamp without time zone,
    "CreatedDate" timestamp without time zone NOT NULL,
    "ManagedById" uuid,
    "DomainControllerId" uuid,
    "OrganizationalStructureId" uuid,
    "AgentId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_DirectoryServiceWorkstation" PRIMARY KEY ("Id")
);

CREATE TABLE "Document" (
    "Id" uuid NOT NULL,
    "SenderId" uuid,
    "RecipientId" uuid,
    "Number" text,
    "Name" text,
    "Subject" text,
    "Description" text,
    "DateOfWriting" timestamp without time zone,
    "ReceivedDate" timestamp without time zone,
    "PostedDate" timestamp without time zone,
    "DocumentTypeId" uuid NOT NULL,
    "SenderOrganizationId" uuid,
    "RecipientOrganizationId" uuid,
    "OrganizationalStructureId" uuid,
    "LocationStructureId" uuid,
    "DocumentStatusId" uuid,
    "ValidFrom" timestamp without time zone,
    "ValidTo" timestamp without time zone,
    "ValidTo2" timestamp without time zone,
    "ValidTo3" timestamp without time zone,
    "ValidTo4" timestamp without time zone,
    "InValid" boolean NOT NULL,
    "DateOfSignature" timestamp without time zone,
    "PlaceOfSignature" text,
    "ContractingOrganizationId" uuid,
    "NetValue" numeric,
    "GrossValue" numeric,
    "Department" text,
    "AutoNumber" integer NOT NULL,
    "PositionNumber" integer,
    "SubPositionNumber" integer,
    "Color" text,
    "PhoneNumber" text,
    "CreatedBy" text,
    "CreatedByUserId" uuid,
    "CreatedDate" timestamp without time zone NOT NULL,
    "UpdatedBy" text,
    "UpdatedByUserId" uuid,
    "UpdatedDate" timestamp without time zone NOT NULL,
    "RemovedBy" text,
    "RemovedByUserId" uuid,
    "RemovedDate" timestamp without time zone,
    "Barcode" text,
    "ReferenceNumber" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_Document" PRIMARY KEY ("Id")
);

CREATE TABLE "DocumentAttributeValues" (
    "Id" uuid NOT NULL,
    "DataType" integer NOT NULL,
    "BitValue" boolean,
    "DateTimeValue" timestamp without time zone,
    "NumericValue" double precision,
    "DecimalValue" numeric,
    "StringValue" text,
    "DictionaryValueId" uuid,
    "ParentId" uuid NOT NULL,
    "DefinitionId" uuid NOT NULL,
    "OrderIndex" integer NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_DocumentAttributeValues" PRIMARY KEY ("Id")
);

CREATE TABLE "DocumentFormDefinition" (
    "Id" uuid NOT NULL,
    "DocumentTypeId" uuid NOT NULL,
    "FormDefinitionId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_DocumentFormDefinition" PRIMARY KEY ("Id")
);

CREATE TABLE "DocumentHistory" (
    "Id" uuid NOT NULL,
    "DocumentId" uuid NOT NULL,
    "AttributeDefinitionId" uuid,
    "OldValueText" text,
    "NewValueText" text,
    "OldValueId" uuid,
    "NewValueId" uuid,
    "CreatedDate" timestamp without time zone,
    "RemovedDate" timestamp without time zone,
    "ModifiedAt" timestamp without time zone,
    "CreatedById" uuid,
    "RemovedById" uuid,
    "ModifiedById" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_DocumentHistory" PRIMARY KEY ("Id")
);

CREATE TABLE "DocumentRelation" (
    "Id" uuid NOT NULL,
    "DocumentRelationContextId" uuid,
    "DocumentId" uuid,
    "ParentDocumentId" uuid,
    "OrganizationId" uuid,
    "PersonId" uuid,
    "PersonFirstName" text,
    "PersonLastName" text,
    "FileAttachmentId" uuid,
    "CostCenterId" uuid,
    "SLADefinitionId" uuid,
    "ContactId" uuid,
    "ProcessingActivitiesRecordId" uuid,
    "CreatedDate" timestamp without time zone,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_DocumentRelation" PRIMARY KEY ("Id")
);

CREATE TABLE "DocumentType" (
    "Id" uuid NOT NULL,
    "Name" text,
    "Mask" text,
    "LastAutoNumber" integer NOT NULL,
    "SystemDocumentTypeCode" uuid,
    "Icon" text,
    "IconFileResourceId" uuid,
    "BarcodeMask" text,
    "ReferenceNumberMask" text,
    "LastAutoNumberBarcode" integer NOT NULL,
    "LastAutoNumberReferenceNumber" integer NOT NULL,
    "UpdateAutoGeneratedNumberWhenEditingDocument" boolean NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_DocumentType" PRIMARY KEY ("Id")
);

CREATE TABLE "FileResource" (
    "Id" uuid NOT NULL,
    "Name" text,
    "Content" bytea,
    "ContentType" text,
    "ContentLength" integer NOT NULL,
    "JiraAttachmentId" text,
    "FileRepositoryId" uuid,
    "CreatedBy" text,
    "CreatedByUserId" uuid,
    "CreatedDate" timestamp without time zone NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_FileResource" PRIMARY KEY ("Id")
);

CREATE TABLE "MobileDeviceBackup" (
    "Id" uuid NOT NULL,
    "AgentId" uuid NOT NULL,
    "BackupType" integer NOT NULL,
    "BackupDate" timestamp without time zone NOT NULL,
    "FileId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_MobileDeviceBackup" PRIMARY KEY ("Id")
);

CREATE TABLE "Organization" (
    "Id" uuid NOT NULL,
    "Name" text,
    "Description" text,
    "Code" text,
    "NIP" text,
    "REGON" text,
    "KRS" text,
    "NationalIdNumber" text,
    "OrganizationTypeId" uuid NOT NULL,
    "LogoFileResourceId" uuid,
    "AddressCity" text,
    "AddressStreet" text,
    "AddressZipCode" text,
    "Disabled" boolean NOT NULL,
    "MemberEmailMask" text,
    "ExternalKey" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_Organization" PRIMARY KEY ("Id")
);

CREATE TABLE "Person" (
    "Id" uuid NOT NULL,
    "FirstName" character varying(255) NOT NULL,
    "LastName" character varying(255) NOT NULL,
    "DisplayName" character varying(255),
    "DisplayValue" character varying(4000),
    "IdentificationNumber" character varying(255),
    "NationalIdNumber" character varying(255),
    "Gender" smallint,
    "DirectoryServiceDn" character varying(4000),
    "DirectoryServiceObjectId" character varying(255),
    "PhotoFileResourceId" uuid,
    "DomainControllerId" uuid,
    "Disabled" boolean NOT NULL DEFAULT FALSE,
    "DisabledDate" timestamp without time zone,
    "Language" integer NOT NULL,
    "RedmineUserId" character varying(255),
    "UserLogins" text,
    "OrganizationalStructures" character varying(255),
    "Absent" boolean NOT NULL,
    "IsAgent" boolean NOT NULL,
    "BusinessApprover" boolean NOT NULL,
    "RemovedDate" timestamp without time zone,
    "RemovedById" uuid,
    "EmploymentEnd" timestamp without time zone,
    "EmploymentStart" timestamp without time zone,
    "LastLoginDate" timestamp without time zone,
    "SystemCode" uuid,
    "ExternalKey" character varying(255),
    "ExternalName" character varying(255),
    "JiraUserId" character varying(255),
    "Notes" character varying(4000),
    "IsVIP" boolean NOT NULL DEFAULT FALSE,
    "MidName" text,
    "AgentConfigurationGroupId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_Person" PRIMARY KEY ("Id")
);

CREATE TABLE "ProtocolDefinition" (
    "Id" uuid NOT NULL,
    "Name" text,
    "Description" text,
    "Type" integer NOT NULL,
    "DataType" integer NOT NULL,
    "ReportFileId" uuid,
    "VendorReportFileId" uuid,
    "SystemCode" uuid,
    "Mask" text,
    "AutoNumber" integer NOT NULL,
    "Custom" boolean NOT NULL,
    "OrderIndex" integer NOT NULL,
    "ProtocolParameters" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ProtocolDefinition" PRIMARY KEY ("Id")
);

CREATE TABLE "OrganizationAttributeValue" (
    "Id" uuid NOT NULL,
    "DataType" integer NOT NULL,
    "BitValue" boolean,
    "DateTimeValue" timestamp without time zone,
    "NumericValue" double precision,
    "DecimalValue" numeric,
    "StringValue" text,
    "DictionaryValueId" uuid,
    "ParentId" uuid NOT NULL,
    "DefinitionId" uuid NOT NULL,
    "OrderIndex" integer NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_OrganizationAttributeValue" PRIMARY KEY ("Id")
);

CREATE TABLE "OrganizationRelation" (
    "Id" uuid NOT NULL,
    "OrganizationId" uuid,
    "CostCenterId" uuid,
    "SLAContractId" uuid,
    "OrganizationContractBillingRateId" uuid,
    "CreatedDate" timestamp without time zone,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_OrganizationRelation" PRIMARY KEY ("Id")
);

CREATE TABLE "IssueCategory" (
    "Id" uuid NOT NULL,
    "IconFileResourceId" uuid,
    "ParentId" uuid,
    "NameOld" text,
    "NameId" uuid,
    "DescriptionOld" text,
    "DescriptionId" uuid,
    "FullPathNameId" uuid,
    "Icon" text,
    "IssueTypeId" uuid,
    "IssueNumberMask" text,
    "IssueChangeNumberMask" text,
    "LastIssueNumberMaskAutoNumber" integer NOT NULL,
    "LastIssueChangeNumberMaskAutoNumber" integer NOT NULL,
    "OrderIndex" integer,
    "SystemCategoryCode" uuid,
    "ExternalKey" text,
    "RedirectLinkURL" text,
    "AnnouncementId" uuid,
    "RemovedDate" timestamp without time zone,
    "RemovedById" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_IssueCategory" PRIMARY KEY ("Id")
);

CREATE TABLE "IssueCategoryUserAccessQueue" (
    "Id" uuid NOT NULL,
    "UserId" uuid,
    "Status" integer NOT NULL,
    "CreatedDate" timestamp without time zone NOT NULL,
    "ExecutedDate" timestamp without time zone,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_IssueCategoryUserAccessQueue" PRIMARY KEY ("Id")
);

CREATE TABLE "KnowledgeBasePost" (
    "Id" uuid NOT NULL,
    "ParentId" uuid,
    "AuthorId" uuid,
    "LastAuthorId" uuid,
    "System" boolean NOT NULL DEFAULT FALSE,
    "Version" character varying(128),
    "Number" character varying(255) NOT NULL,
    "TitleOld" character varying(255),
    "TitleId" uuid,
    "SummaryOld" character varying(512),
    "SummaryId" uuid,
    "BodyOld" text,
    "BodyId" uuid,
    "Status" integer,
    "CreatedDate" timestamp without time zone,
    "UpdatedDate" timestamp without time zone,
    "PublishDate" timestamp without time zone,
    "ExpirationDate" timestamp without time zone,
    "ArchiveDate" timestamp without time zone,
    "DeletedDate" timestamp without time zone,
    "Type" integer NOT NULL,
    "PostStatusId" uuid,
    "SolutionCount" integer NOT NULL DEFAULT 0,
    "RatingAverage" double precision NOT NULL,
    "RatingCount" integer NOT NULL,
    "ViewsCount" integer NOT NULL,
    "LikeCount" integer NOT NULL,
    "DislikeCount" integer NOT NULL,
    "LastReviewDate" timestamp without time zone,
    "NextReviewDate" timestamp without time zone,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_KnowledgeBasePost" PRIMARY KEY ("Id")
);

CREATE TABLE "MobileDeviceTask" (
    "Id" uuid NOT NULL,
    "AgentId" uuid NOT NULL,
    "TaskType" integer NOT NULL,
    "Status" integer NOT NULL,
    "Parameters" text,
    "Result" text,
    "CreatedDate" timestamp without time zone NOT NULL,
    "RequestedById" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_MobileDeviceTask" PRIMARY KEY ("Id")
);

CREATE TABLE "NotificationQueue" (
    "Id" uuid NOT NULL,
    "MailboxConfigurationId" uuid,
    "GSMModemConfigurationId" uuid,
    "NotificationType" integer NOT NULL,
    "NotificationStatus" integer NOT NULL,
    "NotificationMethod" integer NOT NULL,
    "CreationDate" timestamp without time zone NOT NULL,
    "LastStatusChangeDate" timestamp without time zone,
    "RecipientId" uuid,
    "CustomParameters" text,
    "AuthorSignature" text,
    "RecipientAddresses" text,
    "CCRecipientAddresses" text,
    "BCCRecipientAddresses" text,
    "Title" text,
    "Message" text,
    "PhoneNumbers" text,
    "Error" text,
    "Result" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_NotificationQueue" PRIMARY KEY ("Id")
);

CREATE TABLE "PersonAttributeValue" (
    "Id" uuid NOT NULL,
    "DataType" integer NOT NULL,
    "BitValue" boolean,
    "DateTimeValue" timestamp without time zone,
    "NumericValue" double precision,
    "DecimalValue" numeric,
    "StringValue" text,
    "DictionaryValueId" uuid,
    "ParentId" uuid NOT NULL,
    "DefinitionId" uuid NOT NULL,
    "OrderIndex" integer NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_PersonAttributeValue" PRIMARY KEY ("Id")
);

CREATE TABLE "PersonDuty" (
    "Id" uuid NOT NULL,
    "PersonId" uuid NOT NULL,
    "DutyStart" timestamp without time zone NOT NULL,
    "DutyEnd" timestamp without time zone,
    "Comment" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_PersonDuty" PRIMARY KEY ("Id")
);

CREATE TABLE "PersonRelation" (
    "Id" uuid NOT NULL,
    "PersonId" uuid NOT NULL,
    "FileAttachmentId" uuid,
    "CreatedDate" timestamp without time zone NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_PersonRelation" PRIMARY KEY ("Id")
);

CREATE TABLE "PhysicalInventoryTeamWorker" (
    "Id" uuid NOT NULL,
    "PhysicalInventoryTeamDefinitionId" uuid NOT NULL,
    "WorkerId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_PhysicalInventoryTeamWorker" PRIMARY KEY ("Id")
);

CREATE TABLE "ServiceCategories" (
    "Id" uuid NOT NULL,
    "IconFileResourceId" uuid,
    "ParentId" uuid,
    "NameOld" text,
    "NameId" uuid,
    "DescriptionOld" text,
    "DescriptionId" uuid,
    "FullPathNameId" uuid,
    "Icon" text,
    "OrderIndex" integer,
    "SystemCategoryCode" uuid,
    "ExternalKey" text,
    "RemovedDate" timestamp without time zone,
    "RemovedById" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ServiceCategories" PRIMARY KEY ("Id")
);

CREATE TABLE "Task" (
    "Id" uuid NOT NULL,
    "Title" text,
    "Description" text,
    "AuthorId" uuid,
    "CreatedDate" timestamp without time zone NOT NULL,
    "CompletedDate" timestamp without time zone,
    "CompletedById" uuid,
    "OrderIndex" integer,
    "BackgroundColor" text,
    "ForegroundColor" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_Task" PRIMARY KEY ("Id")
);

CREATE TABLE "UserIdentity" (
    "Id" uuid NOT NULL,
    "Name" text,
    "Description" text,
    "PersonId" uuid NOT NULL,
    "LogoFileResourceId" uuid,
    "IsAgent" boolean NOT NULL,
    "BusinessApprover" boolean NOT NULL,
    "LastLoginDate" timestamp without time zone,
    "RemovedDate" timestamp without time zone,
    "RemovedById" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_UserIdentity" PRIMARY KEY ("Id")
);

CREATE TABLE "IssueCategoryUserAccess" (
    "Id" uuid NOT NULL,
    "IssueCategoryId" uuid NOT NULL,
    "UserId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_IssueCategoryUserAccess" PRIMARY KEY ("Id")
);

CREATE TABLE "IssueCommentTemplate" (
    "Id" uuid NOT NULL,
    "Name" text,
    "AuthorId" uuid,
    "Content" text,
    "KnowledgeBasePostId" uuid,
    "IsInternalEntry" boolean NOT NULL,
    "IsDefault" boolean NOT NULL,
    "OrderIndex" integer NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_IssueCommentTemplate" PRIMARY KEY ("Id")
);

CREATE TABLE "KnowledgeBasePostTags" (
    "Id" uuid NOT NULL,
    "KnowledgeBasePostId" uuid NOT NULL,
    "TagId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_KnowledgeBasePostTags" PRIMARY KEY ("Id")
);

CREATE TABLE "KnowledgeBasePostUserConditionalGroup" (
    "Id" uuid NOT NULL,
    "KnowledgeBasePostId" uuid NOT NULL,
    "UserConditionalGroupId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_KnowledgeBasePostUserConditionalGroup" PRIMARY KEY ("Id")
);

CREATE TABLE "FormDefinition" (
    "Id" uuid NOT NULL,
    "Name" character varying(255) NOT NULL,
    "Default" boolean NOT NULL,
    "Module" integer NOT NULL,
    "BusinessObject" integer NOT NULL,
    "SystemFormCode" uuid,
    "IsWorkflowForm" boolean NOT NULL DEFAULT FALSE,
    "Agent" boolean NOT NULL DEFAULT FALSE,
    "User" boolean NOT NULL DEFAULT FALSE,
    "Type" integer NOT NULL,
    "AttributeAlignmentType" integer NOT NULL,
    "RemovedById" uuid,
    "RemovedDate" timestamp without time zone,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_FormDefinition" PRIMARY KEY ("Id")
);

CREATE TABLE "KnowledgeBase" (
    "Id" uuid NOT NULL,
    "NameOld" character varying(255),
    "NameId" uuid,
    "DescriptionOld" character varying(512),
    "DescriptionId" uuid,
    "Color" character varying(10) DEFAULT '#000000',
    "System" boolean NOT NULL DEFAULT FALSE,
    "Link" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_KnowledgeBase" PRIMARY KEY ("Id")
);

CREATE TABLE "KnowledgeBasePostMarking" (
    "Id" uuid NOT NULL,
    "UserIdentityId" uuid,
    "KnowledgeBasePostId" uuid,
    "CreatedDate" timestamp without time zone,
    "MarkType" integer NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_KnowledgeBasePostMarking" PRIMARY KEY ("Id")
);

CREATE TABLE "KnowledgeBasePostRating" (
    "Id" uuid NOT NULL,
    "UserIdentityId" uuid,
    "KnowledgeBasePostId" uuid,
    "Rate" double precision,
    "IsLiked" boolean,
    "LastUpdatedDate" timestamp without time zone,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_KnowledgeBasePostRating" PRIMARY KEY ("Id")
);

CREATE TABLE "MailBoxConfiguration" (
    "Id" uuid NOT NULL,
    "Name" character varying(255),
    "SenderEmail" character varying(255),
    "SenderName" character varying(255),
    "IsOutgoingMailServerEnabled" boolean NOT NULL,
    "OutgoingMailServer" character varying(255),
    "OutgoingMailServerPort" integer NOT NULL,
    "OutgoingMailServerSecurity" integer NOT NULL,
    "OutgoingMailPreferSingleMailWithMultipleRecipients" boolean NOT NULL,
    "IsIncomingMailServerEnabled" boolean NOT NULL,
    "IncomingMailServer" character varying(255),
    "IncomingMailServerPort" integer NOT NULL,
    "IncomingMailServerSecurity" integer NOT NULL,
    "IncomingMailServerProtocol" integer NOT NULL,
    "OutgoingMailServerUsername" character varying(255),
    "OutgoingMailServerPassword" character varying(1024),
    "IncomingMailServerUsername" text,
    "IncomingMailServerPassword" text,
    "IncomingMailMarkAsReaded" boolean NOT NULL,
    "IncomingMailReadWindowHours" integer NOT NULL DEFAULT 24,
    "IncomingMailSyncInterval" integer NOT NULL DEFAULT 1,
    "AuthorizationType" integer NOT NULL,
    "OAuthConfiguration" text,
    "OAuthToken" text,
    "IssueGenerationTime" timestamp without time zone,
    "LastPop3MailIndex" integer NOT NULL,
    "IsDefault" boolean NOT NULL,
    "CreateIssuesForIncomingMails" boolean NOT NULL,
    "DoNotCreateIssueForForeignMails" boolean NOT NULL,
    "CreateIssueCommentsForIncomingMails" boolean NOT NULL,
    "IncomingMailFromFilter" text,
    "IncomingMailHeaderFilter" text,
    "IncomingMailSubjectFilter" text,
    "IncomingMailThreadingStrategy" integer NOT NULL,
    "RedirectDroppedIncomingMails" boolean NOT NULL,
    "RedirectDroppedIncomingMailsTemplateId" uuid,
    "RedirectDroppedIncomingMailsTo" text,
    "SplitMarker" text,
    "SplitMarkerLocation" integer NOT NULL,
    "RemovedById" uuid,
    "RemovedDate" timestamp without time zone,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_MailBoxConfiguration" PRIMARY KEY ("Id")
);

CREATE TABLE "PersonAbsence" (
    "Id" uuid NOT NULL,
    "PersonId" uuid NOT NULL,
    "AbsenceStart" timestamp without time zone NOT NULL,
    "AbsenceEnd" timestamp without time zone,
    "AbsenceTypeId" uuid NOT NULL,
    "SubstituteId" uuid,
    "Comment" text,
    "CreatedBy" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_PersonAbsence" PRIMARY KEY ("Id")
);

CREATE TABLE "ProductType" (
    "Id" uuid NOT NULL,
    "NameId" uuid,
    "DescriptionId" uuid,
    "AssetTypeId" uuid,
    "RequireSerialNo" boolean NOT NULL,
    "CreatedBy" text,
    "CreatedByUserId" uuid,
    "CreatedDate" timestamp without time zone NOT NULL,
    "UpdatedBy" text,
    "UpdatedByUserId" uuid,
    "UpdatedDate" timestamp without time zone NOT NULL,
    "RemovedBy" text,
    "RemovedByUserId" uuid,
    "RemovedDate" timestamp without time zone,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ProductType" PRIMARY KEY ("Id")
);

CREATE TABLE "ReportDefinition" (
    "Id" uuid NOT NULL,
    "NameOld" text,
    "NameId" uuid,
    "Description" text,
    "Module" integer NOT NULL,
    "BusinessObject" integer,
    "ChartType" integer NOT NULL,
    "DataParameters" text,
    "UserIdentityId" uuid,
    "ReportType" integer,
    "ReportDefinitionTypeId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ReportDefinition" PRIMARY KEY ("Id")
);

CREATE TABLE "TaskTemplate" (
    "Id" uuid NOT NULL,
    "Title" text,
    "TitlePlainText" text,
    "Description" text,
    "DescriptionPlainText" text,
    "BackgroundColor" text,
    "ForegroundColor" text,
    "CreatedById" uuid,
    "CreatedDate" timestamp without time zone NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_TaskTemplate" PRIMARY KEY ("Id")
);

CREATE TABLE "UserConcreteDataAccessGroup" (
    "Id" uuid NOT NULL,
    "UserConditionalDataAccessGroupId" uuid,
    "UserIdentityId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_UserConcreteDataAccessGroup" PRIMARY KEY ("Id")
);

CREATE TABLE "UserConcreteDataAccessLevel" (
    "Id" uuid NOT NULL,
    "UserConditionalGroupId" uuid,
    "UserConditionalDataAccessGroupId" uuid,
    "UserIdentityId" uuid NOT NULL,
    "Module" integer,
    "BusinessObject" integer,
    "SubObject" integer,
    "AccessLevelType" integer NOT NULL,
    "AccessGranted" text,
    "AccessDenied" text,
    "AccessLevel" integer NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_UserConcreteDataAccessLevel" PRIMARY KEY ("Id")
);

CREATE TABLE "UserConcreteGroup" (
    "Id" uuid NOT NULL,
    "UserConditionalGroupId" uuid,
    "UserIdentityId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_UserConcreteGroup" PRIMARY KEY ("Id")
);

CREATE TABLE "UserIdentityRole" (
    "RoleId" uuid NOT NULL,
    "UserIdentityId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_UserIdentityRole" PRIMARY KEY ("UserIdentityId", "RoleId")
);

CREATE TABLE "UserLogin" (
    "Id" uuid NOT NULL,
    "PasswordEncryptionMethod" integer NOT NULL,
    "ProviderName" text,
    "Username" text,
    "EmailAddress" text,
    "PasswordHash" text,
    "PasswordSalt" text,
    "ProviderKey" text,
    "SecretKey2FA" text,
    "DirectoryServiceDn" text,
    "DirectoryServiceDisabled" boolean,
    "DirectoryServiceObjectId" text,
    "ExternalKey" text,
    "DefaultUserIdentityId" uuid,
    "DomainControllerId" uuid,
    "DatabaseConnectionId" uuid,
    "Disabled" boolean NOT NULL,
    "Enable2FAuth" boolean NOT NULL,
    "IsPasswordAutomaticallyGenerated" boolean NOT NULL,
    "LastLoginDate" timestamp without time zone,
    "RemovedDate" timestamp without time zone,
    "RemovedById" uuid,
    "CreatedDate" timestamp without time zone,
    "UpdatedDate" timestamp without time zone,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_UserLogin" PRIMARY KEY ("Id")
);

CREATE TABLE "Warehouse" (
    "Id" uuid NOT NULL,
    "NameId" uuid,
    "DescriptionId" uuid,
    "Code" text,
    "IsDefault" boolean NOT NULL,
    "CreatedBy" text,
    "CreatedByUserId" uuid,
    "CreatedDate" timestamp without time zone NOT NULL,
    "UpdatedBy" text,
    "UpdatedByUserId" uuid,
    "UpdatedDate" timestamp without time zone NOT NULL,
    "RemovedBy" text,
    "RemovedByUserId" uuid,
    "RemovedDate" timestamp without time zone,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_Warehouse" PRIMARY KEY ("Id")
);

CREATE TABLE "IssueCommentTemplateCondition" (
    "Id" uuid NOT NULL,
    "Name" text,
    "ConditionType" integer,
    "Operator" text,
    "LeftOperandValue" text,
    "RightOperandValue" text,
    "IssueCommentTemplateId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_IssueCommentTemplateCondition" PRIMARY KEY ("Id")
);

CREATE TABLE "FormAttributeTab" (
    "Id" uuid NOT NULL,
    "FormId" uuid NOT NULL,
    "LabelId" uuid,
    "OrderIndex" integer,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_FormAttributeTab" PRIMARY KEY ("Id")
);

CREATE TABLE "FormDefinitionCondition" (
    "Id" uuid NOT NULL,
    "Name" text,
    "ConditionType" integer,
    "Operator" text,
    "LeftOperandValue" text,
    "RightOperandValue" text,
    "FormDefinitionId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_FormDefinitionCondition" PRIMARY KEY ("Id")
);

CREATE TABLE "IssueFormDefinition" (
    "Id" uuid NOT NULL,
    "IssueTypeId" uuid NOT NULL,
    "IssueCageoryId" uuid NOT NULL,
    "FormDefinitionId" uuid NOT NULL,
    "Agent" boolean NOT NULL,
    "User" boolean NOT NULL,
    "IssueCategoryId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_IssueFormDefinition" PRIMARY KEY ("Id")
);

CREATE TABLE "WorkflowForm" (
    "Id" uuid NOT NULL,
    "FormDefinitionId" uuid NOT NULL,
    "Parameters" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_WorkflowForm" PRIMARY KEY ("Id")
);

CREATE TABLE "KnowledgeBaseCategory" (
    "Id" uuid NOT NULL,
    "NameOld" character varying(255),
    "NameId" uuid,
    "DescriptionOld" character varying(512),
    "DescriptionId" uuid,
    "ParentId" uuid,
    "KnowledgeBaseId" uuid NOT NULL,
    "System" boolean NOT NULL DEFAULT FALSE,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_KnowledgeBaseCategory" PRIMARY KEY ("Id")
);

CREATE TABLE "Product" (
    "Id" uuid NOT NULL,
    "ProductTypeId" uuid NOT NULL,
    "Identifier" text,
    "CollectionType" integer NOT NULL,
    "NameId" uuid,
    "DescriptionId" uuid,
    "Status" integer NOT NULL,
    "ImageFileResourceId" uuid,
    "NetPrice" numeric NOT NULL,
    "GrossPrice" numeric NOT NULL,
    "VATRate" integer NOT NULL,
    "Vendor" text,
    "Model" text,
    "Unit" integer NOT NULL,
    "TaskTemplateDefinitionId" uuid,
    "CreatedBy" text,
    "CreatedByUserId" uuid,
    "CreatedDate" timestamp without time zone NOT NULL,
    "UpdatedBy" text,
    "UpdatedByUserId" uuid,
    "UpdatedDate" timestamp without time zone NOT NULL,
    "RemovedBy" text,
    "RemovedByUserId" uuid,
    "RemovedDate" timestamp without time zone,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_Product" PRIMARY KEY ("Id")
);

CREATE TABLE "UserIdentityLogin" (
    "Id" uuid NOT NULL,
    "UserIdentityId" uuid NOT NULL,
    "UserLoginId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_UserIdentityLogin" PRIMARY KEY ("Id")
);

CREATE TABLE "WarehouseInventoryLocation" (
    "Id" uuid NOT NULL,
    "WarehouseId" uuid NOT NULL,
    "Code" text,
    "Name" text,
    "ParentId" uuid,
    "ChildCount" integer NOT NULL,
    "CreatedBy" text,
    "CreatedByUserId" uuid,
    "CreatedDate" timestamp without time zone NOT NULL,
    "UpdatedBy" text,
    "UpdatedByUserId" uuid,
    "UpdatedDate" timestamp without time zone NOT NULL,
    "RemovedBy" text,
    "RemovedByUserId" uuid,
    "RemovedDate" timestamp without time zone,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_WarehouseInventoryLocation" PRIMARY KEY ("Id")
);

CREATE TABLE "FormAttribute" (
    "Id" uuid NOT NULL,
    "FormId" uuid NOT NULL,
    "AttributeId" uuid NOT NULL,
    "ParentId" uuid,
    "FormAttributeTabId" uuid,
    "AttributeRequired" integer NOT NULL,
    "LayoutOrderIndex" integer NOT NULL,
    "LayoutSectionNumber" integer NOT NULL,
    "DefaultValue" text,
    "DataFilter" text,
    "Label" text,
    "ControlOptions" text,
    "SelectViewDefinitionId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_FormAttribute" PRIMARY KEY ("Id")
);

CREATE TABLE "WorkflowNode" (
    "Id" uuid NOT NULL,
    "Name" text,
    "Description" text,
    "StageId" uuid,
    "StageActionId" uuid,
    "ApprovalId" uuid,
    "ConditionId" uuid,
    "RuleActionId" uuid,
    "FormId" uuid,
    "WorkflowId" uuid,
    "X" double precision,
    "Y" double precision,
    "RemovedDate" timestamp without time zone,
    "RemovedById" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_WorkflowNode" PRIMARY KEY ("Id")
);

CREATE TABLE "IssueCategoryRelation" (
    "Id" uuid NOT NULL,
    "IssueCategoryId" uuid NOT NULL,
    "KnowledgeBaseId" uuid,
    "KnowledgeBaseCategoryId" uuid,
    "KnowledgeBasePostId" uuid,
    "IssuePriorityId" uuid,
    "IssueStatusId" uuid,
    "TagId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_IssueCategoryRelation" PRIMARY KEY ("Id")
);

CREATE TABLE "KnowledgeBasePostRelation" (
    "Id" uuid NOT NULL,
    "KnowledgeBasePostId" uuid,
    "KnowledgeBaseId" uuid,
    "KnowledgeBaseCategoryId" uuid,
    "FileAttachmentId" uuid,
    "PersonId" uuid,
    "KnowledgeBasePostRelationContextId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_KnowledgeBasePostRelation" PRIMARY KEY ("Id")
);

CREATE TABLE "WarehouseInventory" (
    "Id" uuid NOT NULL,
    "WarehouseId" uuid NOT NULL,
    "ProductId" uuid NOT NULL,
    "QuantityOnHand" numeric NOT NULL,
    "QuantityReserved" numeric NOT NULL,
    "QuantityAvailable" numeric NOT NULL,
    "VATRate" integer NOT NULL,
    "Unit" integer NOT NULL,
    "NetPrice" numeric NOT NULL,
    "GrossPrice" numeric NOT NULL,
    "NetValue" numeric NOT NULL,
    "GrossValue" numeric NOT NULL,
    "SerialNumbers" text,
    "CreatedBy" text,
    "CreatedByUserId" uuid,
    "CreatedDate" timestamp without time zone NOT NULL,
    "UpdatedBy" text,
    "UpdatedByUserId" uuid,
    "UpdatedDate" timestamp without time zone NOT NULL,
    "RemovedBy" text,
    "RemovedByUserId" uuid,
    "RemovedDate" timestamp without time zone,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_WarehouseInventory" PRIMARY KEY ("Id")
);

CREATE TABLE "FormAttributeCondition" (
    "Id" uuid NOT NULL,
    "Name" text,
    "ConditionType" integer,
    "Operator" text,
    "LeftOperandValue" text,
    "LeftOperandAttributeId" uuid,
    "RightOperandValue" text,
    "FormAttributeId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_FormAttributeCondition" PRIMARY KEY ("Id")
);

CREATE TABLE "WorkflowNodeConnection" (
    "Id" uuid NOT NULL,
    "ChildNodeId" uuid NOT NULL,
    "ParentNodeId" uuid NOT NULL,
    "OnTrue" boolean NOT NULL,
    "OnFalse" boolean NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_WorkflowNodeConnection" PRIMARY KEY ("Id")
);

CREATE TABLE "WarehouseInventoryHistory" (
    "Id" uuid NOT NULL,
    "WarehouseId" uuid NOT NULL,
    "ProductId" uuid NOT NULL,
    "WarehouseInventoryId" uuid,
    "QuantityOnHand" numeric NOT NULL,
    "QuantityReserved" numeric NOT NULL,
    "QuantityAvailable" numeric NOT NULL,
    "VATRate" integer NOT NULL,
    "Unit" integer NOT NULL,
    "NetPrice" numeric NOT NULL,
    "GrossPrice" numeric NOT NULL,
    "NetValue" numeric NOT NULL,
    "GrossValue" numeric NOT NULL,
    "SerialNumbers" text,
    "CreatedBy" text,
    "CreatedByUserId" uuid,
    "CreatedDate" timestamp without time zone NOT NULL,
    "UpdatedBy" text,
    "UpdatedByUserId" uuid,
    "UpdatedDate" timestamp without time zone NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_WarehouseInventoryHistory" PRIMARY KEY ("Id")
);

CREATE TABLE "WarehouseInventoryRelation" (
    "Id" uuid NOT NULL,
    "WarehouseInventoryId" uuid NOT NULL,
    "WarehouseInventoryLocationId" uuid,
    "QuantityOnHand" numeric NOT NULL,
    "QuantityReserved" numeric NOT NULL,
    "QuantityAvailable" numeric NOT NULL,
    "VATRate" integer NOT NULL,
    "Unit" integer NOT NULL,
    "NetPrice" numeric NOT NULL,
    "GrossPrice" numeric NOT NULL,
    "NetValue" numeric NOT NULL,
    "GrossValue" numeric NOT NULL,
    "SerialNumbers" text,
    "CreatedBy" text,
    "CreatedByUserId" uuid,
    "CreatedDate" timestamp without time zone NOT NULL,
    "UpdatedBy" text,
    "UpdatedByUserId" uuid,
    "UpdatedDate" timestamp without time zone NOT NULL,
    "RemovedBy" text,
    "RemovedByUserId" uuid,
    "RemovedDate" timestamp without time zone,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_WarehouseInventoryRelation" PRIMARY KEY ("Id")
);

CREATE TABLE "Issue" (
    "Id" uuid NOT NULL,
    "IsTemplate" boolean NOT NULL DEFAULT FALSE,
    "CommunicationChannelId" uuid,
    "IssueTypeId" uuid,
    "IssueCategoryId" uuid,
    "IssueImpactId" uuid,
    "IssueUrgencyId" uuid,
    "IssuePriorityId" uuid,
    "JiraIssuePriorityId" uuid,
    "IssueStatusId" uuid,
    "JiraIssueStatusId" uuid,
    "Number" character varying(255),
    "ChangeNumber" character varying(255),
    "Subject" character varying(512),
    "Description" text,
    "DescriptionPlainText" text,
    "CreatedDate" timestamp without time zone,
    "UpdatedDate" timestamp without time zone NOT NULL,
    "DueDate" timestamp without time zone,
    "SuspendedToDate" timestamp without time zone,
    "ClosedDate" timestamp without time zone,
    "ResumedDate" timestamp without time zone,
    "ReporterId" uuid,
    "AuthorAgentId" uuid,
    "AuthorId" uuid,
    "ResumedById" uuid,
    "ReporterOrganizationId" uuid,
    "AuthorOrganizationId" uuid,
    "AssigneeGroupId" uuid,
    "ObserverGroupId" uuid,
    "MailBoxConfigurationId" uuid,
    "EmailId" text,
    "RemovedById" uuid,
    "RemovedDate" timestamp without time zone,
    "CreatingRuleId" uuid,
    "ConfirmedBy" uuid,
    "ConfirmationDate" timestamp without time zone,
    "ConfirmationType" integer,
    "ReporterOrganizationalStructureId" uuid,
    "ReporterLocationStructureId" uuid,
    "ReporterDepartment" character varying(255),
    "ReporterLocation" character varying(255),
    "ReporterCompany" character varying(255),
    "ReporterCostCenter" character varying(255),
    "ReporterJobTitle" character varying(255),
    "AuthorOrganizationalStructureId" uuid,
    "AuthorLocationStructureId" uuid,
    "AuthorDepartment" text,
    "AuthorLocation" text,
    "AuthorCompany" text,
    "AuthorCostCenter" text,
    "AuthorJobTitle" character varying(255),
    "ServiceRecipientId" uuid,
    "ServiceRecipientOrganizationalStructureId" uuid,
    "ServiceRecipientLocationStructureId" uuid,
    "AuthorIPAddress" text,
    "AutoNumber" integer NOT NULL,
    "AutoChangeNumber" integer NOT NULL,
    "LastCommentUserIdentityId" uuid,
    "LastCommentDate" timestamp without time zone,
    "WorkflowId" uuid,
    "WorkflowStageId" uuid,
    "WorkflowFormId" uuid,
    "IsQuestionnaireFill" boolean NOT NULL DEFAULT FALSE,
    "AuthorEmail" text,
    "ReporterEmail" character varying(255),
    "ReporterPhoneNumber" character varying(255),
    "IssueReservationTo" timestamp without time zone,
    "IssueReservationFrom" timestamp without time zone,
    "IssueReservationDate" timestamp without time zone,
    "IssueAllDayReservation" boolean NOT NULL,
    "RecipientEmail" character varying(4096),
    "RecipientMails" character varying(4096),
    "RecipientMailsCc" character varying(4096),
    "RecipientMailsBcc" character varying(4096),
    "ExternalKey" character varying(255),
    "ExternalKeyTemporary" character varying(255),
    "JiraIssueId" character varying(255),
    "ReporterUserGroupId" uuid,
    "UnconfirmedById" uuid,
    "UnconfirmedDate" timestamp without time zone,
    "JiraTransferredById" uuid,
    "JiraProjectId" uuid,
    "PlannedChangeDate" timestamp without time zone,
    "ArchivedDate" timestamp without time zone,
    "Stamp" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_Issue" PRIMARY KEY ("Id")
);

CREATE TABLE "IssueAttributeValue" (
    "Id" uuid NOT NULL,
    "DataType" integer NOT NULL,
    "BitValue" boolean,
    "DateTimeValue" timestamp without time zone,
    "NumericValue" double precision,
    "DecimalValue" numeric,
    "StringValue" text,
    "DictionaryValueId" uuid,
    "ParentId" uuid NOT NULL,
    "DefinitionId" uuid NOT NULL,
    "OrderIndex" integer NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_IssueAttributeValue" PRIMARY KEY ("Id")
);

CREATE TABLE "IssueComments" (
    "Id" uuid NOT NULL,
    "Content" text,
    "ContentPlainText" text,
    "CreatedDate" timestamp without time zone NOT NULL,
    "IssueId" uuid NOT NULL,
    "UserIdentityId" uuid,
    "AuthorEmail" text,
    "EmailId" text,
    "IsInternalEntry" boolean NOT NULL,
    "IssueStatusId" uuid,
    "IssuePriorityId" uuid,
    "IssueCommentTypeId" uuid,
    "RecipientMails" text,
    "RecipientMailsCc" text,
    "RecipientMailsBcc" text,
    "RecipientMailSubject" text,
    "JiraCommentId" text,
    "MailBoxConfigurationId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_IssueComments" PRIMARY KEY ("Id")
);

CREATE TABLE "IssueHistory" (
    "Id" uuid NOT NULL,
    "HistoryType" integer NOT NULL,
    "IssueId" uuid NOT NULL,
    "AttributeDefinitionId" uuid,
    "OldValueText" text,
    "NewValueText" text,
    "OldValueId" uuid,
    "NewValueId" uuid,
    "CreatedDate" timestamp without time zone,
    "RemovedDate" timestamp without time zone,
    "ModifiedAt" timestamp without time zone,
    "CreatedById" uuid,
    "RemovedById" uuid,
    "ModifiedById" uuid,
    "RuleDefinitionId" uuid,
    "RuleDefinitionName" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_IssueHistory" PRIMARY KEY ("Id")
);

CREATE TABLE "IssueHttpRequestHistory" (
    "Id" uuid NOT NULL,
    "IssueId" uuid NOT NULL,
    "Request" text,
    "Response" text,
    "ExecutedDate" timestamp without time zone NOT NULL,
    "RuleDefinitionId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_IssueHttpRequestHistory" PRIMARY KEY ("Id")
);

CREATE TABLE "IssuePreview" (
    "Id" uuid NOT NULL,
    "IssueId" uuid NOT NULL,
    "LastPreview" timestamp without time zone NOT NULL,
    "UserIdentityId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_IssuePreview" PRIMARY KEY ("Id")
);

CREATE TABLE "IssueSLA" (
    "Id" uuid NOT NULL,
    "SLAStatus" integer NOT NULL DEFAULT 0,
    "StartDate" timestamp without time zone NOT NULL,
    "StopDate" timestamp without time zone,
    "DueDate" timestamp without time zone,
    "DurationInSeconds" integer NOT NULL,
    "ElapsedTimeInSeconds" integer NOT NULL,
    "RemainingTime" bigint,
    "IssueId" uuid NOT NULL,
    "SLADefinitionId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_IssueSLA" PRIMARY KEY ("Id")
);

CREATE TABLE "IssueSolution" (
    "Id" uuid NOT NULL,
    "IssueId" uuid,
    "KnowledgeBasePostId" uuid,
    "CreatedDate" timestamp without time zone,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_IssueSolution" PRIMARY KEY ("Id")
);

CREATE TABLE "IssueStatusAggregationTime" (
    "Id" uuid NOT NULL,
    "IssueId" uuid NOT NULL,
    "IssueStatusId" uuid NOT NULL,
    "TimeInSeconds" integer NOT NULL,
    "LastAggregationTime" timestamp without time zone,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_IssueStatusAggregationTime" PRIMARY KEY ("Id")
);

CREATE TABLE "IssueTags" (
    "Id" uuid NOT NULL,
    "IssueId" uuid NOT NULL,
    "TagId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_IssueTags" PRIMARY KEY ("Id")
);

CREATE TABLE "IssueTemplate" (
    "Id" uuid NOT NULL,
    "Name" text,
    "Description" text,
    "IssueId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_IssueTemplate" PRIMARY KEY ("Id")
);

CREATE TABLE "IssueUserAccess" (
    "Id" uuid NOT NULL,
    "IssueId" uuid NOT NULL,
    "UserId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_IssueUserAccess" PRIMARY KEY ("Id")
);

CREATE TABLE "IssueUserAccessQueue" (
    "Id" uuid NOT NULL,
    "IssueId" uuid,
    "UserId" uuid,
    "Status" integer NOT NULL,
    "CreatedDate" timestamp without time zone NOT NULL,
    "ExecutedDate" timestamp without time zone,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_IssueUserAccessQueue" PRIMARY KEY ("Id")
);

CREATE TABLE "IssueWorkflowForm" (
    "Id" uuid NOT NULL,
    "IssueId" uuid,
    "WorkflowFormId" uuid,
    "WorkflowStageId" uuid,
    "FillingDate" timestamp without time zone,
    "CreatedDate" timestamp without time zone NOT NULL,
    "CanceledDate" timestamp without time zone,
    "ToBeFillById" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_IssueWorkflowForm" PRIMARY KEY ("Id")
);

CREATE TABLE "IssueWorkLogs" (
    "Id" uuid NOT NULL,
    "PersonId" uuid,
    "IssueId" uuid NOT NULL,
    "CreatedAt" timestamp without time zone NOT NULL,
    "WorkDate" timestamp without time zone NOT NULL,
    "WorkStop" timestamp without time zone,
    "WorkTime" integer NOT NULL,
    "WorkTimeToBilling" integer NOT NULL,
    "WorklogTypeId" uuid,
    "RedmineIssueId" text,
    "RedmineTimeEntryId" text,
    "Description" text,
    "DralaDexId" uuid NOT NULL,
    "WorkTimeToBillingMultiplier" numeric NOT NULL DEFAULT 0.0,
    CONSTRAINT "PK_IssueWorkLogs" PRIMARY KEY ("Id")
);

CREATE TABLE "ProtocolRelation" (
    "Id" uuid NOT NULL,
    "Parameters" text,
    "PersonId" uuid,
    "AssetId" uuid,
    "IssueId" uuid,
    "FileId" uuid NOT NULL,
    "ProtocolDefinitionId" uuid NOT NULL,
    "CreatedDate" timestamp without time zone NOT NULL,
    "ConfirmationById" uuid,
    "ConfirmationDate" timestamp without time zone,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ProtocolRelation" PRIMARY KEY ("Id")
);

CREATE TABLE "WarehouseDocument" (
    "Id" uuid NOT NULL,
    "WarehouseId" uuid NOT NULL,
    "Type" integer NOT NULL,
    "Number" text,
    "Description" text,
    "Status" integer NOT NULL,
    "SupplierId" uuid,
    "DelivererId" uuid,
    "RecipientId" uuid,
    "IssueId" uuid,
    "DocumentDate" timestamp without time zone NOT NULL,
    "InvoiceDate" timestamp without time zone,
    "InvoiceNo" text,
    "ItemCount" integer NOT NULL,
    "TargetWarehouseId" uuid,
    "NetValue" numeric NOT NULL,
    "GrossValue" numeric NOT NULL,
    "CreatedBy" text,
    "CreatedByUserId" uuid,
    "CreatedDate" timestamp without time zone NOT NULL,
    "ApprovedBy" text,
    "ApprovedByUserId" uuid,
    "ApprovedDate" timestamp without time zone NOT NULL,
    "UpdatedBy" text,
    "UpdatedByUserId" uuid,
    "UpdatedDate" timestamp without time zone NOT NULL,
    "RemovedBy" text,
    "RemovedByUserId" uuid,
    "RemovedDate" timestamp without time zone,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_WarehouseDocument" PRIMARY KEY ("Id")
);

CREATE TABLE "WorkflowConditionCheckQueue" (
    "Id" uuid NOT NULL,
    "Status" integer NOT NULL,
    "CheckUntilTrue" boolean NOT NULL,
    "CheckUntilFalse" boolean NOT NULL,
    "LastCheckResult" boolean,
    "CreatedDate" timestamp without time zone NOT NULL,
    "LastCheckDate" timestamp without time zone,
    "IssueId" uuid,
    "WorkflowConditionId" uuid,
    "WorkflowNodeId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_WorkflowConditionCheckQueue" PRIMARY KEY ("Id")
);

CREATE TABLE "WorkflowHistory" (
    "Id" uuid NOT NULL,
    "CreatedDate" timestamp without time zone NOT NULL,
    "NodeResult" boolean,
    "StageId" uuid NOT NULL,
    "StageActionId" uuid,
    "NodeId" uuid,
    "PreviousNodeId" uuid,
    "ApprovedOrRejectedById" uuid,
    "WorkflowId" uuid NOT NULL,
    "IssueId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_WorkflowHistory" PRIMARY KEY ("Id")
);

CREATE TABLE "IssueApproval" (
    "Id" uuid NOT NULL,
    "ApprovalResult" boolean,
    "ApprovedOrRejectedDate" timestamp without time zone,
    "CreatedDate" timestamp without time zone NOT NULL,
    "CanceledDate" timestamp without time zone,
    "RemovedDate" timestamp without time zone,
    "CancelOthersPendingAfterApproveOrReject" boolean NOT NULL,
    "ApprovalById" uuid NOT NULL,
    "IssueId" uuid,
    "IssueCommentId" uuid,
    "WorkflowApprovalId" uuid,
    "WorkflowStageId" uuid,
    "SecurityTokenId" uuid,
    "AcceptanceFormId" uuid,
    "RejectionFormId" uuid,
    "CreatedByUserId" uuid,
    "WorkflowNodeApprovalIterationNumber" integer NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_IssueApproval" PRIMARY KEY ("Id")
);

CREATE TABLE "IssueCommentAttachments" (
    "Id" uuid NOT NULL,
    "IssueCommentId" uuid NOT NULL,
    "FileResourceId" uuid NOT NULL,
    "ContentAttachment" boolean NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_IssueCommentAttachments" PRIMARY KEY ("Id")
);

CREATE TABLE "IssueCommentMentions" (
    "Id" uuid NOT NULL,
    "IssueCommentId" uuid NOT NULL,
    "PersonId" uuid NOT NULL,
    "CreatedDate" timestamp without time zone NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_IssueCommentMentions" PRIMARY KEY ("Id")
);

CREATE TABLE "IssueSLAHistory" (
    "Id" uuid NOT NULL,
    "SLAStatus" integer NOT NULL,
    "CreatedDate" timestamp without time zone NOT NULL,
    "IssueSLAId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_IssueSLAHistory" PRIMARY KEY ("Id")
);

CREATE TABLE "WarehouseDocumentItem" (
    "Id" uuid NOT NULL,
    "WarehouseDocumentId" uuid NOT NULL,
    "DocumentPositionNumber" integer NOT NULL,
    "ProductId" uuid NOT NULL,
    "Quantity" numeric NOT NULL,
    "VATRate" integer NOT NULL,
    "Unit" integer NOT NULL,
    "NetPrice" numeric NOT NULL,
    "GrossPrice" numeric NOT NULL,
    "NetValue" numeric NOT NULL,
    "GrossValue" numeric NOT NULL,
    "SerialNumbers" text,
    "WarehouseInventoryId" uuid,
    "WarehouseInventoryLocationId" uuid,
    "TargetWarehouseInventoryLocationId" uuid,
    "CreatedBy" text,
    "CreatedByUserId" uuid,
    "CreatedDate" timestamp without time zone NOT NULL,
    "UpdatedBy" text,
    "UpdatedByUserId" uuid,
    "UpdatedDate" timestamp without time zone NOT NULL,
    "RemovedBy" text,
    "RemovedByUserId" uuid,
    "RemovedDate" timestamp without time zone,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_WarehouseDocumentItem" PRIMARY KEY ("Id")
);

CREATE TABLE "WarehouseInventoryMovement" (
    "Id" uuid NOT NULL,
    "WarehouseId" uuid NOT NULL,
    "ProductId" uuid NOT NULL,
    "WarehouseDocumentItemId" uuid,
    "QuantityIncoming" numeric NOT NULL,
    "QuantityOutgoing" numeric NOT NULL,
    "QuantityAvailable" numeric NOT NULL,
    "Type" integer NOT NULL,
    "VATRate" integer NOT NULL,
    "Unit" integer NOT NULL,
    "NetPrice" numeric NOT NULL,
    "GrossPrice" numeric NOT NULL,
    "NetValue" numeric NOT NULL,
    "GrossValue" numeric NOT NULL,
    "SerialNumbersIncoming" text,
    "SerialNumbersOutgoing" text,
    "CreatedBy" text,
    "CreatedByUserId" uuid,
    "CreatedDate" timestamp without time zone NOT NULL,
    "UpdatedBy" text,
    "UpdatedByUserId" uuid,
    "UpdatedDate" timestamp without time zone NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_WarehouseInventoryMovement" PRIMARY KEY ("Id")
);

CREATE TABLE "IssueApprovalRelation" (
    "Id" uuid NOT NULL,
    "IssueRelationId" uuid NOT NULL,
    "IssueApprovalId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_IssueApprovalRelation" PRIMARY KEY ("Id")
);

CREATE TABLE "IssueAssigneePersonAggregateTime" (
    "Id" uuid NOT NULL,
    "IssueId" uuid NOT NULL,
    "AssigneeGroupId" uuid,
    "AssigneePersonId" uuid,
    "TimeInSeconds" integer NOT NULL,
    "SLATimeInSeconds" integer NOT NULL,
    "LastAggregationTime" timestamp without time zone,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_IssueAssigneePersonAggregateTime" PRIMARY KEY ("Id")
);

CREATE TABLE "IssueRelation" (
    "Id" uuid NOT NULL,
    "IssueId" uuid,
    "ParentIssueId" uuid,
    "OrganizationId" uuid,
    "PersonId" uuid,
    "ContactId" uuid,
    "ProjectId" uuid,
    "CostCenterId" uuid,
    "DocumentId" uuid,
    "AssetId" uuid,
    "ConfigurationItemId" uuid,
    "ServiceCatalogItemId" uuid,
    "IssueRelationContextId" uuid,
    "FileAttachmentId" uuid,
    "TaskId" uuid,
    "CreatedDate" timestamp without time zone,
    "AttributeId" uuid,
    "ProductId" uuid,
    "WarehouseDocumentId" uuid,
    "OrganizationalStructureId" uuid,
    "LocationStructureId" uuid,
    "EmailAddress" text,
    "ExistingAccessPermissionRelation" boolean NOT NULL,
    "AbsentPersonId" uuid,
    "KnowledgeBasePostId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_IssueRelation" PRIMARY KEY ("Id")
);

CREATE TABLE "IssueRelationAttributeValue" (
    "Id" uuid NOT NULL,
    "DataType" integer NOT NULL,
    "BitValue" boolean,
    "DateTimeValue" timestamp without time zone,
    "NumericValue" double precision,
    "DecimalValue" numeric,
    "StringValue" text,
    "DictionaryValueId" uuid,
    "ParentId" uuid NOT NULL,
    "DefinitionId" uuid NOT NULL,
    "OrderIndex" integer NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_IssueRelationAttributeValue" PRIMARY KEY ("Id")
);

CREATE TABLE "IssueWorkflowStageAction" (
    "Id" uuid NOT NULL,
    "ProcessingDate" timestamp without time zone,
    "ProcessedByPersonId" uuid,
    "CreatedDate" timestamp without time zone NOT NULL,
    "CanceledDate" timestamp without time zone,
    "ToBeProcessById" uuid,
    "ToBeProcessByAnyMemberOfUserGroupId" uuid,
    "ToBeProcessByAnyAgent" boolean NOT NULL,
    "IssueId" uuid,
    "WorkflowStageActionId" uuid,
    "WorkflowStageId" uuid,
    "CreatedBy" text,
    "CreatedByUserId" uuid,
    "UpdatedBy" text,
    "UpdatedByUserId" uuid,
    "UpdatedDate" timestamp without time zone NOT NULL,
    "RemovedBy" text,
    "RemovedByUserId" uuid,
    "RemovedDate" timestamp without time zone,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_IssueWorkflowStageAction" PRIMARY KEY ("Id")
);

CREATE TABLE "LicenseInventory" (
    "Id" uuid NOT NULL,
    "Name" character varying(255),
    "LicenseTypeId" uuid,
    "LicenseKind" integer NOT NULL,
    "SoftwareProductId" uuid,
    "OrganizationId" uuid,
    "OrganizationalStructureId" uuid,
    "LocationStructureId" uuid,
    "Location" character varying(255),
    "PurchaseDate" timestamp without time zone,
    "ExpiryDate" timestamp without time zone,
    "SupportDate" timestamp without time zone,
    "Vendor" character varying(255),
    "DistributorOrganizationId" uuid,
    "SerialNo" character varying(255),
    "InventoryNo" character varying(255),
    "InvoiceNo" character varying(255),
    "NetUnitPrice" real,
    "PurchaseVAT" real,
    "GrossUnitPrice" real,
    "QuantityPerUsers" integer NOT NULL,
    "QuantityPerComputers" integer NOT NULL,
    "QuantityNetwork" integer NOT NULL,
    "QuantityPerUsersInUse" integer NOT NULL,
    "QuantityPerComputersInUse" integer NOT NULL,
    "Description" character varying(2048),
    "RemovedDate" timestamp without time zone,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_LicenseInventory" PRIMARY KEY ("Id")
);

CREATE TABLE "LicenseInventoryKey" (
    "Id" uuid NOT NULL,
    "Key" text,
    "Description" text,
    "AccountProvider" integer,
    "CardKey" text,
    "ActivationDate" timestamp without time zone,
    "CompanyName" text,
    "UserPassword" text,
    "UserEmail" text,
    "UserFirstName" text,
    "UserLastName" text,
    "UserName" text,
    "UserBirthDate" timestamp without time zone,
    "UserPhone" text,
    "LicenseInventoryId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_LicenseInventoryKey" PRIMARY KEY ("Id")
);

CREATE TABLE "LocationStructure" (
    "Id" uuid NOT NULL,
    "Name" character varying(255) NOT NULL,
    "Description" character varying(255),
    "FullPathName" text,
    "OrganizationId" uuid NOT NULL,
    "ParentId" uuid,
    "ManagedById" uuid,
    "ManagedByUserGroupId" uuid,
    "RemovedDate" timestamp without time zone,
    "RemovedById" uuid,
    "AddressCity" character varying(255),
    "AddressStreet" character varying(255),
    "AddressZipCode" character varying(255),
    "PhoneNumbers" character varying(255),
    "TerritorialCode" character varying(255),
    "LocationStructureTypeId" uuid,
    "AgentConfigurationGroupId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_LocationStructure" PRIMARY KEY ("Id")
);

CREATE TABLE "LocationStructureAttributeValue" (
    "Id" uuid NOT NULL,
    "DataType" integer NOT NULL,
    "BitValue" boolean,
    "DateTimeValue" timestamp without time zone,
    "NumericValue" double precision,
    "DecimalValue" numeric,
    "StringValue" text,
    "DictionaryValueId" uuid,
    "ParentId" uuid NOT NULL,
    "DefinitionId" uuid NOT NULL,
    "OrderIndex" integer NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_LocationStructureAttributeValue" PRIMARY KEY ("Id")
);

CREATE TABLE "PhysicalInventoryRelation" (
    "Id" uuid NOT NULL,
    "PhysicalInventoryId" uuid NOT NULL,
    "LocationStructureId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_PhysicalInventoryRelation" PRIMARY KEY ("Id")
);

CREATE TABLE "PhysicalInventorySheetHeader" (
    "Id" uuid NOT NULL,
    "SheetNumber" text,
    "InventoryStart" timestamp without time zone NOT NULL,
    "InventoryEnd" timestamp without time zone,
    "LocationStructureId" uuid NOT NULL,
    "PhysicalInventoryId" uuid NOT NULL,
    "PhysicalInventoryTeamDefinitionId" uuid,
    "WorkerId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_PhysicalInventorySheetHeader" PRIMARY KEY ("Id")
);

CREATE TABLE "PhysicalInventorySheetItem" (
    "Id" uuid NOT NULL,
    "AssetName" text,
    "AssetInventoryNo" text,
    "AssetId" uuid,
    "AssetTypeId" uuid,
    "AssetLocationStructureId" uuid,
    "PhysicalInventorySheetHeaderId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_PhysicalInventorySheetItem" PRIMARY KEY ("Id")
);

CREATE TABLE "OrganizationalStructure" (
    "Id" uuid NOT NULL,
    "DirectoryServiceDn" character varying(4000),
    "DirectoryServiceObjectId" character varying(255),
    "DomainControllerId" uuid,
    "Name" character varying(255) NOT NULL,
    "Description" character varying(255),
    "FullPathName" character varying(4000),
    "OrganizationId" uuid NOT NULL,
    "ParentId" uuid,
    "ManagedById" uuid,
    "ManagedByUserGroupId" uuid,
    "AgentConfigurationGroupId" uuid,
    "IdentificationNumber" character varying(255),
    "RemovedDate" timestamp without time zone,
    "RemovedById" uuid,
    "Disabled" boolean NOT NULL DEFAULT FALSE,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_OrganizationalStructure" PRIMARY KEY ("Id")
);

CREATE TABLE "UserGroup" (
    "Id" uuid NOT NULL,
    "GroupType" integer NOT NULL,
    "Name" character varying(255),
    "Description" character varying(1024),
    "DomainControllerId" uuid,
    "DirectoryServiceDn" character varying(4000),
    "DirectoryServiceObjectId" character varying(255),
    "EmailAddress" character varying(255),
    "DisplayName" character varying(255),
    "OrganizationalStructureId" uuid,
    "DefaultRoleId" uuid,
    "ManagedByPersonId" uuid,
    "ManagedByUserGroupId" uuid,
    "RemovedDate" timestamp without time zone,
    "RemovedById" uuid,
    "DisplayValue" character varying(255),
    "Disabled" boolean NOT NULL,
    "Hidden" boolean NOT NULL,
    "DisabledDate" timestamp without time zone,
    "DralaDexId" uuid NOT NULL,
    "WorkTimeToBillingMultiplier" numeric NOT NULL DEFAULT 0.0,
    CONSTRAINT "PK_UserGroup" PRIMARY KEY ("Id")
);

CREATE TABLE "OrganizationalStructureRelation" (
    "Id" uuid NOT NULL,
    "OrganizationalStructureId" uuid,
    "UserGroupId" uuid,
    "CreatedDate" timestamp without time zone,
    "OrganizationalStructureRelationContextId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_OrganizationalStructureRelation" PRIMARY KEY ("Id")
);

CREATE TABLE "OrganizationPerson" (
    "Id" uuid NOT NULL,
    "OrganizationId" uuid,
    "OrganizationalStructureId" uuid,
    "LocationStructureId" uuid,
    "PersonId" uuid,
    "ManagerId" uuid,
    "JobTitle" text,
    "Department" text,
    "Location" text,
    "Company" text,
    "CostCenter" text,
    "ManagerGroupId" uuid,
    "Country" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_OrganizationPerson" PRIMARY KEY ("Id")
);

CREATE TABLE "UserGroupMember" (
    "Id" uuid NOT NULL,
    "UserGroupId" uuid NOT NULL,
    "PersonId" uuid NOT NULL,
    "OrderIndex" integer NOT NULL,
    "LastAssignmentPersonToIssueByQueueDate" timestamp without time zone,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_UserGroupMember" PRIMARY KEY ("Id")
);

CREATE TABLE "RuleActionRelation" (
    "Id" uuid NOT NULL,
    "RuleId" uuid NOT NULL,
    "ActionId" uuid NOT NULL,
    "OrderIndex" integer NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_RuleActionRelation" PRIMARY KEY ("Id")
);

CREATE TABLE "RuleConditionActionRelation" (
    "Id" uuid NOT NULL,
    "ConditionId" uuid NOT NULL,
    "ActionId" uuid NOT NULL,
    "ConditionResult" boolean NOT NULL,
    "OrderIndex" integer NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_RuleConditionActionRelation" PRIMARY KEY ("Id")
);

CREATE TABLE "RuleConditionDefinition" (
    "Id" uuid NOT NULL,
    "Name" text,
    "Operator" text,
    "LeftOperandValue" text,
    "RightOperandValue" text,
    "ContinueWithCheckIfTrue" uuid,
    "ContinueWithCheckIfFalse" uuid,
    "InvokeActionsIfTrue" boolean NOT NULL,
    "InvokeActionsIfFalse" boolean NOT NULL,
    "RuleId" uuid,
    "ParentConditionId" uuid,
    "LeftOperandAttributeId" uuid,
    "ConditionType" integer,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_RuleConditionDefinition" PRIMARY KEY ("Id")
);

CREATE TABLE "RuleDefinition" (
    "Id" uuid NOT NULL,
    "IsActive" boolean NOT NULL,
    "Name" text,
    "Description" text,
    "Module" integer NOT NULL,
    "BusinessObject" integer,
    "Sorting" text,
    "SecondSorting" text,
    "OrderIndex" integer NOT NULL,
    "ActionCount" integer NOT NULL,
    "IsAgent" boolean NOT NULL,
    "LastScheduledExecutionDate" timestamp without time zone,
    "StartingConditionId" uuid,
    "ScheduleId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_RuleDefinition" PRIMARY KEY ("Id")
);

CREATE TABLE "RuleEventRelation" (
    "Id" uuid NOT NULL,
    "RuleId" uuid NOT NULL,
    "EventId" uuid NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_RuleEventRelation" PRIMARY KEY ("Id")
);

CREATE TABLE "ScheduledRuleQueue" (
    "Id" uuid NOT NULL,
    "RuleId" uuid NOT NULL,
    "CreateDate" timestamp without time zone NOT NULL,
    "ScheduledExecutionDate" timestamp without time zone NOT NULL,
    "Status" integer NOT NULL,
    "Error" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ScheduledRuleQueue" PRIMARY KEY ("Id")
);

CREATE TABLE "ScanARP" (
    "Id" uuid NOT NULL,
    "IpAddress" text,
    "MacAddress" text,
    "UniqueARPId" uuid NOT NULL,
    "ScanSoftwareId" uuid NOT NULL,
    "InstallationDate" timestamp without time zone,
    "Version" text,
    "UserProfile" text,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ScanARP" PRIMARY KEY ("Id")
);

CREATE TABLE "ScanFile" (
    "Id" uuid NOT NULL,
    "ScanFileDetailEFId" uuid,
    "Hash" text,
    "RemoteFileId" text,
    "FilePath" text,
    "UniqueFileEFId" uuid,
    "AgentId" uuid NOT NULL,
    "ScanDate" timestamp without time zone NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ScanFile" PRIMARY KEY ("Id")
);

CREATE TABLE "ScanFileDetail" (
    "Id" uuid NOT NULL,
    "Company" text,
    "CriticalityLevel" integer NOT NULL,
    "Description" text,
    "ScanFileId" uuid NOT NULL,
    "ExtraFileDetailsVersion" integer NOT NULL,
    "FileName" text,
    "UniqueFileId" uuid,
    "UniquePathId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ScanFileDetail" PRIMARY KEY ("Id")
);

CREATE TABLE "ScanSoftware" (
    "Id" uuid NOT NULL,
    "ScanFileDetailEFId" uuid,
    "UniqueFileEFId" uuid,
    "AgentId" uuid NOT NULL,
    "ScanDate" timestamp without time zone,
    "ScanFileId" uuid,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ScanSoftware" PRIMARY KEY ("Id")
);

CREATE TABLE "ScanMobileDeviceApp" (
    "Id" uuid NOT NULL,
    "UniqueMobileDeviceAppId" uuid NOT NULL,
    "ConductedScanEFId" uuid,
    "ScanSoftwareId" uuid,
    "Version" text,
    "IsEnabled" boolean NOT NULL,
    "DralaDexId" uuid NOT NULL,
    CONSTRAINT "PK_ScanMobileDeviceApp" PRIMARY KEY ("Id")
);

CREATE TABLE dir.directory_service_workstations (

);

CREATE TABLE asset_device (
    asset_device_id text,
    amb_id text,
    debug_device_net_id text,
    name text,
    oem_serial_number text,
    firmware_version text,
    serial_number text,
    debug_last_seen text,
    cht_code text,
    debug_last_port text,
    does_verbose_logging text,
    proget_device_id text,
    do_download_from_upload text,
    version_pelbefen_os text,
    version_laserbos text,
    cht text,
    address text,
    first_sale_date text,
    debug_last_poll text,
    address_city text,
    address_country text,
    customer_name text,
    is_expected_to_be_online text,
    tags text,
    asset_console_id text,
    asset_console_type_id text,
    version_firmware text,
    version_software text,
    version_hardware text,
    debug_last_status text,
    head_serial_number text,
    head_version_firmware text,
    head_version_hardware text
);

CREATE TABLE asset_device_assignment (
    asset_device_id_child text,
    asset_device_id_child_type text,
    asset_device_id_parent text,
    asset_device_id_parent_type text
);

CREATE TABLE asset_laserbos_connection (
    asset_laserbos_connection_id text,
    ip_address_settings text,
    has_ntp text,
    client_id text
);

CREATE TABLE asset_console_type (
    type_name text,
    asset_console_type_id text
);

CREATE INDEX "IX_Agent_AgentTypeId" ON "Agent" ("AgentTypeId");

CREATE INDEX "IX_Agent_ArchivingById" ON "Agent" ("ArchivingById");

CREATE INDEX "IX_Agent_ConfigurationGroupId" ON "Agent" ("ConfigurationGroupId");

CREATE INDEX "IX_Agent_DralaDexId" ON "Agent" ("DralaDexId");

CREATE INDEX "IX_Agent_LastLoggedPersonId" ON "Agent" ("LastLoggedPersonId");

CREATE INDEX "IX_Agent_LastMobileDeviceBatteryStateId" ON "Agent" ("LastMobileDeviceBatteryStateId");

CREATE INDEX "IX_Agent_LastMobileDeviceLocationId" ON "Agent" ("LastMobileDeviceLocationId");

CREATE INDEX "IX_Agent_LastScanHardwareId" ON "Agent" ("LastScanHardwareId");

CREATE INDEX "IX_Agent_LastScanMobileDeviceHardwareSIMId" ON "Agent" ("LastScanMobileDeviceHardwareSIMId");

CREATE INDEX "IX_Agent_LastScanSoftwareId" ON "Agent" ("LastScanSoftwareId");

CREATE INDEX "IX_Agent_LiquidatedById" ON "Agent" ("LiquidatedById");

CREATE INDEX "IX_Agent_MobileDeviceConnectivityId" ON "Agent" ("MobileDeviceConnectivityId");

CREATE INDEX "IX_Agent_OrganizationalStructureId" ON "Agent" ("OrganizationalStructureId");

CREATE INDEX "IX_Agent_RemovedById" ON "Agent" ("RemovedById");

CREATE INDEX "IX_Agent_UsedById" ON "Agent" ("UsedById");

CREATE INDEX "IX_AgentActionDefinition_DralaDexId" ON "AgentActionDefinition" ("DralaDexId");

CREATE INDEX "IX_AgentAttributeValue_DefinitionId" ON "AgentAttributeValue" ("DefinitionId");

CREATE INDEX "IX_AgentAttributeValue_DictionaryValueId" ON "AgentAttributeValue" ("DictionaryValueId");

CREATE INDEX "IX_AgentAttributeValue_DralaDexId" ON "AgentAttributeValue" ("DralaDexId");

CREATE INDEX "IX_AgentAttributeValue_ParentId" ON "AgentAttributeValue" ("ParentId");

CREATE INDEX "IX_AgentConditionalGroup_DralaDexId" ON "AgentConditionalGroup" ("DralaDexId");

CREATE INDEX "IX_AgentTaskScheduled_AgentTaskDefinitionId" ON "AgentTaskScheduled" ("AgentTaskDefinitionId");

CREATE INDEX "IX_AgentTaskScheduled_DralaDexId" ON "AgentTaskScheduled" ("DralaDexId");

CREATE INDEX "IX_AgentTaskScheduledActionLog_AgentActionDefinitionId" ON "AgentTaskScheduledActionLog" ("AgentActionDefinitionId");

CREATE INDEX "IX_AgentTaskScheduledActionLog_AgentTaskScheduledLogId" ON "AgentTaskScheduledActionLog" ("AgentTaskScheduledLogId");

CREATE INDEX "IX_AgentTaskScheduledActionLog_DralaDexId" ON "AgentTaskScheduledActionLog" ("DralaDexId");

CREATE INDEX "IX_AgentTaskScheduledLog_AgentId" ON "AgentTaskScheduledLog" ("AgentId");

CREATE INDEX "IX_AgentTaskScheduledLog_AgentTaskScheduledId" ON "AgentTaskScheduledLog" ("AgentTaskScheduledId");

CREATE INDEX "IX_AgentTaskScheduledLog_DralaDexId" ON "AgentTaskScheduledLog" ("DralaDexId");

CREATE INDEX "IX_AgentType_DralaDexId" ON "AgentType" ("DralaDexId");

CREATE INDEX "IX_AIPromptDefinition_DralaDexId" ON "AIPromptDefinition" ("DralaDexId");

CREATE INDEX "IX_Announcement_AuthorId" ON "Announcement" ("AuthorId");

CREATE INDEX "IX_Announcement_ContentId" ON "Announcement" ("ContentId");

CREATE INDEX "IX_Announcement_DralaDexId" ON "Announcement" ("DralaDexId");

CREATE INDEX "IX_Announcement_TitleId" ON "Announcement" ("TitleId");

CREATE INDEX "IX_Announcement_WidgetDefinitionId" ON "Announcement" ("WidgetDefinitionId");

CREATE INDEX "IX_AnnouncementOrganizationalStructure_AnnouncementId" ON "AnnouncementOrganizationalStructure" ("AnnouncementId");

CREATE INDEX "IX_AnnouncementOrganizationalStructure_DralaDexId" ON "AnnouncementOrganizationalStructure" ("DralaDexId");

CREATE INDEX "IX_AnnouncementOrganizationalStructure_OrganizationalStructure~" ON "AnnouncementOrganizationalStructure" ("OrganizationalStructureId");

CREATE INDEX "IX_AnnouncementUserConditionalGroup_AnnouncementId" ON "AnnouncementUserConditionalGroup" ("AnnouncementId");

CREATE INDEX "IX_AnnouncementUserConditionalGroup_DralaDexId" ON "AnnouncementUserConditionalGroup" ("DralaDexId");

CREATE INDEX "IX_AnnouncementUserConditionalGroup_UserConditionalGroupId" ON "AnnouncementUserConditionalGroup" ("UserConditionalGroupId");

CREATE INDEX "IX_AnnouncementUserConfirmation_AnnouncementId" ON "AnnouncementUserConfirmation" ("AnnouncementId");

CREATE INDEX "IX_AnnouncementUserConfirmation_DralaDexId" ON "AnnouncementUserConfirmation" ("DralaDexId");

CREATE INDEX "IX_AnnouncementUserConfirmation_UserId" ON "AnnouncementUserConfirmation" ("UserId");

CREATE INDEX "IX_AnnouncementUserGroup_AnnouncementId" ON "AnnouncementUserGroup" ("AnnouncementId");

CREATE INDEX "IX_AnnouncementUserGroup_DralaDexId" ON "AnnouncementUserGroup" ("DralaDexId");

CREATE INDEX "IX_AnnouncementUserGroup_UserGroupId" ON "AnnouncementUserGroup" ("UserGroupId");

CREATE INDEX "IX_Asset_AgentId" ON "Asset" ("AgentId");

CREATE INDEX "IX_Asset_ArchivingById" ON "Asset" ("ArchivingById");

CREATE INDEX "IX_Asset_AssetStateId" ON "Asset" ("AssetStateId");

CREATE INDEX "IX_Asset_AssetTypeId" ON "Asset" ("AssetTypeId");

CREATE INDEX "IX_Asset_CreatedByUserId" ON "Asset" ("CreatedByUserId");

CREATE INDEX "IX_Asset_DirectoryServiceWorkstationId" ON "Asset" ("DirectoryServiceWorkstationId");

CREATE INDEX "IX_Asset_DistributorOrganizationId" ON "Asset" ("DistributorOrganizationId");

CREATE INDEX "IX_Asset_DomainControllerId" ON "Asset" ("DomainControllerId");

CREATE INDEX "IX_Asset_DralaDexId" ON "Asset" ("DralaDexId");

CREATE INDEX "IX_Asset_ImageFileResourceId" ON "Asset" ("ImageFileResourceId");

CREATE INDEX "IX_Asset_LastPhysicalInventoryId" ON "Asset" ("LastPhysicalInventoryId");

CREATE INDEX "IX_Asset_LicenseId" ON "Asset" ("LicenseId");

CREATE INDEX "IX_Asset_LicenseInventoryId" ON "Asset" ("LicenseInventoryId");

CREATE INDEX "IX_Asset_LiquidatedById" ON "Asset" ("LiquidatedById");

CREATE INDEX "IX_Asset_LocationStructureId" ON "Asset" ("LocationStructureId");

CREATE INDEX "IX_Asset_ManagedById" ON "Asset" ("ManagedById");

CREATE INDEX "IX_Asset_NetworkHostId" ON "Asset" ("NetworkHostId");

CREATE INDEX "IX_Asset_OldUsedById" ON "Asset" ("OldUsedById");

CREATE INDEX "IX_Asset_OrganizationalStructureId" ON "Asset" ("OrganizationalStructureId");

CREATE INDEX "IX_Asset_OrganizationId" ON "Asset" ("OrganizationId");

CREATE INDEX "IX_Asset_ProductId" ON "Asset" ("ProductId");

CREATE INDEX "IX_Asset_ReceiptConfirmationById" ON "Asset" ("ReceiptConfirmationById");

CREATE INDEX "IX_Asset_RemovedByUserId" ON "Asset" ("RemovedByUserId");

CREATE INDEX "IX_Asset_ReturnConfirmationById" ON "Asset" ("ReturnConfirmationById");

CREATE INDEX "IX_Asset_UpdatedByUserId" ON "Asset" ("UpdatedByUserId");

CREATE INDEX "IX_Asset_UsedById" ON "Asset" ("UsedById");

CREATE INDEX "IX_Asset_WarehouseId" ON "Asset" ("WarehouseId");

CREATE INDEX "IX_Asset_WarehouseInventoryLocationId" ON "Asset" ("WarehouseInventoryLocationId");

CREATE INDEX "IX_AssetAttributeValue_DefinitionId" ON "AssetAttributeValue" ("DefinitionId");

CREATE INDEX "IX_AssetAttributeValue_DictionaryValueId" ON "AssetAttributeValue" ("DictionaryValueId");

CREATE INDEX "IX_AssetAttributeValue_DralaDexId" ON "AssetAttributeValue" ("DralaDexId");

CREATE INDEX "IX_AssetAttributeValue_ParentId" ON "AssetAttributeValue" ("ParentId");

CREATE INDEX "IX_AssetCIType_DescriptionId" ON "AssetCIType" ("DescriptionId");

CREATE INDEX "IX_AssetCIType_DralaDexId" ON "AssetCIType" ("DralaDexId");

CREATE INDEX "IX_AssetCIType_FullPathNameId" ON "AssetCIType" ("FullPathNameId");

CREATE INDEX "IX_AssetCIType_IconFileResourceId" ON "AssetCIType" ("IconFileResourceId");

CREATE INDEX "IX_AssetCIType_NameId" ON "AssetCIType" ("NameId");

CREATE INDEX "IX_AssetCIType_ParentId" ON "AssetCIType" ("ParentId");

CREATE INDEX "IX_AssetCITypeFormAttribute_AssetCITypeId" ON "AssetCITypeFormAttribute" ("AssetCITypeId");

CREATE INDEX "IX_AssetCITypeFormAttribute_AttributeId" ON "AssetCITypeFormAttribute" ("AttributeId");

CREATE INDEX "IX_AssetCITypeFormAttribute_DralaDexId" ON "AssetCITypeFormAttribute" ("DralaDexId");

CREATE INDEX "IX_AssetHistory_AssetId" ON "AssetHistory" ("AssetId");

CREATE INDEX "IX_AssetHistory_AttributeDefinitionId" ON "AssetHistory" ("AttributeDefinitionId");

CREATE INDEX "IX_AssetHistory_CreatedById" ON "AssetHistory" ("CreatedById");

CREATE INDEX "IX_AssetHistory_DralaDexId" ON "AssetHistory" ("DralaDexId");

CREATE INDEX "IX_AssetHistory_ModifiedById" ON "AssetHistory" ("ModifiedById");

CREATE INDEX "IX_AssetHistory_RemovedById" ON "AssetHistory" ("RemovedById");

CREATE INDEX "IX_AssetRelation_AssetId" ON "AssetRelation" ("AssetId");

CREATE INDEX "IX_AssetRelation_AssetRelationContextId" ON "AssetRelation" ("AssetRelationContextId");

CREATE INDEX "IX_AssetRelation_DocumentId" ON "AssetRelation" ("DocumentId");

CREATE INDEX "IX_AssetRelation_DralaDexId" ON "AssetRelation" ("DralaDexId");

CREATE INDEX "IX_AssetRelation_FileAttachmentId" ON "AssetRelation" ("FileAttachmentId");

CREATE INDEX "IX_AssetRelation_OrganizationalStructureId" ON "AssetRelation" ("OrganizationalStructureId");

CREATE INDEX "IX_AssetRelation_OrganizationId" ON "AssetRelation" ("OrganizationId");

CREATE INDEX "IX_AssetRelation_ParentAssetId" ON "AssetRelation" ("ParentAssetId");

CREATE INDEX "IX_AssetRelationContext_DralaDexId" ON "AssetRelationContext" ("DralaDexId");

CREATE INDEX "IX_AssetState_DralaDexId" ON "AssetState" ("DralaDexId");

CREATE INDEX "IX_AssetState_NameId" ON "AssetState" ("NameId");

CREATE INDEX "IX_AssetVendor_DralaDexId" ON "AssetVendor" ("DralaDexId");

CREATE INDEX "IX_AssetVendorModel_DralaDexId" ON "AssetVendorModel" ("DralaDexId");

CREATE INDEX "IX_AssetVendorModel_VendorId" ON "AssetVendorModel" ("VendorId");

CREATE INDEX "IX_AttributeDefinition_CIRelationTypeId" ON "AttributeDefinition" ("CIRelationTypeId");

CREATE INDEX "IX_AttributeDefinition_DictionaryDefinitionId" ON "AttributeDefinition" ("DictionaryDefinitionId");

CREATE INDEX "IX_AttributeDefinition_DralaDexId" ON "AttributeDefinition" ("DralaDexId");

CREATE INDEX "IX_AttributeDefinition_LabelId" ON "AttributeDefinition" ("LabelId");

CREATE INDEX "IX_AuditDetail_AuditTransactionId" ON "AuditDetail" ("AuditTransactionId");

CREATE INDEX "IX_AuditDetail_DralaDexId" ON "AuditDetail" ("DralaDexId");

CREATE INDEX "IX_AuditEntryProperties_AuditEntryId" ON "AuditEntryProperties" ("AuditEntryId");

CREATE INDEX "IX_AuditLogon_DralaDexId" ON "AuditLogon" ("DralaDexId");

CREATE INDEX "IX_AuditLogon_UserId" ON "AuditLogon" ("UserId");

CREATE INDEX "IX_AuditTransaction_AuditWebhostRuntimeId" ON "AuditTransaction" ("AuditWebhostRuntimeId");

CREATE INDEX "IX_AuditTransaction_DralaDexId" ON "AuditTransaction" ("DralaDexId");

CREATE INDEX "IX_AuditWebhostRuntime_DralaDexId" ON "AuditWebhostRuntime" ("DralaDexId");

CREATE INDEX "IX_CommunicationChannel_DralaDexId" ON "CommunicationChannel" ("DralaDexId");

CREATE INDEX "IX_CommunicationChannel_NameId" ON "CommunicationChannel" ("NameId");

CREATE INDEX "IX_Configuration_ConfigurationGroupId" ON "Configuration" ("ConfigurationGroupId");

CREATE INDEX "IX_Configuration_DralaDexId" ON "Configuration" ("DralaDexId");

CREATE INDEX "IX_ConfigurationGroup_DralaDexId" ON "ConfigurationGroup" ("DralaDexId");

CREATE INDEX "IX_ConfigurationGroup_ParentId" ON "ConfigurationGroup" ("ParentId");

CREATE INDEX "IX_ConfigurationItem_ArchivingById" ON "ConfigurationItem" ("ArchivingById");

CREATE INDEX "IX_ConfigurationItem_AssetId" ON "ConfigurationItem" ("AssetId");

CREATE INDEX "IX_ConfigurationItem_CITypeId" ON "ConfigurationItem" ("CITypeId");

CREATE INDEX "IX_ConfigurationItem_DocumentId" ON "ConfigurationItem" ("DocumentId");

CREATE INDEX "IX_ConfigurationItem_DomainControllerId" ON "ConfigurationItem" ("DomainControllerId");

CREATE INDEX "IX_ConfigurationItem_DralaDexId" ON "ConfigurationItem" ("DralaDexId");

CREATE INDEX "IX_ConfigurationItem_LicenseId" ON "ConfigurationItem" ("LicenseId");

CREATE INDEX "IX_ConfigurationItem_LicenseInventoryId" ON "ConfigurationItem" ("LicenseInventoryId");

CREATE INDEX "IX_ConfigurationItem_LiquidatedById" ON "ConfigurationItem" ("LiquidatedById");

CREATE INDEX "IX_ConfigurationItem_LocationStructureId" ON "ConfigurationItem" ("LocationStructureId");

CREATE INDEX "IX_ConfigurationItem_ManagedByPersonId" ON "ConfigurationItem" ("ManagedByPersonId");

CREATE INDEX "IX_ConfigurationItem_ManagedByUserGroupId" ON "ConfigurationItem" ("ManagedByUserGroupId");

CREATE INDEX "IX_ConfigurationItem_OrganizationalStructureId" ON "ConfigurationItem" ("OrganizationalStructureId");

CREATE INDEX "IX_ConfigurationItem_OrganizationId" ON "ConfigurationItem" ("OrganizationId");

CREATE INDEX "IX_ConfigurationItem_PersonId" ON "ConfigurationItem" ("PersonId");

CREATE INDEX "IX_ConfigurationItem_RemovedById" ON "ConfigurationItem" ("RemovedById");

CREATE INDEX "IX_ConfigurationItem_UserGroupId" ON "ConfigurationItem" ("UserGroupId");

CREATE INDEX "IX_ConfigurationItem_VInfrastructureElementId" ON "ConfigurationItem" ("VInfrastructureElementId");

CREATE INDEX "IX_ConfigurationItemAttributeValues_DefinitionId" ON "ConfigurationItemAttributeValues" ("DefinitionId");

CREATE INDEX "IX_ConfigurationItemAttributeValues_DictionaryValueId" ON "ConfigurationItemAttributeValues" ("DictionaryValueId");

CREATE INDEX "IX_ConfigurationItemAttributeValues_DralaDexId" ON "ConfigurationItemAttributeValues" ("DralaDexId");

CREATE INDEX "IX_ConfigurationItemAttributeValues_ParentId" ON "ConfigurationItemAttributeValues" ("ParentId");

CREATE INDEX "IX_ConfigurationItemDiagrams_ConfigurationItemId" ON "ConfigurationItemDiagrams" ("ConfigurationItemId");

CREATE INDEX "IX_ConfigurationItemDiagrams_DralaDexId" ON "ConfigurationItemDiagrams" ("DralaDexId");

CREATE INDEX "IX_ConfigurationItemDiagrams_OwnerId" ON "ConfigurationItemDiagrams" ("OwnerId");

CREATE INDEX "IX_ConfigurationItemHistory_AttributeDefinitionId" ON "ConfigurationItemHistory" ("AttributeDefinitionId");

CREATE INDEX "IX_ConfigurationItemHistory_ConfigurationItemId" ON "ConfigurationItemHistory" ("ConfigurationItemId");

CREATE INDEX "IX_ConfigurationItemHistory_CreatedById" ON "ConfigurationItemHistory" ("CreatedById");

CREATE INDEX "IX_ConfigurationItemHistory_DralaDexId" ON "ConfigurationItemHistory" ("DralaDexId");

CREATE INDEX "IX_ConfigurationItemHistory_ModifiedById" ON "ConfigurationItemHistory" ("ModifiedById");

CREATE INDEX "IX_ConfigurationItemHistory_RemovedById" ON "ConfigurationItemHistory" ("RemovedById");

CREATE INDEX "IX_ConfigurationItemNoteAttachments_ConfigurationItemNoteId" ON "ConfigurationItemNoteAttachments" ("ConfigurationItemNoteId");

CREATE INDEX "IX_ConfigurationItemNoteAttachments_DralaDexId" ON "ConfigurationItemNoteAttachments" ("DralaDexId");

CREATE INDEX "IX_ConfigurationItemNoteAttachments_FileResourceId" ON "ConfigurationItemNoteAttachments" ("FileResourceId");

CREATE INDEX "IX_ConfigurationItemNotes_ConfigurationItemId" ON "ConfigurationItemNotes" ("ConfigurationItemId");

CREATE INDEX "IX_ConfigurationItemNotes_CreatedByUserId" ON "ConfigurationItemNotes" ("CreatedByUserId");

CREATE INDEX "IX_ConfigurationItemNotes_DralaDexId" ON "ConfigurationItemNotes" ("DralaDexId");

CREATE INDEX "IX_ConfigurationItemNotes_UpdatedByUserId" ON "ConfigurationItemNotes" ("UpdatedByUserId");

CREATE INDEX "IX_ConfigurationItemOrganizationalStructure_ConfigurationItemId" ON "ConfigurationItemOrganizationalStructure" ("ConfigurationItemId");

CREATE INDEX "IX_ConfigurationItemOrganizationalStructure_DralaDexId" ON "ConfigurationItemOrganizationalStructure" ("DralaDexId");

CREATE INDEX "IX_ConfigurationItemOrganizationalStructure_OrganizationalStru~" ON "ConfigurationItemOrganizationalStructure" ("OrganizationalStructureId");

CREATE INDEX "IX_ConfigurationItemRelation_ChildConfigurationItemId" ON "ConfigurationItemRelation" ("ChildConfigurationItemId");

CREATE INDEX "IX_ConfigurationItemRelation_ConfigurationItemRelationTypeId" ON "ConfigurationItemRelation" ("ConfigurationItemRelationTypeId");

CREATE INDEX "IX_ConfigurationItemRelation_CreatedByUserId" ON "ConfigurationItemRelation" ("CreatedByUserId");

CREATE INDEX "IX_ConfigurationItemRelation_CreatingIssueId" ON "ConfigurationItemRelation" ("CreatingIssueId");

CREATE INDEX "IX_ConfigurationItemRelation_CreatingIssueRelationId" ON "ConfigurationItemRelation" ("CreatingIssueRelationId");

CREATE INDEX "IX_ConfigurationItemRelation_RemovingIssueId" ON "ConfigurationItemRelation" ("RemovingIssueId");

CREATE INDEX "IX_ConfigurationItemRelation_RemovingIssueRelationId" ON "ConfigurationItemRelation" ("RemovingIssueRelationId");

CREATE INDEX "IX_ConfigurationItemRelation_DralaDexId" ON "ConfigurationItemRelation" ("DralaDexId");

CREATE INDEX "IX_ConfigurationItemRelation_LocationStructureId" ON "ConfigurationItemRelation" ("LocationStructureId");

CREATE INDEX "IX_ConfigurationItemRelation_OrganizationalStructureId" ON "ConfigurationItemRelation" ("OrganizationalStructureId");

CREATE INDEX "IX_ConfigurationItemRelation_ParentConfigurationItemId" ON "ConfigurationItemRelation" ("ParentConfigurationItemId");

CREATE INDEX "IX_ConfigurationItemRelation_RemovedByUserId" ON "ConfigurationItemRelation" ("RemovedByUserId");

CREATE INDEX "IX_ConfigurationItemRelation_UpdatedByUserId" ON "ConfigurationItemRelation" ("UpdatedByUserId");

CREATE INDEX "IX_ConfigurationItemRelationAttributeValue_DefinitionId" ON "ConfigurationItemRelationAttributeValue" ("DefinitionId");

CREATE INDEX "IX_ConfigurationItemRelationAttributeValue_DictionaryValueId" ON "ConfigurationItemRelationAttributeValue" ("DictionaryValueId");

CREATE INDEX "IX_ConfigurationItemRelationAttributeValue_DralaDexId" ON "ConfigurationItemRelationAttributeValue" ("DralaDexId");

CREATE INDEX "IX_ConfigurationItemRelationAttributeValue_ParentId" ON "ConfigurationItemRelationAttributeValue" ("ParentId");

CREATE INDEX "IX_ConfigurationItemRelationHistory_AttributeDefinitionId" ON "ConfigurationItemRelationHistory" ("AttributeDefinitionId");

CREATE INDEX "IX_ConfigurationItemRelationHistory_CreatedById" ON "ConfigurationItemRelationHistory" ("CreatedById");

CREATE INDEX "IX_ConfigurationItemRelationHistory_DralaDexId" ON "ConfigurationItemRelationHistory" ("DralaDexId");

CREATE INDEX "IX_ConfigurationItemRelationHistory_ModifiedById" ON "ConfigurationItemRelationHistory" ("ModifiedById");

CREATE INDEX "IX_ConfigurationItemRelationHistory_RelationId" ON "ConfigurationItemRelationHistory" ("RelationId");

CREATE INDEX "IX_ConfigurationItemRelationHistory_RemovedById" ON "ConfigurationItemRelationHistory" ("RemovedById");

CREATE INDEX "IX_ConfigurationItemRelationPermit_ChildConfigurationItemTypeId" ON "ConfigurationItemRelationPermit" ("ChildConfigurationItemTypeId");

CREATE INDEX "IX_ConfigurationItemRelationPermit_ConfigurationItemRelationTy~" ON "ConfigurationItemRelationPermit" ("ConfigurationItemRelationTypeId");

CREATE INDEX "IX_ConfigurationItemRelationPermit_DralaDexId" ON "ConfigurationItemRelationPermit" ("DralaDexId");

CREATE INDEX "IX_ConfigurationItemRelationPermit_ParentConfigurationItemType~" ON "ConfigurationItemRelationPermit" ("ParentConfigurationItemTypeId");

CREATE INDEX "IX_ConfigurationItemRelationType_DralaDexId" ON "ConfigurationItemRelationType" ("DralaDexId");

CREATE INDEX "IX_ConfigurationItemRelationType_InverseNameId" ON "ConfigurationItemRelationType" ("InverseNameId");

CREATE INDEX "IX_ConfigurationItemRelationType_NameId" ON "ConfigurationItemRelationType" ("NameId");

CREATE INDEX "IX_ConfigurationItemRelationTypeAttribute_ConfigurationItemRe~1" ON "ConfigurationItemRelationTypeAttribute" ("ConfigurationItemRelationTypeId");

CREATE INDEX "IX_ConfigurationItemRelationTypeAttribute_ConfigurationItemRel~" ON "ConfigurationItemRelationTypeAttribute" ("ConfigurationItemRelationAttributeId");

CREATE INDEX "IX_ConfigurationItemRelationTypeAttribute_DralaDexId" ON "ConfigurationItemRelationTypeAttribute" ("DralaDexId");

CREATE INDEX "IX_ConfigurationItemSchedule_ConfigurationItemId" ON "ConfigurationItemSchedule" ("ConfigurationItemId");

CREATE INDEX "IX_ConfigurationItemSchedule_DralaDexId" ON "ConfigurationItemSchedule" ("DralaDexId");

CREATE INDEX "IX_ConfigurationItemSchedule_ScheduleDefinitionId" ON "ConfigurationItemSchedule" ("ScheduleDefinitionId");

CREATE INDEX "IX_ConfigurationOverride_AgentId" ON "ConfigurationOverride" ("AgentId");

CREATE INDEX "IX_ConfigurationOverride_DralaDexId" ON "ConfigurationOverride" ("DralaDexId");

CREATE INDEX "IX_ConfigurationOverride_LocationStructureId" ON "ConfigurationOverride" ("LocationStructureId");

CREATE INDEX "IX_ConfigurationOverride_OrganizationalStructureId" ON "ConfigurationOverride" ("OrganizationalStructureId");

CREATE INDEX "IX_ConfigurationOverride_UserId" ON "ConfigurationOverride" ("UserId");

CREATE INDEX "IX_Contact_DomainControllerId" ON "Contact" ("DomainControllerId");

CREATE INDEX "IX_Contact_DralaDexId" ON "Contact" ("DralaDexId");

CREATE INDEX "IX_Contact_RemovedById" ON "Contact" ("RemovedById");

CREATE INDEX "IX_ContactAttributeValue_DefinitionId" ON "ContactAttributeValue" ("DefinitionId");

CREATE INDEX "IX_ContactAttributeValue_DictionaryValueId" ON "ContactAttributeValue" ("DictionaryValueId");

CREATE INDEX "IX_ContactAttributeValue_DralaDexId" ON "ContactAttributeValue" ("DralaDexId");

CREATE INDEX "IX_ContactAttributeValue_ParentId" ON "ContactAttributeValue" ("ParentId");

CREATE INDEX "IX_ContactRelation_ContactId" ON "ContactRelation" ("ContactId");

CREATE INDEX "IX_ContactRelation_DralaDexId" ON "ContactRelation" ("DralaDexId");

CREATE INDEX "IX_ContactRelation_OrganizationId" ON "ContactRelation" ("OrganizationId");

CREATE INDEX "IX_ContactRelation_PersonId" ON "ContactRelation" ("PersonId");

CREATE INDEX "IX_CostCenter_DralaDexId" ON "CostCenter" ("DralaDexId");

CREATE INDEX "IX_CostCenterAttributeValue_DefinitionId" ON "CostCenterAttributeValue" ("DefinitionId");

CREATE INDEX "IX_CostCenterAttributeValue_DictionaryValueId" ON "CostCenterAttributeValue" ("DictionaryValueId");

CREATE INDEX "IX_CostCenterAttributeValue_DralaDexId" ON "CostCenterAttributeValue" ("DralaDexId");

CREATE INDEX "IX_CostCenterAttributeValue_ParentId" ON "CostCenterAttributeValue" ("ParentId");

CREATE INDEX "IX_CostCenterRelation_CostCenterId" ON "CostCenterRelation" ("CostCenterId");

CREATE INDEX "IX_CostCenterRelation_DralaDexId" ON "CostCenterRelation" ("DralaDexId");

CREATE INDEX "IX_CostCenterRelation_FileAttachmentId" ON "CostCenterRelation" ("FileAttachmentId");

CREATE INDEX "IX_Credential_DralaDexId" ON "Credential" ("DralaDexId");

CREATE INDEX "IX_CredentialSNMP_CredentialId" ON "CredentialSNMP" ("CredentialId");

CREATE INDEX "IX_CredentialSNMP_DralaDexId" ON "CredentialSNMP" ("DralaDexId");

CREATE INDEX "IX_CredentialWindows_CredentialId" ON "CredentialWindows" ("CredentialId");

CREATE INDEX "IX_CredentialWindows_DralaDexId" ON "CredentialWindows" ("DralaDexId");

CREATE INDEX "IX_CRUContract_DralaDexId" ON "CRUContract" ("DralaDexId");

CREATE INDEX "IX_CRUContractChange_CRUContractId" ON "CRUContractChange" ("CRUContractId");

CREATE INDEX "IX_CRUContractChange_DralaDexId" ON "CRUContractChange" ("DralaDexId");

CREATE INDEX "IX_CRUContractChangeHistory_CRUContractHistoryId" ON "CRUContractChangeHistory" ("CRUContractHistoryId");

CREATE INDEX "IX_CRUContractChangeHistory_DralaDexId" ON "CRUContractChangeHistory" ("DralaDexId");

CREATE INDEX "IX_CRUContractHistory_DralaDexId" ON "CRUContractHistory" ("DralaDexId");

CREATE INDEX "IX_CRUContractParty_CRUContractId" ON "CRUContractParty" ("CRUContractId");

CREATE INDEX "IX_CRUContractParty_DralaDexId" ON "CRUContractParty" ("DralaDexId");

CREATE INDEX "IX_CRUContractPartyHistory_CRUContractHistoryId" ON "CRUContractPartyHistory" ("CRUContractHistoryId");

CREATE INDEX "IX_CRUContractPartyHistory_DralaDexId" ON "CRUContractPartyHistory" ("DralaDexId");

CREATE INDEX "IX_Dashboard_DralaDexId" ON "Dashboard" ("DralaDexId");

CREATE INDEX "IX_Dashboard_UserIdentityId" ON "Dashboard" ("UserIdentityId");

CREATE INDEX "IX_DashboardIssueCategories_DashboardId" ON "DashboardIssueCategories" ("DashboardId");

CREATE INDEX "IX_DashboardIssueCategories_DralaDexId" ON "DashboardIssueCategories" ("DralaDexId");

CREATE INDEX "IX_DashboardIssueCategories_IssueCategoryId" ON "DashboardIssueCategories" ("IssueCategoryId");

CREATE INDEX "IX_DashboardUserConditionalGroups_DashboardId" ON "DashboardUserConditionalGroups" ("DashboardId");

CREATE INDEX "IX_DashboardUserConditionalGroups_DralaDexId" ON "DashboardUserConditionalGroups" ("DralaDexId");

CREATE INDEX "IX_DashboardUserConditionalGroups_UserConditionalGroupId" ON "DashboardUserConditionalGroups" ("UserConditionalGroupId");

CREATE INDEX "IX_DashboardWidget_DashboardId" ON "DashboardWidget" ("DashboardId");

CREATE INDEX "IX_DashboardWidget_DefinitionId" ON "DashboardWidget" ("DefinitionId");

CREATE INDEX "IX_DashboardWidget_DralaDexId" ON "DashboardWidget" ("DralaDexId");

CREATE INDEX "IX_DatabaseConnection_DralaDexId" ON "DatabaseConnection" ("DralaDexId");

CREATE INDEX "IX_DataFileImport_DralaDexId" ON "DataFileImport" ("DralaDexId");

CREATE INDEX "IX_DataFileImport_ImportFileId" ON "DataFileImport" ("ImportFileId");

CREATE INDEX "IX_DataSeeding_DralaDexId" ON "DataSeeding" ("DralaDexId");

CREATE INDEX "IX_DataSourceSynchronizationConfig_DralaDexId" ON "DataSourceSynchronizationConfig" ("DralaDexId");

CREATE INDEX "IX_DataSourceSynchronizationConfig_TaskSchedulerDefinitionId" ON "DataSourceSynchronizationConfig" ("TaskSchedulerDefinitionId");

CREATE INDEX "IX_DeputyManager_DeputyId" ON "DeputyManager" ("DeputyId");

CREATE INDEX "IX_DeputyManager_DralaDexId" ON "DeputyManager" ("DralaDexId");

CREATE INDEX "IX_DeputyManager_ManagerId" ON "DeputyManager" ("ManagerId");

CREATE INDEX "IX_DictionaryDefinition_DralaDexId" ON "DictionaryDefinition" ("DralaDexId");

CREATE INDEX "IX_DictionaryValue_DictionaryDefinitionId" ON "DictionaryValue" ("DictionaryDefinitionId");

CREATE INDEX "IX_DictionaryValue_DralaDexId" ON "DictionaryValue" ("DralaDexId");

CREATE INDEX "IX_DictionaryValueUserConditionalGroup_DictionaryValueId" ON "DictionaryValueUserConditionalGroup" ("DictionaryValueId");

CREATE INDEX "IX_DictionaryValueUserConditionalGroup_DralaDexId" ON "DictionaryValueUserConditionalGroup" ("DralaDexId");

CREATE INDEX "IX_DictionaryValueUserConditionalGroup_UserConditionalGroupId" ON "DictionaryValueUserConditionalGroup" ("UserConditionalGroupId");

CREATE INDEX "IX_DirectoryServiceSynchronizationConfig_DomainControllerId" ON "DirectoryServiceSynchronizationConfig" ("DomainControllerId");

CREATE INDEX "IX_DirectoryServiceSynchronizationConfig_DralaDexId" ON "DirectoryServiceSynchronizationConfig" ("DralaDexId");

CREATE INDEX "IX_DirectoryServiceSynchronizationConfig_OrganizationId" ON "DirectoryServiceSynchronizationConfig" ("OrganizationId");

CREATE INDEX "IX_DirectoryServiceSynchronizationConfig_TaskSchedulerDefiniti~" ON "DirectoryServiceSynchronizationConfig" ("TaskSchedulerDefinitionId");

CREATE INDEX "IX_DirectoryServiceSynchronizationLog_DomainControllerId" ON "DirectoryServiceSynchronizationLog" ("DomainControllerId");

CREATE INDEX "IX_DirectoryServiceSynchronizationLog_DralaDexId" ON "DirectoryServiceSynchronizationLog" ("DralaDexId");

CREATE INDEX "IX_DirectoryServiceWorkstation_AgentId" ON "DirectoryServiceWorkstation" ("AgentId");

CREATE INDEX "IX_DirectoryServiceWorkstation_DomainControllerId" ON "DirectoryServiceWorkstation" ("DomainControllerId");

CREATE INDEX "IX_DirectoryServiceWorkstation_DralaDexId" ON "DirectoryServiceWorkstation" ("DralaDexId");

CREATE INDEX "IX_DirectoryServiceWorkstation_ManagedById" ON "DirectoryServiceWorkstation" ("ManagedById");

CREATE INDEX "IX_DirectoryServiceWorkstation_OrganizationalStructureId" ON "DirectoryServiceWorkstation" ("OrganizationalStructureId");

CREATE INDEX "IX_Document_ContractingOrganizationId" ON "Document" ("ContractingOrganizationId");

CREATE INDEX "IX_Document_CreatedByUserId" ON "Document" ("CreatedByUserId");

CREATE INDEX "IX_Document_DocumentStatusId" ON "Document" ("DocumentStatusId");

CREATE INDEX "IX_Document_DocumentTypeId" ON "Document" ("DocumentTypeId");

CREATE INDEX "IX_Document_DralaDexId" ON "Document" ("DralaDexId");

CREATE INDEX "IX_Document_LocationStructureId" ON "Document" ("LocationStructureId");

CREATE INDEX "IX_Document_OrganizationalStructureId" ON "Document" ("OrganizationalStructureId");

CREATE INDEX "IX_Document_RecipientId" ON "Document" ("RecipientId");

CREATE INDEX "IX_Document_RecipientOrganizationId" ON "Document" ("RecipientOrganizationId");

CREATE INDEX "IX_Document_RemovedByUserId" ON "Document" ("RemovedByUserId");

CREATE INDEX "IX_Document_SenderId" ON "Document" ("SenderId");

CREATE INDEX "IX_Document_SenderOrganizationId" ON "Document" ("SenderOrganizationId");

CREATE INDEX "IX_Document_UpdatedByUserId" ON "Document" ("UpdatedByUserId");

CREATE INDEX "IX_DocumentAttributeValues_DefinitionId" ON "DocumentAttributeValues" ("DefinitionId");

CREATE INDEX "IX_DocumentAttributeValues_DictionaryValueId" ON "DocumentAttributeValues" ("DictionaryValueId");

CREATE INDEX "IX_DocumentAttributeValues_DralaDexId" ON "DocumentAttributeValues" ("DralaDexId");

CREATE INDEX "IX_DocumentAttributeValues_ParentId" ON "DocumentAttributeValues" ("ParentId");

CREATE INDEX "IX_DocumentFormDefinition_DocumentTypeId" ON "DocumentFormDefinition" ("DocumentTypeId");

CREATE INDEX "IX_DocumentFormDefinition_DralaDexId" ON "DocumentFormDefinition" ("DralaDexId");

CREATE INDEX "IX_DocumentFormDefinition_FormDefinitionId" ON "DocumentFormDefinition" ("FormDefinitionId");

CREATE INDEX "IX_DocumentHistory_AttributeDefinitionId" ON "DocumentHistory" ("AttributeDefinitionId");

CREATE INDEX "IX_DocumentHistory_CreatedById" ON "DocumentHistory" ("CreatedById");

CREATE INDEX "IX_DocumentHistory_DocumentId" ON "DocumentHistory" ("DocumentId");

CREATE INDEX "IX_DocumentHistory_DralaDexId" ON "DocumentHistory" ("DralaDexId");

CREATE INDEX "IX_DocumentHistory_ModifiedById" ON "DocumentHistory" ("ModifiedById");

CREATE INDEX "IX_DocumentHistory_RemovedById" ON "DocumentHistory" ("RemovedById");

CREATE INDEX "IX_DocumentRelation_ContactId" ON "DocumentRelation" ("ContactId");

CREATE INDEX "IX_DocumentRelation_CostCenterId" ON "DocumentRelation" ("CostCenterId");

CREATE INDEX "IX_DocumentRelation_DocumentId" ON "DocumentRelation" ("DocumentId");

CREATE INDEX "IX_DocumentRelation_DocumentRelationContextId" ON "DocumentRelation" ("DocumentRelationContextId");

CREATE INDEX "IX_DocumentRelation_DralaDexId" ON "DocumentRelation" ("DralaDexId");

CREATE INDEX "IX_DocumentRelation_FileAttachmentId" ON "DocumentRelation" ("FileAttachmentId");

CREATE INDEX "IX_DocumentRelation_OrganizationId" ON "DocumentRelation" ("OrganizationId");

CREATE INDEX "IX_DocumentRelation_ParentDocumentId" ON "DocumentRelation" ("ParentDocumentId");

CREATE INDEX "IX_DocumentRelation_PersonId" ON "DocumentRelation" ("PersonId");

CREATE INDEX "IX_DocumentRelation_ProcessingActivitiesRecordId" ON "DocumentRelation" ("ProcessingActivitiesRecordId");

CREATE INDEX "IX_DocumentRelation_SLADefinitionId" ON "DocumentRelation" ("SLADefinitionId");

CREATE INDEX "IX_DocumentRelationContexts_DralaDexId" ON "DocumentRelationContexts" ("DralaDexId");

CREATE INDEX "IX_DocumentStatus_DralaDexId" ON "DocumentStatus" ("DralaDexId");

CREATE INDEX "IX_DocumentType_DralaDexId" ON "DocumentType" ("DralaDexId");

CREATE INDEX "IX_DocumentType_IconFileResourceId" ON "DocumentType" ("IconFileResourceId");

CREATE INDEX "IX_DomainController_DralaDexId" ON "DomainController" ("DralaDexId");

CREATE INDEX "IX_EventDefinition_DralaDexId" ON "EventDefinition" ("DralaDexId");

CREATE INDEX "IX_FileRepository_DralaDexId" ON "FileRepository" ("DralaDexId");

CREATE INDEX "IX_FileResource_CreatedByUserId" ON "FileResource" ("CreatedByUserId");

CREATE INDEX "IX_FileResource_DralaDexId" ON "FileResource" ("DralaDexId");

CREATE INDEX "IX_FileResource_FileRepositoryId" ON "FileResource" ("FileRepositoryId");

CREATE INDEX "IX_FormAttribute_AttributeId" ON "FormAttribute" ("AttributeId");

CREATE INDEX "IX_FormAttribute_DralaDexId" ON "FormAttribute" ("DralaDexId");

CREATE INDEX "IX_FormAttribute_FormAttributeTabId" ON "FormAttribute" ("FormAttributeTabId");

CREATE INDEX "IX_FormAttribute_FormId" ON "FormAttribute" ("FormId");

CREATE INDEX "IX_FormAttribute_ParentId" ON "FormAttribute" ("ParentId");

CREATE INDEX "IX_FormAttribute_SelectViewDefinitionId" ON "FormAttribute" ("SelectViewDefinitionId");

CREATE INDEX "IX_FormAttributeCondition_DralaDexId" ON "FormAttributeCondition" ("DralaDexId");

CREATE INDEX "IX_FormAttributeCondition_FormAttributeId" ON "FormAttributeCondition" ("FormAttributeId");

CREATE INDEX "IX_FormAttributeCondition_LeftOperandAttributeId" ON "FormAttributeCondition" ("LeftOperandAttributeId");

CREATE INDEX "IX_FormAttributeTab_DralaDexId" ON "FormAttributeTab" ("DralaDexId");

CREATE INDEX "IX_FormAttributeTab_FormId" ON "FormAttributeTab" ("FormId");

CREATE INDEX "IX_FormAttributeTab_LabelId" ON "FormAttributeTab" ("LabelId");

CREATE INDEX "IX_FormDefinition_DralaDexId" ON "FormDefinition" ("DralaDexId");

CREATE INDEX "IX_FormDefinition_RemovedById" ON "FormDefinition" ("RemovedById");

CREATE INDEX "IX_FormDefinitionCondition_DralaDexId" ON "FormDefinitionCondition" ("DralaDexId");

CREATE INDEX "IX_FormDefinitionCondition_FormDefinitionId" ON "FormDefinitionCondition" ("FormDefinitionId");

CREATE INDEX "IX_GSMModemConfiguration_DralaDexId" ON "GSMModemConfiguration" ("DralaDexId");

CREATE INDEX "IX_HttpRequestActionQueue_DralaDexId" ON "HttpRequestActionQueue" ("DralaDexId");

CREATE INDEX "IX_Issue_AssigneeGroupId" ON "Issue" ("AssigneeGroupId");

CREATE INDEX "IX_Issue_AuthorAgentId" ON "Issue" ("AuthorAgentId");

CREATE INDEX "IX_Issue_AuthorId" ON "Issue" ("AuthorId");

CREATE INDEX "IX_Issue_AuthorOrganizationId" ON "Issue" ("AuthorOrganizationId");

CREATE INDEX "IX_Issue_CommunicationChannelId" ON "Issue" ("CommunicationChannelId");

CREATE INDEX "IX_Issue_CreatedDate" ON "Issue" ("CreatedDate");

CREATE INDEX "IX_Issue_DralaDexId" ON "Issue" ("DralaDexId");

CREATE INDEX "IX_Issue_IssueCategoryId" ON "Issue" ("IssueCategoryId");

CREATE INDEX "IX_Issue_IssueImpactId" ON "Issue" ("IssueImpactId");

CREATE INDEX "IX_Issue_IssuePriorityId" ON "Issue" ("IssuePriorityId");

CREATE INDEX "IX_Issue_IssueStatusId" ON "Issue" ("IssueStatusId");

CREATE INDEX "IX_Issue_IssueTypeId" ON "Issue" ("IssueTypeId");

CREATE INDEX "IX_Issue_IssueUrgencyId" ON "Issue" ("IssueUrgencyId");

CREATE INDEX "IX_Issue_IsTemplate" ON "Issue" ("IsTemplate");

CREATE INDEX "IX_Issue_JiraIssuePriorityId" ON "Issue" ("JiraIssuePriorityId");

CREATE INDEX "IX_Issue_JiraIssueStatusId" ON "Issue" ("JiraIssueStatusId");

CREATE INDEX "IX_Issue_JiraProjectId" ON "Issue" ("JiraProjectId");

CREATE INDEX "IX_Issue_JiraTransferredById" ON "Issue" ("JiraTransferredById");

CREATE INDEX "IX_Issue_LastCommentUserIdentityId" ON "Issue" ("LastCommentUserIdentityId");

CREATE INDEX "IX_Issue_MailBoxConfigurationId" ON "Issue" ("MailBoxConfigurationId");

CREATE INDEX "IX_Issue_Number" ON "Issue" ("Number");

CREATE INDEX "IX_Issue_ObserverGroupId" ON "Issue" ("ObserverGroupId");

CREATE INDEX "IX_Issue_RemovedById" ON "Issue" ("RemovedById");

CREATE INDEX "IX_Issue_ReporterId" ON "Issue" ("ReporterId");

CREATE INDEX "IX_Issue_ReporterLocationStructureId" ON "Issue" ("ReporterLocationStructureId");

CREATE INDEX "IX_Issue_ReporterOrganizationalStructureId" ON "Issue" ("ReporterOrganizationalStructureId");

CREATE INDEX "IX_Issue_ReporterOrganizationId" ON "Issue" ("ReporterOrganizationId");

CREATE INDEX "IX_Issue_ReporterUserGroupId" ON "Issue" ("ReporterUserGroupId");

CREATE INDEX "IX_Issue_ResumedById" ON "Issue" ("ResumedById");

CREATE INDEX "IX_Issue_ServiceRecipientId" ON "Issue" ("ServiceRecipientId");

CREATE INDEX "IX_Issue_ServiceRecipientLocationStructureId" ON "Issue" ("ServiceRecipientLocationStructureId");

CREATE INDEX "IX_Issue_ServiceRecipientOrganizationalStructureId" ON "Issue" ("ServiceRecipientOrganizationalStructureId");

CREATE INDEX "IX_Issue_UnconfirmedById" ON "Issue" ("UnconfirmedById");

CREATE INDEX "IX_Issue_UpdatedDate" ON "Issue" ("UpdatedDate");

CREATE INDEX "IX_Issue_WorkflowFormId" ON "Issue" ("WorkflowFormId");

CREATE INDEX "IX_Issue_WorkflowId" ON "Issue" ("WorkflowId");

CREATE INDEX "IX_Issue_WorkflowStageId" ON "Issue" ("WorkflowStageId");

CREATE INDEX "IX_IssueApproval_AcceptanceFormId" ON "IssueApproval" ("AcceptanceFormId");

CREATE INDEX "IX_IssueApproval_ApprovalById" ON "IssueApproval" ("ApprovalById");

CREATE INDEX "IX_IssueApproval_CreatedByUserId" ON "IssueApproval" ("CreatedByUserId");

CREATE INDEX "IX_IssueApproval_DralaDexId" ON "IssueApproval" ("DralaDexId");

CREATE INDEX "IX_IssueApproval_IssueCommentId" ON "IssueApproval" ("IssueCommentId");

CREATE INDEX "IX_IssueApproval_IssueId" ON "IssueApproval" ("IssueId");

CREATE INDEX "IX_IssueApproval_RejectionFormId" ON "IssueApproval" ("RejectionFormId");

CREATE INDEX "IX_IssueApproval_SecurityTokenId" ON "IssueApproval" ("SecurityTokenId");

CREATE INDEX "IX_IssueApproval_WorkflowApprovalId" ON "IssueApproval" ("WorkflowApprovalId");

CREATE INDEX "IX_IssueApproval_WorkflowStageId" ON "IssueApproval" ("WorkflowStageId");

CREATE INDEX "IX_IssueApprovalRelation_DralaDexId" ON "IssueApprovalRelation" ("DralaDexId");

CREATE INDEX "IX_IssueApprovalRelation_IssueApprovalId" ON "IssueApprovalRelation" ("IssueApprovalId");

CREATE INDEX "IX_IssueApprovalRelation_IssueRelationId" ON "IssueApprovalRelation" ("IssueRelationId");

CREATE INDEX "IX_IssueAssigneePersonAggregateTime_AssigneeGroupId" ON "IssueAssigneePersonAggregateTime" ("AssigneeGroupId");

CREATE INDEX "IX_IssueAssigneePersonAggregateTime_AssigneePersonId" ON "IssueAssigneePersonAggregateTime" ("AssigneePersonId");

CREATE INDEX "IX_IssueAssigneePersonAggregateTime_DralaDexId" ON "IssueAssigneePersonAggregateTime" ("DralaDexId");

CREATE INDEX "IX_IssueAssigneePersonAggregateTime_IssueId" ON "IssueAssigneePersonAggregateTime" ("IssueId");

CREATE INDEX "IX_IssueAttributeValue_DefinitionId" ON "IssueAttributeValue" ("DefinitionId");

CREATE INDEX "IX_IssueAttributeValue_DictionaryValueId" ON "IssueAttributeValue" ("DictionaryValueId");

CREATE INDEX "IX_IssueAttributeValue_DralaDexId" ON "IssueAttributeValue" ("DralaDexId");

CREATE INDEX "IX_IssueAttributeValue_ParentId" ON "IssueAttributeValue" ("ParentId");

CREATE INDEX "IX_IssueCategory_AnnouncementId" ON "IssueCategory" ("AnnouncementId");

CREATE INDEX "IX_IssueCategory_DescriptionId" ON "IssueCategory" ("DescriptionId");

CREATE INDEX "IX_IssueCategory_DralaDexId" ON "IssueCategory" ("DralaDexId");

CREATE INDEX "IX_IssueCategory_FullPathNameId" ON "IssueCategory" ("FullPathNameId");

CREATE INDEX "IX_IssueCategory_IconFileResourceId" ON "IssueCategory" ("IconFileResourceId");

CREATE INDEX "IX_IssueCategory_IssueTypeId" ON "IssueCategory" ("IssueTypeId");

CREATE INDEX "IX_IssueCategory_NameId" ON "IssueCategory" ("NameId");

CREATE INDEX "IX_IssueCategory_ParentId" ON "IssueCategory" ("ParentId");

CREATE INDEX "IX_IssueCategory_RemovedById" ON "IssueCategory" ("RemovedById");

CREATE INDEX "IX_IssueCategoryRelation_DralaDexId" ON "IssueCategoryRelation" ("DralaDexId");

CREATE INDEX "IX_IssueCategoryRelation_IssueCategoryId" ON "IssueCategoryRelation" ("IssueCategoryId");

CREATE INDEX "IX_IssueCategoryRelation_IssuePriorityId" ON "IssueCategoryRelation" ("IssuePriorityId");

CREATE INDEX "IX_IssueCategoryRelation_IssueStatusId" ON "IssueCategoryRelation" ("IssueStatusId");

CREATE INDEX "IX_IssueCategoryRelation_KnowledgeBaseCategoryId" ON "IssueCategoryRelation" ("KnowledgeBaseCategoryId");

CREATE INDEX "IX_IssueCategoryRelation_KnowledgeBaseId" ON "IssueCategoryRelation" ("KnowledgeBaseId");

CREATE INDEX "IX_IssueCategoryRelation_KnowledgeBasePostId" ON "IssueCategoryRelation" ("KnowledgeBasePostId");

CREATE INDEX "IX_IssueCategoryRelation_TagId" ON "IssueCategoryRelation" ("TagId");

CREATE INDEX "IX_IssueCategoryUserAccess_DralaDexId" ON "IssueCategoryUserAccess" ("DralaDexId");

CREATE INDEX "IX_IssueCategoryUserAccess_IssueCategoryId" ON "IssueCategoryUserAccess" ("IssueCategoryId");

CREATE INDEX "IX_IssueCategoryUserAccess_UserId" ON "IssueCategoryUserAccess" ("UserId");

CREATE INDEX "IX_IssueCategoryUserAccessQueue_DralaDexId" ON "IssueCategoryUserAccessQueue" ("DralaDexId");

CREATE INDEX "IX_IssueCategoryUserAccessQueue_UserId" ON "IssueCategoryUserAccessQueue" ("UserId");

CREATE INDEX "IX_IssueCommentAttachments_DralaDexId" ON "IssueCommentAttachments" ("DralaDexId");

CREATE INDEX "IX_IssueCommentAttachments_FileResourceId" ON "IssueCommentAttachments" ("FileResourceId");

CREATE INDEX "IX_IssueCommentAttachments_IssueCommentId" ON "IssueCommentAttachments" ("IssueCommentId");

CREATE INDEX "IX_IssueCommentMentions_DralaDexId" ON "IssueCommentMentions" ("DralaDexId");

CREATE INDEX "IX_IssueCommentMentions_IssueCommentId" ON "IssueCommentMentions" ("IssueCommentId");

CREATE INDEX "IX_IssueCommentMentions_PersonId" ON "IssueCommentMentions" ("PersonId");

CREATE INDEX "IX_IssueComments_DralaDexId" ON "IssueComments" ("DralaDexId");

CREATE INDEX "IX_IssueComments_IssueCommentTypeId" ON "IssueComments" ("IssueCommentTypeId");

CREATE INDEX "IX_IssueComments_IssueId" ON "IssueComments" ("IssueId");

CREATE INDEX "IX_IssueComments_IssuePriorityId" ON "IssueComments" ("IssuePriorityId");

CREATE INDEX "IX_IssueComments_IssueStatusId" ON "IssueComments" ("IssueStatusId");

CREATE INDEX "IX_IssueComments_MailBoxConfigurationId" ON "IssueComments" ("MailBoxConfigurationId");

CREATE INDEX "IX_IssueComments_UserIdentityId" ON "IssueComments" ("UserIdentityId");

CREATE INDEX "IX_IssueCommentTemplate_AuthorId" ON "IssueCommentTemplate" ("AuthorId");

CREATE INDEX "IX_IssueCommentTemplate_DralaDexId" ON "IssueCommentTemplate" ("DralaDexId");

CREATE INDEX "IX_IssueCommentTemplate_KnowledgeBasePostId" ON "IssueCommentTemplate" ("KnowledgeBasePostId");

CREATE INDEX "IX_IssueCommentTemplateCondition_DralaDexId" ON "IssueCommentTemplateCondition" ("DralaDexId");

CREATE INDEX "IX_IssueCommentTemplateCondition_IssueCommentTemplateId" ON "IssueCommentTemplateCondition" ("IssueCommentTemplateId");

CREATE INDEX "IX_IssueCommentType_DescriptionId" ON "IssueCommentType" ("DescriptionId");

CREATE INDEX "IX_IssueCommentType_DralaDexId" ON "IssueCommentType" ("DralaDexId");

CREATE INDEX "IX_IssueCommentType_NameId" ON "IssueCommentType" ("NameId");

CREATE INDEX "IX_IssueFormDefinition_DralaDexId" ON "IssueFormDefinition" ("DralaDexId");

CREATE INDEX "IX_IssueFormDefinition_FormDefinitionId" ON "IssueFormDefinition" ("FormDefinitionId");

CREATE INDEX "IX_IssueFormDefinition_IssueCategoryId" ON "IssueFormDefinition" ("IssueCategoryId");

CREATE INDEX "IX_IssueFormDefinition_IssueTypeId" ON "IssueFormDefinition" ("IssueTypeId");

CREATE INDEX "IX_IssueHistory_AttributeDefinitionId" ON "IssueHistory" ("AttributeDefinitionId");

CREATE INDEX "IX_IssueHistory_CreatedById" ON "IssueHistory" ("CreatedById");

CREATE INDEX "IX_IssueHistory_DralaDexId" ON "IssueHistory" ("DralaDexId");

CREATE INDEX "IX_IssueHistory_IssueId" ON "IssueHistory" ("IssueId");

CREATE INDEX "IX_IssueHistory_ModifiedById" ON "IssueHistory" ("ModifiedById");

CREATE INDEX "IX_IssueHistory_RemovedById" ON "IssueHistory" ("RemovedById");

CREATE INDEX "IX_IssueHttpRequestHistory_DralaDexId" ON "IssueHttpRequestHistory" ("DralaDexId");

CREATE INDEX "IX_IssueHttpRequestHistory_IssueId" ON "IssueHttpRequestHistory" ("IssueId");

CREATE INDEX "IX_IssueImpact_DralaDexId" ON "IssueImpact" ("DralaDexId");

CREATE INDEX "IX_IssueImpact_NameId" ON "IssueImpact" ("NameId");

CREATE INDEX "IX_IssuePreview_DralaDexId" ON "IssuePreview" ("DralaDexId");

CREATE INDEX "IX_IssuePreview_IssueId" ON "IssuePreview" ("IssueId");

CREATE INDEX "IX_IssuePreview_UserIdentityId" ON "IssuePreview" ("UserIdentityId");

CREATE INDEX "IX_IssuePriority_DralaDexId" ON "IssuePriority" ("DralaDexId");

CREATE INDEX "IX_IssuePriority_NameId" ON "IssuePriority" ("NameId");

CREATE INDEX "IX_IssuePriorityMatrix_DralaDexId" ON "IssuePriorityMatrix" ("DralaDexId");

CREATE INDEX "IX_IssuePriorityMatrix_IssueImpactId" ON "IssuePriorityMatrix" ("IssueImpactId");

CREATE INDEX "IX_IssuePriorityMatrix_IssuePriorityId" ON "IssuePriorityMatrix" ("IssuePriorityId");

CREATE INDEX "IX_IssuePriorityMatrix_IssueUrgencyId" ON "IssuePriorityMatrix" ("IssueUrgencyId");

CREATE INDEX "IX_IssueRelation_AbsentPersonId" ON "IssueRelation" ("AbsentPersonId");

CREATE INDEX "IX_IssueRelation_AssetId" ON "IssueRelation" ("AssetId");

CREATE INDEX "IX_IssueRelation_AttributeId" ON "IssueRelation" ("AttributeId");

CREATE INDEX "IX_IssueRelation_ConfigurationItemId" ON "IssueRelation" ("ConfigurationItemId");

CREATE INDEX "IX_IssueRelation_ContactId" ON "IssueRelation" ("ContactId");

CREATE INDEX "IX_IssueRelation_CostCenterId" ON "IssueRelation" ("CostCenterId");

CREATE INDEX "IX_IssueRelation_DocumentId" ON "IssueRelation" ("DocumentId");

CREATE INDEX "IX_IssueRelation_DralaDexId" ON "IssueRelation" ("DralaDexId");

CREATE INDEX "IX_IssueRelation_FileAttachmentId" ON "IssueRelation" ("FileAttachmentId");

CREATE INDEX "IX_IssueRelation_IssueId" ON "IssueRelation" ("IssueId");

CREATE INDEX "IX_IssueRelation_IssueRelationContextId" ON "IssueRelation" ("IssueRelationContextId");

CREATE INDEX "IX_IssueRelation_KnowledgeBasePostId" ON "IssueRelation" ("KnowledgeBasePostId");

CREATE INDEX "IX_IssueRelation_LocationStructureId" ON "IssueRelation" ("LocationStructureId");

CREATE INDEX "IX_IssueRelation_OrganizationalStructureId" ON "IssueRelation" ("OrganizationalStructureId");

CREATE INDEX "IX_IssueRelation_OrganizationId" ON "IssueRelation" ("OrganizationId");

CREATE INDEX "IX_IssueRelation_ParentIssueId" ON "IssueRelation" ("ParentIssueId");

CREATE INDEX "IX_IssueRelation_PersonId" ON "IssueRelation" ("PersonId");

CREATE INDEX "IX_IssueRelation_ProductId" ON "IssueRelation" ("ProductId");

CREATE INDEX "IX_IssueRelation_ProjectId" ON "IssueRelation" ("ProjectId");

CREATE INDEX "IX_IssueRelation_TaskId" ON "IssueRelation" ("TaskId");

CREATE INDEX "IX_IssueRelation_WarehouseDocumentId" ON "IssueRelation" ("WarehouseDocumentId");

CREATE INDEX "IX_IssueRelationAttributeValue_DefinitionId" ON "IssueRelationAttributeValue" ("DefinitionId");

CREATE INDEX "IX_IssueRelationAttributeValue_DictionaryValueId" ON "IssueRelationAttributeValue" ("DictionaryValueId");

CREATE INDEX "IX_IssueRelationAttributeValue_DralaDexId" ON "IssueRelationAttributeValue" ("DralaDexId");

CREATE INDEX "IX_IssueRelationAttributeValue_ParentId" ON "IssueRelationAttributeValue" ("ParentId");

CREATE INDEX "IX_IssueRelationContext_DralaDexId" ON "IssueRelationContext" ("DralaDexId");

CREATE INDEX "IX_IssueSLA_DralaDexId" ON "IssueSLA" ("DralaDexId");

CREATE INDEX "IX_IssueSLA_IssueId" ON "IssueSLA" ("IssueId");

CREATE INDEX "IX_IssueSLA_SLADefinitionId" ON "IssueSLA" ("SLADefinitionId");

CREATE INDEX "IX_IssueSLAHistory_DralaDexId" ON "IssueSLAHistory" ("DralaDexId");

CREATE INDEX "IX_IssueSLAHistory_IssueSLAId" ON "IssueSLAHistory" ("IssueSLAId");

CREATE INDEX "IX_IssueSolution_DralaDexId" ON "IssueSolution" ("DralaDexId");

CREATE INDEX "IX_IssueSolution_IssueId" ON "IssueSolution" ("IssueId");

CREATE INDEX "IX_IssueSolution_KnowledgeBasePostId" ON "IssueSolution" ("KnowledgeBasePostId");

CREATE INDEX "IX_IssueStatus_DralaDexId" ON "IssueStatus" ("DralaDexId");

CREATE INDEX "IX_IssueStatus_NameId" ON "IssueStatus" ("NameId");

CREATE INDEX "IX_IssueStatusAggregationTime_DralaDexId" ON "IssueStatusAggregationTime" ("DralaDexId");

CREATE INDEX "IX_IssueStatusAggregationTime_IssueId" ON "IssueStatusAggregationTime" ("IssueId");

CREATE INDEX "IX_IssueStatusAggregationTime_IssueStatusId" ON "IssueStatusAggregationTime" ("IssueStatusId");

CREATE INDEX "IX_IssueTags_DralaDexId" ON "IssueTags" ("DralaDexId");

CREATE INDEX "IX_IssueTags_IssueId" ON "IssueTags" ("IssueId");

CREATE INDEX "IX_IssueTags_TagId" ON "IssueTags" ("TagId");

CREATE INDEX "IX_IssueTemplate_DralaDexId" ON "IssueTemplate" ("DralaDexId");

CREATE INDEX "IX_IssueTemplate_IssueId" ON "IssueTemplate" ("IssueId");

CREATE INDEX "IX_IssueType_DralaDexId" ON "IssueType" ("DralaDexId");

CREATE INDEX "IX_IssueType_NameId" ON "IssueType" ("NameId");

CREATE INDEX "IX_IssueTypeStatus_DralaDexId" ON "IssueTypeStatus" ("DralaDexId");

CREATE INDEX "IX_IssueTypeStatus_IssueStatusId" ON "IssueTypeStatus" ("IssueStatusId");

CREATE INDEX "IX_IssueTypeStatus_IssueTypeId" ON "IssueTypeStatus" ("IssueTypeId");

CREATE INDEX "IX_IssueUrgency_DralaDexId" ON "IssueUrgency" ("DralaDexId");

CREATE INDEX "IX_IssueUrgency_NameId" ON "IssueUrgency" ("NameId");

CREATE INDEX "IX_IssueUserAccess_DralaDexId" ON "IssueUserAccess" ("DralaDexId");

CREATE INDEX "IX_IssueUserAccess_IssueId" ON "IssueUserAccess" ("IssueId");

CREATE INDEX "IX_IssueUserAccess_UserId" ON "IssueUserAccess" ("UserId");

CREATE INDEX "IX_IssueUserAccessQueue_DralaDexId" ON "IssueUserAccessQueue" ("DralaDexId");

CREATE INDEX "IX_IssueUserAccessQueue_IssueId" ON "IssueUserAccessQueue" ("IssueId");

CREATE INDEX "IX_IssueUserAccessQueue_UserId" ON "IssueUserAccessQueue" ("UserId");

CREATE INDEX "IX_IssueWorkflowForm_DralaDexId" ON "IssueWorkflowForm" ("DralaDexId");

CREATE INDEX "IX_IssueWorkflowForm_IssueId" ON "IssueWorkflowForm" ("IssueId");

CREATE INDEX "IX_IssueWorkflowForm_ToBeFillById" ON "IssueWorkflowForm" ("ToBeFillById");

CREATE INDEX "IX_IssueWorkflowForm_WorkflowFormId" ON "IssueWorkflowForm" ("WorkflowFormId");

CREATE INDEX "IX_IssueWorkflowForm_WorkflowStageId" ON "IssueWorkflowForm" ("WorkflowStageId");

CREATE INDEX "IX_IssueWorkflowStageAction_CreatedByUserId" ON "IssueWorkflowStageAction" ("CreatedByUserId");

CREATE INDEX "IX_IssueWorkflowStageAction_DralaDexId" ON "IssueWorkflowStageAction" ("DralaDexId");

CREATE INDEX "IX_IssueWorkflowStageAction_IssueId" ON "IssueWorkflowStageAction" ("IssueId");

CREATE INDEX "IX_IssueWorkflowStageAction_ProcessedByPersonId" ON "IssueWorkflowStageAction" ("ProcessedByPersonId");

CREATE INDEX "IX_IssueWorkflowStageAction_RemovedByUserId" ON "IssueWorkflowStageAction" ("RemovedByUserId");

CREATE INDEX "IX_IssueWorkflowStageAction_ToBeProcessByAnyMemberOfUserGroupId" ON "IssueWorkflowStageAction" ("ToBeProcessByAnyMemberOfUserGroupId");

CREATE INDEX "IX_IssueWorkflowStageAction_ToBeProcessById" ON "IssueWorkflowStageAction" ("ToBeProcessById");

CREATE INDEX "IX_IssueWorkflowStageAction_UpdatedByUserId" ON "IssueWorkflowStageAction" ("UpdatedByUserId");

CREATE INDEX "IX_IssueWorkflowStageAction_WorkflowStageActionId" ON "IssueWorkflowStageAction" ("WorkflowStageActionId");

CREATE INDEX "IX_IssueWorkflowStageAction_WorkflowStageId" ON "IssueWorkflowStageAction" ("WorkflowStageId");

CREATE INDEX "IX_IssueWorkLogs_DralaDexId" ON "IssueWorkLogs" ("DralaDexId");

CREATE INDEX "IX_IssueWorkLogs_IssueId" ON "IssueWorkLogs" ("IssueId");

CREATE INDEX "IX_IssueWorkLogs_PersonId" ON "IssueWorkLogs" ("PersonId");

CREATE INDEX "IX_IssueWorkLogs_WorklogTypeId" ON "IssueWorkLogs" ("WorklogTypeId");

CREATE INDEX "IX_JiraIssuePriority_DralaDexId" ON "JiraIssuePriority" ("DralaDexId");

CREATE INDEX "IX_JiraIssuePriority_NameId" ON "JiraIssuePriority" ("NameId");

CREATE INDEX "IX_JiraIssueStatus_DralaDexId" ON "JiraIssueStatus" ("DralaDexId");

CREATE INDEX "IX_JiraIssueStatus_FullPathNameId" ON "JiraIssueStatus" ("FullPathNameId");

CREATE INDEX "IX_JiraIssueStatus_JiraProjectId" ON "JiraIssueStatus" ("JiraProjectId");

CREATE INDEX "IX_JiraIssueStatus_NameId" ON "JiraIssueStatus" ("NameId");

CREATE INDEX "IX_JiraProject_DralaDexId" ON "JiraProject" ("DralaDexId");

CREATE INDEX "IX_KnowledgeBase_DescriptionId" ON "KnowledgeBase" ("DescriptionId");

CREATE INDEX "IX_KnowledgeBase_DralaDexId" ON "KnowledgeBase" ("DralaDexId");

CREATE INDEX "IX_KnowledgeBase_NameId" ON "KnowledgeBase" ("NameId");

CREATE INDEX "IX_KnowledgeBaseCategory_DescriptionId" ON "KnowledgeBaseCategory" ("DescriptionId");

CREATE INDEX "IX_KnowledgeBaseCategory_DralaDexId" ON "KnowledgeBaseCategory" ("DralaDexId");

CREATE INDEX "IX_KnowledgeBaseCategory_KnowledgeBaseId" ON "KnowledgeBaseCategory" ("KnowledgeBaseId");

CREATE INDEX "IX_KnowledgeBaseCategory_NameId" ON "KnowledgeBaseCategory" ("NameId");

CREATE INDEX "IX_KnowledgeBaseCategory_ParentId" ON "KnowledgeBaseCategory" ("ParentId");

CREATE INDEX "IX_KnowledgeBasePost_AuthorId" ON "KnowledgeBasePost" ("AuthorId");

CREATE INDEX "IX_KnowledgeBasePost_BodyId" ON "KnowledgeBasePost" ("BodyId");

CREATE INDEX "IX_KnowledgeBasePost_DralaDexId" ON "KnowledgeBasePost" ("DralaDexId");

CREATE INDEX "IX_KnowledgeBasePost_LastAuthorId" ON "KnowledgeBasePost" ("LastAuthorId");

CREATE INDEX "IX_KnowledgeBasePost_ParentId" ON "KnowledgeBasePost" ("ParentId");

CREATE INDEX "IX_KnowledgeBasePost_PostStatusId" ON "KnowledgeBasePost" ("PostStatusId");

CREATE INDEX "IX_KnowledgeBasePost_SummaryId" ON "KnowledgeBasePost" ("SummaryId");

CREATE INDEX "IX_KnowledgeBasePost_TitleId" ON "KnowledgeBasePost" ("TitleId");

CREATE INDEX "IX_KnowledgeBasePostMarking_DralaDexId" ON "KnowledgeBasePostMarking" ("DralaDexId");

CREATE INDEX "IX_KnowledgeBasePostMarking_KnowledgeBasePostId" ON "KnowledgeBasePostMarking" ("KnowledgeBasePostId");

CREATE INDEX "IX_KnowledgeBasePostMarking_UserIdentityId" ON "KnowledgeBasePostMarking" ("UserIdentityId");

CREATE INDEX "IX_KnowledgeBasePostRating_DralaDexId" ON "KnowledgeBasePostRating" ("DralaDexId");

CREATE INDEX "IX_KnowledgeBasePostRating_KnowledgeBasePostId" ON "KnowledgeBasePostRating" ("KnowledgeBasePostId");

CREATE INDEX "IX_KnowledgeBasePostRating_UserIdentityId" ON "KnowledgeBasePostRating" ("UserIdentityId");

CREATE INDEX "IX_KnowledgeBasePostRelation_DralaDexId" ON "KnowledgeBasePostRelation" ("DralaDexId");

CREATE INDEX "IX_KnowledgeBasePostRelation_FileAttachmentId" ON "KnowledgeBasePostRelation" ("FileAttachmentId");

CREATE INDEX "IX_KnowledgeBasePostRelation_KnowledgeBaseCategoryId" ON "KnowledgeBasePostRelation" ("KnowledgeBaseCategoryId");

CREATE INDEX "IX_KnowledgeBasePostRelation_KnowledgeBaseId" ON "KnowledgeBasePostRelation" ("KnowledgeBaseId");

CREATE INDEX "IX_KnowledgeBasePostRelation_KnowledgeBasePostId" ON "KnowledgeBasePostRelation" ("KnowledgeBasePostId");

CREATE INDEX "IX_KnowledgeBasePostRelation_KnowledgeBasePostRelationContextId" ON "KnowledgeBasePostRelation" ("KnowledgeBasePostRelationContextId");

CREATE INDEX "IX_KnowledgeBasePostRelation_PersonId" ON "KnowledgeBasePostRelation" ("PersonId");

CREATE INDEX "IX_KnowledgeBasePostRelationContext_DralaDexId" ON "KnowledgeBasePostRelationContext" ("DralaDexId");

CREATE INDEX "IX_KnowledgeBasePostStatus_DralaDexId" ON "KnowledgeBasePostStatus" ("DralaDexId");

CREATE INDEX "IX_KnowledgeBasePostStatus_NameId" ON "KnowledgeBasePostStatus" ("NameId");

CREATE INDEX "IX_KnowledgeBasePostTags_DralaDexId" ON "KnowledgeBasePostTags" ("DralaDexId");

CREATE INDEX "IX_KnowledgeBasePostTags_KnowledgeBasePostId" ON "KnowledgeBasePostTags" ("KnowledgeBasePostId");

CREATE INDEX "IX_KnowledgeBasePostTags_TagId" ON "KnowledgeBasePostTags" ("TagId");

CREATE INDEX "IX_KnowledgeBasePostUserConditionalGroup_DralaDexId" ON "KnowledgeBasePostUserConditionalGroup" ("DralaDexId");

CREATE INDEX "IX_KnowledgeBasePostUserConditionalGroup_KnowledgeBasePostId" ON "KnowledgeBasePostUserConditionalGroup" ("KnowledgeBasePostId");

CREATE INDEX "IX_KnowledgeBasePostUserConditionalGroup_UserConditionalGroupId" ON "KnowledgeBasePostUserConditionalGroup" ("UserConditionalGroupId");

CREATE INDEX "IX_License_DralaDexId" ON "License" ("DralaDexId");

CREATE INDEX "IX_License_LicenseTypeId" ON "License" ("LicenseTypeId");

CREATE INDEX "IX_License_SoftwareProductId" ON "License" ("SoftwareProductId");

CREATE INDEX "IX_LicenseInventory_DistributorOrganizationId" ON "LicenseInventory" ("DistributorOrganizationId");

CREATE INDEX "IX_LicenseInventory_DralaDexId" ON "LicenseInventory" ("DralaDexId");

CREATE INDEX "IX_LicenseInventory_LicenseTypeId" ON "LicenseInventory" ("LicenseTypeId");

CREATE INDEX "IX_LicenseInventory_LocationStructureId" ON "LicenseInventory" ("LocationStructureId");

CREATE INDEX "IX_LicenseInventory_OrganizationalStructureId" ON "LicenseInventory" ("OrganizationalStructureId");

CREATE INDEX "IX_LicenseInventory_OrganizationId" ON "LicenseInventory" ("OrganizationId");

CREATE INDEX "IX_LicenseInventory_SoftwareProductId" ON "LicenseInventory" ("SoftwareProductId");

CREATE INDEX "IX_LicenseInventoryKey_DralaDexId" ON "LicenseInventoryKey" ("DralaDexId");

CREATE INDEX "IX_LicenseInventoryKey_LicenseInventoryId" ON "LicenseInventoryKey" ("LicenseInventoryId");

CREATE INDEX "IX_LicenseType_DralaDexId" ON "LicenseType" ("DralaDexId");

CREATE INDEX "IX_LocationStructure_AgentConfigurationGroupId" ON "LocationStructure" ("AgentConfigurationGroupId");

CREATE INDEX "IX_LocationStructure_DralaDexId" ON "LocationStructure" ("DralaDexId");

CREATE INDEX "IX_LocationStructure_LocationStructureTypeId" ON "LocationStructure" ("LocationStructureTypeId");

CREATE INDEX "IX_LocationStructure_ManagedById" ON "LocationStructure" ("ManagedById");

CREATE INDEX "IX_LocationStructure_ManagedByUserGroupId" ON "LocationStructure" ("ManagedByUserGroupId");

CREATE INDEX "IX_LocationStructure_OrganizationId" ON "LocationStructure" ("OrganizationId");

CREATE INDEX "IX_LocationStructure_ParentId" ON "LocationStructure" ("ParentId");

CREATE INDEX "IX_LocationStructure_RemovedById" ON "LocationStructure" ("RemovedById");

CREATE INDEX "IX_LocationStructureAttributeValue_DefinitionId" ON "LocationStructureAttributeValue" ("DefinitionId");

CREATE INDEX "IX_LocationStructureAttributeValue_DictionaryValueId" ON "LocationStructureAttributeValue" ("DictionaryValueId");

CREATE INDEX "IX_LocationStructureAttributeValue_DralaDexId" ON "LocationStructureAttributeValue" ("DralaDexId");

CREATE INDEX "IX_LocationStructureAttributeValue_ParentId" ON "LocationStructureAttributeValue" ("ParentId");

CREATE INDEX "IX_LocationStructureType_DralaDexId" ON "LocationStructureType" ("DralaDexId");

CREATE INDEX "IX_MailBoxConfiguration_DralaDexId" ON "MailBoxConfiguration" ("DralaDexId");

CREATE INDEX "IX_MailBoxConfiguration_RedirectDroppedIncomingMailsTemplateId" ON "MailBoxConfiguration" ("RedirectDroppedIncomingMailsTemplateId");

CREATE INDEX "IX_MailBoxConfiguration_RemovedById" ON "MailBoxConfiguration" ("RemovedById");

CREATE INDEX "IX_MailFilters_DralaDexId" ON "MailFilters" ("DralaDexId");

CREATE INDEX "IX_MobileDeviceBackup_AgentId" ON "MobileDeviceBackup" ("AgentId");

CREATE INDEX "IX_MobileDeviceBackup_DralaDexId" ON "MobileDeviceBackup" ("DralaDexId");

CREATE INDEX "IX_MobileDeviceBackup_FileId" ON "MobileDeviceBackup" ("FileId");

CREATE INDEX "IX_MobileDeviceBatteryState_DralaDexId" ON "MobileDeviceBatteryState" ("DralaDexId");

CREATE INDEX "IX_MobileDeviceConnectivity_DralaDexId" ON "MobileDeviceConnectivity" ("DralaDexId");

CREATE INDEX "IX_MobileDeviceDataTransfer_AgentId" ON "MobileDeviceDataTransfer" ("AgentId");

CREATE INDEX "IX_MobileDeviceDataTransfer_DralaDexId" ON "MobileDeviceDataTransfer" ("DralaDexId");

CREATE INDEX "IX_MobileDeviceDataTransfer_UniqueMobileDeviceAppId" ON "MobileDeviceDataTransfer" ("UniqueMobileDeviceAppId");

CREATE INDEX "IX_MobileDeviceLocation_DralaDexId" ON "MobileDeviceLocation" ("DralaDexId");

CREATE INDEX "IX_MobileDeviceNotification_AgentId" ON "MobileDeviceNotification" ("AgentId");

CREATE INDEX "IX_MobileDeviceNotification_DralaDexId" ON "MobileDeviceNotification" ("DralaDexId");

CREATE INDEX "IX_MobileDevicePolicy_DralaDexId" ON "MobileDevicePolicy" ("DralaDexId");

CREATE INDEX "IX_MobileDevicePolicyRelation_AgentId" ON "MobileDevicePolicyRelation" ("AgentId");

CREATE INDEX "IX_MobileDevicePolicyRelation_DralaDexId" ON "MobileDevicePolicyRelation" ("DralaDexId");

CREATE INDEX "IX_MobileDevicePolicyRelation_MobileDevicePolicyId" ON "MobileDevicePolicyRelation" ("MobileDevicePolicyId");

CREATE INDEX "IX_MobileDeviceProfile_DralaDexId" ON "MobileDeviceProfile" ("DralaDexId");

CREATE INDEX "IX_MobileDeviceProfileRelation_AgentId" ON "MobileDeviceProfileRelation" ("AgentId");

CREATE INDEX "IX_MobileDeviceProfileRelation_DralaDexId" ON "MobileDeviceProfileRelation" ("DralaDexId");

CREATE INDEX "IX_MobileDeviceProfileRelation_MobileDeviceProfileId" ON "MobileDeviceProfileRelation" ("MobileDeviceProfileId");

CREATE INDEX "IX_MobileDeviceTask_AgentId" ON "MobileDeviceTask" ("AgentId");

CREATE INDEX "IX_MobileDeviceTask_DralaDexId" ON "MobileDeviceTask" ("DralaDexId");

CREATE INDEX "IX_MobileDeviceTask_RequestedById" ON "MobileDeviceTask" ("RequestedById");

CREATE INDEX "IX_NetworkDefinition_CredentialSnmpId" ON "NetworkDefinition" ("CredentialSnmpId");

CREATE INDEX "IX_NetworkDefinition_CredentialWindowsId" ON "NetworkDefinition" ("CredentialWindowsId");

CREATE INDEX "IX_NetworkDefinition_DralaDexId" ON "NetworkDefinition" ("DralaDexId");

CREATE INDEX "IX_NetworkHost_DralaDexId" ON "NetworkHost" ("DralaDexId");

CREATE INDEX "IX_NetworkHostInterfaceConnectionEFNetworkHostInterfaceEF_Host~" ON "NetworkHostInterfaceConnectionEFNetworkHostInterfaceEF" ("HostInterfacesId");

CREATE INDEX "IX_NetworkScanConfiguration_DralaDexId" ON "NetworkScanConfiguration" ("DralaDexId");

CREATE INDEX "IX_NetworkScanConfiguration_TaskSchedulerDefinitionId" ON "NetworkScanConfiguration" ("TaskSchedulerDefinitionId");

CREATE INDEX "IX_NetworkScanLog_DralaDexId" ON "NetworkScanLog" ("DralaDexId");

CREATE INDEX "IX_NetworkScanLog_NetworkDefinitionId" ON "NetworkScanLog" ("NetworkDefinitionId");

CREATE INDEX "IX_NotificationQueue_DralaDexId" ON "NotificationQueue" ("DralaDexId");

CREATE INDEX "IX_NotificationQueue_RecipientId" ON "NotificationQueue" ("RecipientId");

CREATE INDEX "IX_NotificationTemplate_ContentId" ON "NotificationTemplate" ("ContentId");

CREATE INDEX "IX_NotificationTemplate_DralaDexId" ON "NotificationTemplate" ("DralaDexId");

CREATE INDEX "IX_NotificationTemplate_SubjectId" ON "NotificationTemplate" ("SubjectId");

CREATE INDEX "IX_Organization_DralaDexId" ON "Organization" ("DralaDexId");

CREATE INDEX "IX_Organization_LogoFileResourceId" ON "Organization" ("LogoFileResourceId");

CREATE INDEX "IX_Organization_OrganizationTypeId" ON "Organization" ("OrganizationTypeId");

CREATE INDEX "IX_OrganizationalStructure_AgentConfigurationGroupId" ON "OrganizationalStructure" ("AgentConfigurationGroupId");

CREATE INDEX "IX_OrganizationalStructure_DomainControllerId" ON "OrganizationalStructure" ("DomainControllerId");

CREATE INDEX "IX_OrganizationalStructure_DralaDexId" ON "OrganizationalStructure" ("DralaDexId");

CREATE INDEX "IX_OrganizationalStructure_ManagedById" ON "OrganizationalStructure" ("ManagedById");

CREATE INDEX "IX_OrganizationalStructure_ManagedByUserGroupId" ON "OrganizationalStructure" ("ManagedByUserGroupId");

CREATE INDEX "IX_OrganizationalStructure_OrganizationId" ON "OrganizationalStructure" ("OrganizationId");

CREATE INDEX "IX_OrganizationalStructure_ParentId" ON "OrganizationalStructure" ("ParentId");

CREATE INDEX "IX_OrganizationalStructure_RemovedById" ON "OrganizationalStructure" ("RemovedById");

CREATE INDEX "IX_OrganizationalStructureRelation_DralaDexId" ON "OrganizationalStructureRelation" ("DralaDexId");

CREATE INDEX "IX_OrganizationalStructureRelation_OrganizationalStructureId" ON "OrganizationalStructureRelation" ("OrganizationalStructureId");

CREATE INDEX "IX_OrganizationalStructureRelation_OrganizationalStructureRela~" ON "OrganizationalStructureRelation" ("OrganizationalStructureRelationContextId");

CREATE INDEX "IX_OrganizationalStructureRelation_UserGroupId" ON "OrganizationalStructureRelation" ("UserGroupId");

CREATE INDEX "IX_OrganizationalStructureRelationContext_DralaDexId" ON "OrganizationalStructureRelationContext" ("DralaDexId");

CREATE INDEX "IX_OrganizationAttributeValue_DefinitionId" ON "OrganizationAttributeValue" ("DefinitionId");

CREATE INDEX "IX_OrganizationAttributeValue_DictionaryValueId" ON "OrganizationAttributeValue" ("DictionaryValueId");

CREATE INDEX "IX_OrganizationAttributeValue_DralaDexId" ON "OrganizationAttributeValue" ("DralaDexId");

CREATE INDEX "IX_OrganizationAttributeValue_ParentId" ON "OrganizationAttributeValue" ("ParentId");

CREATE INDEX "IX_OrganizationContractBillingRate_DralaDexId" ON "OrganizationContractBillingRate" ("DralaDexId");

CREATE INDEX "IX_OrganizationPerson_DralaDexId" ON "OrganizationPerson" ("DralaDexId");

CREATE INDEX "IX_OrganizationPerson_LocationStructureId" ON "OrganizationPerson" ("LocationStructureId");

CREATE INDEX "IX_OrganizationPerson_ManagerGroupId" ON "OrganizationPerson" ("ManagerGroupId");

CREATE INDEX "IX_OrganizationPerson_ManagerId" ON "OrganizationPerson" ("ManagerId");

CREATE INDEX "IX_OrganizationPerson_OrganizationalStructureId" ON "OrganizationPerson" ("OrganizationalStructureId");

CREATE INDEX "IX_OrganizationPerson_OrganizationId" ON "OrganizationPerson" ("OrganizationId");

CREATE INDEX "IX_OrganizationPerson_PersonId" ON "OrganizationPerson" ("PersonId");

CREATE INDEX "IX_OrganizationRelation_CostCenterId" ON "OrganizationRelation" ("CostCenterId");

CREATE INDEX "IX_OrganizationRelation_DralaDexId" ON "OrganizationRelation" ("DralaDexId");

CREATE INDEX "IX_OrganizationRelation_OrganizationContractBillingRateId" ON "OrganizationRelation" ("OrganizationContractBillingRateId");

CREATE INDEX "IX_OrganizationRelation_OrganizationId" ON "OrganizationRelation" ("OrganizationId");

CREATE INDEX "IX_OrganizationRelation_SLAContractId" ON "OrganizationRelation" ("SLAContractId");

CREATE INDEX "IX_OrganizationType_DralaDexId" ON "OrganizationType" ("DralaDexId");

CREATE INDEX "IX_Permission_DralaDexId" ON "Permission" ("DralaDexId");

CREATE INDEX "IX_Permission_ParentId" ON "Permission" ("ParentId");

CREATE INDEX "IX_Person_AgentConfigurationGroupId" ON "Person" ("AgentConfigurationGroupId");

CREATE INDEX "IX_Person_DomainControllerId" ON "Person" ("DomainControllerId");

CREATE INDEX "IX_Person_DralaDexId" ON "Person" ("DralaDexId");

CREATE INDEX "IX_Person_PhotoFileResourceId" ON "Person" ("PhotoFileResourceId");

CREATE INDEX "IX_Person_RemovedById" ON "Person" ("RemovedById");

CREATE INDEX "IX_PersonAbsence_AbsenceTypeId" ON "PersonAbsence" ("AbsenceTypeId");

CREATE INDEX "IX_PersonAbsence_DralaDexId" ON "PersonAbsence" ("DralaDexId");

CREATE INDEX "IX_PersonAbsence_PersonId" ON "PersonAbsence" ("PersonId");

CREATE INDEX "IX_PersonAbsence_SubstituteId" ON "PersonAbsence" ("SubstituteId");

CREATE INDEX "IX_PersonAbsenceType_DescriptionId" ON "PersonAbsenceType" ("DescriptionId");

CREATE INDEX "IX_PersonAbsenceType_DralaDexId" ON "PersonAbsenceType" ("DralaDexId");

CREATE INDEX "IX_PersonAbsenceType_NameId" ON "PersonAbsenceType" ("NameId");

CREATE INDEX "IX_PersonAttributeValue_DefinitionId" ON "PersonAttributeValue" ("DefinitionId");

CREATE INDEX "IX_PersonAttributeValue_DictionaryValueId" ON "PersonAttributeValue" ("DictionaryValueId");

CREATE INDEX "IX_PersonAttributeValue_DralaDexId" ON "PersonAttributeValue" ("DralaDexId");

CREATE INDEX "IX_PersonAttributeValue_ParentId" ON "PersonAttributeValue" ("ParentId");

CREATE INDEX "IX_PersonDuty_DralaDexId" ON "PersonDuty" ("DralaDexId");

CREATE INDEX "IX_PersonDuty_PersonId" ON "PersonDuty" ("PersonId");

CREATE INDEX "IX_PersonRelation_DralaDexId" ON "PersonRelation" ("DralaDexId");

CREATE INDEX "IX_PersonRelation_FileAttachmentId" ON "PersonRelation" ("FileAttachmentId");

CREATE INDEX "IX_PersonRelation_PersonId" ON "PersonRelation" ("PersonId");

CREATE INDEX "IX_PhysicalInventory_DralaDexId" ON "PhysicalInventory" ("DralaDexId");

CREATE INDEX "IX_PhysicalInventoryAssetState_DralaDexId" ON "PhysicalInventoryAssetState" ("DralaDexId");

CREATE INDEX "IX_PhysicalInventoryAssetState_NameId" ON "PhysicalInventoryAssetState" ("NameId");

CREATE INDEX "IX_PhysicalInventoryRelation_DralaDexId" ON "PhysicalInventoryRelation" ("DralaDexId");

CREATE INDEX "IX_PhysicalInventoryRelation_LocationStructureId" ON "PhysicalInventoryRelation" ("LocationStructureId");

CREATE INDEX "IX_PhysicalInventoryRelation_PhysicalInventoryId" ON "PhysicalInventoryRelation" ("PhysicalInventoryId");

CREATE INDEX "IX_PhysicalInventorySheetHeader_DralaDexId" ON "PhysicalInventorySheetHeader" ("DralaDexId");

CREATE INDEX "IX_PhysicalInventorySheetHeader_LocationStructureId" ON "PhysicalInventorySheetHeader" ("LocationStructureId");

CREATE INDEX "IX_PhysicalInventorySheetHeader_PhysicalInventoryId" ON "PhysicalInventorySheetHeader" ("PhysicalInventoryId");

CREATE INDEX "IX_PhysicalInventorySheetHeader_PhysicalInventoryTeamDefinitio~" ON "PhysicalInventorySheetHeader" ("PhysicalInventoryTeamDefinitionId");

CREATE INDEX "IX_PhysicalInventorySheetHeader_WorkerId" ON "PhysicalInventorySheetHeader" ("WorkerId");

CREATE INDEX "IX_PhysicalInventorySheetItem_AssetId" ON "PhysicalInventorySheetItem" ("AssetId");

CREATE INDEX "IX_PhysicalInventorySheetItem_AssetLocationStructureId" ON "PhysicalInventorySheetItem" ("AssetLocationStructureId");

CREATE INDEX "IX_PhysicalInventorySheetItem_AssetTypeId" ON "PhysicalInventorySheetItem" ("AssetTypeId");

CREATE INDEX "IX_PhysicalInventorySheetItem_DralaDexId" ON "PhysicalInventorySheetItem" ("DralaDexId");

CREATE INDEX "IX_PhysicalInventorySheetItem_PhysicalInventorySheetHeaderId" ON "PhysicalInventorySheetItem" ("PhysicalInventorySheetHeaderId");

CREATE INDEX "IX_PhysicalInventoryTeamDefinition_DralaDexId" ON "PhysicalInventoryTeamDefinition" ("DralaDexId");

CREATE INDEX "IX_PhysicalInventoryTeamWorker_DralaDexId" ON "PhysicalInventoryTeamWorker" ("DralaDexId");

CREATE INDEX "IX_PhysicalInventoryTeamWorker_PhysicalInventoryTeamDefinition~" ON "PhysicalInventoryTeamWorker" ("PhysicalInventoryTeamDefinitionId");

CREATE INDEX "IX_PhysicalInventoryTeamWorker_WorkerId" ON "PhysicalInventoryTeamWorker" ("WorkerId");

CREATE INDEX "IX_ProcessingActivitiesRecord_DralaDexId" ON "ProcessingActivitiesRecord" ("DralaDexId");

CREATE INDEX "IX_Product_CreatedByUserId" ON "Product" ("CreatedByUserId");

CREATE INDEX "IX_Product_DescriptionId" ON "Product" ("DescriptionId");

CREATE INDEX "IX_Product_DralaDexId" ON "Product" ("DralaDexId");

CREATE INDEX "IX_Product_ImageFileResourceId" ON "Product" ("ImageFileResourceId");

CREATE INDEX "IX_Product_NameId" ON "Product" ("NameId");

CREATE INDEX "IX_Product_ProductTypeId" ON "Product" ("ProductTypeId");

CREATE INDEX "IX_Product_RemovedByUserId" ON "Product" ("RemovedByUserId");

CREATE INDEX "IX_Product_TaskTemplateDefinitionId" ON "Product" ("TaskTemplateDefinitionId");

CREATE INDEX "IX_Product_UpdatedByUserId" ON "Product" ("UpdatedByUserId");

CREATE INDEX "IX_ProductType_AssetTypeId" ON "ProductType" ("AssetTypeId");

CREATE INDEX "IX_ProductType_CreatedByUserId" ON "ProductType" ("CreatedByUserId");

CREATE INDEX "IX_ProductType_DescriptionId" ON "ProductType" ("DescriptionId");

CREATE INDEX "IX_ProductType_DralaDexId" ON "ProductType" ("DralaDexId");

CREATE INDEX "IX_ProductType_NameId" ON "ProductType" ("NameId");

CREATE INDEX "IX_ProductType_RemovedByUserId" ON "ProductType" ("RemovedByUserId");

CREATE INDEX "IX_ProductType_UpdatedByUserId" ON "ProductType" ("UpdatedByUserId");

CREATE INDEX "IX_Project_DralaDexId" ON "Project" ("DralaDexId");

CREATE INDEX "IX_ProtocolDefinition_DralaDexId" ON "ProtocolDefinition" ("DralaDexId");

CREATE INDEX "IX_ProtocolDefinition_ReportFileId" ON "ProtocolDefinition" ("ReportFileId");

CREATE INDEX "IX_ProtocolDefinition_VendorReportFileId" ON "ProtocolDefinition" ("VendorReportFileId");

CREATE INDEX "IX_ProtocolRelation_AssetId" ON "ProtocolRelation" ("AssetId");

CREATE INDEX "IX_ProtocolRelation_ConfirmationById" ON "ProtocolRelation" ("ConfirmationById");

CREATE INDEX "IX_ProtocolRelation_DralaDexId" ON "ProtocolRelation" ("DralaDexId");

CREATE INDEX "IX_ProtocolRelation_FileId" ON "ProtocolRelation" ("FileId");

CREATE INDEX "IX_ProtocolRelation_IssueId" ON "ProtocolRelation" ("IssueId");

CREATE INDEX "IX_ProtocolRelation_PersonId" ON "ProtocolRelation" ("PersonId");

CREATE INDEX "IX_ProtocolRelation_ProtocolDefinitionId" ON "ProtocolRelation" ("ProtocolDefinitionId");

CREATE INDEX "IX_ReportDefinition_DralaDexId" ON "ReportDefinition" ("DralaDexId");

CREATE INDEX "IX_ReportDefinition_NameId" ON "ReportDefinition" ("NameId");

CREATE INDEX "IX_ReportDefinition_ReportDefinitionTypeId" ON "ReportDefinition" ("ReportDefinitionTypeId");

CREATE INDEX "IX_ReportDefinition_UserIdentityId" ON "ReportDefinition" ("UserIdentityId");

CREATE INDEX "IX_ReportDefinitionType_DralaDexId" ON "ReportDefinitionType" ("DralaDexId");

CREATE INDEX "IX_ReportDefinitionType_NameId" ON "ReportDefinitionType" ("NameId");

CREATE INDEX "IX_Role_DralaDexId" ON "Role" ("DralaDexId");

CREATE INDEX "IX_RolePermission_DralaDexId" ON "RolePermission" ("DralaDexId");

CREATE INDEX "IX_RolePermission_PermissionId" ON "RolePermission" ("PermissionId");

CREATE INDEX "IX_RuleActionDefinition_DralaDexId" ON "RuleActionDefinition" ("DralaDexId");

CREATE INDEX "IX_RuleActionDefinition_ParentActionId" ON "RuleActionDefinition" ("ParentActionId");

CREATE INDEX "IX_RuleActionQueue_DralaDexId" ON "RuleActionQueue" ("DralaDexId");

CREATE INDEX "IX_RuleActionRelation_ActionId" ON "RuleActionRelation" ("ActionId");

CREATE INDEX "IX_RuleActionRelation_DralaDexId" ON "RuleActionRelation" ("DralaDexId");

CREATE INDEX "IX_RuleActionRelation_RuleId" ON "RuleActionRelation" ("RuleId");

CREATE INDEX "IX_RuleActionType_DralaDexId" ON "RuleActionType" ("DralaDexId");

CREATE INDEX "IX_RuleActionType_NameId" ON "RuleActionType" ("NameId");

CREATE INDEX "IX_RuleConditionActionRelation_ActionId" ON "RuleConditionActionRelation" ("ActionId");

CREATE INDEX "IX_RuleConditionActionRelation_ConditionId" ON "RuleConditionActionRelation" ("ConditionId");

CREATE INDEX "IX_RuleConditionActionRelation_DralaDexId" ON "RuleConditionActionRelation" ("DralaDexId");

CREATE INDEX "IX_RuleConditionDefinition_ContinueWithCheckIfFalse" ON "RuleConditionDefinition" ("ContinueWithCheckIfFalse");

CREATE INDEX "IX_RuleConditionDefinition_ContinueWithCheckIfTrue" ON "RuleConditionDefinition" ("ContinueWithCheckIfTrue");

CREATE INDEX "IX_RuleConditionDefinition_DralaDexId" ON "RuleConditionDefinition" ("DralaDexId");

CREATE INDEX "IX_RuleConditionDefinition_LeftOperandAttributeId" ON "RuleConditionDefinition" ("LeftOperandAttributeId");

CREATE INDEX "IX_RuleConditionDefinition_ParentConditionId" ON "RuleConditionDefinition" ("ParentConditionId");

CREATE INDEX "IX_RuleConditionDefinition_RuleId" ON "RuleConditionDefinition" ("RuleId");

CREATE INDEX "IX_RuleDefinition_DralaDexId" ON "RuleDefinition" ("DralaDexId");

CREATE INDEX "IX_RuleDefinition_ScheduleId" ON "RuleDefinition" ("ScheduleId");

CREATE INDEX "IX_RuleDefinition_StartingConditionId" ON "RuleDefinition" ("StartingConditionId");

CREATE INDEX "IX_RuleEventRelation_DralaDexId" ON "RuleEventRelation" ("DralaDexId");

CREATE INDEX "IX_RuleEventRelation_EventId" ON "RuleEventRelation" ("EventId");

CREATE INDEX "IX_RuleEventRelation_RuleId" ON "RuleEventRelation" ("RuleId");

CREATE INDEX "IX_ScanARP_DralaDexId" ON "ScanARP" ("DralaDexId");

CREATE INDEX "IX_ScanARP_ScanSoftwareId" ON "ScanARP" ("ScanSoftwareId");

CREATE INDEX "IX_ScanARP_UniqueARPId" ON "ScanARP" ("UniqueARPId");

CREATE INDEX "IX_ScanFile_DralaDexId" ON "ScanFile" ("DralaDexId");

CREATE INDEX "IX_ScanFile_ScanFileDetailEFId" ON "ScanFile" ("ScanFileDetailEFId");

CREATE INDEX "IX_ScanFile_UniqueFileEFId" ON "ScanFile" ("UniqueFileEFId");

CREATE INDEX "IX_ScanFileDetail_DralaDexId" ON "ScanFileDetail" ("DralaDexId");

CREATE INDEX "IX_ScanFileDetail_ScanFileId" ON "ScanFileDetail" ("ScanFileId");

CREATE INDEX "IX_ScanFileDetail_UniqueFileId" ON "ScanFileDetail" ("UniqueFileId");

CREATE INDEX "IX_ScanFileDetail_UniquePathId" ON "ScanFileDetail" ("UniquePathId");

CREATE INDEX "IX_ScanHardware_AgentId" ON "ScanHardware" ("AgentId");

CREATE INDEX "IX_ScanHardware_DralaDexId" ON "ScanHardware" ("DralaDexId");

CREATE INDEX "IX_ScanHardware_NetworkHostId" ON "ScanHardware" ("NetworkHostId");

CREATE INDEX "IX_ScanMobileDeviceApp_ConductedScanEFId" ON "ScanMobileDeviceApp" ("ConductedScanEFId");

CREATE INDEX "IX_ScanMobileDeviceApp_DralaDexId" ON "ScanMobileDeviceApp" ("DralaDexId");

CREATE INDEX "IX_ScanMobileDeviceApp_ScanSoftwareId" ON "ScanMobileDeviceApp" ("ScanSoftwareId");

CREATE INDEX "IX_ScanMobileDeviceApp_UniqueMobileDeviceAppId" ON "ScanMobileDeviceApp" ("UniqueMobileDeviceAppId");

CREATE INDEX "IX_ScanMobileDeviceHardware_DralaDexId" ON "ScanMobileDeviceHardware" ("DralaDexId");

CREATE INDEX "IX_ScanMobileDeviceHardware_ScanHardwareId" ON "ScanMobileDeviceHardware" ("ScanHardwareId");

CREATE INDEX "IX_ScanMobileDeviceHardwareSIM_AgentId" ON "ScanMobileDeviceHardwareSIM" ("AgentId");

CREATE INDEX "IX_ScanMobileDeviceHardwareSIM_DralaDexId" ON "ScanMobileDeviceHardwareSIM" ("DralaDexId");

CREATE INDEX "IX_ScanMobileDeviceSIM_DralaDexId" ON "ScanMobileDeviceSIM" ("DralaDexId");

CREATE INDEX "IX_ScanMobileDeviceSIM_ScanMobileDeviceHardwareSIMId" ON "ScanMobileDeviceSIM" ("ScanMobileDeviceHardwareSIMId");

CREATE INDEX "IX_ScanSoftware_AgentId" ON "ScanSoftware" ("AgentId");

CREATE INDEX "IX_ScanSoftware_DralaDexId" ON "ScanSoftware" ("DralaDexId");

CREATE INDEX "IX_ScanSoftware_ScanFileDetailEFId" ON "ScanSoftware" ("ScanFileDetailEFId");

CREATE INDEX "IX_ScanSoftware_ScanFileId" ON "ScanSoftware" ("ScanFileId");

CREATE INDEX "IX_ScanSoftware_UniqueFileEFId" ON "ScanSoftware" ("UniqueFileEFId");

CREATE INDEX "IX_ScanWindowsBios_DralaDexId" ON "ScanWindowsBios" ("DralaDexId");

CREATE INDEX "IX_ScanWindowsBios_ScanWindowsId" ON "ScanWindowsBios" ("ScanWindowsId");

CREATE INDEX "IX_ScanWindowsDiskDrive_DralaDexId" ON "ScanWindowsDiskDrive" ("DralaDexId");

CREATE INDEX "IX_ScanWindowsDiskDrive_ScanWindowsId" ON "ScanWindowsDiskDrive" ("ScanWindowsId");

CREATE INDEX "IX_ScanWindowsMonitor_DralaDexId" ON "ScanWindowsMonitor" ("DralaDexId");

CREATE INDEX "IX_ScanWindowsMonitor_ScanWindowsId" ON "ScanWindowsMonitor" ("ScanWindowsId");

CREATE INDEX "IX_ScanWindowsMotherboard_DralaDexId" ON "ScanWindowsMotherboard" ("DralaDexId");

CREATE INDEX "IX_ScanWindowsMotherboard_ScanWindowsId" ON "ScanWindowsMotherboard" ("ScanWindowsId");

CREATE INDEX "IX_ScanWindowsNetworkAdapter_DralaDexId" ON "ScanWindowsNetworkAdapter" ("DralaDexId");

CREATE INDEX "IX_ScanWindowsNetworkAdapter_ScanWindowsId" ON "ScanWindowsNetworkAdapter" ("ScanWindowsId");

CREATE INDEX "IX_ScanWindowsOperatingSystem_DralaDexId" ON "ScanWindowsOperatingSystem" ("DralaDexId");

CREATE INDEX "IX_ScanWindowsOperatingSystem_ScanWindowsId" ON "ScanWindowsOperatingSystem" ("ScanWindowsId");

CREATE INDEX "IX_ScanWindowsPhysicalMemory_DralaDexId" ON "ScanWindowsPhysicalMemory" ("DralaDexId");

CREATE INDEX "IX_ScanWindowsPhysicalMemory_ScanWindowsId" ON "ScanWindowsPhysicalMemory" ("ScanWindowsId");

CREATE INDEX "IX_ScanWindowsProcessor_DralaDexId" ON "ScanWindowsProcessor" ("DralaDexId");

CREATE INDEX "IX_ScanWindowsProcessor_ScanWindowsId" ON "ScanWindowsProcessor" ("ScanWindowsId");

CREATE INDEX "IX_ScanWindowsUserAccount_DralaDexId" ON "ScanWindowsUserAccount" ("DralaDexId");

CREATE INDEX "IX_ScanWindowsUserAccount_ScanWindowsId" ON "ScanWindowsUserAccount" ("ScanWindowsId");

CREATE INDEX "IX_ScanWindowsVideoController_DralaDexId" ON "ScanWindowsVideoController" ("DralaDexId");

CREATE INDEX "IX_ScanWindowsVideoController_ScanWindowsId" ON "ScanWindowsVideoController" ("ScanWindowsId");

CREATE INDEX "IX_ScheduleDefinition_DralaDexId" ON "ScheduleDefinition" ("DralaDexId");

CREATE INDEX "IX_ScheduleDefinitionAssigneeEF_DralaDexId" ON "ScheduleDefinitionAssigneeEF" ("DralaDexId");

CREATE INDEX "IX_ScheduleDefinitionAssigneeEF_ScheduleDefinitionEFId" ON "ScheduleDefinitionAssigneeEF" ("ScheduleDefinitionEFId");

CREATE INDEX "IX_ScheduleDefinitionNotificationTemplateEF_DralaDexId" ON "ScheduleDefinitionNotificationTemplateEF" ("DralaDexId");

CREATE INDEX "IX_ScheduleDefinitionNotificationTemplateEF_ScheduleDefinition~" ON "ScheduleDefinitionNotificationTemplateEF" ("ScheduleDefinitionEFId");

CREATE INDEX "IX_ScheduleDefinitionNotificationTimingEF_DralaDexId" ON "ScheduleDefinitionNotificationTimingEF" ("DralaDexId");

CREATE INDEX "IX_ScheduleDefinitionNotificationTimingEF_ScheduleDefinitionEF~" ON "ScheduleDefinitionNotificationTimingEF" ("ScheduleDefinitionEFId");

CREATE INDEX "IX_ScheduledRuleQueue_DralaDexId" ON "ScheduledRuleQueue" ("DralaDexId");

CREATE INDEX "IX_ScheduledRuleQueue_RuleId" ON "ScheduledRuleQueue" ("RuleId");

CREATE INDEX "IX_ScheduleExcludedDay_ScheduleDefinitionId" ON "ScheduleExcludedDay" ("ScheduleDefinitionId");

CREATE INDEX "IX_SecurityToken_DralaDexId" ON "SecurityToken" ("DralaDexId");

CREATE INDEX "IX_ServiceCategories_DescriptionId" ON "ServiceCategories" ("DescriptionId");

CREATE INDEX "IX_ServiceCategories_DralaDexId" ON "ServiceCategories" ("DralaDexId");

CREATE INDEX "IX_ServiceCategories_FullPathNameId" ON "ServiceCategories" ("FullPathNameId");

CREATE INDEX "IX_ServiceCategories_NameId" ON "ServiceCategories" ("NameId");

CREATE INDEX "IX_ServiceCategories_ParentId" ON "ServiceCategories" ("ParentId");

CREATE INDEX "IX_ServiceCategories_RemovedById" ON "ServiceCategories" ("RemovedById");

CREATE INDEX "IX_SLACondition_DralaDexId" ON "SLACondition" ("DralaDexId");

CREATE INDEX "IX_SLACondition_LeftOperandAttributeId" ON "SLACondition" ("LeftOperandAttributeId");

CREATE INDEX "IX_SLACondition_SLADefinitionId" ON "SLACondition" ("SLADefinitionId");

CREATE INDEX "IX_SLADefinition_DralaDexId" ON "SLADefinition" ("DralaDexId");

CREATE INDEX "IX_SLADefinition_ScheduleDefinitionId" ON "SLADefinition" ("ScheduleDefinitionId");

CREATE INDEX "IX_SoftwareProduct_DralaDexId" ON "SoftwareProduct" ("DralaDexId");

CREATE INDEX "IX_Tags_DralaDexId" ON "Tags" ("DralaDexId");

CREATE INDEX "IX_Task_AuthorId" ON "Task" ("AuthorId");

CREATE INDEX "IX_Task_CompletedById" ON "Task" ("CompletedById");

CREATE INDEX "IX_Task_DralaDexId" ON "Task" ("DralaDexId");

CREATE INDEX "IX_TaskSchedulerDefinition_DralaDexId" ON "TaskSchedulerDefinition" ("DralaDexId");

CREATE INDEX "IX_TaskSchedulerDefinition_RecurenceOptionsId" ON "TaskSchedulerDefinition" ("RecurenceOptionsId");

CREATE INDEX "IX_TaskTemplate_CreatedById" ON "TaskTemplate" ("CreatedById");

CREATE INDEX "IX_TaskTemplate_DralaDexId" ON "TaskTemplate" ("DralaDexId");

CREATE INDEX "IX_TaskTemplateDefinition_DralaDexId" ON "TaskTemplateDefinition" ("DralaDexId");

CREATE INDEX "IX_TranslationEntry_DralaDexId" ON "TranslationEntry" ("DralaDexId");

CREATE INDEX "IX_TranslationEntry_TranslationId" ON "TranslationEntry" ("TranslationId");

CREATE INDEX "IX_Translations_DralaDexId" ON "Translations" ("DralaDexId");

CREATE INDEX "IX_UIConfiguration_DralaDexId" ON "UIConfiguration" ("DralaDexId");

CREATE INDEX "IX_UIConfiguration_UIViewDefinitionId" ON "UIConfiguration" ("UIViewDefinitionId");

CREATE INDEX "IX_UIItemTemplates_DralaDexId" ON "UIItemTemplates" ("DralaDexId");

CREATE INDEX "IX_UIItemTemplateUIViewDefinitions_DralaDexId" ON "UIItemTemplateUIViewDefinitions" ("DralaDexId");

CREATE INDEX "IX_UIItemTemplateUIViewDefinitions_UIItemTemplateId" ON "UIItemTemplateUIViewDefinitions" ("UIItemTemplateId");

CREATE INDEX "IX_UIItemTemplateUIViewDefinitions_UIViewDefinitionId" ON "UIItemTemplateUIViewDefinitions" ("UIViewDefinitionId");

CREATE INDEX "IX_UIViewDataFilter_DralaDexId" ON "UIViewDataFilter" ("DralaDexId");

CREATE INDEX "IX_UIViewDataFilter_UIViewDefinitionId" ON "UIViewDataFilter" ("UIViewDefinitionId");

CREATE INDEX "IX_UIViewDefinition_DralaDexId" ON "UIViewDefinition" ("DralaDexId");

CREATE INDEX "IX_UIViewDefinitionUserConditionalGroups_DralaDexId" ON "UIViewDefinitionUserConditionalGroups" ("DralaDexId");

CREATE INDEX "IX_UIViewDefinitionUserConditionalGroups_UIViewDefinitionId" ON "UIViewDefinitionUserConditionalGroups" ("UIViewDefinitionId");

CREATE INDEX "IX_UIViewDefinitionUserConditionalGroups_UserConditionalGroupId" ON "UIViewDefinitionUserConditionalGroups" ("UserConditionalGroupId");

CREATE INDEX "IX_UniqueARP_DralaDexId" ON "UniqueARP" ("DralaDexId");

CREATE INDEX "IX_UniqueFile_DralaDexId" ON "UniqueFile" ("DralaDexId");

CREATE INDEX "IX_UniqueFile_Hash" ON "UniqueFile" ("Hash" DESC);

CREATE INDEX "IX_UniqueFile_UniquePathEFId" ON "UniqueFile" ("UniquePathEFId");

CREATE INDEX "IX_UniqueFileEF_Sha256" ON "UniqueFile" ("Sha256" DESC);

CREATE INDEX "IX_UniqueMobileDeviceApp_DralaDexId" ON "UniqueMobileDeviceApp" ("DralaDexId");

CREATE INDEX "IX_UniquePath_DralaDexId" ON "UniquePath" ("DralaDexId");

CREATE INDEX "IX_UserConcreteDataAccessGroup_DralaDexId" ON "UserConcreteDataAccessGroup" ("DralaDexId");

CREATE INDEX "IX_UserConcreteDataAccessGroup_UserConditionalDataAccessGroupId" ON "UserConcreteDataAccessGroup" ("UserConditionalDataAccessGroupId");

CREATE INDEX "IX_UserConcreteDataAccessGroup_UserIdentityId" ON "UserConcreteDataAccessGroup" ("UserIdentityId");

CREATE INDEX "IX_UserConcreteDataAccessLevel_DralaDexId" ON "UserConcreteDataAccessLevel" ("DralaDexId");

CREATE INDEX "IX_UserConcreteDataAccessLevel_UserConditionalDataAccessGroupId" ON "UserConcreteDataAccessLevel" ("UserConditionalDataAccessGroupId");

CREATE INDEX "IX_UserConcreteDataAccessLevel_UserConditionalGroupId" ON "UserConcreteDataAccessLevel" ("UserConditionalGroupId");

CREATE INDEX "IX_UserConcreteDataAccessLevel_UserIdentityId" ON "UserConcreteDataAccessLevel" ("UserIdentityId");

CREATE INDEX "IX_UserConcreteGroup_DralaDexId" ON "UserConcreteGroup" ("DralaDexId");

CREATE INDEX "IX_UserConcreteGroup_UserConditionalGroupId" ON "UserConcreteGroup" ("UserConditionalGroupId");

CREATE INDEX "IX_UserConcreteGroup_UserIdentityId" ON "UserConcreteGroup" ("UserIdentityId");

CREATE INDEX "IX_UserConditionalDataAccessGroup_DralaDexId" ON "UserConditionalDataAccessGroup" ("DralaDexId");

CREATE INDEX "IX_UserConditionalDataAccessGroup_UserConditionalGroupId" ON "UserConditionalDataAccessGroup" ("UserConditionalGroupId");

CREATE INDEX "IX_UserConditionalDataAccessLevel_DralaDexId" ON "UserConditionalDataAccessLevel" ("DralaDexId");

CREATE INDEX "IX_UserConditionalDataAccessLevel_UserConditionalDataAccessGro~" ON "UserConditionalDataAccessLevel" ("UserConditionalDataAccessGroupId");

CREATE INDEX "IX_UserConditionalDataAccessLevel_UserConditionalGroupId" ON "UserConditionalDataAccessLevel" ("UserConditionalGroupId");

CREATE INDEX "IX_UserConditionalGroup_DralaDexId" ON "UserConditionalGroup" ("DralaDexId");

CREATE INDEX "IX_UserConditionDefinition_DralaDexId" ON "UserConditionDefinition" ("DralaDexId");

CREATE INDEX "IX_UserConditionDefinition_LeftOperandAttributeId" ON "UserConditionDefinition" ("LeftOperandAttributeId");

CREATE INDEX "IX_UserConditionDefinition_UserConditionalGroupId" ON "UserConditionDefinition" ("UserConditionalGroupId");

CREATE INDEX "IX_UserGroup_DefaultRoleId" ON "UserGroup" ("DefaultRoleId");

CREATE INDEX "IX_UserGroup_DomainControllerId" ON "UserGroup" ("DomainControllerId");

CREATE INDEX "IX_UserGroup_DralaDexId" ON "UserGroup" ("DralaDexId");

CREATE INDEX "IX_UserGroup_ManagedByPersonId" ON "UserGroup" ("ManagedByPersonId");

CREATE INDEX "IX_UserGroup_ManagedByUserGroupId" ON "UserGroup" ("ManagedByUserGroupId");

CREATE INDEX "IX_UserGroup_OrganizationalStructureId" ON "UserGroup" ("OrganizationalStructureId");

CREATE INDEX "IX_UserGroupMember_DralaDexId" ON "UserGroupMember" ("DralaDexId");

CREATE INDEX "IX_UserGroupMember_PersonId" ON "UserGroupMember" ("PersonId");

CREATE INDEX "IX_UserGroupMember_UserGroupId" ON "UserGroupMember" ("UserGroupId");

CREATE INDEX "IX_UserIdentity_DralaDexId" ON "UserIdentity" ("DralaDexId");

CREATE INDEX "IX_UserIdentity_LogoFileResourceId" ON "UserIdentity" ("LogoFileResourceId");

CREATE INDEX "IX_UserIdentity_PersonId" ON "UserIdentity" ("PersonId");

CREATE INDEX "IX_UserIdentity_RemovedById" ON "UserIdentity" ("RemovedById");

CREATE INDEX "IX_UserIdentityLogin_DralaDexId" ON "UserIdentityLogin" ("DralaDexId");

CREATE INDEX "IX_UserIdentityLogin_UserIdentityId" ON "UserIdentityLogin" ("UserIdentityId");

CREATE INDEX "IX_UserIdentityLogin_UserLoginId" ON "UserIdentityLogin" ("UserLoginId");

CREATE INDEX "IX_UserIdentityRole_DralaDexId" ON "UserIdentityRole" ("DralaDexId");

CREATE INDEX "IX_UserIdentityRole_RoleId" ON "UserIdentityRole" ("RoleId");

CREATE INDEX "IX_UserLogin_DefaultUserIdentityId" ON "UserLogin" ("DefaultUserIdentityId");

CREATE INDEX "IX_UserLogin_DomainControllerId" ON "UserLogin" ("DomainControllerId");

CREATE INDEX "IX_UserLogin_DralaDexId" ON "UserLogin" ("DralaDexId");

CREATE INDEX "IX_UserLogin_RemovedById" ON "UserLogin" ("RemovedById");

CREATE INDEX "IX_VCustomAttribute_DralaDexId" ON "VCustomAttribute" ("DralaDexId");

CREATE INDEX "IX_VDataStore_DralaDexId" ON "VDataStore" ("DralaDexId");

CREATE INDEX "IX_VInfrastructureElement_DralaDexId" ON "VInfrastructureElement" ("DralaDexId");

CREATE INDEX "IX_VInfrastructureElement_ParentId" ON "VInfrastructureElement" ("ParentId");

CREATE INDEX "IX_VInfrastructureElementCustomAttributeValue_DralaDexId" ON "VInfrastructureElementCustomAttributeValue" ("DralaDexId");

CREATE INDEX "IX_VInfrastructureElementCustomAttributeValue_VCustomAttribute~" ON "VInfrastructureElementCustomAttributeValue" ("VCustomAttributeId");

CREATE INDEX "IX_VInfrastructureElementCustomAttributeValue_VInfrastructureE~" ON "VInfrastructureElementCustomAttributeValue" ("VInfrastructureElementId");

CREATE INDEX "IX_VInfrastructureElementDataStore_DralaDexId" ON "VInfrastructureElementDataStore" ("DralaDexId");

CREATE INDEX "IX_VInfrastructureElementDataStore_VDataStoreId" ON "VInfrastructureElementDataStore" ("VDataStoreId");

CREATE INDEX "IX_VInfrastructureElementDataStore_VInfrastructureElementId" ON "VInfrastructureElementDataStore" ("VInfrastructureElementId");

CREATE INDEX "IX_VInfrastructureElementNetwork_DralaDexId" ON "VInfrastructureElementNetwork" ("DralaDexId");

CREATE INDEX "IX_VInfrastructureElementNetwork_VInfrastructureElementId" ON "VInfrastructureElementNetwork" ("VInfrastructureElementId");

CREATE INDEX "IX_VInfrastructureElementNetwork_VNetworkId" ON "VInfrastructureElementNetwork" ("VNetworkId");

CREATE INDEX "IX_VInfrastructureElementResourcesUsage_DralaDexId" ON "VInfrastructureElementResourcesUsage" ("DralaDexId");

CREATE INDEX "IX_VInfrastructureElementResourcesUsage_VInfrastructureElement~" ON "VInfrastructureElementResourcesUsage" ("VInfrastructureElementId");

CREATE INDEX "IX_VInfrastructureElementTag_DralaDexId" ON "VInfrastructureElementTag" ("DralaDexId");

CREATE INDEX "IX_VInfrastructureElementTag_VCategoryId" ON "VInfrastructureElementTag" ("VCategoryId");

CREATE INDEX "IX_VInfrastructureElementTagCategory_DralaDexId" ON "VInfrastructureElementTagCategory" ("DralaDexId");

CREATE INDEX "IX_VInfrastructureElementTagRelation_DralaDexId" ON "VInfrastructureElementTagRelation" ("DralaDexId");

CREATE INDEX "IX_VInfrastructureElementTagRelation_VInfrastructureElementId" ON "VInfrastructureElementTagRelation" ("VInfrastructureElementId");

CREATE INDEX "IX_VInfrastructureElementTagRelation_VTagId" ON "VInfrastructureElementTagRelation" ("VTagId");

CREATE INDEX "IX_VNetwork_DralaDexId" ON "VNetwork" ("DralaDexId");

CREATE INDEX "IX_VulnerabilitiesCpeMatchEF_Cpe23Uri" ON "VulnerabilitiesCpeMatchEF" ("Cpe23Uri");

CREATE INDEX "IX_VulnerabilitiesCpeMatchEF_DralaDexId" ON "VulnerabilitiesCpeMatchEF" ("DralaDexId");

CREATE INDEX "IX_VulnerabilitiesCpeMatchEF_VulnerabilitiesCveRecordId" ON "VulnerabilitiesCpeMatchEF" ("VulnerabilitiesCveRecordId");

CREATE UNIQUE INDEX "IX_VulnerabilitiesCveRecordEF_CveId" ON "VulnerabilitiesCveRecordEF" ("CveId");

CREATE INDEX "IX_VulnerabilitiesCveRecordEF_DralaDexId" ON "VulnerabilitiesCveRecordEF" ("DralaDexId");

CREATE INDEX "IX_Warehouse_CreatedByUserId" ON "Warehouse" ("CreatedByUserId");

CREATE INDEX "IX_Warehouse_DescriptionId" ON "Warehouse" ("DescriptionId");

CREATE INDEX "IX_Warehouse_DralaDexId" ON "Warehouse" ("DralaDexId");

CREATE INDEX "IX_Warehouse_NameId" ON "Warehouse" ("NameId");

CREATE INDEX "IX_Warehouse_RemovedByUserId" ON "Warehouse" ("RemovedByUserId");

CREATE INDEX "IX_Warehouse_UpdatedByUserId" ON "Warehouse" ("UpdatedByUserId");

CREATE INDEX "IX_WarehouseDocument_ApprovedByUserId" ON "WarehouseDocument" ("ApprovedByUserId");

CREATE INDEX "IX_WarehouseDocument_CreatedByUserId" ON "WarehouseDocument" ("CreatedByUserId");

CREATE INDEX "IX_WarehouseDocument_DelivererId" ON "WarehouseDocument" ("DelivererId");

CREATE INDEX "IX_WarehouseDocument_DralaDexId" ON "WarehouseDocument" ("DralaDexId");

CREATE INDEX "IX_WarehouseDocument_IssueId" ON "WarehouseDocument" ("IssueId");

CREATE INDEX "IX_WarehouseDocument_RecipientId" ON "WarehouseDocument" ("RecipientId");

CREATE INDEX "IX_WarehouseDocument_RemovedByUserId" ON "WarehouseDocument" ("RemovedByUserId");

CREATE INDEX "IX_WarehouseDocument_SupplierId" ON "WarehouseDocument" ("SupplierId");

CREATE INDEX "IX_WarehouseDocument_TargetWarehouseId" ON "WarehouseDocument" ("TargetWarehouseId");

CREATE INDEX "IX_WarehouseDocument_UpdatedByUserId" ON "WarehouseDocument" ("UpdatedByUserId");

CREATE INDEX "IX_WarehouseDocument_WarehouseId" ON "WarehouseDocument" ("WarehouseId");

CREATE INDEX "IX_WarehouseDocumentItem_CreatedByUserId" ON "WarehouseDocumentItem" ("CreatedByUserId");

CREATE INDEX "IX_WarehouseDocumentItem_DralaDexId" ON "WarehouseDocumentItem" ("DralaDexId");

CREATE INDEX "IX_WarehouseDocumentItem_ProductId" ON "WarehouseDocumentItem" ("ProductId");

CREATE INDEX "IX_WarehouseDocumentItem_RemovedByUserId" ON "WarehouseDocumentItem" ("RemovedByUserId");

CREATE INDEX "IX_WarehouseDocumentItem_TargetWarehouseInventoryLocationId" ON "WarehouseDocumentItem" ("TargetWarehouseInventoryLocationId");

CREATE INDEX "IX_WarehouseDocumentItem_UpdatedByUserId" ON "WarehouseDocumentItem" ("UpdatedByUserId");

CREATE INDEX "IX_WarehouseDocumentItem_WarehouseDocumentId" ON "WarehouseDocumentItem" ("WarehouseDocumentId");

CREATE INDEX "IX_WarehouseDocumentItem_WarehouseInventoryId" ON "WarehouseDocumentItem" ("WarehouseInventoryId");

CREATE INDEX "IX_WarehouseDocumentItem_WarehouseInventoryLocationId" ON "WarehouseDocumentItem" ("WarehouseInventoryLocationId");

CREATE INDEX "IX_WarehouseInventory_CreatedByUserId" ON "WarehouseInventory" ("CreatedByUserId");

CREATE INDEX "IX_WarehouseInventory_DralaDexId" ON "WarehouseInventory" ("DralaDexId");

CREATE INDEX "IX_WarehouseInventory_ProductId" ON "WarehouseInventory" ("ProductId");

CREATE INDEX "IX_WarehouseInventory_RemovedByUserId" ON "WarehouseInventory" ("RemovedByUserId");

CREATE INDEX "IX_WarehouseInventory_UpdatedByUserId" ON "WarehouseInventory" ("UpdatedByUserId");

CREATE INDEX "IX_WarehouseInventory_WarehouseId" ON "WarehouseInventory" ("WarehouseId");

CREATE INDEX "IX_WarehouseInventoryHistory_CreatedByUserId" ON "WarehouseInventoryHistory" ("CreatedByUserId");

CREATE INDEX "IX_WarehouseInventoryHistory_DralaDexId" ON "WarehouseInventoryHistory" ("DralaDexId");

CREATE INDEX "IX_WarehouseInventoryHistory_ProductId" ON "WarehouseInventoryHistory" ("ProductId");

CREATE INDEX "IX_WarehouseInventoryHistory_UpdatedByUserId" ON "WarehouseInventoryHistory" ("UpdatedByUserId");

CREATE INDEX "IX_WarehouseInventoryHistory_WarehouseId" ON "WarehouseInventoryHistory" ("WarehouseId");

CREATE INDEX "IX_WarehouseInventoryHistory_WarehouseInventoryId" ON "WarehouseInventoryHistory" ("WarehouseInventoryId");

CREATE INDEX "IX_WarehouseInventoryLocation_CreatedByUserId" ON "WarehouseInventoryLocation" ("CreatedByUserId");

CREATE INDEX "IX_WarehouseInventoryLocation_DralaDexId" ON "WarehouseInventoryLocation" ("DralaDexId");

CREATE INDEX "IX_WarehouseInventoryLocation_ParentId" ON "WarehouseInventoryLocation" ("ParentId");

CREATE INDEX "IX_WarehouseInventoryLocation_RemovedByUserId" ON "WarehouseInventoryLocation" ("RemovedByUserId");

CREATE INDEX "IX_WarehouseInventoryLocation_UpdatedByUserId" ON "WarehouseInventoryLocation" ("UpdatedByUserId");

CREATE INDEX "IX_WarehouseInventoryLocation_WarehouseId" ON "WarehouseInventoryLocation" ("WarehouseId");

CREATE INDEX "IX_WarehouseInventoryMovement_CreatedByUserId" ON "WarehouseInventoryMovement" ("CreatedByUserId");

CREATE INDEX "IX_WarehouseInventoryMovement_DralaDexId" ON "WarehouseInventoryMovement" ("DralaDexId");

CREATE INDEX "IX_WarehouseInventoryMovement_ProductId" ON "WarehouseInventoryMovement" ("ProductId");

CREATE INDEX "IX_WarehouseInventoryMovement_UpdatedByUserId" ON "WarehouseInventoryMovement" ("UpdatedByUserId");

CREATE INDEX "IX_WarehouseInventoryMovement_WarehouseDocumentItemId" ON "WarehouseInventoryMovement" ("WarehouseDocumentItemId");

CREATE INDEX "IX_WarehouseInventoryMovement_WarehouseId" ON "WarehouseInventoryMovement" ("WarehouseId");

CREATE INDEX "IX_WarehouseInventoryRelation_CreatedByUserId" ON "WarehouseInventoryRelation" ("CreatedByUserId");

CREATE INDEX "IX_WarehouseInventoryRelation_DralaDexId" ON "WarehouseInventoryRelation" ("DralaDexId");

CREATE INDEX "IX_WarehouseInventoryRelation_RemovedByUserId" ON "WarehouseInventoryRelation" ("RemovedByUserId");

CREATE INDEX "IX_WarehouseInventoryRelation_UpdatedByUserId" ON "WarehouseInventoryRelation" ("UpdatedByUserId");

CREATE INDEX "IX_WarehouseInventoryRelation_WarehouseInventoryId" ON "WarehouseInventoryRelation" ("WarehouseInventoryId");

CREATE INDEX "IX_WarehouseInventoryRelation_WarehouseInventoryLocationId" ON "WarehouseInventoryRelation" ("WarehouseInventoryLocationId");

CREATE INDEX "IX_WidgetDefinition_DralaDexId" ON "WidgetDefinition" ("DralaDexId");

CREATE INDEX "IX_WidgetDefinition_TitleId" ON "WidgetDefinition" ("TitleId");

CREATE INDEX "IX_Workflow_DralaDexId" ON "Workflow" ("DralaDexId");

CREATE INDEX "IX_WorkflowApproval_DralaDexId" ON "WorkflowApproval" ("DralaDexId");

CREATE INDEX "IX_WorkflowCondition_DralaDexId" ON "WorkflowCondition" ("DralaDexId");

CREATE INDEX "IX_WorkflowCondition_LeftOperandAttributeId" ON "WorkflowCondition" ("LeftOperandAttributeId");

CREATE INDEX "IX_WorkflowCondition_WorkflowId" ON "WorkflowCondition" ("WorkflowId");

CREATE INDEX "IX_WorkflowConditionCheckQueue_DralaDexId" ON "WorkflowConditionCheckQueue" ("DralaDexId");

CREATE INDEX "IX_WorkflowConditionCheckQueue_IssueId" ON "WorkflowConditionCheckQueue" ("IssueId");

CREATE INDEX "IX_WorkflowConditionCheckQueue_WorkflowConditionId" ON "WorkflowConditionCheckQueue" ("WorkflowConditionId");

CREATE INDEX "IX_WorkflowConditionCheckQueue_WorkflowNodeId" ON "WorkflowConditionCheckQueue" ("WorkflowNodeId");

CREATE INDEX "IX_WorkflowForm_DralaDexId" ON "WorkflowForm" ("DralaDexId");

CREATE INDEX "IX_WorkflowForm_FormDefinitionId" ON "WorkflowForm" ("FormDefinitionId");

CREATE INDEX "IX_WorkflowHistory_ApprovedOrRejectedById" ON "WorkflowHistory" ("ApprovedOrRejectedById");

CREATE INDEX "IX_WorkflowHistory_DralaDexId" ON "WorkflowHistory" ("DralaDexId");

CREATE INDEX "IX_WorkflowHistory_IssueId" ON "WorkflowHistory" ("IssueId");

CREATE INDEX "IX_WorkflowHistory_NodeId" ON "WorkflowHistory" ("NodeId");

CREATE INDEX "IX_WorkflowHistory_PreviousNodeId" ON "WorkflowHistory" ("PreviousNodeId");

CREATE INDEX "IX_WorkflowHistory_StageActionId" ON "WorkflowHistory" ("StageActionId");

CREATE INDEX "IX_WorkflowHistory_StageId" ON "WorkflowHistory" ("StageId");

CREATE INDEX "IX_WorkflowHistory_WorkflowId" ON "WorkflowHistory" ("WorkflowId");

CREATE INDEX "IX_WorkflowNode_ApprovalId" ON "WorkflowNode" ("ApprovalId");

CREATE INDEX "IX_WorkflowNode_ConditionId" ON "WorkflowNode" ("ConditionId");

CREATE INDEX "IX_WorkflowNode_DralaDexId" ON "WorkflowNode" ("DralaDexId");

CREATE INDEX "IX_WorkflowNode_FormId" ON "WorkflowNode" ("FormId");

CREATE INDEX "IX_WorkflowNode_RemovedById" ON "WorkflowNode" ("RemovedById");

CREATE INDEX "IX_WorkflowNode_RuleActionId" ON "WorkflowNode" ("RuleActionId");

CREATE INDEX "IX_WorkflowNode_StageActionId" ON "WorkflowNode" ("StageActionId");

CREATE INDEX "IX_WorkflowNode_StageId" ON "WorkflowNode" ("StageId");

CREATE INDEX "IX_WorkflowNode_WorkflowId" ON "WorkflowNode" ("WorkflowId");

CREATE INDEX "IX_WorkflowNodeConnection_ChildNodeId" ON "WorkflowNodeConnection" ("ChildNodeId");

CREATE INDEX "IX_WorkflowNodeConnection_DralaDexId" ON "WorkflowNodeConnection" ("DralaDexId");

CREATE INDEX "IX_WorkflowNodeConnection_ParentNodeId" ON "WorkflowNodeConnection" ("ParentNodeId");

CREATE INDEX "IX_WorkflowStage_DralaDexId" ON "WorkflowStage" ("DralaDexId");

CREATE INDEX "IX_WorkflowStageAction_DralaDexId" ON "WorkflowStageAction" ("DralaDexId");

CREATE INDEX "IX_WorklogTypes_DralaDexId" ON "WorklogTypes" ("DralaDexId");

CREATE INDEX "IX_WorklogTypes_FullPathNameId" ON "WorklogTypes" ("FullPathNameId");

CREATE INDEX "IX_WorklogTypes_NameId" ON "WorklogTypes" ("NameId");

CREATE INDEX "IX_WorklogTypes_ParentId" ON "WorklogTypes" ("ParentId");

CREATE INDEX "IX_IssueCategoryUserAccess_IssueCategoryId_UserId" ON "IssueCategoryUserAccess" ("IssueCategoryId", "UserId");

ALTER TABLE "AuditEntryProperties" ADD CONSTRAINT "FK_AuditEntryProperties_AuditEntries_AuditEntryId" FOREIGN KEY ("AuditEntryId") REFERENCES "AuditEntries" ("Id") ON DELETE CASCADE;

ALTER TABLE "AgentConditionalGroup" ADD CONSTRAINT "FK_AgentConditionalGroup_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "AgentType" ADD CONSTRAINT "FK_AgentType_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "AIPromptDefinition" ADD CONSTRAINT "FK_AIPromptDefinition_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "AssetRelationContext" ADD CONSTRAINT "FK_AssetRelationContext_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "AssetVendor" ADD CONSTRAINT "FK_AssetVendor_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "AuditWebhostRuntime" ADD CONSTRAINT "FK_AuditWebhostRuntime_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ConfigurationGroup" ADD CONSTRAINT "FK_ConfigurationGroup_ConfigurationGroup_ParentId" FOREIGN KEY ("ParentId") REFERENCES "ConfigurationGroup" ("Id");

ALTER TABLE "ConfigurationGroup" ADD CONSTRAINT "FK_ConfigurationGroup_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "CostCenter" ADD CONSTRAINT "FK_CostCenter_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "Credential" ADD CONSTRAINT "FK_Credential_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "DatabaseConnection" ADD CONSTRAINT "FK_DatabaseConnection_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "DataSeeding" ADD CONSTRAINT "FK_DataSeeding_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "DictionaryDefinition" ADD CONSTRAINT "FK_DictionaryDefinition_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "DocumentRelationContexts" ADD CONSTRAINT "FK_DocumentRelationContexts_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "DocumentStatus" ADD CONSTRAINT "FK_DocumentStatus_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "DomainController" ADD CONSTRAINT "FK_DomainController_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "EventDefinition" ADD CONSTRAINT "FK_EventDefinition_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "FileRepository" ADD CONSTRAINT "FK_FileRepository_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "GSMModemConfiguration" ADD CONSTRAINT "FK_GSMModemConfiguration_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "HttpRequestActionQueue" ADD CONSTRAINT "FK_HttpRequestActionQueue_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueRelationContext" ADD CONSTRAINT "FK_IssueRelationContext_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "JiraProject" ADD CONSTRAINT "FK_JiraProject_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "KnowledgeBasePostRelationContext" ADD CONSTRAINT "FK_KnowledgeBasePostRelationContext_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "LicenseType" ADD CONSTRAINT "FK_LicenseType_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "LocationStructureType" ADD CONSTRAINT "FK_LocationStructureType_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "MailFilters" ADD CONSTRAINT "FK_MailFilters_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "MobileDeviceBatteryState" ADD CONSTRAINT "FK_MobileDeviceBatteryState_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "MobileDeviceConnectivity" ADD CONSTRAINT "FK_MobileDeviceConnectivity_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "MobileDeviceLocation" ADD CONSTRAINT "FK_MobileDeviceLocation_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "MobileDevicePolicy" ADD CONSTRAINT "FK_MobileDevicePolicy_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "MobileDeviceProfile" ADD CONSTRAINT "FK_MobileDeviceProfile_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "OrganizationalStructureRelationContext" ADD CONSTRAINT "FK_OrganizationalStructureRelationContext_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "OrganizationContractBillingRate" ADD CONSTRAINT "FK_OrganizationContractBillingRate_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "OrganizationType" ADD CONSTRAINT "FK_OrganizationType_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "Permission" ADD CONSTRAINT "FK_Permission_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "Permission" ADD CONSTRAINT "FK_Permission_Permission_ParentId" FOREIGN KEY ("ParentId") REFERENCES "Permission" ("Id");

ALTER TABLE "PhysicalInventory" ADD CONSTRAINT "FK_PhysicalInventory_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "PhysicalInventoryTeamDefinition" ADD CONSTRAINT "FK_PhysicalInventoryTeamDefinition_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ProcessingActivitiesRecord" ADD CONSTRAINT "FK_ProcessingActivitiesRecord_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "Project" ADD CONSTRAINT "FK_Project_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "Role" ADD CONSTRAINT "FK_Role_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "RuleActionDefinition" ADD CONSTRAINT "FK_RuleActionDefinition_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "RuleActionDefinition" ADD CONSTRAINT "FK_RuleActionDefinition_RuleActionDefinition_ParentActionId" FOREIGN KEY ("ParentActionId") REFERENCES "RuleActionDefinition" ("Id");

ALTER TABLE "RuleActionQueue" ADD CONSTRAINT "FK_RuleActionQueue_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScheduleDefinition" ADD CONSTRAINT "FK_ScheduleDefinition_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "SecurityToken" ADD CONSTRAINT "FK_SecurityToken_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "SoftwareProduct" ADD CONSTRAINT "FK_SoftwareProduct_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "Tags" ADD CONSTRAINT "FK_Tags_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "TaskTemplateDefinition" ADD CONSTRAINT "FK_TaskTemplateDefinition_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "Translations" ADD CONSTRAINT "FK_Translations_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "UIItemTemplates" ADD CONSTRAINT "FK_UIItemTemplates_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "UIViewDefinition" ADD CONSTRAINT "FK_UIViewDefinition_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "UniqueARP" ADD CONSTRAINT "FK_UniqueARP_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "UniqueMobileDeviceApp" ADD CONSTRAINT "FK_UniqueMobileDeviceApp_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "UniquePath" ADD CONSTRAINT "FK_UniquePath_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "UserConditionalGroup" ADD CONSTRAINT "FK_UserConditionalGroup_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "VCustomAttribute" ADD CONSTRAINT "FK_VCustomAttribute_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "VDataStore" ADD CONSTRAINT "FK_VDataStore_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "VInfrastructureElement" ADD CONSTRAINT "FK_VInfrastructureElement_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "VInfrastructureElement" ADD CONSTRAINT "FK_VInfrastructureElement_VInfrastructureElement_ParentId" FOREIGN KEY ("ParentId") REFERENCES "VInfrastructureElement" ("Id");

ALTER TABLE "VInfrastructureElementTagCategory" ADD CONSTRAINT "FK_VInfrastructureElementTagCategory_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "VNetwork" ADD CONSTRAINT "FK_VNetwork_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "VulnerabilitiesCveRecordEF" ADD CONSTRAINT "FK_VulnerabilitiesCveRecordEF_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE RESTRICT;

ALTER TABLE "Workflow" ADD CONSTRAINT "FK_Workflow_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "WorkflowApproval" ADD CONSTRAINT "FK_WorkflowApproval_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "WorkflowStage" ADD CONSTRAINT "FK_WorkflowStage_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "WorkflowStageAction" ADD CONSTRAINT "FK_WorkflowStageAction_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "TaskSchedulerDefinition" ADD CONSTRAINT "FK_TaskSchedulerDefinition_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "TaskSchedulerDefinition" ADD CONSTRAINT "FK_TaskSchedulerDefinition_RecurenceOptions_RecurenceOptionsId" FOREIGN KEY ("RecurenceOptionsId") REFERENCES "RecurenceOptions" ("Id");

ALTER TABLE "AssetVendorModel" ADD CONSTRAINT "FK_AssetVendorModel_AssetVendor_VendorId" FOREIGN KEY ("VendorId") REFERENCES "AssetVendor" ("Id") ON DELETE CASCADE;

ALTER TABLE "AssetVendorModel" ADD CONSTRAINT "FK_AssetVendorModel_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "AuditTransaction" ADD CONSTRAINT "FK_AuditTransaction_AuditWebhostRuntime_AuditWebhostRuntimeId" FOREIGN KEY ("AuditWebhostRuntimeId") REFERENCES "AuditWebhostRuntime" ("Id") ON DELETE CASCADE;

ALTER TABLE "AuditTransaction" ADD CONSTRAINT "FK_AuditTransaction_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "Configuration" ADD CONSTRAINT "FK_Configuration_ConfigurationGroup_ConfigurationGroupId" FOREIGN KEY ("ConfigurationGroupId") REFERENCES "ConfigurationGroup" ("Id");

ALTER TABLE "Configuration" ADD CONSTRAINT "FK_Configuration_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "CredentialSNMP" ADD CONSTRAINT "FK_CredentialSNMP_Credential_CredentialId" FOREIGN KEY ("CredentialId") REFERENCES "Credential" ("Id");

ALTER TABLE "CredentialSNMP" ADD CONSTRAINT "FK_CredentialSNMP_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "CredentialWindows" ADD CONSTRAINT "FK_CredentialWindows_Credential_CredentialId" FOREIGN KEY ("CredentialId") REFERENCES "Credential" ("Id");

ALTER TABLE "CredentialWindows" ADD CONSTRAINT "FK_CredentialWindows_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "DictionaryValue" ADD CONSTRAINT "FK_DictionaryValue_DictionaryDefinition_DictionaryDefinitionId" FOREIGN KEY ("DictionaryDefinitionId") REFERENCES "DictionaryDefinition" ("Id") ON DELETE CASCADE;

ALTER TABLE "DictionaryValue" ADD CONSTRAINT "FK_DictionaryValue_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "RolePermission" ADD CONSTRAINT "FK_RolePermission_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "RolePermission" ADD CONSTRAINT "FK_RolePermission_Permission_PermissionId" FOREIGN KEY ("PermissionId") REFERENCES "Permission" ("Id") ON DELETE CASCADE;

ALTER TABLE "RolePermission" ADD CONSTRAINT "FK_RolePermission_Role_RoleId" FOREIGN KEY ("RoleId") REFERENCES "Role" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScheduleDefinitionAssigneeEF" ADD CONSTRAINT "FK_ScheduleDefinitionAssigneeEF_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScheduleDefinitionAssigneeEF" ADD CONSTRAINT "FK_ScheduleDefinitionAssigneeEF_ScheduleDefinition_ScheduleDef~" FOREIGN KEY ("ScheduleDefinitionEFId") REFERENCES "ScheduleDefinition" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScheduleDefinitionNotificationTemplateEF" ADD CONSTRAINT "FK_ScheduleDefinitionNotificationTemplateEF_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScheduleDefinitionNotificationTemplateEF" ADD CONSTRAINT "FK_ScheduleDefinitionNotificationTemplateEF_ScheduleDefinition~" FOREIGN KEY ("ScheduleDefinitionEFId") REFERENCES "ScheduleDefinition" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScheduleDefinitionNotificationTimingEF" ADD CONSTRAINT "FK_ScheduleDefinitionNotificationTimingEF_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScheduleDefinitionNotificationTimingEF" ADD CONSTRAINT "FK_ScheduleDefinitionNotificationTimingEF_ScheduleDefinition_S~" FOREIGN KEY ("ScheduleDefinitionEFId") REFERENCES "ScheduleDefinition" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScheduleDefinitionNotificationTimingNestedEntry" ADD CONSTRAINT "FK_ScheduleDefinitionNotificationTimingNestedEntry_ScheduleDef~" FOREIGN KEY ("ScheduleDefinitionEFId") REFERENCES "ScheduleDefinition" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScheduleExcludedDay" ADD CONSTRAINT "FK_ScheduleExcludedDay_ScheduleDefinition_ScheduleDefinitionId" FOREIGN KEY ("ScheduleDefinitionId") REFERENCES "ScheduleDefinition" ("Id") ON DELETE CASCADE;

ALTER TABLE "License" ADD CONSTRAINT "FK_License_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "License" ADD CONSTRAINT "FK_License_LicenseType_LicenseTypeId" FOREIGN KEY ("LicenseTypeId") REFERENCES "LicenseType" ("Id");

ALTER TABLE "License" ADD CONSTRAINT "FK_License_SoftwareProduct_SoftwareProductId" FOREIGN KEY ("SoftwareProductId") REFERENCES "SoftwareProduct" ("Id");

ALTER TABLE "AssetState" ADD CONSTRAINT "FK_AssetState_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "AssetState" ADD CONSTRAINT "FK_AssetState_Translations_NameId" FOREIGN KEY ("NameId") REFERENCES "Translations" ("Id");

ALTER TABLE "CommunicationChannel" ADD CONSTRAINT "FK_CommunicationChannel_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "CommunicationChannel" ADD CONSTRAINT "FK_CommunicationChannel_Translations_NameId" FOREIGN KEY ("NameId") REFERENCES "Translations" ("Id");

ALTER TABLE "ConfigurationItemRelationType" ADD CONSTRAINT "FK_ConfigurationItemRelationType_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ConfigurationItemRelationType" ADD CONSTRAINT "FK_ConfigurationItemRelationType_Translations_InverseNameId" FOREIGN KEY ("InverseNameId") REFERENCES "Translations" ("Id");

ALTER TABLE "ConfigurationItemRelationType" ADD CONSTRAINT "FK_ConfigurationItemRelationType_Translations_NameId" FOREIGN KEY ("NameId") REFERENCES "Translations" ("Id");

ALTER TABLE "IssueCommentType" ADD CONSTRAINT "FK_IssueCommentType_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueCommentType" ADD CONSTRAINT "FK_IssueCommentType_Translations_DescriptionId" FOREIGN KEY ("DescriptionId") REFERENCES "Translations" ("Id");

ALTER TABLE "IssueCommentType" ADD CONSTRAINT "FK_IssueCommentType_Translations_NameId" FOREIGN KEY ("NameId") REFERENCES "Translations" ("Id");

ALTER TABLE "IssueImpact" ADD CONSTRAINT "FK_IssueImpact_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueImpact" ADD CONSTRAINT "FK_IssueImpact_Translations_NameId" FOREIGN KEY ("NameId") REFERENCES "Translations" ("Id");

ALTER TABLE "IssuePriority" ADD CONSTRAINT "FK_IssuePriority_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssuePriority" ADD CONSTRAINT "FK_IssuePriority_Translations_NameId" FOREIGN KEY ("NameId") REFERENCES "Translations" ("Id");

ALTER TABLE "IssueStatus" ADD CONSTRAINT "FK_IssueStatus_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueStatus" ADD CONSTRAINT "FK_IssueStatus_Translations_NameId" FOREIGN KEY ("NameId") REFERENCES "Translations" ("Id");

ALTER TABLE "IssueType" ADD CONSTRAINT "FK_IssueType_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueType" ADD CONSTRAINT "FK_IssueType_Translations_NameId" FOREIGN KEY ("NameId") REFERENCES "Translations" ("Id");

ALTER TABLE "IssueUrgency" ADD CONSTRAINT "FK_IssueUrgency_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueUrgency" ADD CONSTRAINT "FK_IssueUrgency_Translations_NameId" FOREIGN KEY ("NameId") REFERENCES "Translations" ("Id");

ALTER TABLE "JiraIssuePriority" ADD CONSTRAINT "FK_JiraIssuePriority_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "JiraIssuePriority" ADD CONSTRAINT "FK_JiraIssuePriority_Translations_NameId" FOREIGN KEY ("NameId") REFERENCES "Translations" ("Id");

ALTER TABLE "JiraIssueStatus" ADD CONSTRAINT "FK_JiraIssueStatus_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "JiraIssueStatus" ADD CONSTRAINT "FK_JiraIssueStatus_JiraProject_JiraProjectId" FOREIGN KEY ("JiraProjectId") REFERENCES "JiraProject" ("Id");

ALTER TABLE "JiraIssueStatus" ADD CONSTRAINT "FK_JiraIssueStatus_Translations_FullPathNameId" FOREIGN KEY ("FullPathNameId") REFERENCES "Translations" ("Id");

ALTER TABLE "JiraIssueStatus" ADD CONSTRAINT "FK_JiraIssueStatus_Translations_NameId" FOREIGN KEY ("NameId") REFERENCES "Translations" ("Id");

ALTER TABLE "KnowledgeBasePostStatus" ADD CONSTRAINT "FK_KnowledgeBasePostStatus_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "KnowledgeBasePostStatus" ADD CONSTRAINT "FK_KnowledgeBasePostStatus_Translations_NameId" FOREIGN KEY ("NameId") REFERENCES "Translations" ("Id");

ALTER TABLE "NotificationTemplate" ADD CONSTRAINT "FK_NotificationTemplate_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "NotificationTemplate" ADD CONSTRAINT "FK_NotificationTemplate_Translations_ContentId" FOREIGN KEY ("ContentId") REFERENCES "Translations" ("Id");

ALTER TABLE "NotificationTemplate" ADD CONSTRAINT "FK_NotificationTemplate_Translations_SubjectId" FOREIGN KEY ("SubjectId") REFERENCES "Translations" ("Id");

ALTER TABLE "PersonAbsenceType" ADD CONSTRAINT "FK_PersonAbsenceType_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "PersonAbsenceType" ADD CONSTRAINT "FK_PersonAbsenceType_Translations_DescriptionId" FOREIGN KEY ("DescriptionId") REFERENCES "Translations" ("Id");

ALTER TABLE "PersonAbsenceType" ADD CONSTRAINT "FK_PersonAbsenceType_Translations_NameId" FOREIGN KEY ("NameId") REFERENCES "Translations" ("Id");

ALTER TABLE "PhysicalInventoryAssetState" ADD CONSTRAINT "FK_PhysicalInventoryAssetState_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "PhysicalInventoryAssetState" ADD CONSTRAINT "FK_PhysicalInventoryAssetState_Translations_NameId" FOREIGN KEY ("NameId") REFERENCES "Translations" ("Id");

ALTER TABLE "ReportDefinitionType" ADD CONSTRAINT "FK_ReportDefinitionType_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ReportDefinitionType" ADD CONSTRAINT "FK_ReportDefinitionType_Translations_NameId" FOREIGN KEY ("NameId") REFERENCES "Translations" ("Id");

ALTER TABLE "RuleActionType" ADD CONSTRAINT "FK_RuleActionType_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "RuleActionType" ADD CONSTRAINT "FK_RuleActionType_Translations_NameId" FOREIGN KEY ("NameId") REFERENCES "Translations" ("Id");

ALTER TABLE "SLADefinition" ADD CONSTRAINT "FK_SLADefinition_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "SLADefinition" ADD CONSTRAINT "FK_SLADefinition_ScheduleDefinition_ScheduleDefinitionId" FOREIGN KEY ("ScheduleDefinitionId") REFERENCES "ScheduleDefinition" ("Id");

ALTER TABLE "TranslationEntry" ADD CONSTRAINT "FK_TranslationEntry_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "TranslationEntry" ADD CONSTRAINT "FK_TranslationEntry_Translations_TranslationId" FOREIGN KEY ("TranslationId") REFERENCES "Translations" ("Id") ON DELETE CASCADE;

ALTER TABLE "WidgetDefinition" ADD CONSTRAINT "FK_WidgetDefinition_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "WidgetDefinition" ADD CONSTRAINT "FK_WidgetDefinition_Translations_TitleId" FOREIGN KEY ("TitleId") REFERENCES "Translations" ("Id");

ALTER TABLE "WorklogTypes" ADD CONSTRAINT "FK_WorklogTypes_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "WorklogTypes" ADD CONSTRAINT "FK_WorklogTypes_Translations_FullPathNameId" FOREIGN KEY ("FullPathNameId") REFERENCES "Translations" ("Id");

ALTER TABLE "WorklogTypes" ADD CONSTRAINT "FK_WorklogTypes_Translations_NameId" FOREIGN KEY ("NameId") REFERENCES "Translations" ("Id");

ALTER TABLE "WorklogTypes" ADD CONSTRAINT "FK_WorklogTypes_WorklogTypes_ParentId" FOREIGN KEY ("ParentId") REFERENCES "WorklogTypes" ("Id");

ALTER TABLE "UIConfiguration" ADD CONSTRAINT "FK_UIConfiguration_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "UIConfiguration" ADD CONSTRAINT "FK_UIConfiguration_UIViewDefinition_UIViewDefinitionId" FOREIGN KEY ("UIViewDefinitionId") REFERENCES "UIViewDefinition" ("Id");

ALTER TABLE "UIItemTemplateUIViewDefinitions" ADD CONSTRAINT "FK_UIItemTemplateUIViewDefinitions_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "UIItemTemplateUIViewDefinitions" ADD CONSTRAINT "FK_UIItemTemplateUIViewDefinitions_UIItemTemplates_UIItemTempl~" FOREIGN KEY ("UIItemTemplateId") REFERENCES "UIItemTemplates" ("Id") ON DELETE CASCADE;

ALTER TABLE "UIItemTemplateUIViewDefinitions" ADD CONSTRAINT "FK_UIItemTemplateUIViewDefinitions_UIViewDefinition_UIViewDefi~" FOREIGN KEY ("UIViewDefinitionId") REFERENCES "UIViewDefinition" ("Id") ON DELETE CASCADE;

ALTER TABLE "UIViewDataFilter" ADD CONSTRAINT "FK_UIViewDataFilter_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "UIViewDataFilter" ADD CONSTRAINT "FK_UIViewDataFilter_UIViewDefinition_UIViewDefinitionId" FOREIGN KEY ("UIViewDefinitionId") REFERENCES "UIViewDefinition" ("Id") ON DELETE CASCADE;

ALTER TABLE "UniqueFile" ADD CONSTRAINT "FK_UniqueFile_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "UniqueFile" ADD CONSTRAINT "FK_UniqueFile_UniquePath_UniquePathEFId" FOREIGN KEY ("UniquePathEFId") REFERENCES "UniquePath" ("Id");

ALTER TABLE "UIViewDefinitionUserConditionalGroups" ADD CONSTRAINT "FK_UIViewDefinitionUserConditionalGroups_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "UIViewDefinitionUserConditionalGroups" ADD CONSTRAINT "FK_UIViewDefinitionUserConditionalGroups_UIViewDefinition_UIVi~" FOREIGN KEY ("UIViewDefinitionId") REFERENCES "UIViewDefinition" ("Id") ON DELETE CASCADE;

ALTER TABLE "UIViewDefinitionUserConditionalGroups" ADD CONSTRAINT "FK_UIViewDefinitionUserConditionalGroups_UserConditionalGroup_~" FOREIGN KEY ("UserConditionalGroupId") REFERENCES "UserConditionalGroup" ("Id") ON DELETE CASCADE;

ALTER TABLE "UserConditionalDataAccessGroup" ADD CONSTRAINT "FK_UserConditionalDataAccessGroup_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "UserConditionalDataAccessGroup" ADD CONSTRAINT "FK_UserConditionalDataAccessGroup_UserConditionalGroup_UserCon~" FOREIGN KEY ("UserConditionalGroupId") REFERENCES "UserConditionalGroup" ("Id") ON DELETE CASCADE;

ALTER TABLE "VInfrastructureElementCustomAttributeValue" ADD CONSTRAINT "FK_VInfrastructureElementCustomAttributeValue_DralaDex_DralaDe~" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "VInfrastructureElementCustomAttributeValue" ADD CONSTRAINT "FK_VInfrastructureElementCustomAttributeValue_VCustomAttribute~" FOREIGN KEY ("VCustomAttributeId") REFERENCES "VCustomAttribute" ("Id") ON DELETE CASCADE;

ALTER TABLE "VInfrastructureElementCustomAttributeValue" ADD CONSTRAINT "FK_VInfrastructureElementCustomAttributeValue_VInfrastructureE~" FOREIGN KEY ("VInfrastructureElementId") REFERENCES "VInfrastructureElement" ("Id") ON DELETE CASCADE;

ALTER TABLE "VInfrastructureElementDataStore" ADD CONSTRAINT "FK_VInfrastructureElementDataStore_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "VInfrastructureElementDataStore" ADD CONSTRAINT "FK_VInfrastructureElementDataStore_VDataStore_VDataStoreId" FOREIGN KEY ("VDataStoreId") REFERENCES "VDataStore" ("Id") ON DELETE CASCADE;

ALTER TABLE "VInfrastructureElementDataStore" ADD CONSTRAINT "FK_VInfrastructureElementDataStore_VInfrastructureElement_VInf~" FOREIGN KEY ("VInfrastructureElementId") REFERENCES "VInfrastructureElement" ("Id") ON DELETE CASCADE;

ALTER TABLE "VInfrastructureElementResourcesUsage" ADD CONSTRAINT "FK_VInfrastructureElementResourcesUsage_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "VInfrastructureElementResourcesUsage" ADD CONSTRAINT "FK_VInfrastructureElementResourcesUsage_VInfrastructureElement~" FOREIGN KEY ("VInfrastructureElementId") REFERENCES "VInfrastructureElement" ("Id") ON DELETE CASCADE;

ALTER TABLE "VInfrastructureElementTag" ADD CONSTRAINT "FK_VInfrastructureElementTag_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "VInfrastructureElementTag" ADD CONSTRAINT "FK_VInfrastructureElementTag_VInfrastructureElementTagCategory~" FOREIGN KEY ("VCategoryId") REFERENCES "VInfrastructureElementTagCategory" ("Id") ON DELETE CASCADE;

ALTER TABLE "VInfrastructureElementNetwork" ADD CONSTRAINT "FK_VInfrastructureElementNetwork_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "VInfrastructureElementNetwork" ADD CONSTRAINT "FK_VInfrastructureElementNetwork_VInfrastructureElement_VInfra~" FOREIGN KEY ("VInfrastructureElementId") REFERENCES "VInfrastructureElement" ("Id") ON DELETE CASCADE;

ALTER TABLE "VInfrastructureElementNetwork" ADD CONSTRAINT "FK_VInfrastructureElementNetwork_VNetwork_VNetworkId" FOREIGN KEY ("VNetworkId") REFERENCES "VNetwork" ("Id") ON DELETE CASCADE;

ALTER TABLE "VulnerabilitiesCpeMatchEF" ADD CONSTRAINT "FK_VulnerabilitiesCpeMatchEF_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE RESTRICT;

ALTER TABLE "VulnerabilitiesCpeMatchEF" ADD CONSTRAINT "FK_VulnerabilitiesCpeMatchEF_VulnerabilitiesCveRecordEF_Vulner~" FOREIGN KEY ("VulnerabilitiesCveRecordId") REFERENCES "VulnerabilitiesCveRecordEF" ("Id") ON DELETE CASCADE;

ALTER TABLE "DataSourceSynchronizationConfig" ADD CONSTRAINT "FK_DataSourceSynchronizationConfig_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "DataSourceSynchronizationConfig" ADD CONSTRAINT "FK_DataSourceSynchronizationConfig_TaskSchedulerDefinition_Tas~" FOREIGN KEY ("TaskSchedulerDefinitionId") REFERENCES "TaskSchedulerDefinition" ("Id");

ALTER TABLE "NetworkScanConfiguration" ADD CONSTRAINT "FK_NetworkScanConfiguration_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "NetworkScanConfiguration" ADD CONSTRAINT "FK_NetworkScanConfiguration_TaskSchedulerDefinition_TaskSchedu~" FOREIGN KEY ("TaskSchedulerDefinitionId") REFERENCES "TaskSchedulerDefinition" ("Id");

ALTER TABLE "AuditDetail" ADD CONSTRAINT "FK_AuditDetail_AuditTransaction_AuditTransactionId" FOREIGN KEY ("AuditTransactionId") REFERENCES "AuditTransaction" ("Id") ON DELETE CASCADE;

ALTER TABLE "AuditDetail" ADD CONSTRAINT "FK_AuditDetail_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "NetworkDefinition" ADD CONSTRAINT "FK_NetworkDefinition_CredentialSNMP_CredentialSnmpId" FOREIGN KEY ("CredentialSnmpId") REFERENCES "CredentialSNMP" ("Id");

ALTER TABLE "NetworkDefinition" ADD CONSTRAINT "FK_NetworkDefinition_CredentialWindows_CredentialWindowsId" FOREIGN KEY ("CredentialWindowsId") REFERENCES "CredentialWindows" ("Id");

ALTER TABLE "NetworkDefinition" ADD CONSTRAINT "FK_NetworkDefinition_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "NetworkHost" ADD CONSTRAINT "FK_NetworkHost_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "DictionaryValueUserConditionalGroup" ADD CONSTRAINT "FK_DictionaryValueUserConditionalGroup_DictionaryValue_Diction~" FOREIGN KEY ("DictionaryValueId") REFERENCES "DictionaryValue" ("Id") ON DELETE CASCADE;

ALTER TABLE "DictionaryValueUserConditionalGroup" ADD CONSTRAINT "FK_DictionaryValueUserConditionalGroup_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "DictionaryValueUserConditionalGroup" ADD CONSTRAINT "FK_DictionaryValueUserConditionalGroup_UserConditionalGroup_Us~" FOREIGN KEY ("UserConditionalGroupId") REFERENCES "UserConditionalGroup" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueTypeStatus" ADD CONSTRAINT "FK_IssueTypeStatus_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueTypeStatus" ADD CONSTRAINT "FK_IssueTypeStatus_IssueStatus_IssueStatusId" FOREIGN KEY ("IssueStatusId") REFERENCES "IssueStatus" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueTypeStatus" ADD CONSTRAINT "FK_IssueTypeStatus_IssueType_IssueTypeId" FOREIGN KEY ("IssueTypeId") REFERENCES "IssueType" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssuePriorityMatrix" ADD CONSTRAINT "FK_IssuePriorityMatrix_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssuePriorityMatrix" ADD CONSTRAINT "FK_IssuePriorityMatrix_IssueImpact_IssueImpactId" FOREIGN KEY ("IssueImpactId") REFERENCES "IssueImpact" ("Id");

ALTER TABLE "IssuePriorityMatrix" ADD CONSTRAINT "FK_IssuePriorityMatrix_IssuePriority_IssuePriorityId" FOREIGN KEY ("IssuePriorityId") REFERENCES "IssuePriority" ("Id");

ALTER TABLE "IssuePriorityMatrix" ADD CONSTRAINT "FK_IssuePriorityMatrix_IssueUrgency_IssueUrgencyId" FOREIGN KEY ("IssueUrgencyId") REFERENCES "IssueUrgency" ("Id");

ALTER TABLE "UserConditionalDataAccessLevel" ADD CONSTRAINT "FK_UserConditionalDataAccessLevel_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "UserConditionalDataAccessLevel" ADD CONSTRAINT "FK_UserConditionalDataAccessLevel_UserConditionalDataAccessGro~" FOREIGN KEY ("UserConditionalDataAccessGroupId") REFERENCES "UserConditionalDataAccessGroup" ("Id");

ALTER TABLE "UserConditionalDataAccessLevel" ADD CONSTRAINT "FK_UserConditionalDataAccessLevel_UserConditionalGroup_UserCon~" FOREIGN KEY ("UserConditionalGroupId") REFERENCES "UserConditionalGroup" ("Id");

ALTER TABLE "VInfrastructureElementTagRelation" ADD CONSTRAINT "FK_VInfrastructureElementTagRelation_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "VInfrastructureElementTagRelation" ADD CONSTRAINT "FK_VInfrastructureElementTagRelation_VInfrastructureElementTag~" FOREIGN KEY ("VTagId") REFERENCES "VInfrastructureElementTag" ("Id") ON DELETE CASCADE;

ALTER TABLE "VInfrastructureElementTagRelation" ADD CONSTRAINT "FK_VInfrastructureElementTagRelation_VInfrastructureElement_VI~" FOREIGN KEY ("VInfrastructureElementId") REFERENCES "VInfrastructureElement" ("Id") ON DELETE CASCADE;

ALTER TABLE "AgentTaskScheduled" ADD CONSTRAINT "FK_AgentTaskScheduled_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "NetworkScanLog" ADD CONSTRAINT "FK_NetworkScanLog_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "NetworkScanLog" ADD CONSTRAINT "FK_NetworkScanLog_NetworkDefinition_NetworkDefinitionId" FOREIGN KEY ("NetworkDefinitionId") REFERENCES "NetworkDefinition" ("Id");

ALTER TABLE "Agent" ADD CONSTRAINT "FK_Agent_AgentType_AgentTypeId" FOREIGN KEY ("AgentTypeId") REFERENCES "AgentType" ("Id") ON DELETE CASCADE;

ALTER TABLE "Agent" ADD CONSTRAINT "FK_Agent_ConfigurationGroup_ConfigurationGroupId" FOREIGN KEY ("ConfigurationGroupId") REFERENCES "ConfigurationGroup" ("Id");

ALTER TABLE "Agent" ADD CONSTRAINT "FK_Agent_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "Agent" ADD CONSTRAINT "FK_Agent_MobileDeviceBatteryState_LastMobileDeviceBatteryState~" FOREIGN KEY ("LastMobileDeviceBatteryStateId") REFERENCES "MobileDeviceBatteryState" ("Id");

ALTER TABLE "Agent" ADD CONSTRAINT "FK_Agent_MobileDeviceConnectivity_MobileDeviceConnectivityId" FOREIGN KEY ("MobileDeviceConnectivityId") REFERENCES "MobileDeviceConnectivity" ("Id");

ALTER TABLE "Agent" ADD CONSTRAINT "FK_Agent_MobileDeviceLocation_LastMobileDeviceLocationId" FOREIGN KEY ("LastMobileDeviceLocationId") REFERENCES "MobileDeviceLocation" ("Id");

ALTER TABLE "Agent" ADD CONSTRAINT "FK_Agent_OrganizationalStructure_OrganizationalStructureId" FOREIGN KEY ("OrganizationalStructureId") REFERENCES "OrganizationalStructure" ("Id");

ALTER TABLE "Agent" ADD CONSTRAINT "FK_Agent_Person_ArchivingById" FOREIGN KEY ("ArchivingById") REFERENCES "Person" ("Id");

ALTER TABLE "Agent" ADD CONSTRAINT "FK_Agent_Person_LastLoggedPersonId" FOREIGN KEY ("LastLoggedPersonId") REFERENCES "Person" ("Id");

ALTER TABLE "Agent" ADD CONSTRAINT "FK_Agent_Person_LiquidatedById" FOREIGN KEY ("LiquidatedById") REFERENCES "Person" ("Id");

ALTER TABLE "Agent" ADD CONSTRAINT "FK_Agent_Person_UsedById" FOREIGN KEY ("UsedById") REFERENCES "Person" ("Id");

ALTER TABLE "Agent" ADD CONSTRAINT "FK_Agent_ScanHardware_LastScanHardwareId" FOREIGN KEY ("LastScanHardwareId") REFERENCES "ScanHardware" ("Id");

ALTER TABLE "Agent" ADD CONSTRAINT "FK_Agent_ScanMobileDeviceHardwareSIM_LastScanMobileDeviceHardw~" FOREIGN KEY ("LastScanMobileDeviceHardwareSIMId") REFERENCES "ScanMobileDeviceHardwareSIM" ("Id");

ALTER TABLE "Agent" ADD CONSTRAINT "FK_Agent_ScanSoftware_LastScanSoftwareId" FOREIGN KEY ("LastScanSoftwareId") REFERENCES "ScanSoftware" ("Id");

ALTER TABLE "Agent" ADD CONSTRAINT "FK_Agent_UserIdentity_RemovedById" FOREIGN KEY ("RemovedById") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "AgentTaskScheduledLog" ADD CONSTRAINT "FK_AgentTaskScheduledLog_AgentTaskScheduled_AgentTaskScheduled~" FOREIGN KEY ("AgentTaskScheduledId") REFERENCES "AgentTaskScheduled" ("Id") ON DELETE CASCADE;

ALTER TABLE "AgentTaskScheduledLog" ADD CONSTRAINT "FK_AgentTaskScheduledLog_Agent_AgentId" FOREIGN KEY ("AgentId") REFERENCES "Agent" ("Id") ON DELETE CASCADE;

ALTER TABLE "AgentTaskScheduledLog" ADD CONSTRAINT "FK_AgentTaskScheduledLog_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "MobileDeviceDataTransfer" ADD CONSTRAINT "FK_MobileDeviceDataTransfer_Agent_AgentId" FOREIGN KEY ("AgentId") REFERENCES "Agent" ("Id") ON DELETE CASCADE;

ALTER TABLE "MobileDeviceDataTransfer" ADD CONSTRAINT "FK_MobileDeviceDataTransfer_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "MobileDeviceDataTransfer" ADD CONSTRAINT "FK_MobileDeviceDataTransfer_UniqueMobileDeviceApp_UniqueMobile~" FOREIGN KEY ("UniqueMobileDeviceAppId") REFERENCES "UniqueMobileDeviceApp" ("Id");

ALTER TABLE "MobileDeviceNotification" ADD CONSTRAINT "FK_MobileDeviceNotification_Agent_AgentId" FOREIGN KEY ("AgentId") REFERENCES "Agent" ("Id") ON DELETE CASCADE;

ALTER TABLE "MobileDeviceNotification" ADD CONSTRAINT "FK_MobileDeviceNotification_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "MobileDevicePolicyRelation" ADD CONSTRAINT "FK_MobileDevicePolicyRelation_Agent_AgentId" FOREIGN KEY ("AgentId") REFERENCES "Agent" ("Id") ON DELETE CASCADE;

ALTER TABLE "MobileDevicePolicyRelation" ADD CONSTRAINT "FK_MobileDevicePolicyRelation_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "MobileDevicePolicyRelation" ADD CONSTRAINT "FK_MobileDevicePolicyRelation_MobileDevicePolicy_MobileDeviceP~" FOREIGN KEY ("MobileDevicePolicyId") REFERENCES "MobileDevicePolicy" ("Id") ON DELETE CASCADE;

ALTER TABLE "MobileDeviceProfileRelation" ADD CONSTRAINT "FK_MobileDeviceProfileRelation_Agent_AgentId" FOREIGN KEY ("AgentId") REFERENCES "Agent" ("Id") ON DELETE CASCADE;

ALTER TABLE "MobileDeviceProfileRelation" ADD CONSTRAINT "FK_MobileDeviceProfileRelation_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "MobileDeviceProfileRelation" ADD CONSTRAINT "FK_MobileDeviceProfileRelation_MobileDeviceProfile_MobileDevic~" FOREIGN KEY ("MobileDeviceProfileId") REFERENCES "MobileDeviceProfile" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScanHardware" ADD CONSTRAINT "FK_ScanHardware_Agent_AgentId" FOREIGN KEY ("AgentId") REFERENCES "Agent" ("Id");

ALTER TABLE "ScanHardware" ADD CONSTRAINT "FK_ScanHardware_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScanHardware" ADD CONSTRAINT "FK_ScanHardware_NetworkHost_NetworkHostId" FOREIGN KEY ("NetworkHostId") REFERENCES "NetworkHost" ("Id");

ALTER TABLE "ScanMobileDeviceHardwareSIM" ADD CONSTRAINT "FK_ScanMobileDeviceHardwareSIM_Agent_AgentId" FOREIGN KEY ("AgentId") REFERENCES "Agent" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScanMobileDeviceHardwareSIM" ADD CONSTRAINT "FK_ScanMobileDeviceHardwareSIM_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScanMobileDeviceHardware" ADD CONSTRAINT "FK_ScanMobileDeviceHardware_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScanMobileDeviceHardware" ADD CONSTRAINT "FK_ScanMobileDeviceHardware_ScanHardware_ScanHardwareId" FOREIGN KEY ("ScanHardwareId") REFERENCES "ScanHardware" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScanWindowsBios" ADD CONSTRAINT "FK_ScanWindowsBios_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScanWindowsBios" ADD CONSTRAINT "FK_ScanWindowsBios_ScanHardware_ScanWindowsId" FOREIGN KEY ("ScanWindowsId") REFERENCES "ScanHardware" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScanWindowsDiskDrive" ADD CONSTRAINT "FK_ScanWindowsDiskDrive_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScanWindowsDiskDrive" ADD CONSTRAINT "FK_ScanWindowsDiskDrive_ScanHardware_ScanWindowsId" FOREIGN KEY ("ScanWindowsId") REFERENCES "ScanHardware" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScanWindowsMonitor" ADD CONSTRAINT "FK_ScanWindowsMonitor_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScanWindowsMonitor" ADD CONSTRAINT "FK_ScanWindowsMonitor_ScanHardware_ScanWindowsId" FOREIGN KEY ("ScanWindowsId") REFERENCES "ScanHardware" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScanWindowsMotherboard" ADD CONSTRAINT "FK_ScanWindowsMotherboard_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScanWindowsMotherboard" ADD CONSTRAINT "FK_ScanWindowsMotherboard_ScanHardware_ScanWindowsId" FOREIGN KEY ("ScanWindowsId") REFERENCES "ScanHardware" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScanWindowsNetworkAdapter" ADD CONSTRAINT "FK_ScanWindowsNetworkAdapter_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScanWindowsNetworkAdapter" ADD CONSTRAINT "FK_ScanWindowsNetworkAdapter_ScanHardware_ScanWindowsId" FOREIGN KEY ("ScanWindowsId") REFERENCES "ScanHardware" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScanWindowsOperatingSystem" ADD CONSTRAINT "FK_ScanWindowsOperatingSystem_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScanWindowsOperatingSystem" ADD CONSTRAINT "FK_ScanWindowsOperatingSystem_ScanHardware_ScanWindowsId" FOREIGN KEY ("ScanWindowsId") REFERENCES "ScanHardware" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScanWindowsPhysicalMemory" ADD CONSTRAINT "FK_ScanWindowsPhysicalMemory_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScanWindowsPhysicalMemory" ADD CONSTRAINT "FK_ScanWindowsPhysicalMemory_ScanHardware_ScanWindowsId" FOREIGN KEY ("ScanWindowsId") REFERENCES "ScanHardware" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScanWindowsProcessor" ADD CONSTRAINT "FK_ScanWindowsProcessor_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScanWindowsProcessor" ADD CONSTRAINT "FK_ScanWindowsProcessor_ScanHardware_ScanWindowsId" FOREIGN KEY ("ScanWindowsId") REFERENCES "ScanHardware" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScanWindowsUserAccount" ADD CONSTRAINT "FK_ScanWindowsUserAccount_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScanWindowsUserAccount" ADD CONSTRAINT "FK_ScanWindowsUserAccount_ScanHardware_ScanWindowsId" FOREIGN KEY ("ScanWindowsId") REFERENCES "ScanHardware" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScanWindowsVideoController" ADD CONSTRAINT "FK_ScanWindowsVideoController_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScanWindowsVideoController" ADD CONSTRAINT "FK_ScanWindowsVideoController_ScanHardware_ScanWindowsId" FOREIGN KEY ("ScanWindowsId") REFERENCES "ScanHardware" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScanMobileDeviceSIM" ADD CONSTRAINT "FK_ScanMobileDeviceSIM_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScanMobileDeviceSIM" ADD CONSTRAINT "FK_ScanMobileDeviceSIM_ScanMobileDeviceHardwareSIM_ScanMobileD~" FOREIGN KEY ("ScanMobileDeviceHardwareSIMId") REFERENCES "ScanMobileDeviceHardwareSIM" ("Id") ON DELETE CASCADE;

ALTER TABLE "AgentActionDefinition" ADD CONSTRAINT "FK_AgentActionDefinition_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "AgentTaskScheduledActionLog" ADD CONSTRAINT "FK_AgentTaskScheduledActionLog_AgentActionDefinition_AgentActi~" FOREIGN KEY ("AgentActionDefinitionId") REFERENCES "AgentActionDefinition" ("Id") ON DELETE CASCADE;

ALTER TABLE "AgentTaskScheduledActionLog" ADD CONSTRAINT "FK_AgentTaskScheduledActionLog_AgentTaskScheduledLog_AgentTask~" FOREIGN KEY ("AgentTaskScheduledLogId") REFERENCES "AgentTaskScheduledLog" ("Id") ON DELETE CASCADE;

ALTER TABLE "AgentTaskScheduledActionLog" ADD CONSTRAINT "FK_AgentTaskScheduledActionLog_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "AgentAttributeValue" ADD CONSTRAINT "FK_AgentAttributeValue_Agent_ParentId" FOREIGN KEY ("ParentId") REFERENCES "Agent" ("Id") ON DELETE CASCADE;

ALTER TABLE "AgentAttributeValue" ADD CONSTRAINT "FK_AgentAttributeValue_DictionaryValue_DictionaryValueId" FOREIGN KEY ("DictionaryValueId") REFERENCES "DictionaryValue" ("Id");

ALTER TABLE "AgentAttributeValue" ADD CONSTRAINT "FK_AgentAttributeValue_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "AgentAttributeValue" ADD CONSTRAINT "FK_AgentAttributeValue_AttributeDefinition_DefinitionId" FOREIGN KEY ("DefinitionId") REFERENCES "AttributeDefinition" ("Id") ON DELETE CASCADE;

ALTER TABLE "Announcement" ADD CONSTRAINT "FK_Announcement_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "Announcement" ADD CONSTRAINT "FK_Announcement_Translations_ContentId" FOREIGN KEY ("ContentId") REFERENCES "Translations" ("Id");

ALTER TABLE "Announcement" ADD CONSTRAINT "FK_Announcement_Translations_TitleId" FOREIGN KEY ("TitleId") REFERENCES "Translations" ("Id");

ALTER TABLE "Announcement" ADD CONSTRAINT "FK_Announcement_WidgetDefinition_WidgetDefinitionId" FOREIGN KEY ("WidgetDefinitionId") REFERENCES "WidgetDefinition" ("Id");

ALTER TABLE "Announcement" ADD CONSTRAINT "FK_Announcement_Person_AuthorId" FOREIGN KEY ("AuthorId") REFERENCES "Person" ("Id");

ALTER TABLE "AnnouncementUserConditionalGroup" ADD CONSTRAINT "FK_AnnouncementUserConditionalGroup_Announcement_AnnouncementId" FOREIGN KEY ("AnnouncementId") REFERENCES "Announcement" ("Id") ON DELETE CASCADE;

ALTER TABLE "AnnouncementUserConditionalGroup" ADD CONSTRAINT "FK_AnnouncementUserConditionalGroup_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "AnnouncementUserConditionalGroup" ADD CONSTRAINT "FK_AnnouncementUserConditionalGroup_UserConditionalGroup_UserC~" FOREIGN KEY ("UserConditionalGroupId") REFERENCES "UserConditionalGroup" ("Id");

ALTER TABLE "AnnouncementOrganizationalStructure" ADD CONSTRAINT "FK_AnnouncementOrganizationalStructure_Announcement_Announceme~" FOREIGN KEY ("AnnouncementId") REFERENCES "Announcement" ("Id") ON DELETE CASCADE;

ALTER TABLE "AnnouncementOrganizationalStructure" ADD CONSTRAINT "FK_AnnouncementOrganizationalStructure_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "AnnouncementOrganizationalStructure" ADD CONSTRAINT "FK_AnnouncementOrganizationalStructure_OrganizationalStructure~" FOREIGN KEY ("OrganizationalStructureId") REFERENCES "OrganizationalStructure" ("Id");

ALTER TABLE "AnnouncementUserConfirmation" ADD CONSTRAINT "FK_AnnouncementUserConfirmation_Announcement_AnnouncementId" FOREIGN KEY ("AnnouncementId") REFERENCES "Announcement" ("Id") ON DELETE CASCADE;

ALTER TABLE "AnnouncementUserConfirmation" ADD CONSTRAINT "FK_AnnouncementUserConfirmation_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "AnnouncementUserConfirmation" ADD CONSTRAINT "FK_AnnouncementUserConfirmation_Person_UserId" FOREIGN KEY ("UserId") REFERENCES "Person" ("Id") ON DELETE CASCADE;

ALTER TABLE "AnnouncementUserGroup" ADD CONSTRAINT "FK_AnnouncementUserGroup_Announcement_AnnouncementId" FOREIGN KEY ("AnnouncementId") REFERENCES "Announcement" ("Id") ON DELETE CASCADE;

ALTER TABLE "AnnouncementUserGroup" ADD CONSTRAINT "FK_AnnouncementUserGroup_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "AnnouncementUserGroup" ADD CONSTRAINT "FK_AnnouncementUserGroup_UserGroup_UserGroupId" FOREIGN KEY ("UserGroupId") REFERENCES "UserGroup" ("Id");

ALTER TABLE "Asset" ADD CONSTRAINT "FK_Asset_Agent_AgentId" FOREIGN KEY ("AgentId") REFERENCES "Agent" ("Id");

ALTER TABLE "Asset" ADD CONSTRAINT "FK_Asset_AssetState_AssetStateId" FOREIGN KEY ("AssetStateId") REFERENCES "AssetState" ("Id");

ALTER TABLE "Asset" ADD CONSTRAINT "FK_Asset_DomainController_DomainControllerId" FOREIGN KEY ("DomainControllerId") REFERENCES "DomainController" ("Id");

ALTER TABLE "Asset" ADD CONSTRAINT "FK_Asset_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "Asset" ADD CONSTRAINT "FK_Asset_License_LicenseId" FOREIGN KEY ("LicenseId") REFERENCES "License" ("Id");

ALTER TABLE "Asset" ADD CONSTRAINT "FK_Asset_NetworkHost_NetworkHostId" FOREIGN KEY ("NetworkHostId") REFERENCES "NetworkHost" ("Id");

ALTER TABLE "Asset" ADD CONSTRAINT "FK_Asset_PhysicalInventory_LastPhysicalInventoryId" FOREIGN KEY ("LastPhysicalInventoryId") REFERENCES "PhysicalInventory" ("Id");

ALTER TABLE "Asset" ADD CONSTRAINT "FK_Asset_AssetCIType_AssetTypeId" FOREIGN KEY ("AssetTypeId") REFERENCES "AssetCIType" ("Id");

ALTER TABLE "Asset" ADD CONSTRAINT "FK_Asset_DirectoryServiceWorkstation_DirectoryServiceWorkstati~" FOREIGN KEY ("DirectoryServiceWorkstationId") REFERENCES "DirectoryServiceWorkstation" ("Id");

ALTER TABLE "Asset" ADD CONSTRAINT "FK_Asset_FileResource_ImageFileResourceId" FOREIGN KEY ("ImageFileResourceId") REFERENCES "FileResource" ("Id");

ALTER TABLE "Asset" ADD CONSTRAINT "FK_Asset_LicenseInventory_LicenseInventoryId" FOREIGN KEY ("LicenseInventoryId") REFERENCES "LicenseInventory" ("Id");

ALTER TABLE "Asset" ADD CONSTRAINT "FK_Asset_LocationStructure_LocationStructureId" FOREIGN KEY ("LocationStructureId") REFERENCES "LocationStructure" ("Id");

ALTER TABLE "Asset" ADD CONSTRAINT "FK_Asset_Organization_DistributorOrganizationId" FOREIGN KEY ("DistributorOrganizationId") REFERENCES "Organization" ("Id");

ALTER TABLE "Asset" ADD CONSTRAINT "FK_Asset_Organization_OrganizationId" FOREIGN KEY ("OrganizationId") REFERENCES "Organization" ("Id");

ALTER TABLE "Asset" ADD CONSTRAINT "FK_Asset_OrganizationalStructure_OrganizationalStructureId" FOREIGN KEY ("OrganizationalStructureId") REFERENCES "OrganizationalStructure" ("Id");

ALTER TABLE "Asset" ADD CONSTRAINT "FK_Asset_Person_ArchivingById" FOREIGN KEY ("ArchivingById") REFERENCES "Person" ("Id");

ALTER TABLE "Asset" ADD CONSTRAINT "FK_Asset_Person_LiquidatedById" FOREIGN KEY ("LiquidatedById") REFERENCES "Person" ("Id");

ALTER TABLE "Asset" ADD CONSTRAINT "FK_Asset_Person_ManagedById" FOREIGN KEY ("ManagedById") REFERENCES "Person" ("Id");

ALTER TABLE "Asset" ADD CONSTRAINT "FK_Asset_Person_OldUsedById" FOREIGN KEY ("OldUsedById") REFERENCES "Person" ("Id");

ALTER TABLE "Asset" ADD CONSTRAINT "FK_Asset_Person_ReceiptConfirmationById" FOREIGN KEY ("ReceiptConfirmationById") REFERENCES "Person" ("Id");

ALTER TABLE "Asset" ADD CONSTRAINT "FK_Asset_Person_ReturnConfirmationById" FOREIGN KEY ("ReturnConfirmationById") REFERENCES "Person" ("Id");

ALTER TABLE "Asset" ADD CONSTRAINT "FK_Asset_Person_UsedById" FOREIGN KEY ("UsedById") REFERENCES "Person" ("Id");

ALTER TABLE "Asset" ADD CONSTRAINT "FK_Asset_Product_ProductId" FOREIGN KEY ("ProductId") REFERENCES "Product" ("Id");

ALTER TABLE "Asset" ADD CONSTRAINT "FK_Asset_UserIdentity_CreatedByUserId" FOREIGN KEY ("CreatedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "Asset" ADD CONSTRAINT "FK_Asset_UserIdentity_RemovedByUserId" FOREIGN KEY ("RemovedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "Asset" ADD CONSTRAINT "FK_Asset_UserIdentity_UpdatedByUserId" FOREIGN KEY ("UpdatedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "Asset" ADD CONSTRAINT "FK_Asset_WarehouseInventoryLocation_WarehouseInventoryLocation~" FOREIGN KEY ("WarehouseInventoryLocationId") REFERENCES "WarehouseInventoryLocation" ("Id");

ALTER TABLE "Asset" ADD CONSTRAINT "FK_Asset_Warehouse_WarehouseId" FOREIGN KEY ("WarehouseId") REFERENCES "Warehouse" ("Id");

ALTER TABLE "AssetAttributeValue" ADD CONSTRAINT "FK_AssetAttributeValue_Asset_ParentId" FOREIGN KEY ("ParentId") REFERENCES "Asset" ("Id") ON DELETE CASCADE;

ALTER TABLE "AssetAttributeValue" ADD CONSTRAINT "FK_AssetAttributeValue_DictionaryValue_DictionaryValueId" FOREIGN KEY ("DictionaryValueId") REFERENCES "DictionaryValue" ("Id");

ALTER TABLE "AssetAttributeValue" ADD CONSTRAINT "FK_AssetAttributeValue_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "AssetAttributeValue" ADD CONSTRAINT "FK_AssetAttributeValue_AttributeDefinition_DefinitionId" FOREIGN KEY ("DefinitionId") REFERENCES "AttributeDefinition" ("Id") ON DELETE CASCADE;

ALTER TABLE "AssetCIType" ADD CONSTRAINT "FK_AssetCIType_AssetCIType_ParentId" FOREIGN KEY ("ParentId") REFERENCES "AssetCIType" ("Id");

ALTER TABLE "AssetCIType" ADD CONSTRAINT "FK_AssetCIType_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "AssetCIType" ADD CONSTRAINT "FK_AssetCIType_Translations_DescriptionId" FOREIGN KEY ("DescriptionId") REFERENCES "Translations" ("Id");

ALTER TABLE "AssetCIType" ADD CONSTRAINT "FK_AssetCIType_Translations_FullPathNameId" FOREIGN KEY ("FullPathNameId") REFERENCES "Translations" ("Id");

ALTER TABLE "AssetCIType" ADD CONSTRAINT "FK_AssetCIType_Translations_NameId" FOREIGN KEY ("NameId") REFERENCES "Translations" ("Id");

ALTER TABLE "AssetCIType" ADD CONSTRAINT "FK_AssetCIType_FileResource_IconFileResourceId" FOREIGN KEY ("IconFileResourceId") REFERENCES "FileResource" ("Id");

ALTER TABLE "ConfigurationItemRelationPermit" ADD CONSTRAINT "FK_ConfigurationItemRelationPermit_AssetCIType_ChildConfigurat~" FOREIGN KEY ("ChildConfigurationItemTypeId") REFERENCES "AssetCIType" ("Id") ON DELETE CASCADE;

ALTER TABLE "ConfigurationItemRelationPermit" ADD CONSTRAINT "FK_ConfigurationItemRelationPermit_AssetCIType_ParentConfigura~" FOREIGN KEY ("ParentConfigurationItemTypeId") REFERENCES "AssetCIType" ("Id") ON DELETE CASCADE;

ALTER TABLE "ConfigurationItemRelationPermit" ADD CONSTRAINT "FK_ConfigurationItemRelationPermit_ConfigurationItemRelationTy~" FOREIGN KEY ("ConfigurationItemRelationTypeId") REFERENCES "ConfigurationItemRelationType" ("Id") ON DELETE CASCADE;

ALTER TABLE "ConfigurationItemRelationPermit" ADD CONSTRAINT "FK_ConfigurationItemRelationPermit_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "AssetCITypeFormAttribute" ADD CONSTRAINT "FK_AssetCITypeFormAttribute_AssetCIType_AssetCITypeId" FOREIGN KEY ("AssetCITypeId") REFERENCES "AssetCIType" ("Id") ON DELETE CASCADE;

ALTER TABLE "AssetCITypeFormAttribute" ADD CONSTRAINT "FK_AssetCITypeFormAttribute_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "AssetCITypeFormAttribute" ADD CONSTRAINT "FK_AssetCITypeFormAttribute_AttributeDefinition_AttributeId" FOREIGN KEY ("AttributeId") REFERENCES "AttributeDefinition" ("Id") ON DELETE CASCADE;

ALTER TABLE "AssetHistory" ADD CONSTRAINT "FK_AssetHistory_Asset_AssetId" FOREIGN KEY ("AssetId") REFERENCES "Asset" ("Id") ON DELETE CASCADE;

ALTER TABLE "AssetHistory" ADD CONSTRAINT "FK_AssetHistory_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "AssetHistory" ADD CONSTRAINT "FK_AssetHistory_AttributeDefinition_AttributeDefinitionId" FOREIGN KEY ("AttributeDefinitionId") REFERENCES "AttributeDefinition" ("Id");

ALTER TABLE "AssetHistory" ADD CONSTRAINT "FK_AssetHistory_UserIdentity_CreatedById" FOREIGN KEY ("CreatedById") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "AssetHistory" ADD CONSTRAINT "FK_AssetHistory_UserIdentity_ModifiedById" FOREIGN KEY ("ModifiedById") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "AssetHistory" ADD CONSTRAINT "FK_AssetHistory_UserIdentity_RemovedById" FOREIGN KEY ("RemovedById") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "AssetRelation" ADD CONSTRAINT "FK_AssetRelation_AssetRelationContext_AssetRelationContextId" FOREIGN KEY ("AssetRelationContextId") REFERENCES "AssetRelationContext" ("Id");

ALTER TABLE "AssetRelation" ADD CONSTRAINT "FK_AssetRelation_Asset_AssetId" FOREIGN KEY ("AssetId") REFERENCES "Asset" ("Id");

ALTER TABLE "AssetRelation" ADD CONSTRAINT "FK_AssetRelation_Asset_ParentAssetId" FOREIGN KEY ("ParentAssetId") REFERENCES "Asset" ("Id");

ALTER TABLE "AssetRelation" ADD CONSTRAINT "FK_AssetRelation_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "AssetRelation" ADD CONSTRAINT "FK_AssetRelation_Document_DocumentId" FOREIGN KEY ("DocumentId") REFERENCES "Document" ("Id");

ALTER TABLE "AssetRelation" ADD CONSTRAINT "FK_AssetRelation_FileResource_FileAttachmentId" FOREIGN KEY ("FileAttachmentId") REFERENCES "FileResource" ("Id");

ALTER TABLE "AssetRelation" ADD CONSTRAINT "FK_AssetRelation_Organization_OrganizationId" FOREIGN KEY ("OrganizationId") REFERENCES "Organization" ("Id");

ALTER TABLE "AssetRelation" ADD CONSTRAINT "FK_AssetRelation_OrganizationalStructure_OrganizationalStructu~" FOREIGN KEY ("OrganizationalStructureId") REFERENCES "OrganizationalStructure" ("Id");

ALTER TABLE "AttributeDefinition" ADD CONSTRAINT "FK_AttributeDefinition_ConfigurationItemRelationType_CIRelatio~" FOREIGN KEY ("CIRelationTypeId") REFERENCES "ConfigurationItemRelationType" ("Id");

ALTER TABLE "AttributeDefinition" ADD CONSTRAINT "FK_AttributeDefinition_DictionaryDefinition_DictionaryDefiniti~" FOREIGN KEY ("DictionaryDefinitionId") REFERENCES "DictionaryDefinition" ("Id");

ALTER TABLE "AttributeDefinition" ADD CONSTRAINT "FK_AttributeDefinition_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "AttributeDefinition" ADD CONSTRAINT "FK_AttributeDefinition_Translations_LabelId" FOREIGN KEY ("LabelId") REFERENCES "Translations" ("Id");

ALTER TABLE "ConfigurationItemRelationTypeAttribute" ADD CONSTRAINT "FK_ConfigurationItemRelationTypeAttribute_AttributeDefinition_~" FOREIGN KEY ("ConfigurationItemRelationAttributeId") REFERENCES "AttributeDefinition" ("Id") ON DELETE CASCADE;

ALTER TABLE "ConfigurationItemRelationTypeAttribute" ADD CONSTRAINT "FK_ConfigurationItemRelationTypeAttribute_ConfigurationItemRel~" FOREIGN KEY ("ConfigurationItemRelationTypeId") REFERENCES "ConfigurationItemRelationType" ("Id") ON DELETE CASCADE;

ALTER TABLE "ConfigurationItemRelationTypeAttribute" ADD CONSTRAINT "FK_ConfigurationItemRelationTypeAttribute_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "CostCenterAttributeValue" ADD CONSTRAINT "FK_CostCenterAttributeValue_AttributeDefinition_DefinitionId" FOREIGN KEY ("DefinitionId") REFERENCES "AttributeDefinition" ("Id") ON DELETE CASCADE;

ALTER TABLE "CostCenterAttributeValue" ADD CONSTRAINT "FK_CostCenterAttributeValue_CostCenter_ParentId" FOREIGN KEY ("ParentId") REFERENCES "CostCenter" ("Id") ON DELETE CASCADE;

ALTER TABLE "CostCenterAttributeValue" ADD CONSTRAINT "FK_CostCenterAttributeValue_DictionaryValue_DictionaryValueId" FOREIGN KEY ("DictionaryValueId") REFERENCES "DictionaryValue" ("Id");

ALTER TABLE "CostCenterAttributeValue" ADD CONSTRAINT "FK_CostCenterAttributeValue_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "SLACondition" ADD CONSTRAINT "FK_SLACondition_AttributeDefinition_LeftOperandAttributeId" FOREIGN KEY ("LeftOperandAttributeId") REFERENCES "AttributeDefinition" ("Id");

ALTER TABLE "SLACondition" ADD CONSTRAINT "FK_SLACondition_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "SLACondition" ADD CONSTRAINT "FK_SLACondition_SLADefinition_SLADefinitionId" FOREIGN KEY ("SLADefinitionId") REFERENCES "SLADefinition" ("Id") ON DELETE CASCADE;

ALTER TABLE "UserConditionDefinition" ADD CONSTRAINT "FK_UserConditionDefinition_AttributeDefinition_LeftOperandAttr~" FOREIGN KEY ("LeftOperandAttributeId") REFERENCES "AttributeDefinition" ("Id");

ALTER TABLE "UserConditionDefinition" ADD CONSTRAINT "FK_UserConditionDefinition_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "UserConditionDefinition" ADD CONSTRAINT "FK_UserConditionDefinition_UserConditionalGroup_UserConditiona~" FOREIGN KEY ("UserConditionalGroupId") REFERENCES "UserConditionalGroup" ("Id");

ALTER TABLE "WorkflowCondition" ADD CONSTRAINT "FK_WorkflowCondition_AttributeDefinition_LeftOperandAttributeId" FOREIGN KEY ("LeftOperandAttributeId") REFERENCES "AttributeDefinition" ("Id");

ALTER TABLE "WorkflowCondition" ADD CONSTRAINT "FK_WorkflowCondition_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "WorkflowCondition" ADD CONSTRAINT "FK_WorkflowCondition_Workflow_WorkflowId" FOREIGN KEY ("WorkflowId") REFERENCES "Workflow" ("Id");

ALTER TABLE "AuditLogon" ADD CONSTRAINT "FK_AuditLogon_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "AuditLogon" ADD CONSTRAINT "FK_AuditLogon_Person_UserId" FOREIGN KEY ("UserId") REFERENCES "Person" ("Id");

ALTER TABLE "ConfigurationItem" ADD CONSTRAINT "FK_ConfigurationItem_AssetCIType_CITypeId" FOREIGN KEY ("CITypeId") REFERENCES "AssetCIType" ("Id") ON DELETE CASCADE;

ALTER TABLE "ConfigurationItem" ADD CONSTRAINT "FK_ConfigurationItem_Asset_AssetId" FOREIGN KEY ("AssetId") REFERENCES "Asset" ("Id");

ALTER TABLE "ConfigurationItem" ADD CONSTRAINT "FK_ConfigurationItem_DomainController_DomainControllerId" FOREIGN KEY ("DomainControllerId") REFERENCES "DomainController" ("Id");

ALTER TABLE "ConfigurationItem" ADD CONSTRAINT "FK_ConfigurationItem_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ConfigurationItem" ADD CONSTRAINT "FK_ConfigurationItem_License_LicenseId" FOREIGN KEY ("LicenseId") REFERENCES "License" ("Id");

ALTER TABLE "ConfigurationItem" ADD CONSTRAINT "FK_ConfigurationItem_VInfrastructureElement_VInfrastructureEle~" FOREIGN KEY ("VInfrastructureElementId") REFERENCES "VInfrastructureElement" ("Id");

ALTER TABLE "ConfigurationItem" ADD CONSTRAINT "FK_ConfigurationItem_Document_DocumentId" FOREIGN KEY ("DocumentId") REFERENCES "Document" ("Id");

ALTER TABLE "ConfigurationItem" ADD CONSTRAINT "FK_ConfigurationItem_LicenseInventory_LicenseInventoryId" FOREIGN KEY ("LicenseInventoryId") REFERENCES "LicenseInventory" ("Id");

ALTER TABLE "ConfigurationItem" ADD CONSTRAINT "FK_ConfigurationItem_LocationStructure_LocationStructureId" FOREIGN KEY ("LocationStructureId") REFERENCES "LocationStructure" ("Id");

ALTER TABLE "ConfigurationItem" ADD CONSTRAINT "FK_ConfigurationItem_Organization_OrganizationId" FOREIGN KEY ("OrganizationId") REFERENCES "Organization" ("Id");

ALTER TABLE "ConfigurationItem" ADD CONSTRAINT "FK_ConfigurationItem_OrganizationalStructure_OrganizationalStr~" FOREIGN KEY ("OrganizationalStructureId") REFERENCES "OrganizationalStructure" ("Id");

ALTER TABLE "ConfigurationItem" ADD CONSTRAINT "FK_ConfigurationItem_Person_ArchivingById" FOREIGN KEY ("ArchivingById") REFERENCES "Person" ("Id");

ALTER TABLE "ConfigurationItem" ADD CONSTRAINT "FK_ConfigurationItem_Person_LiquidatedById" FOREIGN KEY ("LiquidatedById") REFERENCES "Person" ("Id");

ALTER TABLE "ConfigurationItem" ADD CONSTRAINT "FK_ConfigurationItem_Person_ManagedByPersonId" FOREIGN KEY ("ManagedByPersonId") REFERENCES "Person" ("Id");

ALTER TABLE "ConfigurationItem" ADD CONSTRAINT "FK_ConfigurationItem_Person_PersonId" FOREIGN KEY ("PersonId") REFERENCES "Person" ("Id");

ALTER TABLE "ConfigurationItem" ADD CONSTRAINT "FK_ConfigurationItem_Person_RemovedById" FOREIGN KEY ("RemovedById") REFERENCES "Person" ("Id");

ALTER TABLE "ConfigurationItem" ADD CONSTRAINT "FK_ConfigurationItem_UserGroup_ManagedByUserGroupId" FOREIGN KEY ("ManagedByUserGroupId") REFERENCES "UserGroup" ("Id");

ALTER TABLE "ConfigurationItem" ADD CONSTRAINT "FK_ConfigurationItem_UserGroup_UserGroupId" FOREIGN KEY ("UserGroupId") REFERENCES "UserGroup" ("Id");

ALTER TABLE "ConfigurationItemAttributeValues" ADD CONSTRAINT "FK_ConfigurationItemAttributeValues_AttributeDefinition_Defini~" FOREIGN KEY ("DefinitionId") REFERENCES "AttributeDefinition" ("Id") ON DELETE CASCADE;

ALTER TABLE "ConfigurationItemAttributeValues" ADD CONSTRAINT "FK_ConfigurationItemAttributeValues_ConfigurationItem_ParentId" FOREIGN KEY ("ParentId") REFERENCES "ConfigurationItem" ("Id") ON DELETE CASCADE;

ALTER TABLE "ConfigurationItemAttributeValues" ADD CONSTRAINT "FK_ConfigurationItemAttributeValues_DictionaryValue_Dictionary~" FOREIGN KEY ("DictionaryValueId") REFERENCES "DictionaryValue" ("Id");

ALTER TABLE "ConfigurationItemAttributeValues" ADD CONSTRAINT "FK_ConfigurationItemAttributeValues_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ConfigurationItemSchedule" ADD CONSTRAINT "FK_ConfigurationItemSchedule_ConfigurationItem_ConfigurationIt~" FOREIGN KEY ("ConfigurationItemId") REFERENCES "ConfigurationItem" ("Id") ON DELETE CASCADE;

ALTER TABLE "ConfigurationItemSchedule" ADD CONSTRAINT "FK_ConfigurationItemSchedule_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ConfigurationItemSchedule" ADD CONSTRAINT "FK_ConfigurationItemSchedule_ScheduleDefinition_ScheduleDefini~" FOREIGN KEY ("ScheduleDefinitionId") REFERENCES "ScheduleDefinition" ("Id") ON DELETE CASCADE;

ALTER TABLE "ConfigurationItemDiagrams" ADD CONSTRAINT "FK_ConfigurationItemDiagrams_ConfigurationItem_ConfigurationIt~" FOREIGN KEY ("ConfigurationItemId") REFERENCES "ConfigurationItem" ("Id");

ALTER TABLE "ConfigurationItemDiagrams" ADD CONSTRAINT "FK_ConfigurationItemDiagrams_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ConfigurationItemDiagrams" ADD CONSTRAINT "FK_ConfigurationItemDiagrams_Person_OwnerId" FOREIGN KEY ("OwnerId") REFERENCES "Person" ("Id");

ALTER TABLE "ConfigurationItemHistory" ADD CONSTRAINT "FK_ConfigurationItemHistory_AttributeDefinition_AttributeDefin~" FOREIGN KEY ("AttributeDefinitionId") REFERENCES "AttributeDefinition" ("Id");

ALTER TABLE "ConfigurationItemHistory" ADD CONSTRAINT "FK_ConfigurationItemHistory_ConfigurationItem_ConfigurationIte~" FOREIGN KEY ("ConfigurationItemId") REFERENCES "ConfigurationItem" ("Id") ON DELETE CASCADE;

ALTER TABLE "ConfigurationItemHistory" ADD CONSTRAINT "FK_ConfigurationItemHistory_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ConfigurationItemHistory" ADD CONSTRAINT "FK_ConfigurationItemHistory_UserIdentity_CreatedById" FOREIGN KEY ("CreatedById") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "ConfigurationItemHistory" ADD CONSTRAINT "FK_ConfigurationItemHistory_UserIdentity_ModifiedById" FOREIGN KEY ("ModifiedById") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "ConfigurationItemHistory" ADD CONSTRAINT "FK_ConfigurationItemHistory_UserIdentity_RemovedById" FOREIGN KEY ("RemovedById") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "ConfigurationItemNoteAttachments" ADD CONSTRAINT "FK_ConfigurationItemNoteAttachments_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ConfigurationItemNoteAttachments" ADD CONSTRAINT "FK_ConfigurationItemNoteAttachments_ConfigurationItemNotes_Con~" FOREIGN KEY ("ConfigurationItemNoteId") REFERENCES "ConfigurationItemNotes" ("Id") ON DELETE CASCADE;

ALTER TABLE "ConfigurationItemNoteAttachments" ADD CONSTRAINT "FK_ConfigurationItemNoteAttachments_FileResource_FileResourceId" FOREIGN KEY ("FileResourceId") REFERENCES "FileResource" ("Id") ON DELETE CASCADE;

ALTER TABLE "ConfigurationItemNotes" ADD CONSTRAINT "FK_ConfigurationItemNotes_ConfigurationItem_ConfigurationItemId" FOREIGN KEY ("ConfigurationItemId") REFERENCES "ConfigurationItem" ("Id") ON DELETE CASCADE;

ALTER TABLE "ConfigurationItemNotes" ADD CONSTRAINT "FK_ConfigurationItemNotes_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ConfigurationItemNotes" ADD CONSTRAINT "FK_ConfigurationItemNotes_UserIdentity_CreatedByUserId" FOREIGN KEY ("CreatedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "ConfigurationItemNotes" ADD CONSTRAINT "FK_ConfigurationItemNotes_UserIdentity_UpdatedByUserId" FOREIGN KEY ("UpdatedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "ConfigurationItemOrganizationalStructure" ADD CONSTRAINT "FK_ConfigurationItemOrganizationalStructure_ConfigurationItem_~" FOREIGN KEY ("ConfigurationItemId") REFERENCES "ConfigurationItem" ("Id");

ALTER TABLE "ConfigurationItemOrganizationalStructure" ADD CONSTRAINT "FK_ConfigurationItemOrganizationalStructure_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ConfigurationItemOrganizationalStructure" ADD CONSTRAINT "FK_ConfigurationItemOrganizationalStructure_OrganizationalStru~" FOREIGN KEY ("OrganizationalStructureId") REFERENCES "OrganizationalStructure" ("Id");

ALTER TABLE "ConfigurationItemRelation" ADD CONSTRAINT "FK_ConfigurationItemRelation_ConfigurationItemRelationType_Con~" FOREIGN KEY ("ConfigurationItemRelationTypeId") REFERENCES "ConfigurationItemRelationType" ("Id");

ALTER TABLE "ConfigurationItemRelation" ADD CONSTRAINT "FK_ConfigurationItemRelation_ConfigurationItem_ChildConfigurat~" FOREIGN KEY ("ChildConfigurationItemId") REFERENCES "ConfigurationItem" ("Id");

ALTER TABLE "ConfigurationItemRelation" ADD CONSTRAINT "FK_ConfigurationItemRelation_ConfigurationItem_ParentConfigura~" FOREIGN KEY ("ParentConfigurationItemId") REFERENCES "ConfigurationItem" ("Id");

ALTER TABLE "ConfigurationItemRelation" ADD CONSTRAINT "FK_ConfigurationItemRelation_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ConfigurationItemRelation" ADD CONSTRAINT "FK_ConfigurationItemRelation_IssueRelation_CreatingIssueRelati~" FOREIGN KEY ("CreatingIssueRelationId") REFERENCES "IssueRelation" ("Id");

ALTER TABLE "ConfigurationItemRelation" ADD CONSTRAINT "FK_ConfigurationItemRelation_Issue_CreatingIssueId" FOREIGN KEY ("CreatingIssueId") REFERENCES "Issue" ("Id");

ALTER TABLE "ConfigurationItemRelation" ADD CONSTRAINT "FK_ConfigurationItemRelation_LocationStructure_LocationStructu~" FOREIGN KEY ("LocationStructureId") REFERENCES "LocationStructure" ("Id");

ALTER TABLE "ConfigurationItemRelation" ADD CONSTRAINT "FK_ConfigurationItemRelation_OrganizationalStructure_Organizat~" FOREIGN KEY ("OrganizationalStructureId") REFERENCES "OrganizationalStructure" ("Id");

ALTER TABLE "ConfigurationItemRelation" ADD CONSTRAINT "FK_ConfigurationItemRelation_UserIdentity_CreatedByUserId" FOREIGN KEY ("CreatedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "ConfigurationItemRelation" ADD CONSTRAINT "FK_ConfigurationItemRelation_UserIdentity_RemovedByUserId" FOREIGN KEY ("RemovedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "ConfigurationItemRelation" ADD CONSTRAINT "FK_ConfigurationItemRelation_UserIdentity_UpdatedByUserId" FOREIGN KEY ("UpdatedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "ConfigurationItemRelation" ADD CONSTRAINT "FK_ConfigurationItemRelation_IssueRelation_RemovingIssueRelati~" FOREIGN KEY ("RemovingIssueRelationId") REFERENCES "IssueRelation" ("Id");

ALTER TABLE "ConfigurationItemRelation" ADD CONSTRAINT "FK_ConfigurationItemRelation_Issue_RemovingIssueId" FOREIGN KEY ("RemovingIssueId") REFERENCES "Issue" ("Id");

ALTER TABLE "ConfigurationItemRelationAttributeValue" ADD CONSTRAINT "FK_ConfigurationItemRelationAttributeValue_AttributeDefinition~" FOREIGN KEY ("DefinitionId") REFERENCES "AttributeDefinition" ("Id") ON DELETE CASCADE;

ALTER TABLE "ConfigurationItemRelationAttributeValue" ADD CONSTRAINT "FK_ConfigurationItemRelationAttributeValue_ConfigurationItemRe~" FOREIGN KEY ("ParentId") REFERENCES "ConfigurationItemRelation" ("Id") ON DELETE CASCADE;

ALTER TABLE "ConfigurationItemRelationAttributeValue" ADD CONSTRAINT "FK_ConfigurationItemRelationAttributeValue_DictionaryValue_Dic~" FOREIGN KEY ("DictionaryValueId") REFERENCES "DictionaryValue" ("Id");

ALTER TABLE "ConfigurationItemRelationAttributeValue" ADD CONSTRAINT "FK_ConfigurationItemRelationAttributeValue_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ConfigurationItemRelationHistory" ADD CONSTRAINT "FK_ConfigurationItemRelationHistory_AttributeDefinition_Attrib~" FOREIGN KEY ("AttributeDefinitionId") REFERENCES "AttributeDefinition" ("Id");

ALTER TABLE "ConfigurationItemRelationHistory" ADD CONSTRAINT "FK_ConfigurationItemRelationHistory_ConfigurationItemRelation_~" FOREIGN KEY ("RelationId") REFERENCES "ConfigurationItemRelation" ("Id") ON DELETE CASCADE;

ALTER TABLE "ConfigurationItemRelationHistory" ADD CONSTRAINT "FK_ConfigurationItemRelationHistory_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ConfigurationItemRelationHistory" ADD CONSTRAINT "FK_ConfigurationItemRelationHistory_UserIdentity_CreatedById" FOREIGN KEY ("CreatedById") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "ConfigurationItemRelationHistory" ADD CONSTRAINT "FK_ConfigurationItemRelationHistory_UserIdentity_ModifiedById" FOREIGN KEY ("ModifiedById") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "ConfigurationItemRelationHistory" ADD CONSTRAINT "FK_ConfigurationItemRelationHistory_UserIdentity_RemovedById" FOREIGN KEY ("RemovedById") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "ConfigurationOverride" ADD CONSTRAINT "FK_ConfigurationOverride_Agent_AgentId" FOREIGN KEY ("AgentId") REFERENCES "Agent" ("Id");

ALTER TABLE "ConfigurationOverride" ADD CONSTRAINT "FK_ConfigurationOverride_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ConfigurationOverride" ADD CONSTRAINT "FK_ConfigurationOverride_LocationStructure_LocationStructureId" FOREIGN KEY ("LocationStructureId") REFERENCES "LocationStructure" ("Id");

ALTER TABLE "ConfigurationOverride" ADD CONSTRAINT "FK_ConfigurationOverride_OrganizationalStructure_Organizationa~" FOREIGN KEY ("OrganizationalStructureId") REFERENCES "OrganizationalStructure" ("Id");

ALTER TABLE "ConfigurationOverride" ADD CONSTRAINT "FK_ConfigurationOverride_Person_UserId" FOREIGN KEY ("UserId") REFERENCES "Person" ("Id");

ALTER TABLE "Contact" ADD CONSTRAINT "FK_Contact_DomainController_DomainControllerId" FOREIGN KEY ("DomainControllerId") REFERENCES "DomainController" ("Id");

ALTER TABLE "Contact" ADD CONSTRAINT "FK_Contact_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id");

ALTER TABLE "Contact" ADD CONSTRAINT "FK_Contact_Person_RemovedById" FOREIGN KEY ("RemovedById") REFERENCES "Person" ("Id");

ALTER TABLE "ContactAttributeValue" ADD CONSTRAINT "FK_ContactAttributeValue_AttributeDefinition_DefinitionId" FOREIGN KEY ("DefinitionId") REFERENCES "AttributeDefinition" ("Id") ON DELETE CASCADE;

ALTER TABLE "ContactAttributeValue" ADD CONSTRAINT "FK_ContactAttributeValue_Contact_ParentId" FOREIGN KEY ("ParentId") REFERENCES "Contact" ("Id") ON DELETE CASCADE;

ALTER TABLE "ContactAttributeValue" ADD CONSTRAINT "FK_ContactAttributeValue_DictionaryValue_DictionaryValueId" FOREIGN KEY ("DictionaryValueId") REFERENCES "DictionaryValue" ("Id");

ALTER TABLE "ContactAttributeValue" ADD CONSTRAINT "FK_ContactAttributeValue_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ContactRelation" ADD CONSTRAINT "FK_ContactRelation_Contact_ContactId" FOREIGN KEY ("ContactId") REFERENCES "Contact" ("Id") ON DELETE CASCADE;

ALTER TABLE "ContactRelation" ADD CONSTRAINT "FK_ContactRelation_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ContactRelation" ADD CONSTRAINT "FK_ContactRelation_Organization_OrganizationId" FOREIGN KEY ("OrganizationId") REFERENCES "Organization" ("Id");

ALTER TABLE "ContactRelation" ADD CONSTRAINT "FK_ContactRelation_Person_PersonId" FOREIGN KEY ("PersonId") REFERENCES "Person" ("Id");

ALTER TABLE "CostCenterRelation" ADD CONSTRAINT "FK_CostCenterRelation_CostCenter_CostCenterId" FOREIGN KEY ("CostCenterId") REFERENCES "CostCenter" ("Id");

ALTER TABLE "CostCenterRelation" ADD CONSTRAINT "FK_CostCenterRelation_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "CostCenterRelation" ADD CONSTRAINT "FK_CostCenterRelation_FileResource_FileAttachmentId" FOREIGN KEY ("FileAttachmentId") REFERENCES "FileResource" ("Id");

ALTER TABLE "CRUContract" ADD CONSTRAINT "FK_CRUContract_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "CRUContractChange" ADD CONSTRAINT "FK_CRUContractChange_CRUContract_CRUContractId" FOREIGN KEY ("CRUContractId") REFERENCES "CRUContract" ("Id") ON DELETE CASCADE;

ALTER TABLE "CRUContractChange" ADD CONSTRAINT "FK_CRUContractChange_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "CRUContractParty" ADD CONSTRAINT "FK_CRUContractParty_CRUContract_CRUContractId" FOREIGN KEY ("CRUContractId") REFERENCES "CRUContract" ("Id") ON DELETE CASCADE;

ALTER TABLE "CRUContractParty" ADD CONSTRAINT "FK_CRUContractParty_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "CRUContractChangeHistory" ADD CONSTRAINT "FK_CRUContractChangeHistory_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "CRUContractChangeHistory" ADD CONSTRAINT "FK_CRUContractChangeHistory_CRUContractHistory_CRUContractHist~" FOREIGN KEY ("CRUContractHistoryId") REFERENCES "CRUContractHistory" ("Id") ON DELETE CASCADE;

ALTER TABLE "CRUContractHistory" ADD CONSTRAINT "FK_CRUContractHistory_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "CRUContractPartyHistory" ADD CONSTRAINT "FK_CRUContractPartyHistory_CRUContractHistory_CRUContractHisto~" FOREIGN KEY ("CRUContractHistoryId") REFERENCES "CRUContractHistory" ("Id") ON DELETE CASCADE;

ALTER TABLE "CRUContractPartyHistory" ADD CONSTRAINT "FK_CRUContractPartyHistory_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "Dashboard" ADD CONSTRAINT "FK_Dashboard_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "Dashboard" ADD CONSTRAINT "FK_Dashboard_UserIdentity_UserIdentityId" FOREIGN KEY ("UserIdentityId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "DashboardUserConditionalGroups" ADD CONSTRAINT "FK_DashboardUserConditionalGroups_Dashboard_DashboardId" FOREIGN KEY ("DashboardId") REFERENCES "Dashboard" ("Id") ON DELETE CASCADE;

ALTER TABLE "DashboardUserConditionalGroups" ADD CONSTRAINT "FK_DashboardUserConditionalGroups_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "DashboardUserConditionalGroups" ADD CONSTRAINT "FK_DashboardUserConditionalGroups_UserConditionalGroup_UserCon~" FOREIGN KEY ("UserConditionalGroupId") REFERENCES "UserConditionalGroup" ("Id") ON DELETE CASCADE;

ALTER TABLE "DashboardWidget" ADD CONSTRAINT "FK_DashboardWidget_Dashboard_DashboardId" FOREIGN KEY ("DashboardId") REFERENCES "Dashboard" ("Id") ON DELETE CASCADE;

ALTER TABLE "DashboardWidget" ADD CONSTRAINT "FK_DashboardWidget_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "DashboardWidget" ADD CONSTRAINT "FK_DashboardWidget_WidgetDefinition_DefinitionId" FOREIGN KEY ("DefinitionId") REFERENCES "WidgetDefinition" ("Id") ON DELETE CASCADE;

ALTER TABLE "DashboardIssueCategories" ADD CONSTRAINT "FK_DashboardIssueCategories_Dashboard_DashboardId" FOREIGN KEY ("DashboardId") REFERENCES "Dashboard" ("Id") ON DELETE CASCADE;

ALTER TABLE "DashboardIssueCategories" ADD CONSTRAINT "FK_DashboardIssueCategories_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "DashboardIssueCategories" ADD CONSTRAINT "FK_DashboardIssueCategories_IssueCategory_IssueCategoryId" FOREIGN KEY ("IssueCategoryId") REFERENCES "IssueCategory" ("Id") ON DELETE CASCADE;

ALTER TABLE "DataFileImport" ADD CONSTRAINT "FK_DataFileImport_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "DataFileImport" ADD CONSTRAINT "FK_DataFileImport_FileResource_ImportFileId" FOREIGN KEY ("ImportFileId") REFERENCES "FileResource" ("Id");

ALTER TABLE "DeputyManager" ADD CONSTRAINT "FK_DeputyManager_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "DeputyManager" ADD CONSTRAINT "FK_DeputyManager_Person_DeputyId" FOREIGN KEY ("DeputyId") REFERENCES "Person" ("Id");

ALTER TABLE "DeputyManager" ADD CONSTRAINT "FK_DeputyManager_Person_ManagerId" FOREIGN KEY ("ManagerId") REFERENCES "Person" ("Id") ON DELETE CASCADE;

ALTER TABLE "DirectoryServiceSynchronizationConfig" ADD CONSTRAINT "FK_DirectoryServiceSynchronizationConfig_DomainController_Doma~" FOREIGN KEY ("DomainControllerId") REFERENCES "DomainController" ("Id") ON DELETE CASCADE;

ALTER TABLE "DirectoryServiceSynchronizationConfig" ADD CONSTRAINT "FK_DirectoryServiceSynchronizationConfig_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "DirectoryServiceSynchronizationConfig" ADD CONSTRAINT "FK_DirectoryServiceSynchronizationConfig_TaskSchedulerDefiniti~" FOREIGN KEY ("TaskSchedulerDefinitionId") REFERENCES "TaskSchedulerDefinition" ("Id");

ALTER TABLE "DirectoryServiceSynchronizationConfig" ADD CONSTRAINT "FK_DirectoryServiceSynchronizationConfig_Organization_Organiza~" FOREIGN KEY ("OrganizationId") REFERENCES "Organization" ("Id") ON DELETE CASCADE;

ALTER TABLE "DirectoryServiceSynchronizationLog" ADD CONSTRAINT "FK_DirectoryServiceSynchronizationLog_DomainController_DomainC~" FOREIGN KEY ("DomainControllerId") REFERENCES "DomainController" ("Id");

ALTER TABLE "DirectoryServiceSynchronizationLog" ADD CONSTRAINT "FK_DirectoryServiceSynchronizationLog_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "DirectoryServiceWorkstation" ADD CONSTRAINT "FK_DirectoryServiceWorkstation_Agent_AgentId" FOREIGN KEY ("AgentId") REFERENCES "Agent" ("Id");

ALTER TABLE "DirectoryServiceWorkstation" ADD CONSTRAINT "FK_DirectoryServiceWorkstation_DomainController_DomainControll~" FOREIGN KEY ("DomainControllerId") REFERENCES "DomainController" ("Id");

ALTER TABLE "DirectoryServiceWorkstation" ADD CONSTRAINT "FK_DirectoryServiceWorkstation_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "DirectoryServiceWorkstation" ADD CONSTRAINT "FK_DirectoryServiceWorkstation_OrganizationalStructure_Organiz~" FOREIGN KEY ("OrganizationalStructureId") REFERENCES "OrganizationalStructure" ("Id");

ALTER TABLE "DirectoryServiceWorkstation" ADD CONSTRAINT "FK_DirectoryServiceWorkstation_Person_ManagedById" FOREIGN KEY ("ManagedById") REFERENCES "Person" ("Id");

ALTER TABLE "Document" ADD CONSTRAINT "FK_Document_DocumentStatus_DocumentStatusId" FOREIGN KEY ("DocumentStatusId") REFERENCES "DocumentStatus" ("Id");

ALTER TABLE "Document" ADD CONSTRAINT "FK_Document_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "Document" ADD CONSTRAINT "FK_Document_DocumentType_DocumentTypeId" FOREIGN KEY ("DocumentTypeId") REFERENCES "DocumentType" ("Id") ON DELETE CASCADE;

ALTER TABLE "Document" ADD CONSTRAINT "FK_Document_LocationStructure_LocationStructureId" FOREIGN KEY ("LocationStructureId") REFERENCES "LocationStructure" ("Id");

ALTER TABLE "Document" ADD CONSTRAINT "FK_Document_Organization_ContractingOrganizationId" FOREIGN KEY ("ContractingOrganizationId") REFERENCES "Organization" ("Id");

ALTER TABLE "Document" ADD CONSTRAINT "FK_Document_Organization_RecipientOrganizationId" FOREIGN KEY ("RecipientOrganizationId") REFERENCES "Organization" ("Id");

ALTER TABLE "Document" ADD CONSTRAINT "FK_Document_Organization_SenderOrganizationId" FOREIGN KEY ("SenderOrganizationId") REFERENCES "Organization" ("Id");

ALTER TABLE "Document" ADD CONSTRAINT "FK_Document_OrganizationalStructure_OrganizationalStructureId" FOREIGN KEY ("OrganizationalStructureId") REFERENCES "OrganizationalStructure" ("Id");

ALTER TABLE "Document" ADD CONSTRAINT "FK_Document_Person_RecipientId" FOREIGN KEY ("RecipientId") REFERENCES "Person" ("Id");

ALTER TABLE "Document" ADD CONSTRAINT "FK_Document_Person_SenderId" FOREIGN KEY ("SenderId") REFERENCES "Person" ("Id");

ALTER TABLE "Document" ADD CONSTRAINT "FK_Document_UserIdentity_CreatedByUserId" FOREIGN KEY ("CreatedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "Document" ADD CONSTRAINT "FK_Document_UserIdentity_RemovedByUserId" FOREIGN KEY ("RemovedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "Document" ADD CONSTRAINT "FK_Document_UserIdentity_UpdatedByUserId" FOREIGN KEY ("UpdatedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "DocumentAttributeValues" ADD CONSTRAINT "FK_DocumentAttributeValues_AttributeDefinition_DefinitionId" FOREIGN KEY ("DefinitionId") REFERENCES "AttributeDefinition" ("Id") ON DELETE CASCADE;

ALTER TABLE "DocumentAttributeValues" ADD CONSTRAINT "FK_DocumentAttributeValues_DictionaryValue_DictionaryValueId" FOREIGN KEY ("DictionaryValueId") REFERENCES "DictionaryValue" ("Id");

ALTER TABLE "DocumentAttributeValues" ADD CONSTRAINT "FK_DocumentAttributeValues_Document_ParentId" FOREIGN KEY ("ParentId") REFERENCES "Document" ("Id") ON DELETE CASCADE;

ALTER TABLE "DocumentAttributeValues" ADD CONSTRAINT "FK_DocumentAttributeValues_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "DocumentFormDefinition" ADD CONSTRAINT "FK_DocumentFormDefinition_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "DocumentFormDefinition" ADD CONSTRAINT "FK_DocumentFormDefinition_DocumentType_DocumentTypeId" FOREIGN KEY ("DocumentTypeId") REFERENCES "DocumentType" ("Id") ON DELETE CASCADE;

ALTER TABLE "DocumentFormDefinition" ADD CONSTRAINT "FK_DocumentFormDefinition_FormDefinition_FormDefinitionId" FOREIGN KEY ("FormDefinitionId") REFERENCES "FormDefinition" ("Id") ON DELETE CASCADE;

ALTER TABLE "DocumentHistory" ADD CONSTRAINT "FK_DocumentHistory_AttributeDefinition_AttributeDefinitionId" FOREIGN KEY ("AttributeDefinitionId") REFERENCES "AttributeDefinition" ("Id");

ALTER TABLE "DocumentHistory" ADD CONSTRAINT "FK_DocumentHistory_Document_DocumentId" FOREIGN KEY ("DocumentId") REFERENCES "Document" ("Id") ON DELETE CASCADE;

ALTER TABLE "DocumentHistory" ADD CONSTRAINT "FK_DocumentHistory_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "DocumentHistory" ADD CONSTRAINT "FK_DocumentHistory_UserIdentity_CreatedById" FOREIGN KEY ("CreatedById") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "DocumentHistory" ADD CONSTRAINT "FK_DocumentHistory_UserIdentity_ModifiedById" FOREIGN KEY ("ModifiedById") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "DocumentHistory" ADD CONSTRAINT "FK_DocumentHistory_UserIdentity_RemovedById" FOREIGN KEY ("RemovedById") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "DocumentRelation" ADD CONSTRAINT "FK_DocumentRelation_Contact_ContactId" FOREIGN KEY ("ContactId") REFERENCES "Contact" ("Id");

ALTER TABLE "DocumentRelation" ADD CONSTRAINT "FK_DocumentRelation_CostCenter_CostCenterId" FOREIGN KEY ("CostCenterId") REFERENCES "CostCenter" ("Id");

ALTER TABLE "DocumentRelation" ADD CONSTRAINT "FK_DocumentRelation_DocumentRelationContexts_DocumentRelationC~" FOREIGN KEY ("DocumentRelationContextId") REFERENCES "DocumentRelationContexts" ("Id");

ALTER TABLE "DocumentRelation" ADD CONSTRAINT "FK_DocumentRelation_Document_DocumentId" FOREIGN KEY ("DocumentId") REFERENCES "Document" ("Id");

ALTER TABLE "DocumentRelation" ADD CONSTRAINT "FK_DocumentRelation_Document_ParentDocumentId" FOREIGN KEY ("ParentDocumentId") REFERENCES "Document" ("Id");

ALTER TABLE "DocumentRelation" ADD CONSTRAINT "FK_DocumentRelation_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "DocumentRelation" ADD CONSTRAINT "FK_DocumentRelation_ProcessingActivitiesRecord_ProcessingActiv~" FOREIGN KEY ("ProcessingActivitiesRecordId") REFERENCES "ProcessingActivitiesRecord" ("Id");

ALTER TABLE "DocumentRelation" ADD CONSTRAINT "FK_DocumentRelation_SLADefinition_SLADefinitionId" FOREIGN KEY ("SLADefinitionId") REFERENCES "SLADefinition" ("Id");

ALTER TABLE "DocumentRelation" ADD CONSTRAINT "FK_DocumentRelation_FileResource_FileAttachmentId" FOREIGN KEY ("FileAttachmentId") REFERENCES "FileResource" ("Id");

ALTER TABLE "DocumentRelation" ADD CONSTRAINT "FK_DocumentRelation_Organization_OrganizationId" FOREIGN KEY ("OrganizationId") REFERENCES "Organization" ("Id");

ALTER TABLE "DocumentRelation" ADD CONSTRAINT "FK_DocumentRelation_Person_PersonId" FOREIGN KEY ("PersonId") REFERENCES "Person" ("Id");

ALTER TABLE "DocumentType" ADD CONSTRAINT "FK_DocumentType_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "DocumentType" ADD CONSTRAINT "FK_DocumentType_FileResource_IconFileResourceId" FOREIGN KEY ("IconFileResourceId") REFERENCES "FileResource" ("Id");

ALTER TABLE "FileResource" ADD CONSTRAINT "FK_FileResource_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "FileResource" ADD CONSTRAINT "FK_FileResource_FileRepository_FileRepositoryId" FOREIGN KEY ("FileRepositoryId") REFERENCES "FileRepository" ("Id");

ALTER TABLE "FileResource" ADD CONSTRAINT "FK_FileResource_UserIdentity_CreatedByUserId" FOREIGN KEY ("CreatedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "MobileDeviceBackup" ADD CONSTRAINT "FK_MobileDeviceBackup_Agent_AgentId" FOREIGN KEY ("AgentId") REFERENCES "Agent" ("Id") ON DELETE CASCADE;

ALTER TABLE "MobileDeviceBackup" ADD CONSTRAINT "FK_MobileDeviceBackup_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "MobileDeviceBackup" ADD CONSTRAINT "FK_MobileDeviceBackup_FileResource_FileId" FOREIGN KEY ("FileId") REFERENCES "FileResource" ("Id") ON DELETE CASCADE;

ALTER TABLE "Organization" ADD CONSTRAINT "FK_Organization_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "Organization" ADD CONSTRAINT "FK_Organization_FileResource_LogoFileResourceId" FOREIGN KEY ("LogoFileResourceId") REFERENCES "FileResource" ("Id");

ALTER TABLE "Organization" ADD CONSTRAINT "FK_Organization_OrganizationType_OrganizationTypeId" FOREIGN KEY ("OrganizationTypeId") REFERENCES "OrganizationType" ("Id") ON DELETE CASCADE;

ALTER TABLE "Person" ADD CONSTRAINT "FK_Person_ConfigurationGroup_AgentConfigurationGroupId" FOREIGN KEY ("AgentConfigurationGroupId") REFERENCES "ConfigurationGroup" ("Id");

ALTER TABLE "Person" ADD CONSTRAINT "FK_Person_DomainController_DomainControllerId" FOREIGN KEY ("DomainControllerId") REFERENCES "DomainController" ("Id");

ALTER TABLE "Person" ADD CONSTRAINT "FK_Person_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE RESTRICT;

ALTER TABLE "Person" ADD CONSTRAINT "FK_Person_FileResource_PhotoFileResourceId" FOREIGN KEY ("PhotoFileResourceId") REFERENCES "FileResource" ("Id");

ALTER TABLE "Person" ADD CONSTRAINT "FK_Person_Person_RemovedById" FOREIGN KEY ("RemovedById") REFERENCES "Person" ("Id");

ALTER TABLE "ProtocolDefinition" ADD CONSTRAINT "FK_ProtocolDefinition_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ProtocolDefinition" ADD CONSTRAINT "FK_ProtocolDefinition_FileResource_ReportFileId" FOREIGN KEY ("ReportFileId") REFERENCES "FileResource" ("Id");

ALTER TABLE "ProtocolDefinition" ADD CONSTRAINT "FK_ProtocolDefinition_FileResource_VendorReportFileId" FOREIGN KEY ("VendorReportFileId") REFERENCES "FileResource" ("Id");

ALTER TABLE "OrganizationAttributeValue" ADD CONSTRAINT "FK_OrganizationAttributeValue_AttributeDefinition_DefinitionId" FOREIGN KEY ("DefinitionId") REFERENCES "AttributeDefinition" ("Id") ON DELETE CASCADE;

ALTER TABLE "OrganizationAttributeValue" ADD CONSTRAINT "FK_OrganizationAttributeValue_DictionaryValue_DictionaryValueId" FOREIGN KEY ("DictionaryValueId") REFERENCES "DictionaryValue" ("Id");

ALTER TABLE "OrganizationAttributeValue" ADD CONSTRAINT "FK_OrganizationAttributeValue_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "OrganizationAttributeValue" ADD CONSTRAINT "FK_OrganizationAttributeValue_Organization_ParentId" FOREIGN KEY ("ParentId") REFERENCES "Organization" ("Id") ON DELETE CASCADE;

ALTER TABLE "OrganizationRelation" ADD CONSTRAINT "FK_OrganizationRelation_CostCenter_CostCenterId" FOREIGN KEY ("CostCenterId") REFERENCES "CostCenter" ("Id");

ALTER TABLE "OrganizationRelation" ADD CONSTRAINT "FK_OrganizationRelation_Document_SLAContractId" FOREIGN KEY ("SLAContractId") REFERENCES "Document" ("Id");

ALTER TABLE "OrganizationRelation" ADD CONSTRAINT "FK_OrganizationRelation_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "OrganizationRelation" ADD CONSTRAINT "FK_OrganizationRelation_OrganizationContractBillingRate_Organi~" FOREIGN KEY ("OrganizationContractBillingRateId") REFERENCES "OrganizationContractBillingRate" ("Id");

ALTER TABLE "OrganizationRelation" ADD CONSTRAINT "FK_OrganizationRelation_Organization_OrganizationId" FOREIGN KEY ("OrganizationId") REFERENCES "Organization" ("Id");

ALTER TABLE "IssueCategory" ADD CONSTRAINT "FK_IssueCategory_Announcement_AnnouncementId" FOREIGN KEY ("AnnouncementId") REFERENCES "Announcement" ("Id");

ALTER TABLE "IssueCategory" ADD CONSTRAINT "FK_IssueCategory_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueCategory" ADD CONSTRAINT "FK_IssueCategory_FileResource_IconFileResourceId" FOREIGN KEY ("IconFileResourceId") REFERENCES "FileResource" ("Id");

ALTER TABLE "IssueCategory" ADD CONSTRAINT "FK_IssueCategory_IssueCategory_ParentId" FOREIGN KEY ("ParentId") REFERENCES "IssueCategory" ("Id");

ALTER TABLE "IssueCategory" ADD CONSTRAINT "FK_IssueCategory_IssueType_IssueTypeId" FOREIGN KEY ("IssueTypeId") REFERENCES "IssueType" ("Id");

ALTER TABLE "IssueCategory" ADD CONSTRAINT "FK_IssueCategory_Person_RemovedById" FOREIGN KEY ("RemovedById") REFERENCES "Person" ("Id");

ALTER TABLE "IssueCategory" ADD CONSTRAINT "FK_IssueCategory_Translations_DescriptionId" FOREIGN KEY ("DescriptionId") REFERENCES "Translations" ("Id");

ALTER TABLE "IssueCategory" ADD CONSTRAINT "FK_IssueCategory_Translations_FullPathNameId" FOREIGN KEY ("FullPathNameId") REFERENCES "Translations" ("Id");

ALTER TABLE "IssueCategory" ADD CONSTRAINT "FK_IssueCategory_Translations_NameId" FOREIGN KEY ("NameId") REFERENCES "Translations" ("Id");

ALTER TABLE "IssueCategoryUserAccessQueue" ADD CONSTRAINT "FK_IssueCategoryUserAccessQueue_Person_UserId" FOREIGN KEY ("UserId") REFERENCES "Person" ("Id");

ALTER TABLE "IssueCategoryUserAccessQueue" ADD CONSTRAINT "FK_IssueCategoryUserAccessQueue_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "KnowledgeBasePost" ADD CONSTRAINT "FK_KnowledgeBasePost_AuthorId" FOREIGN KEY ("AuthorId") REFERENCES "Person" ("Id");

ALTER TABLE "KnowledgeBasePost" ADD CONSTRAINT "FK_KnowledgeBasePost_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id");

ALTER TABLE "KnowledgeBasePost" ADD CONSTRAINT "FK_KnowledgeBasePost_KnowledgeBasePostStatus_PostStatusId" FOREIGN KEY ("PostStatusId") REFERENCES "KnowledgeBasePostStatus" ("Id");

ALTER TABLE "KnowledgeBasePost" ADD CONSTRAINT "FK_KnowledgeBasePost_KnowledgeBasePost_ParentId" FOREIGN KEY ("ParentId") REFERENCES "KnowledgeBasePost" ("Id");

ALTER TABLE "KnowledgeBasePost" ADD CONSTRAINT "FK_KnowledgeBasePost_LastAuthorId" FOREIGN KEY ("LastAuthorId") REFERENCES "Person" ("Id");

ALTER TABLE "KnowledgeBasePost" ADD CONSTRAINT "FK_KnowledgeBasePost_Translations_BodyId" FOREIGN KEY ("BodyId") REFERENCES "Translations" ("Id");

ALTER TABLE "KnowledgeBasePost" ADD CONSTRAINT "FK_KnowledgeBasePost_Translations_SummaryId" FOREIGN KEY ("SummaryId") REFERENCES "Translations" ("Id");

ALTER TABLE "KnowledgeBasePost" ADD CONSTRAINT "FK_KnowledgeBasePost_Translations_TitleId" FOREIGN KEY ("TitleId") REFERENCES "Translations" ("Id");

ALTER TABLE "MobileDeviceTask" ADD CONSTRAINT "FK_MobileDeviceTask_Agent_AgentId" FOREIGN KEY ("AgentId") REFERENCES "Agent" ("Id") ON DELETE CASCADE;

ALTER TABLE "MobileDeviceTask" ADD CONSTRAINT "FK_MobileDeviceTask_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "MobileDeviceTask" ADD CONSTRAINT "FK_MobileDeviceTask_Person_RequestedById" FOREIGN KEY ("RequestedById") REFERENCES "Person" ("Id");

ALTER TABLE "NotificationQueue" ADD CONSTRAINT "FK_NotificationQueue_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "NotificationQueue" ADD CONSTRAINT "FK_NotificationQueue_Person_RecipientId" FOREIGN KEY ("RecipientId") REFERENCES "Person" ("Id");

ALTER TABLE "PersonAttributeValue" ADD CONSTRAINT "FK_PersonAttributeValue_AttributeDefinition_DefinitionId" FOREIGN KEY ("DefinitionId") REFERENCES "AttributeDefinition" ("Id") ON DELETE CASCADE;

ALTER TABLE "PersonAttributeValue" ADD CONSTRAINT "FK_PersonAttributeValue_DictionaryValue_DictionaryValueId" FOREIGN KEY ("DictionaryValueId") REFERENCES "DictionaryValue" ("Id");

ALTER TABLE "PersonAttributeValue" ADD CONSTRAINT "FK_PersonAttributeValue_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "PersonAttributeValue" ADD CONSTRAINT "FK_PersonAttributeValue_Person_ParentId" FOREIGN KEY ("ParentId") REFERENCES "Person" ("Id") ON DELETE CASCADE;

ALTER TABLE "PersonDuty" ADD CONSTRAINT "FK_PersonDuty_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "PersonDuty" ADD CONSTRAINT "FK_PersonDuty_Person_PersonId" FOREIGN KEY ("PersonId") REFERENCES "Person" ("Id") ON DELETE CASCADE;

ALTER TABLE "PersonRelation" ADD CONSTRAINT "FK_PersonRelation_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "PersonRelation" ADD CONSTRAINT "FK_PersonRelation_FileResource_FileAttachmentId" FOREIGN KEY ("FileAttachmentId") REFERENCES "FileResource" ("Id");

ALTER TABLE "PersonRelation" ADD CONSTRAINT "FK_PersonRelation_Person_PersonId" FOREIGN KEY ("PersonId") REFERENCES "Person" ("Id") ON DELETE CASCADE;

ALTER TABLE "PhysicalInventoryTeamWorker" ADD CONSTRAINT "FK_PhysicalInventoryTeamWorker_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "PhysicalInventoryTeamWorker" ADD CONSTRAINT "FK_PhysicalInventoryTeamWorker_Person_WorkerId" FOREIGN KEY ("WorkerId") REFERENCES "Person" ("Id") ON DELETE CASCADE;

ALTER TABLE "PhysicalInventoryTeamWorker" ADD CONSTRAINT "FK_PhysicalInventoryTeamWorker_PhysicalInventoryTeamDefinition~" FOREIGN KEY ("PhysicalInventoryTeamDefinitionId") REFERENCES "PhysicalInventoryTeamDefinition" ("Id") ON DELETE CASCADE;

ALTER TABLE "ServiceCategories" ADD CONSTRAINT "FK_ServiceCategories_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ServiceCategories" ADD CONSTRAINT "FK_ServiceCategories_Person_RemovedById" FOREIGN KEY ("RemovedById") REFERENCES "Person" ("Id");

ALTER TABLE "ServiceCategories" ADD CONSTRAINT "FK_ServiceCategories_ServiceCategories_ParentId" FOREIGN KEY ("ParentId") REFERENCES "ServiceCategories" ("Id");

ALTER TABLE "ServiceCategories" ADD CONSTRAINT "FK_ServiceCategories_Translations_DescriptionId" FOREIGN KEY ("DescriptionId") REFERENCES "Translations" ("Id");

ALTER TABLE "ServiceCategories" ADD CONSTRAINT "FK_ServiceCategories_Translations_FullPathNameId" FOREIGN KEY ("FullPathNameId") REFERENCES "Translations" ("Id");

ALTER TABLE "ServiceCategories" ADD CONSTRAINT "FK_ServiceCategories_Translations_NameId" FOREIGN KEY ("NameId") REFERENCES "Translations" ("Id");

ALTER TABLE "Task" ADD CONSTRAINT "FK_Task_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "Task" ADD CONSTRAINT "FK_Task_Person_AuthorId" FOREIGN KEY ("AuthorId") REFERENCES "Person" ("Id");

ALTER TABLE "Task" ADD CONSTRAINT "FK_Task_Person_CompletedById" FOREIGN KEY ("CompletedById") REFERENCES "Person" ("Id");

ALTER TABLE "UserIdentity" ADD CONSTRAINT "FK_UserIdentity_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "UserIdentity" ADD CONSTRAINT "FK_UserIdentity_FileResource_LogoFileResourceId" FOREIGN KEY ("LogoFileResourceId") REFERENCES "FileResource" ("Id");

ALTER TABLE "UserIdentity" ADD CONSTRAINT "FK_UserIdentity_Person_PersonId" FOREIGN KEY ("PersonId") REFERENCES "Person" ("Id") ON DELETE CASCADE;

ALTER TABLE "UserIdentity" ADD CONSTRAINT "FK_UserIdentity_Person_RemovedById" FOREIGN KEY ("RemovedById") REFERENCES "Person" ("Id");

ALTER TABLE "IssueCategoryUserAccess" ADD CONSTRAINT "FK_IssueCategoryUserAccess_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueCategoryUserAccess" ADD CONSTRAINT "FK_IssueCategoryUserAccess_IssueCategory_IssueCategoryId" FOREIGN KEY ("IssueCategoryId") REFERENCES "IssueCategory" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueCategoryUserAccess" ADD CONSTRAINT "FK_IssueCategoryUserAccess_Person_UserId" FOREIGN KEY ("UserId") REFERENCES "Person" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueCommentTemplate" ADD CONSTRAINT "FK_IssueCommentTemplate_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueCommentTemplate" ADD CONSTRAINT "FK_IssueCommentTemplate_KnowledgeBasePost_KnowledgeBasePostId" FOREIGN KEY ("KnowledgeBasePostId") REFERENCES "KnowledgeBasePost" ("Id");

ALTER TABLE "IssueCommentTemplate" ADD CONSTRAINT "FK_IssueCommentTemplate_Person_AuthorId" FOREIGN KEY ("AuthorId") REFERENCES "Person" ("Id");

ALTER TABLE "KnowledgeBasePostTags" ADD CONSTRAINT "FK_KnowledgeBasePostTags_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "KnowledgeBasePostTags" ADD CONSTRAINT "FK_KnowledgeBasePostTags_KnowledgeBasePost_KnowledgeBasePostId" FOREIGN KEY ("KnowledgeBasePostId") REFERENCES "KnowledgeBasePost" ("Id") ON DELETE CASCADE;

ALTER TABLE "KnowledgeBasePostTags" ADD CONSTRAINT "FK_KnowledgeBasePostTags_Tags_TagId" FOREIGN KEY ("TagId") REFERENCES "Tags" ("Id") ON DELETE CASCADE;

ALTER TABLE "KnowledgeBasePostUserConditionalGroup" ADD CONSTRAINT "FK_KnowledgeBasePostUserConditionalGroup_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "KnowledgeBasePostUserConditionalGroup" ADD CONSTRAINT "FK_KnowledgeBasePostUserConditionalGroup_KnowledgeBasePost_Kno~" FOREIGN KEY ("KnowledgeBasePostId") REFERENCES "KnowledgeBasePost" ("Id") ON DELETE CASCADE;

ALTER TABLE "KnowledgeBasePostUserConditionalGroup" ADD CONSTRAINT "FK_KnowledgeBasePostUserConditionalGroup_UserConditionalGroup_~" FOREIGN KEY ("UserConditionalGroupId") REFERENCES "UserConditionalGroup" ("Id") ON DELETE CASCADE;

ALTER TABLE "FormDefinition" ADD CONSTRAINT "FK_FormDefinition_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "FormDefinition" ADD CONSTRAINT "FK_FormDefinition_UserIdentity_RemovedById" FOREIGN KEY ("RemovedById") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "KnowledgeBase" ADD CONSTRAINT "FK_KnowledgeBase_DralaDex" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id");

ALTER TABLE "KnowledgeBase" ADD CONSTRAINT "FK_KnowledgeBase_Translations_DescriptionId" FOREIGN KEY ("DescriptionId") REFERENCES "Translations" ("Id");

ALTER TABLE "KnowledgeBase" ADD CONSTRAINT "FK_KnowledgeBase_Translations_NameId" FOREIGN KEY ("NameId") REFERENCES "Translations" ("Id");

ALTER TABLE "KnowledgeBasePostMarking" ADD CONSTRAINT "FK_KnowledgeBasePostMarking_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "KnowledgeBasePostMarking" ADD CONSTRAINT "FK_KnowledgeBasePostMarking_KnowledgeBasePost_KnowledgeBasePos~" FOREIGN KEY ("KnowledgeBasePostId") REFERENCES "KnowledgeBasePost" ("Id");

ALTER TABLE "KnowledgeBasePostMarking" ADD CONSTRAINT "FK_KnowledgeBasePostMarking_UserIdentity_UserIdentityId" FOREIGN KEY ("UserIdentityId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "KnowledgeBasePostRating" ADD CONSTRAINT "FK_KnowledgeBasePostRating_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "KnowledgeBasePostRating" ADD CONSTRAINT "FK_KnowledgeBasePostRating_KnowledgeBasePost_KnowledgeBasePost~" FOREIGN KEY ("KnowledgeBasePostId") REFERENCES "KnowledgeBasePost" ("Id");

ALTER TABLE "KnowledgeBasePostRating" ADD CONSTRAINT "FK_KnowledgeBasePostRating_UserIdentity_UserIdentityId" FOREIGN KEY ("UserIdentityId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "MailBoxConfiguration" ADD CONSTRAINT "FK_MailBoxConfiguration_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "MailBoxConfiguration" ADD CONSTRAINT "FK_MailBoxConfiguration_NotificationTemplate_RedirectDroppedIn~" FOREIGN KEY ("RedirectDroppedIncomingMailsTemplateId") REFERENCES "NotificationTemplate" ("Id");

ALTER TABLE "MailBoxConfiguration" ADD CONSTRAINT "FK_MailBoxConfiguration_UserIdentity_RemovedById" FOREIGN KEY ("RemovedById") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "PersonAbsence" ADD CONSTRAINT "FK_PersonAbsence_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "PersonAbsence" ADD CONSTRAINT "FK_PersonAbsence_PersonAbsenceType_AbsenceTypeId" FOREIGN KEY ("AbsenceTypeId") REFERENCES "PersonAbsenceType" ("Id") ON DELETE CASCADE;

ALTER TABLE "PersonAbsence" ADD CONSTRAINT "FK_PersonAbsence_Person_PersonId" FOREIGN KEY ("PersonId") REFERENCES "Person" ("Id") ON DELETE CASCADE;

ALTER TABLE "PersonAbsence" ADD CONSTRAINT "FK_PersonAbsence_Person_SubstituteId" FOREIGN KEY ("SubstituteId") REFERENCES "Person" ("Id");

ALTER TABLE "ProductType" ADD CONSTRAINT "FK_ProductType_AssetCIType_AssetTypeId" FOREIGN KEY ("AssetTypeId") REFERENCES "AssetCIType" ("Id");

ALTER TABLE "ProductType" ADD CONSTRAINT "FK_ProductType_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ProductType" ADD CONSTRAINT "FK_ProductType_Translations_DescriptionId" FOREIGN KEY ("DescriptionId") REFERENCES "Translations" ("Id");

ALTER TABLE "ProductType" ADD CONSTRAINT "FK_ProductType_Translations_NameId" FOREIGN KEY ("NameId") REFERENCES "Translations" ("Id");

ALTER TABLE "ProductType" ADD CONSTRAINT "FK_ProductType_UserIdentity_CreatedByUserId" FOREIGN KEY ("CreatedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "ProductType" ADD CONSTRAINT "FK_ProductType_UserIdentity_RemovedByUserId" FOREIGN KEY ("RemovedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "ProductType" ADD CONSTRAINT "FK_ProductType_UserIdentity_UpdatedByUserId" FOREIGN KEY ("UpdatedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "ReportDefinition" ADD CONSTRAINT "FK_ReportDefinition_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ReportDefinition" ADD CONSTRAINT "FK_ReportDefinition_ReportDefinitionType_ReportDefinitionTypeId" FOREIGN KEY ("ReportDefinitionTypeId") REFERENCES "ReportDefinitionType" ("Id");

ALTER TABLE "ReportDefinition" ADD CONSTRAINT "FK_ReportDefinition_Translations_NameId" FOREIGN KEY ("NameId") REFERENCES "Translations" ("Id");

ALTER TABLE "ReportDefinition" ADD CONSTRAINT "FK_ReportDefinition_UserIdentity_UserIdentityId" FOREIGN KEY ("UserIdentityId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "TaskTemplate" ADD CONSTRAINT "FK_TaskTemplate_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "TaskTemplate" ADD CONSTRAINT "FK_TaskTemplate_UserIdentity_CreatedById" FOREIGN KEY ("CreatedById") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "UserConcreteDataAccessGroup" ADD CONSTRAINT "FK_UserConcreteDataAccessGroup_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "UserConcreteDataAccessGroup" ADD CONSTRAINT "FK_UserConcreteDataAccessGroup_UserConditionalDataAccessGroup_~" FOREIGN KEY ("UserConditionalDataAccessGroupId") REFERENCES "UserConditionalDataAccessGroup" ("Id");

ALTER TABLE "UserConcreteDataAccessGroup" ADD CONSTRAINT "FK_UserConcreteDataAccessGroup_UserIdentity_UserIdentityId" FOREIGN KEY ("UserIdentityId") REFERENCES "UserIdentity" ("Id") ON DELETE CASCADE;

ALTER TABLE "UserConcreteDataAccessLevel" ADD CONSTRAINT "FK_UserConcreteDataAccessLevel_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "UserConcreteDataAccessLevel" ADD CONSTRAINT "FK_UserConcreteDataAccessLevel_UserConditionalDataAccessGroup_~" FOREIGN KEY ("UserConditionalDataAccessGroupId") REFERENCES "UserConditionalDataAccessGroup" ("Id");

ALTER TABLE "UserConcreteDataAccessLevel" ADD CONSTRAINT "FK_UserConcreteDataAccessLevel_UserConditionalGroup_UserCondit~" FOREIGN KEY ("UserConditionalGroupId") REFERENCES "UserConditionalGroup" ("Id");

ALTER TABLE "UserConcreteDataAccessLevel" ADD CONSTRAINT "FK_UserConcreteDataAccessLevel_UserIdentity_UserIdentityId" FOREIGN KEY ("UserIdentityId") REFERENCES "UserIdentity" ("Id") ON DELETE CASCADE;

ALTER TABLE "UserConcreteGroup" ADD CONSTRAINT "FK_UserConcreteGroup_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "UserConcreteGroup" ADD CONSTRAINT "FK_UserConcreteGroup_UserConditionalGroup_UserConditionalGroup~" FOREIGN KEY ("UserConditionalGroupId") REFERENCES "UserConditionalGroup" ("Id");

ALTER TABLE "UserConcreteGroup" ADD CONSTRAINT "FK_UserConcreteGroup_UserIdentity_UserIdentityId" FOREIGN KEY ("UserIdentityId") REFERENCES "UserIdentity" ("Id") ON DELETE CASCADE;

ALTER TABLE "UserIdentityRole" ADD CONSTRAINT "FK_UserIdentityRole_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "UserIdentityRole" ADD CONSTRAINT "FK_UserIdentityRole_Role_RoleId" FOREIGN KEY ("RoleId") REFERENCES "Role" ("Id") ON DELETE CASCADE;

ALTER TABLE "UserIdentityRole" ADD CONSTRAINT "FK_UserIdentityRole_UserIdentity_UserIdentityId" FOREIGN KEY ("UserIdentityId") REFERENCES "UserIdentity" ("Id") ON DELETE CASCADE;

ALTER TABLE "UserLogin" ADD CONSTRAINT "FK_UserLogin_DomainController_DomainControllerId" FOREIGN KEY ("DomainControllerId") REFERENCES "DomainController" ("Id");

ALTER TABLE "UserLogin" ADD CONSTRAINT "FK_UserLogin_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "UserLogin" ADD CONSTRAINT "FK_UserLogin_Person_RemovedById" FOREIGN KEY ("RemovedById") REFERENCES "Person" ("Id");

ALTER TABLE "UserLogin" ADD CONSTRAINT "FK_UserLogin_UserIdentity_DefaultUserIdentityId" FOREIGN KEY ("DefaultUserIdentityId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "Warehouse" ADD CONSTRAINT "FK_Warehouse_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "Warehouse" ADD CONSTRAINT "FK_Warehouse_Translations_DescriptionId" FOREIGN KEY ("DescriptionId") REFERENCES "Translations" ("Id");

ALTER TABLE "Warehouse" ADD CONSTRAINT "FK_Warehouse_Translations_NameId" FOREIGN KEY ("NameId") REFERENCES "Translations" ("Id");

ALTER TABLE "Warehouse" ADD CONSTRAINT "FK_Warehouse_UserIdentity_CreatedByUserId" FOREIGN KEY ("CreatedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "Warehouse" ADD CONSTRAINT "FK_Warehouse_UserIdentity_RemovedByUserId" FOREIGN KEY ("RemovedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "Warehouse" ADD CONSTRAINT "FK_Warehouse_UserIdentity_UpdatedByUserId" FOREIGN KEY ("UpdatedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "IssueCommentTemplateCondition" ADD CONSTRAINT "FK_IssueCommentTemplateCondition_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueCommentTemplateCondition" ADD CONSTRAINT "FK_IssueCommentTemplateCondition_IssueCommentTemplate_IssueCom~" FOREIGN KEY ("IssueCommentTemplateId") REFERENCES "IssueCommentTemplate" ("Id") ON DELETE CASCADE;

ALTER TABLE "FormAttributeTab" ADD CONSTRAINT "FK_FormAttributeTab_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "FormAttributeTab" ADD CONSTRAINT "FK_FormAttributeTab_FormDefinition_FormId" FOREIGN KEY ("FormId") REFERENCES "FormDefinition" ("Id") ON DELETE CASCADE;

ALTER TABLE "FormAttributeTab" ADD CONSTRAINT "FK_FormAttributeTab_Translations_LabelId" FOREIGN KEY ("LabelId") REFERENCES "Translations" ("Id");

ALTER TABLE "FormDefinitionCondition" ADD CONSTRAINT "FK_FormDefinitionCondition_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "FormDefinitionCondition" ADD CONSTRAINT "FK_FormDefinitionCondition_FormDefinition_FormDefinitionId" FOREIGN KEY ("FormDefinitionId") REFERENCES "FormDefinition" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueFormDefinition" ADD CONSTRAINT "FK_IssueFormDefinition_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueFormDefinition" ADD CONSTRAINT "FK_IssueFormDefinition_FormDefinition_FormDefinitionId" FOREIGN KEY ("FormDefinitionId") REFERENCES "FormDefinition" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueFormDefinition" ADD CONSTRAINT "FK_IssueFormDefinition_IssueCategory_IssueCategoryId" FOREIGN KEY ("IssueCategoryId") REFERENCES "IssueCategory" ("Id");

ALTER TABLE "IssueFormDefinition" ADD CONSTRAINT "FK_IssueFormDefinition_IssueType_IssueTypeId" FOREIGN KEY ("IssueTypeId") REFERENCES "IssueType" ("Id") ON DELETE CASCADE;

ALTER TABLE "WorkflowForm" ADD CONSTRAINT "FK_WorkflowForm_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "WorkflowForm" ADD CONSTRAINT "FK_WorkflowForm_FormDefinition_FormDefinitionId" FOREIGN KEY ("FormDefinitionId") REFERENCES "FormDefinition" ("Id") ON DELETE CASCADE;

ALTER TABLE "KnowledgeBaseCategory" ADD CONSTRAINT "FK_KnowledgeBaseCategory_DralaDex" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id");

ALTER TABLE "KnowledgeBaseCategory" ADD CONSTRAINT "FK_KnowledgeBaseCategory_KnowledgeBase" FOREIGN KEY ("KnowledgeBaseId") REFERENCES "KnowledgeBase" ("Id") ON DELETE CASCADE;

ALTER TABLE "KnowledgeBaseCategory" ADD CONSTRAINT "FK_KnowledgeBaseCategory_Parent" FOREIGN KEY ("ParentId") REFERENCES "KnowledgeBaseCategory" ("Id");

ALTER TABLE "KnowledgeBaseCategory" ADD CONSTRAINT "FK_KnowledgeBaseCategory_Translations_DescriptionId" FOREIGN KEY ("DescriptionId") REFERENCES "Translations" ("Id");

ALTER TABLE "KnowledgeBaseCategory" ADD CONSTRAINT "FK_KnowledgeBaseCategory_Translations_NameId" FOREIGN KEY ("NameId") REFERENCES "Translations" ("Id");

ALTER TABLE "Product" ADD CONSTRAINT "FK_Product_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "Product" ADD CONSTRAINT "FK_Product_FileResource_ImageFileResourceId" FOREIGN KEY ("ImageFileResourceId") REFERENCES "FileResource" ("Id");

ALTER TABLE "Product" ADD CONSTRAINT "FK_Product_ProductType_ProductTypeId" FOREIGN KEY ("ProductTypeId") REFERENCES "ProductType" ("Id") ON DELETE CASCADE;

ALTER TABLE "Product" ADD CONSTRAINT "FK_Product_TaskTemplateDefinition_TaskTemplateDefinitionId" FOREIGN KEY ("TaskTemplateDefinitionId") REFERENCES "TaskTemplateDefinition" ("Id");

ALTER TABLE "Product" ADD CONSTRAINT "FK_Product_Translations_DescriptionId" FOREIGN KEY ("DescriptionId") REFERENCES "Translations" ("Id");

ALTER TABLE "Product" ADD CONSTRAINT "FK_Product_Translations_NameId" FOREIGN KEY ("NameId") REFERENCES "Translations" ("Id");

ALTER TABLE "Product" ADD CONSTRAINT "FK_Product_UserIdentity_CreatedByUserId" FOREIGN KEY ("CreatedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "Product" ADD CONSTRAINT "FK_Product_UserIdentity_RemovedByUserId" FOREIGN KEY ("RemovedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "Product" ADD CONSTRAINT "FK_Product_UserIdentity_UpdatedByUserId" FOREIGN KEY ("UpdatedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "UserIdentityLogin" ADD CONSTRAINT "FK_UserIdentityLogin_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "UserIdentityLogin" ADD CONSTRAINT "FK_UserIdentityLogin_UserIdentity_UserIdentityId" FOREIGN KEY ("UserIdentityId") REFERENCES "UserIdentity" ("Id") ON DELETE CASCADE;

ALTER TABLE "UserIdentityLogin" ADD CONSTRAINT "FK_UserIdentityLogin_UserLogin_UserLoginId" FOREIGN KEY ("UserLoginId") REFERENCES "UserLogin" ("Id") ON DELETE CASCADE;

ALTER TABLE "WarehouseInventoryLocation" ADD CONSTRAINT "FK_WarehouseInventoryLocation_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "WarehouseInventoryLocation" ADD CONSTRAINT "FK_WarehouseInventoryLocation_UserIdentity_CreatedByUserId" FOREIGN KEY ("CreatedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "WarehouseInventoryLocation" ADD CONSTRAINT "FK_WarehouseInventoryLocation_UserIdentity_RemovedByUserId" FOREIGN KEY ("RemovedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "WarehouseInventoryLocation" ADD CONSTRAINT "FK_WarehouseInventoryLocation_UserIdentity_UpdatedByUserId" FOREIGN KEY ("UpdatedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "WarehouseInventoryLocation" ADD CONSTRAINT "FK_WarehouseInventoryLocation_WarehouseInventoryLocation_Paren~" FOREIGN KEY ("ParentId") REFERENCES "WarehouseInventoryLocation" ("Id");

ALTER TABLE "WarehouseInventoryLocation" ADD CONSTRAINT "FK_WarehouseInventoryLocation_Warehouse_WarehouseId" FOREIGN KEY ("WarehouseId") REFERENCES "Warehouse" ("Id") ON DELETE CASCADE;

ALTER TABLE "FormAttribute" ADD CONSTRAINT "FK_FormAttribute_AttributeDefinition_AttributeId" FOREIGN KEY ("AttributeId") REFERENCES "AttributeDefinition" ("Id") ON DELETE CASCADE;

ALTER TABLE "FormAttribute" ADD CONSTRAINT "FK_FormAttribute_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "FormAttribute" ADD CONSTRAINT "FK_FormAttribute_FormAttributeTab_FormAttributeTabId" FOREIGN KEY ("FormAttributeTabId") REFERENCES "FormAttributeTab" ("Id");

ALTER TABLE "FormAttribute" ADD CONSTRAINT "FK_FormAttribute_FormAttribute_ParentId" FOREIGN KEY ("ParentId") REFERENCES "FormAttribute" ("Id");

ALTER TABLE "FormAttribute" ADD CONSTRAINT "FK_FormAttribute_FormDefinition_FormId" FOREIGN KEY ("FormId") REFERENCES "FormDefinition" ("Id") ON DELETE CASCADE;

ALTER TABLE "FormAttribute" ADD CONSTRAINT "FK_FormAttribute_UIViewDefinition_SelectViewDefinitionId" FOREIGN KEY ("SelectViewDefinitionId") REFERENCES "UIViewDefinition" ("Id");

ALTER TABLE "WorkflowNode" ADD CONSTRAINT "FK_WorkflowNode_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "WorkflowNode" ADD CONSTRAINT "FK_WorkflowNode_Person_RemovedById" FOREIGN KEY ("RemovedById") REFERENCES "Person" ("Id");

ALTER TABLE "WorkflowNode" ADD CONSTRAINT "FK_WorkflowNode_RuleActionDefinition_RuleActionId" FOREIGN KEY ("RuleActionId") REFERENCES "RuleActionDefinition" ("Id");

ALTER TABLE "WorkflowNode" ADD CONSTRAINT "FK_WorkflowNode_WorkflowApproval_ApprovalId" FOREIGN KEY ("ApprovalId") REFERENCES "WorkflowApproval" ("Id");

ALTER TABLE "WorkflowNode" ADD CONSTRAINT "FK_WorkflowNode_WorkflowCondition_ConditionId" FOREIGN KEY ("ConditionId") REFERENCES "WorkflowCondition" ("Id");

ALTER TABLE "WorkflowNode" ADD CONSTRAINT "FK_WorkflowNode_WorkflowForm_FormId" FOREIGN KEY ("FormId") REFERENCES "WorkflowForm" ("Id");

ALTER TABLE "WorkflowNode" ADD CONSTRAINT "FK_WorkflowNode_WorkflowStageAction_StageActionId" FOREIGN KEY ("StageActionId") REFERENCES "WorkflowStageAction" ("Id");

ALTER TABLE "WorkflowNode" ADD CONSTRAINT "FK_WorkflowNode_WorkflowStage_StageId" FOREIGN KEY ("StageId") REFERENCES "WorkflowStage" ("Id");

ALTER TABLE "WorkflowNode" ADD CONSTRAINT "FK_WorkflowNode_Workflow_WorkflowId" FOREIGN KEY ("WorkflowId") REFERENCES "Workflow" ("Id");

ALTER TABLE "IssueCategoryRelation" ADD CONSTRAINT "FK_IssueCategoryRelation_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueCategoryRelation" ADD CONSTRAINT "FK_IssueCategoryRelation_IssueCategory_IssueCategoryId" FOREIGN KEY ("IssueCategoryId") REFERENCES "IssueCategory" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueCategoryRelation" ADD CONSTRAINT "FK_IssueCategoryRelation_IssuePriority_IssuePriorityId" FOREIGN KEY ("IssuePriorityId") REFERENCES "IssuePriority" ("Id");

ALTER TABLE "IssueCategoryRelation" ADD CONSTRAINT "FK_IssueCategoryRelation_IssueStatus_IssueStatusId" FOREIGN KEY ("IssueStatusId") REFERENCES "IssueStatus" ("Id");

ALTER TABLE "IssueCategoryRelation" ADD CONSTRAINT "FK_IssueCategoryRelation_KnowledgeBaseCategory_KnowledgeBaseCa~" FOREIGN KEY ("KnowledgeBaseCategoryId") REFERENCES "KnowledgeBaseCategory" ("Id");

ALTER TABLE "IssueCategoryRelation" ADD CONSTRAINT "FK_IssueCategoryRelation_KnowledgeBasePost_KnowledgeBasePostId" FOREIGN KEY ("KnowledgeBasePostId") REFERENCES "KnowledgeBasePost" ("Id");

ALTER TABLE "IssueCategoryRelation" ADD CONSTRAINT "FK_IssueCategoryRelation_KnowledgeBase_KnowledgeBaseId" FOREIGN KEY ("KnowledgeBaseId") REFERENCES "KnowledgeBase" ("Id");

ALTER TABLE "IssueCategoryRelation" ADD CONSTRAINT "FK_IssueCategoryRelation_Tags_TagId" FOREIGN KEY ("TagId") REFERENCES "Tags" ("Id");

ALTER TABLE "KnowledgeBasePostRelation" ADD CONSTRAINT "FK_KnowledgeBasePostRelation_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "KnowledgeBasePostRelation" ADD CONSTRAINT "FK_KnowledgeBasePostRelation_FileResource_FileAttachmentId" FOREIGN KEY ("FileAttachmentId") REFERENCES "FileResource" ("Id");

ALTER TABLE "KnowledgeBasePostRelation" ADD CONSTRAINT "FK_KnowledgeBasePostRelation_KnowledgeBaseCategory_KnowledgeBa~" FOREIGN KEY ("KnowledgeBaseCategoryId") REFERENCES "KnowledgeBaseCategory" ("Id");

ALTER TABLE "KnowledgeBasePostRelation" ADD CONSTRAINT "FK_KnowledgeBasePostRelation_KnowledgeBasePostRelationContext_~" FOREIGN KEY ("KnowledgeBasePostRelationContextId") REFERENCES "KnowledgeBasePostRelationContext" ("Id");

ALTER TABLE "KnowledgeBasePostRelation" ADD CONSTRAINT "FK_KnowledgeBasePostRelation_KnowledgeBasePost_KnowledgeBasePo~" FOREIGN KEY ("KnowledgeBasePostId") REFERENCES "KnowledgeBasePost" ("Id");

ALTER TABLE "KnowledgeBasePostRelation" ADD CONSTRAINT "FK_KnowledgeBasePostRelation_KnowledgeBase_KnowledgeBaseId" FOREIGN KEY ("KnowledgeBaseId") REFERENCES "KnowledgeBase" ("Id");

ALTER TABLE "KnowledgeBasePostRelation" ADD CONSTRAINT "FK_KnowledgeBasePostRelation_Person_PersonId" FOREIGN KEY ("PersonId") REFERENCES "Person" ("Id");

ALTER TABLE "WarehouseInventory" ADD CONSTRAINT "FK_WarehouseInventory_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "WarehouseInventory" ADD CONSTRAINT "FK_WarehouseInventory_Product_ProductId" FOREIGN KEY ("ProductId") REFERENCES "Product" ("Id") ON DELETE CASCADE;

ALTER TABLE "WarehouseInventory" ADD CONSTRAINT "FK_WarehouseInventory_UserIdentity_CreatedByUserId" FOREIGN KEY ("CreatedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "WarehouseInventory" ADD CONSTRAINT "FK_WarehouseInventory_UserIdentity_RemovedByUserId" FOREIGN KEY ("RemovedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "WarehouseInventory" ADD CONSTRAINT "FK_WarehouseInventory_UserIdentity_UpdatedByUserId" FOREIGN KEY ("UpdatedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "WarehouseInventory" ADD CONSTRAINT "FK_WarehouseInventory_Warehouse_WarehouseId" FOREIGN KEY ("WarehouseId") REFERENCES "Warehouse" ("Id") ON DELETE CASCADE;

ALTER TABLE "FormAttributeCondition" ADD CONSTRAINT "FK_FormAttributeCondition_AttributeDefinition_LeftOperandAttri~" FOREIGN KEY ("LeftOperandAttributeId") REFERENCES "AttributeDefinition" ("Id");

ALTER TABLE "FormAttributeCondition" ADD CONSTRAINT "FK_FormAttributeCondition_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "FormAttributeCondition" ADD CONSTRAINT "FK_FormAttributeCondition_FormAttribute_FormAttributeId" FOREIGN KEY ("FormAttributeId") REFERENCES "FormAttribute" ("Id") ON DELETE CASCADE;

ALTER TABLE "WorkflowNodeConnection" ADD CONSTRAINT "FK_WorkflowNodeConnection_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "WorkflowNodeConnection" ADD CONSTRAINT "FK_WorkflowNodeConnection_WorkflowNode_ChildNodeId" FOREIGN KEY ("ChildNodeId") REFERENCES "WorkflowNode" ("Id") ON DELETE CASCADE;

ALTER TABLE "WorkflowNodeConnection" ADD CONSTRAINT "FK_WorkflowNodeConnection_WorkflowNode_ParentNodeId" FOREIGN KEY ("ParentNodeId") REFERENCES "WorkflowNode" ("Id") ON DELETE CASCADE;

ALTER TABLE "WarehouseInventoryHistory" ADD CONSTRAINT "FK_WarehouseInventoryHistory_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "WarehouseInventoryHistory" ADD CONSTRAINT "FK_WarehouseInventoryHistory_Product_ProductId" FOREIGN KEY ("ProductId") REFERENCES "Product" ("Id") ON DELETE CASCADE;

ALTER TABLE "WarehouseInventoryHistory" ADD CONSTRAINT "FK_WarehouseInventoryHistory_UserIdentity_CreatedByUserId" FOREIGN KEY ("CreatedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "WarehouseInventoryHistory" ADD CONSTRAINT "FK_WarehouseInventoryHistory_UserIdentity_UpdatedByUserId" FOREIGN KEY ("UpdatedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "WarehouseInventoryHistory" ADD CONSTRAINT "FK_WarehouseInventoryHistory_WarehouseInventory_WarehouseInven~" FOREIGN KEY ("WarehouseInventoryId") REFERENCES "WarehouseInventory" ("Id");

ALTER TABLE "WarehouseInventoryHistory" ADD CONSTRAINT "FK_WarehouseInventoryHistory_Warehouse_WarehouseId" FOREIGN KEY ("WarehouseId") REFERENCES "Warehouse" ("Id") ON DELETE CASCADE;

ALTER TABLE "WarehouseInventoryRelation" ADD CONSTRAINT "FK_WarehouseInventoryRelation_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "WarehouseInventoryRelation" ADD CONSTRAINT "FK_WarehouseInventoryRelation_UserIdentity_CreatedByUserId" FOREIGN KEY ("CreatedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "WarehouseInventoryRelation" ADD CONSTRAINT "FK_WarehouseInventoryRelation_UserIdentity_RemovedByUserId" FOREIGN KEY ("RemovedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "WarehouseInventoryRelation" ADD CONSTRAINT "FK_WarehouseInventoryRelation_UserIdentity_UpdatedByUserId" FOREIGN KEY ("UpdatedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "WarehouseInventoryRelation" ADD CONSTRAINT "FK_WarehouseInventoryRelation_WarehouseInventoryLocation_Wareh~" FOREIGN KEY ("WarehouseInventoryLocationId") REFERENCES "WarehouseInventoryLocation" ("Id");

ALTER TABLE "WarehouseInventoryRelation" ADD CONSTRAINT "FK_WarehouseInventoryRelation_WarehouseInventory_WarehouseInve~" FOREIGN KEY ("WarehouseInventoryId") REFERENCES "WarehouseInventory" ("Id") ON DELETE CASCADE;

ALTER TABLE "Issue" ADD CONSTRAINT "FK_Issue_Agent_AuthorAgentId" FOREIGN KEY ("AuthorAgentId") REFERENCES "Agent" ("Id");

ALTER TABLE "Issue" ADD CONSTRAINT "FK_Issue_CommunicationChannel_CommunicationChannelId" FOREIGN KEY ("CommunicationChannelId") REFERENCES "CommunicationChannel" ("Id");

ALTER TABLE "Issue" ADD CONSTRAINT "FK_Issue_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "Issue" ADD CONSTRAINT "FK_Issue_IssueCategory_IssueCategoryId" FOREIGN KEY ("IssueCategoryId") REFERENCES "IssueCategory" ("Id");

ALTER TABLE "Issue" ADD CONSTRAINT "FK_Issue_IssueImpact_IssueImpactId" FOREIGN KEY ("IssueImpactId") REFERENCES "IssueImpact" ("Id");

ALTER TABLE "Issue" ADD CONSTRAINT "FK_Issue_IssuePriority_IssuePriorityId" FOREIGN KEY ("IssuePriorityId") REFERENCES "IssuePriority" ("Id");

ALTER TABLE "Issue" ADD CONSTRAINT "FK_Issue_IssueStatus_IssueStatusId" FOREIGN KEY ("IssueStatusId") REFERENCES "IssueStatus" ("Id");

ALTER TABLE "Issue" ADD CONSTRAINT "FK_Issue_IssueType_IssueTypeId" FOREIGN KEY ("IssueTypeId") REFERENCES "IssueType" ("Id");

ALTER TABLE "Issue" ADD CONSTRAINT "FK_Issue_IssueUrgency_IssueUrgencyId" FOREIGN KEY ("IssueUrgencyId") REFERENCES "IssueUrgency" ("Id");

ALTER TABLE "Issue" ADD CONSTRAINT "FK_Issue_JiraIssuePriority_JiraIssuePriorityId" FOREIGN KEY ("JiraIssuePriorityId") REFERENCES "JiraIssuePriority" ("Id");

ALTER TABLE "Issue" ADD CONSTRAINT "FK_Issue_JiraIssueStatus_JiraIssueStatusId" FOREIGN KEY ("JiraIssueStatusId") REFERENCES "JiraIssueStatus" ("Id");

ALTER TABLE "Issue" ADD CONSTRAINT "FK_Issue_JiraProject_JiraProjectId" FOREIGN KEY ("JiraProjectId") REFERENCES "JiraProject" ("Id");

ALTER TABLE "Issue" ADD CONSTRAINT "FK_Issue_MailBoxConfiguration_MailBoxConfigurationId" FOREIGN KEY ("MailBoxConfigurationId") REFERENCES "MailBoxConfiguration" ("Id");

ALTER TABLE "Issue" ADD CONSTRAINT "FK_Issue_Organization_AuthorOrganizationId" FOREIGN KEY ("AuthorOrganizationId") REFERENCES "Organization" ("Id");

ALTER TABLE "Issue" ADD CONSTRAINT "FK_Issue_Organization_ReporterOrganizationId" FOREIGN KEY ("ReporterOrganizationId") REFERENCES "Organization" ("Id");

ALTER TABLE "Issue" ADD CONSTRAINT "FK_Issue_Person_AuthorId" FOREIGN KEY ("AuthorId") REFERENCES "Person" ("Id");

ALTER TABLE "Issue" ADD CONSTRAINT "FK_Issue_Person_JiraTransferredById" FOREIGN KEY ("JiraTransferredById") REFERENCES "Person" ("Id");

ALTER TABLE "Issue" ADD CONSTRAINT "FK_Issue_Person_ReporterId" FOREIGN KEY ("ReporterId") REFERENCES "Person" ("Id");

ALTER TABLE "Issue" ADD CONSTRAINT "FK_Issue_Person_ResumedById" FOREIGN KEY ("ResumedById") REFERENCES "Person" ("Id");

ALTER TABLE "Issue" ADD CONSTRAINT "FK_Issue_Person_ServiceRecipientId" FOREIGN KEY ("ServiceRecipientId") REFERENCES "Person" ("Id");

ALTER TABLE "Issue" ADD CONSTRAINT "FK_Issue_Person_UnconfirmedById" FOREIGN KEY ("UnconfirmedById") REFERENCES "Person" ("Id");

ALTER TABLE "Issue" ADD CONSTRAINT "FK_Issue_UserIdentity_LastCommentUserIdentityId" FOREIGN KEY ("LastCommentUserIdentityId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "Issue" ADD CONSTRAINT "FK_Issue_UserIdentity_RemovedById" FOREIGN KEY ("RemovedById") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "Issue" ADD CONSTRAINT "FK_Issue_WorkflowForm_WorkflowFormId" FOREIGN KEY ("WorkflowFormId") REFERENCES "WorkflowForm" ("Id");

ALTER TABLE "Issue" ADD CONSTRAINT "FK_Issue_WorkflowStage_WorkflowStageId" FOREIGN KEY ("WorkflowStageId") REFERENCES "WorkflowStage" ("Id");

ALTER TABLE "Issue" ADD CONSTRAINT "FK_Issue_Workflow_WorkflowId" FOREIGN KEY ("WorkflowId") REFERENCES "Workflow" ("Id");

ALTER TABLE "Issue" ADD CONSTRAINT "FK_Issue_LocationStructure_ReporterLocationStructureId" FOREIGN KEY ("ReporterLocationStructureId") REFERENCES "LocationStructure" ("Id");

ALTER TABLE "Issue" ADD CONSTRAINT "FK_Issue_LocationStructure_ServiceRecipientLocationStructureId" FOREIGN KEY ("ServiceRecipientLocationStructureId") REFERENCES "LocationStructure" ("Id");

ALTER TABLE "Issue" ADD CONSTRAINT "FK_Issue_OrganizationalStructure_ReporterOrganizationalStructu~" FOREIGN KEY ("ReporterOrganizationalStructureId") REFERENCES "OrganizationalStructure" ("Id");

ALTER TABLE "Issue" ADD CONSTRAINT "FK_Issue_OrganizationalStructure_ServiceRecipientOrganizationa~" FOREIGN KEY ("ServiceRecipientOrganizationalStructureId") REFERENCES "OrganizationalStructure" ("Id");

ALTER TABLE "Issue" ADD CONSTRAINT "FK_Issue_UserGroup_AssigneeGroupId" FOREIGN KEY ("AssigneeGroupId") REFERENCES "UserGroup" ("Id");

ALTER TABLE "Issue" ADD CONSTRAINT "FK_Issue_UserGroup_ObserverGroupId" FOREIGN KEY ("ObserverGroupId") REFERENCES "UserGroup" ("Id");

ALTER TABLE "Issue" ADD CONSTRAINT "FK_Issue_UserGroup_ReporterUserGroupId" FOREIGN KEY ("ReporterUserGroupId") REFERENCES "UserGroup" ("Id");

ALTER TABLE "IssueAttributeValue" ADD CONSTRAINT "FK_IssueAttributeValue_AttributeDefinition_DefinitionId" FOREIGN KEY ("DefinitionId") REFERENCES "AttributeDefinition" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueAttributeValue" ADD CONSTRAINT "FK_IssueAttributeValue_DictionaryValue_DictionaryValueId" FOREIGN KEY ("DictionaryValueId") REFERENCES "DictionaryValue" ("Id");

ALTER TABLE "IssueAttributeValue" ADD CONSTRAINT "FK_IssueAttributeValue_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueAttributeValue" ADD CONSTRAINT "FK_IssueAttributeValue_Issue_ParentId" FOREIGN KEY ("ParentId") REFERENCES "Issue" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueComments" ADD CONSTRAINT "FK_IssueComments_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueComments" ADD CONSTRAINT "FK_IssueComments_IssueCommentType_IssueCommentTypeId" FOREIGN KEY ("IssueCommentTypeId") REFERENCES "IssueCommentType" ("Id");

ALTER TABLE "IssueComments" ADD CONSTRAINT "FK_IssueComments_IssuePriority_IssuePriorityId" FOREIGN KEY ("IssuePriorityId") REFERENCES "IssuePriority" ("Id");

ALTER TABLE "IssueComments" ADD CONSTRAINT "FK_IssueComments_IssueStatus_IssueStatusId" FOREIGN KEY ("IssueStatusId") REFERENCES "IssueStatus" ("Id");

ALTER TABLE "IssueComments" ADD CONSTRAINT "FK_IssueComments_Issue_IssueId" FOREIGN KEY ("IssueId") REFERENCES "Issue" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueComments" ADD CONSTRAINT "FK_IssueComments_MailBoxConfiguration_MailBoxConfigurationId" FOREIGN KEY ("MailBoxConfigurationId") REFERENCES "MailBoxConfiguration" ("Id");

ALTER TABLE "IssueComments" ADD CONSTRAINT "FK_IssueComments_UserIdentity_UserIdentityId" FOREIGN KEY ("UserIdentityId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "IssueHistory" ADD CONSTRAINT "FK_IssueHistory_AttributeDefinition_AttributeDefinitionId" FOREIGN KEY ("AttributeDefinitionId") REFERENCES "AttributeDefinition" ("Id");

ALTER TABLE "IssueHistory" ADD CONSTRAINT "FK_IssueHistory_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueHistory" ADD CONSTRAINT "FK_IssueHistory_Issue_IssueId" FOREIGN KEY ("IssueId") REFERENCES "Issue" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueHistory" ADD CONSTRAINT "FK_IssueHistory_UserIdentity_CreatedById" FOREIGN KEY ("CreatedById") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "IssueHistory" ADD CONSTRAINT "FK_IssueHistory_UserIdentity_ModifiedById" FOREIGN KEY ("ModifiedById") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "IssueHistory" ADD CONSTRAINT "FK_IssueHistory_UserIdentity_RemovedById" FOREIGN KEY ("RemovedById") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "IssueHttpRequestHistory" ADD CONSTRAINT "FK_IssueHttpRequestHistory_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueHttpRequestHistory" ADD CONSTRAINT "FK_IssueHttpRequestHistory_Issue_IssueId" FOREIGN KEY ("IssueId") REFERENCES "Issue" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssuePreview" ADD CONSTRAINT "FK_IssuePreview_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssuePreview" ADD CONSTRAINT "FK_IssuePreview_Issue_IssueId" FOREIGN KEY ("IssueId") REFERENCES "Issue" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssuePreview" ADD CONSTRAINT "FK_IssuePreview_UserIdentity_UserIdentityId" FOREIGN KEY ("UserIdentityId") REFERENCES "UserIdentity" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueSLA" ADD CONSTRAINT "FK_IssueSLA_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueSLA" ADD CONSTRAINT "FK_IssueSLA_Issue_IssueId" FOREIGN KEY ("IssueId") REFERENCES "Issue" ("Id");

ALTER TABLE "IssueSLA" ADD CONSTRAINT "FK_IssueSLA_SLADefinition_SLADefinitionId" FOREIGN KEY ("SLADefinitionId") REFERENCES "SLADefinition" ("Id");

ALTER TABLE "IssueSolution" ADD CONSTRAINT "FK_IssueSolution_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueSolution" ADD CONSTRAINT "FK_IssueSolution_Issue_IssueId" FOREIGN KEY ("IssueId") REFERENCES "Issue" ("Id");

ALTER TABLE "IssueSolution" ADD CONSTRAINT "FK_IssueSolution_KnowledgeBasePost_KnowledgeBasePostId" FOREIGN KEY ("KnowledgeBasePostId") REFERENCES "KnowledgeBasePost" ("Id");

ALTER TABLE "IssueStatusAggregationTime" ADD CONSTRAINT "FK_IssueStatusAggregationTime_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueStatusAggregationTime" ADD CONSTRAINT "FK_IssueStatusAggregationTime_IssueStatus_IssueStatusId" FOREIGN KEY ("IssueStatusId") REFERENCES "IssueStatus" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueStatusAggregationTime" ADD CONSTRAINT "FK_IssueStatusAggregationTime_Issue_IssueId" FOREIGN KEY ("IssueId") REFERENCES "Issue" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueTags" ADD CONSTRAINT "FK_IssueTags_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueTags" ADD CONSTRAINT "FK_IssueTags_Issue_IssueId" FOREIGN KEY ("IssueId") REFERENCES "Issue" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueTags" ADD CONSTRAINT "FK_IssueTags_Tags_TagId" FOREIGN KEY ("TagId") REFERENCES "Tags" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueTemplate" ADD CONSTRAINT "FK_IssueTemplate_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueTemplate" ADD CONSTRAINT "FK_IssueTemplate_Issue_IssueId" FOREIGN KEY ("IssueId") REFERENCES "Issue" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueUserAccess" ADD CONSTRAINT "FK_IssueUserAccess_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueUserAccess" ADD CONSTRAINT "FK_IssueUserAccess_Issue_IssueId" FOREIGN KEY ("IssueId") REFERENCES "Issue" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueUserAccess" ADD CONSTRAINT "FK_IssueUserAccess_Person_UserId" FOREIGN KEY ("UserId") REFERENCES "Person" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueUserAccessQueue" ADD CONSTRAINT "FK_IssueUserAccessQueue_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueUserAccessQueue" ADD CONSTRAINT "FK_IssueUserAccessQueue_Issue_IssueId" FOREIGN KEY ("IssueId") REFERENCES "Issue" ("Id");

ALTER TABLE "IssueUserAccessQueue" ADD CONSTRAINT "FK_IssueUserAccessQueue_Person_UserId" FOREIGN KEY ("UserId") REFERENCES "Person" ("Id");

ALTER TABLE "IssueWorkflowForm" ADD CONSTRAINT "FK_IssueWorkflowForm_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueWorkflowForm" ADD CONSTRAINT "FK_IssueWorkflowForm_Issue_IssueId" FOREIGN KEY ("IssueId") REFERENCES "Issue" ("Id");

ALTER TABLE "IssueWorkflowForm" ADD CONSTRAINT "FK_IssueWorkflowForm_Person_ToBeFillById" FOREIGN KEY ("ToBeFillById") REFERENCES "Person" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueWorkflowForm" ADD CONSTRAINT "FK_IssueWorkflowForm_WorkflowForm_WorkflowFormId" FOREIGN KEY ("WorkflowFormId") REFERENCES "WorkflowForm" ("Id");

ALTER TABLE "IssueWorkflowForm" ADD CONSTRAINT "FK_IssueWorkflowForm_WorkflowStage_WorkflowStageId" FOREIGN KEY ("WorkflowStageId") REFERENCES "WorkflowStage" ("Id");

ALTER TABLE "IssueWorkLogs" ADD CONSTRAINT "FK_IssueWorkLogs_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueWorkLogs" ADD CONSTRAINT "FK_IssueWorkLogs_Issue_IssueId" FOREIGN KEY ("IssueId") REFERENCES "Issue" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueWorkLogs" ADD CONSTRAINT "FK_IssueWorkLogs_Person_PersonId" FOREIGN KEY ("PersonId") REFERENCES "Person" ("Id");

ALTER TABLE "IssueWorkLogs" ADD CONSTRAINT "FK_IssueWorkLogs_WorklogTypes_WorklogTypeId" FOREIGN KEY ("WorklogTypeId") REFERENCES "WorklogTypes" ("Id");

ALTER TABLE "ProtocolRelation" ADD CONSTRAINT "FK_ProtocolRelation_Asset_AssetId" FOREIGN KEY ("AssetId") REFERENCES "Asset" ("Id");

ALTER TABLE "ProtocolRelation" ADD CONSTRAINT "FK_ProtocolRelation_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ProtocolRelation" ADD CONSTRAINT "FK_ProtocolRelation_FileResource_FileId" FOREIGN KEY ("FileId") REFERENCES "FileResource" ("Id") ON DELETE CASCADE;

ALTER TABLE "ProtocolRelation" ADD CONSTRAINT "FK_ProtocolRelation_Issue_IssueId" FOREIGN KEY ("IssueId") REFERENCES "Issue" ("Id");

ALTER TABLE "ProtocolRelation" ADD CONSTRAINT "FK_ProtocolRelation_Person_ConfirmationById" FOREIGN KEY ("ConfirmationById") REFERENCES "Person" ("Id");

ALTER TABLE "ProtocolRelation" ADD CONSTRAINT "FK_ProtocolRelation_Person_PersonId" FOREIGN KEY ("PersonId") REFERENCES "Person" ("Id");

ALTER TABLE "ProtocolRelation" ADD CONSTRAINT "FK_ProtocolRelation_ProtocolDefinition_ProtocolDefinitionId" FOREIGN KEY ("ProtocolDefinitionId") REFERENCES "ProtocolDefinition" ("Id") ON DELETE CASCADE;

ALTER TABLE "WarehouseDocument" ADD CONSTRAINT "FK_WarehouseDocument_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "WarehouseDocument" ADD CONSTRAINT "FK_WarehouseDocument_Issue_IssueId" FOREIGN KEY ("IssueId") REFERENCES "Issue" ("Id");

ALTER TABLE "WarehouseDocument" ADD CONSTRAINT "FK_WarehouseDocument_Organization_SupplierId" FOREIGN KEY ("SupplierId") REFERENCES "Organization" ("Id");

ALTER TABLE "WarehouseDocument" ADD CONSTRAINT "FK_WarehouseDocument_Person_DelivererId" FOREIGN KEY ("DelivererId") REFERENCES "Person" ("Id");

ALTER TABLE "WarehouseDocument" ADD CONSTRAINT "FK_WarehouseDocument_Person_RecipientId" FOREIGN KEY ("RecipientId") REFERENCES "Person" ("Id");

ALTER TABLE "WarehouseDocument" ADD CONSTRAINT "FK_WarehouseDocument_UserIdentity_ApprovedByUserId" FOREIGN KEY ("ApprovedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "WarehouseDocument" ADD CONSTRAINT "FK_WarehouseDocument_UserIdentity_CreatedByUserId" FOREIGN KEY ("CreatedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "WarehouseDocument" ADD CONSTRAINT "FK_WarehouseDocument_UserIdentity_RemovedByUserId" FOREIGN KEY ("RemovedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "WarehouseDocument" ADD CONSTRAINT "FK_WarehouseDocument_UserIdentity_UpdatedByUserId" FOREIGN KEY ("UpdatedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "WarehouseDocument" ADD CONSTRAINT "FK_WarehouseDocument_Warehouse_TargetWarehouseId" FOREIGN KEY ("TargetWarehouseId") REFERENCES "Warehouse" ("Id");

ALTER TABLE "WarehouseDocument" ADD CONSTRAINT "FK_WarehouseDocument_Warehouse_WarehouseId" FOREIGN KEY ("WarehouseId") REFERENCES "Warehouse" ("Id") ON DELETE CASCADE;

ALTER TABLE "WorkflowConditionCheckQueue" ADD CONSTRAINT "FK_WorkflowConditionCheckQueue_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "WorkflowConditionCheckQueue" ADD CONSTRAINT "FK_WorkflowConditionCheckQueue_Issue_IssueId" FOREIGN KEY ("IssueId") REFERENCES "Issue" ("Id");

ALTER TABLE "WorkflowConditionCheckQueue" ADD CONSTRAINT "FK_WorkflowConditionCheckQueue_WorkflowCondition_WorkflowCondi~" FOREIGN KEY ("WorkflowConditionId") REFERENCES "WorkflowCondition" ("Id");

ALTER TABLE "WorkflowConditionCheckQueue" ADD CONSTRAINT "FK_WorkflowConditionCheckQueue_WorkflowNode_WorkflowNodeId" FOREIGN KEY ("WorkflowNodeId") REFERENCES "WorkflowNode" ("Id");

ALTER TABLE "WorkflowHistory" ADD CONSTRAINT "FK_WorkflowHistory_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "WorkflowHistory" ADD CONSTRAINT "FK_WorkflowHistory_Issue_IssueId" FOREIGN KEY ("IssueId") REFERENCES "Issue" ("Id");

ALTER TABLE "WorkflowHistory" ADD CONSTRAINT "FK_WorkflowHistory_Person_ApprovedOrRejectedById" FOREIGN KEY ("ApprovedOrRejectedById") REFERENCES "Person" ("Id");

ALTER TABLE "WorkflowHistory" ADD CONSTRAINT "FK_WorkflowHistory_WorkflowNode_NodeId" FOREIGN KEY ("NodeId") REFERENCES "WorkflowNode" ("Id");

ALTER TABLE "WorkflowHistory" ADD CONSTRAINT "FK_WorkflowHistory_WorkflowNode_PreviousNodeId" FOREIGN KEY ("PreviousNodeId") REFERENCES "WorkflowNode" ("Id");

ALTER TABLE "WorkflowHistory" ADD CONSTRAINT "FK_WorkflowHistory_WorkflowStageAction_StageActionId" FOREIGN KEY ("StageActionId") REFERENCES "WorkflowStageAction" ("Id");

ALTER TABLE "WorkflowHistory" ADD CONSTRAINT "FK_WorkflowHistory_WorkflowStage_StageId" FOREIGN KEY ("StageId") REFERENCES "WorkflowStage" ("Id") ON DELETE CASCADE;

ALTER TABLE "WorkflowHistory" ADD CONSTRAINT "FK_WorkflowHistory_Workflow_WorkflowId" FOREIGN KEY ("WorkflowId") REFERENCES "Workflow" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueApproval" ADD CONSTRAINT "FK_IssueApproval_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueApproval" ADD CONSTRAINT "FK_IssueApproval_FormDefinition_AcceptanceFormId" FOREIGN KEY ("AcceptanceFormId") REFERENCES "FormDefinition" ("Id");

ALTER TABLE "IssueApproval" ADD CONSTRAINT "FK_IssueApproval_FormDefinition_RejectionFormId" FOREIGN KEY ("RejectionFormId") REFERENCES "FormDefinition" ("Id");

ALTER TABLE "IssueApproval" ADD CONSTRAINT "FK_IssueApproval_IssueComments_IssueCommentId" FOREIGN KEY ("IssueCommentId") REFERENCES "IssueComments" ("Id");

ALTER TABLE "IssueApproval" ADD CONSTRAINT "FK_IssueApproval_Issue_IssueId" FOREIGN KEY ("IssueId") REFERENCES "Issue" ("Id");

ALTER TABLE "IssueApproval" ADD CONSTRAINT "FK_IssueApproval_Person_ApprovalById" FOREIGN KEY ("ApprovalById") REFERENCES "Person" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueApproval" ADD CONSTRAINT "FK_IssueApproval_SecurityToken_SecurityTokenId" FOREIGN KEY ("SecurityTokenId") REFERENCES "SecurityToken" ("Id");

ALTER TABLE "IssueApproval" ADD CONSTRAINT "FK_IssueApproval_UserIdentity_CreatedByUserId" FOREIGN KEY ("CreatedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "IssueApproval" ADD CONSTRAINT "FK_IssueApproval_WorkflowApproval_WorkflowApprovalId" FOREIGN KEY ("WorkflowApprovalId") REFERENCES "WorkflowApproval" ("Id");

ALTER TABLE "IssueApproval" ADD CONSTRAINT "FK_IssueApproval_WorkflowStage_WorkflowStageId" FOREIGN KEY ("WorkflowStageId") REFERENCES "WorkflowStage" ("Id");

ALTER TABLE "IssueCommentAttachments" ADD CONSTRAINT "FK_IssueCommentAttachments_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueCommentAttachments" ADD CONSTRAINT "FK_IssueCommentAttachments_FileResource_FileResourceId" FOREIGN KEY ("FileResourceId") REFERENCES "FileResource" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueCommentAttachments" ADD CONSTRAINT "FK_IssueCommentAttachments_IssueComments_IssueCommentId" FOREIGN KEY ("IssueCommentId") REFERENCES "IssueComments" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueCommentMentions" ADD CONSTRAINT "FK_IssueCommentMentions_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueCommentMentions" ADD CONSTRAINT "FK_IssueCommentMentions_IssueComments_IssueCommentId" FOREIGN KEY ("IssueCommentId") REFERENCES "IssueComments" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueCommentMentions" ADD CONSTRAINT "FK_IssueCommentMentions_Person_PersonId" FOREIGN KEY ("PersonId") REFERENCES "Person" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueSLAHistory" ADD CONSTRAINT "FK_IssueSLAHistory_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueSLAHistory" ADD CONSTRAINT "FK_IssueSLAHistory_IssueSLA_IssueSLAId" FOREIGN KEY ("IssueSLAId") REFERENCES "IssueSLA" ("Id") ON DELETE CASCADE;

ALTER TABLE "WarehouseDocumentItem" ADD CONSTRAINT "FK_WarehouseDocumentItem_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "WarehouseDocumentItem" ADD CONSTRAINT "FK_WarehouseDocumentItem_Product_ProductId" FOREIGN KEY ("ProductId") REFERENCES "Product" ("Id") ON DELETE CASCADE;

ALTER TABLE "WarehouseDocumentItem" ADD CONSTRAINT "FK_WarehouseDocumentItem_UserIdentity_CreatedByUserId" FOREIGN KEY ("CreatedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "WarehouseDocumentItem" ADD CONSTRAINT "FK_WarehouseDocumentItem_UserIdentity_RemovedByUserId" FOREIGN KEY ("RemovedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "WarehouseDocumentItem" ADD CONSTRAINT "FK_WarehouseDocumentItem_UserIdentity_UpdatedByUserId" FOREIGN KEY ("UpdatedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "WarehouseDocumentItem" ADD CONSTRAINT "FK_WarehouseDocumentItem_WarehouseDocument_WarehouseDocumentId" FOREIGN KEY ("WarehouseDocumentId") REFERENCES "WarehouseDocument" ("Id") ON DELETE CASCADE;

ALTER TABLE "WarehouseDocumentItem" ADD CONSTRAINT "FK_WarehouseDocumentItem_WarehouseInventoryLocation_TargetWare~" FOREIGN KEY ("TargetWarehouseInventoryLocationId") REFERENCES "WarehouseInventoryLocation" ("Id");

ALTER TABLE "WarehouseDocumentItem" ADD CONSTRAINT "FK_WarehouseDocumentItem_WarehouseInventoryLocation_WarehouseI~" FOREIGN KEY ("WarehouseInventoryLocationId") REFERENCES "WarehouseInventoryLocation" ("Id");

ALTER TABLE "WarehouseDocumentItem" ADD CONSTRAINT "FK_WarehouseDocumentItem_WarehouseInventory_WarehouseInventory~" FOREIGN KEY ("WarehouseInventoryId") REFERENCES "WarehouseInventory" ("Id");

ALTER TABLE "WarehouseInventoryMovement" ADD CONSTRAINT "FK_WarehouseInventoryMovement_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "WarehouseInventoryMovement" ADD CONSTRAINT "FK_WarehouseInventoryMovement_Product_ProductId" FOREIGN KEY ("ProductId") REFERENCES "Product" ("Id") ON DELETE CASCADE;

ALTER TABLE "WarehouseInventoryMovement" ADD CONSTRAINT "FK_WarehouseInventoryMovement_UserIdentity_CreatedByUserId" FOREIGN KEY ("CreatedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "WarehouseInventoryMovement" ADD CONSTRAINT "FK_WarehouseInventoryMovement_UserIdentity_UpdatedByUserId" FOREIGN KEY ("UpdatedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "WarehouseInventoryMovement" ADD CONSTRAINT "FK_WarehouseInventoryMovement_WarehouseDocumentItem_WarehouseD~" FOREIGN KEY ("WarehouseDocumentItemId") REFERENCES "WarehouseDocumentItem" ("Id");

ALTER TABLE "WarehouseInventoryMovement" ADD CONSTRAINT "FK_WarehouseInventoryMovement_Warehouse_WarehouseId" FOREIGN KEY ("WarehouseId") REFERENCES "Warehouse" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueApprovalRelation" ADD CONSTRAINT "FK_IssueApprovalRelation_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueApprovalRelation" ADD CONSTRAINT "FK_IssueApprovalRelation_IssueApproval_IssueApprovalId" FOREIGN KEY ("IssueApprovalId") REFERENCES "IssueApproval" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueApprovalRelation" ADD CONSTRAINT "FK_IssueApprovalRelation_IssueRelation_IssueRelationId" FOREIGN KEY ("IssueRelationId") REFERENCES "IssueRelation" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueAssigneePersonAggregateTime" ADD CONSTRAINT "FK_IssueAssigneePersonAggregateTime_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueAssigneePersonAggregateTime" ADD CONSTRAINT "FK_IssueAssigneePersonAggregateTime_Issue_IssueId" FOREIGN KEY ("IssueId") REFERENCES "Issue" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueAssigneePersonAggregateTime" ADD CONSTRAINT "FK_IssueAssigneePersonAggregateTime_Person_AssigneePersonId" FOREIGN KEY ("AssigneePersonId") REFERENCES "Person" ("Id");

ALTER TABLE "IssueAssigneePersonAggregateTime" ADD CONSTRAINT "FK_IssueAssigneePersonAggregateTime_UserGroup_AssigneeGroupId" FOREIGN KEY ("AssigneeGroupId") REFERENCES "UserGroup" ("Id");

ALTER TABLE "IssueRelation" ADD CONSTRAINT "FK_IssueRelation_Asset_AssetId" FOREIGN KEY ("AssetId") REFERENCES "Asset" ("Id");

ALTER TABLE "IssueRelation" ADD CONSTRAINT "FK_IssueRelation_AttributeDefinition_AttributeId" FOREIGN KEY ("AttributeId") REFERENCES "AttributeDefinition" ("Id");

ALTER TABLE "IssueRelation" ADD CONSTRAINT "FK_IssueRelation_ConfigurationItem_ConfigurationItemId" FOREIGN KEY ("ConfigurationItemId") REFERENCES "ConfigurationItem" ("Id");

ALTER TABLE "IssueRelation" ADD CONSTRAINT "FK_IssueRelation_Contact_ContactId" FOREIGN KEY ("ContactId") REFERENCES "Contact" ("Id");

ALTER TABLE "IssueRelation" ADD CONSTRAINT "FK_IssueRelation_CostCenter_CostCenterId" FOREIGN KEY ("CostCenterId") REFERENCES "CostCenter" ("Id");

ALTER TABLE "IssueRelation" ADD CONSTRAINT "FK_IssueRelation_Document_DocumentId" FOREIGN KEY ("DocumentId") REFERENCES "Document" ("Id");

ALTER TABLE "IssueRelation" ADD CONSTRAINT "FK_IssueRelation_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueRelation" ADD CONSTRAINT "FK_IssueRelation_FileResource_FileAttachmentId" FOREIGN KEY ("FileAttachmentId") REFERENCES "FileResource" ("Id");

ALTER TABLE "IssueRelation" ADD CONSTRAINT "FK_IssueRelation_IssueRelationContext_IssueRelationContextId" FOREIGN KEY ("IssueRelationContextId") REFERENCES "IssueRelationContext" ("Id");

ALTER TABLE "IssueRelation" ADD CONSTRAINT "FK_IssueRelation_Issue_IssueId" FOREIGN KEY ("IssueId") REFERENCES "Issue" ("Id");

ALTER TABLE "IssueRelation" ADD CONSTRAINT "FK_IssueRelation_Issue_ParentIssueId" FOREIGN KEY ("ParentIssueId") REFERENCES "Issue" ("Id");

ALTER TABLE "IssueRelation" ADD CONSTRAINT "FK_IssueRelation_KnowledgeBasePost_KnowledgeBasePostId" FOREIGN KEY ("KnowledgeBasePostId") REFERENCES "KnowledgeBasePost" ("Id");

ALTER TABLE "IssueRelation" ADD CONSTRAINT "FK_IssueRelation_Organization_OrganizationId" FOREIGN KEY ("OrganizationId") REFERENCES "Organization" ("Id");

ALTER TABLE "IssueRelation" ADD CONSTRAINT "FK_IssueRelation_Person_AbsentPersonId" FOREIGN KEY ("AbsentPersonId") REFERENCES "Person" ("Id");

ALTER TABLE "IssueRelation" ADD CONSTRAINT "FK_IssueRelation_Person_PersonId" FOREIGN KEY ("PersonId") REFERENCES "Person" ("Id");

ALTER TABLE "IssueRelation" ADD CONSTRAINT "FK_IssueRelation_Product_ProductId" FOREIGN KEY ("ProductId") REFERENCES "Product" ("Id");

ALTER TABLE "IssueRelation" ADD CONSTRAINT "FK_IssueRelation_Project_ProjectId" FOREIGN KEY ("ProjectId") REFERENCES "Project" ("Id");

ALTER TABLE "IssueRelation" ADD CONSTRAINT "FK_IssueRelation_Task_TaskId" FOREIGN KEY ("TaskId") REFERENCES "Task" ("Id");

ALTER TABLE "IssueRelation" ADD CONSTRAINT "FK_IssueRelation_WarehouseDocument_WarehouseDocumentId" FOREIGN KEY ("WarehouseDocumentId") REFERENCES "WarehouseDocument" ("Id");

ALTER TABLE "IssueRelation" ADD CONSTRAINT "FK_IssueRelation_LocationStructure_LocationStructureId" FOREIGN KEY ("LocationStructureId") REFERENCES "LocationStructure" ("Id");

ALTER TABLE "IssueRelation" ADD CONSTRAINT "FK_IssueRelation_OrganizationalStructure_OrganizationalStructu~" FOREIGN KEY ("OrganizationalStructureId") REFERENCES "OrganizationalStructure" ("Id");

ALTER TABLE "IssueRelationAttributeValue" ADD CONSTRAINT "FK_IssueRelationAttributeValue_AttributeDefinition_DefinitionId" FOREIGN KEY ("DefinitionId") REFERENCES "AttributeDefinition" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueRelationAttributeValue" ADD CONSTRAINT "FK_IssueRelationAttributeValue_DictionaryValue_DictionaryValue~" FOREIGN KEY ("DictionaryValueId") REFERENCES "DictionaryValue" ("Id");

ALTER TABLE "IssueRelationAttributeValue" ADD CONSTRAINT "FK_IssueRelationAttributeValue_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueRelationAttributeValue" ADD CONSTRAINT "FK_IssueRelationAttributeValue_IssueRelation_ParentId" FOREIGN KEY ("ParentId") REFERENCES "IssueRelation" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueWorkflowStageAction" ADD CONSTRAINT "FK_IssueWorkflowStageAction_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "IssueWorkflowStageAction" ADD CONSTRAINT "FK_IssueWorkflowStageAction_Issue_IssueId" FOREIGN KEY ("IssueId") REFERENCES "Issue" ("Id");

ALTER TABLE "IssueWorkflowStageAction" ADD CONSTRAINT "FK_IssueWorkflowStageAction_Person_ProcessedByPersonId" FOREIGN KEY ("ProcessedByPersonId") REFERENCES "Person" ("Id");

ALTER TABLE "IssueWorkflowStageAction" ADD CONSTRAINT "FK_IssueWorkflowStageAction_Person_ToBeProcessById" FOREIGN KEY ("ToBeProcessById") REFERENCES "Person" ("Id");

ALTER TABLE "IssueWorkflowStageAction" ADD CONSTRAINT "FK_IssueWorkflowStageAction_UserIdentity_CreatedByUserId" FOREIGN KEY ("CreatedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "IssueWorkflowStageAction" ADD CONSTRAINT "FK_IssueWorkflowStageAction_UserIdentity_RemovedByUserId" FOREIGN KEY ("RemovedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "IssueWorkflowStageAction" ADD CONSTRAINT "FK_IssueWorkflowStageAction_UserIdentity_UpdatedByUserId" FOREIGN KEY ("UpdatedByUserId") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "IssueWorkflowStageAction" ADD CONSTRAINT "FK_IssueWorkflowStageAction_WorkflowStageAction_WorkflowStageA~" FOREIGN KEY ("WorkflowStageActionId") REFERENCES "WorkflowStageAction" ("Id");

ALTER TABLE "IssueWorkflowStageAction" ADD CONSTRAINT "FK_IssueWorkflowStageAction_WorkflowStage_WorkflowStageId" FOREIGN KEY ("WorkflowStageId") REFERENCES "WorkflowStage" ("Id");

ALTER TABLE "IssueWorkflowStageAction" ADD CONSTRAINT "FK_IssueWorkflowStageAction_UserGroup_ToBeProcessByAnyMemberOf~" FOREIGN KEY ("ToBeProcessByAnyMemberOfUserGroupId") REFERENCES "UserGroup" ("Id");

ALTER TABLE "LicenseInventory" ADD CONSTRAINT "FK_LicenseInventory_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "LicenseInventory" ADD CONSTRAINT "FK_LicenseInventory_LicenseType_LicenseTypeId" FOREIGN KEY ("LicenseTypeId") REFERENCES "LicenseType" ("Id");

ALTER TABLE "LicenseInventory" ADD CONSTRAINT "FK_LicenseInventory_Organization_DistributorOrganizationId" FOREIGN KEY ("DistributorOrganizationId") REFERENCES "Organization" ("Id");

ALTER TABLE "LicenseInventory" ADD CONSTRAINT "FK_LicenseInventory_Organization_OrganizationId" FOREIGN KEY ("OrganizationId") REFERENCES "Organization" ("Id");

ALTER TABLE "LicenseInventory" ADD CONSTRAINT "FK_LicenseInventory_SoftwareProduct_SoftwareProductId" FOREIGN KEY ("SoftwareProductId") REFERENCES "SoftwareProduct" ("Id");

ALTER TABLE "LicenseInventory" ADD CONSTRAINT "FK_LicenseInventory_LocationStructure_LocationStructureId" FOREIGN KEY ("LocationStructureId") REFERENCES "LocationStructure" ("Id");

ALTER TABLE "LicenseInventory" ADD CONSTRAINT "FK_LicenseInventory_OrganizationalStructure_OrganizationalStru~" FOREIGN KEY ("OrganizationalStructureId") REFERENCES "OrganizationalStructure" ("Id");

ALTER TABLE "LicenseInventoryKey" ADD CONSTRAINT "FK_LicenseInventoryKey_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "LicenseInventoryKey" ADD CONSTRAINT "FK_LicenseInventoryKey_LicenseInventory_LicenseInventoryId" FOREIGN KEY ("LicenseInventoryId") REFERENCES "LicenseInventory" ("Id") ON DELETE CASCADE;

ALTER TABLE "LocationStructure" ADD CONSTRAINT "FK_LocationStructure_ConfigurationGroup_AgentConfigurationGrou~" FOREIGN KEY ("AgentConfigurationGroupId") REFERENCES "ConfigurationGroup" ("Id");

ALTER TABLE "LocationStructure" ADD CONSTRAINT "FK_LocationStructure_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE RESTRICT;

ALTER TABLE "LocationStructure" ADD CONSTRAINT "FK_LocationStructure_LocationStructureType_LocationStructureTy~" FOREIGN KEY ("LocationStructureTypeId") REFERENCES "LocationStructureType" ("Id") ON DELETE RESTRICT;

ALTER TABLE "LocationStructure" ADD CONSTRAINT "FK_LocationStructure_LocationStructure_ParentId" FOREIGN KEY ("ParentId") REFERENCES "LocationStructure" ("Id");

ALTER TABLE "LocationStructure" ADD CONSTRAINT "FK_LocationStructure_Organization_OrganizationId" FOREIGN KEY ("OrganizationId") REFERENCES "Organization" ("Id") ON DELETE RESTRICT;

ALTER TABLE "LocationStructure" ADD CONSTRAINT "FK_LocationStructure_Person_ManagedById" FOREIGN KEY ("ManagedById") REFERENCES "Person" ("Id");

ALTER TABLE "LocationStructure" ADD CONSTRAINT "FK_LocationStructure_UserIdentity_RemovedById" FOREIGN KEY ("RemovedById") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "LocationStructure" ADD CONSTRAINT "FK_LocationStructure_UserGroup_ManagedByUserGroupId" FOREIGN KEY ("ManagedByUserGroupId") REFERENCES "UserGroup" ("Id");

ALTER TABLE "LocationStructureAttributeValue" ADD CONSTRAINT "FK_LocationStructureAttributeValue_AttributeDefinition_Definit~" FOREIGN KEY ("DefinitionId") REFERENCES "AttributeDefinition" ("Id") ON DELETE CASCADE;

ALTER TABLE "LocationStructureAttributeValue" ADD CONSTRAINT "FK_LocationStructureAttributeValue_DictionaryValue_DictionaryV~" FOREIGN KEY ("DictionaryValueId") REFERENCES "DictionaryValue" ("Id");

ALTER TABLE "LocationStructureAttributeValue" ADD CONSTRAINT "FK_LocationStructureAttributeValue_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "LocationStructureAttributeValue" ADD CONSTRAINT "FK_LocationStructureAttributeValue_LocationStructure_ParentId" FOREIGN KEY ("ParentId") REFERENCES "LocationStructure" ("Id") ON DELETE CASCADE;

ALTER TABLE "PhysicalInventoryRelation" ADD CONSTRAINT "FK_PhysicalInventoryRelation_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "PhysicalInventoryRelation" ADD CONSTRAINT "FK_PhysicalInventoryRelation_LocationStructure_LocationStructu~" FOREIGN KEY ("LocationStructureId") REFERENCES "LocationStructure" ("Id");

ALTER TABLE "PhysicalInventoryRelation" ADD CONSTRAINT "FK_PhysicalInventoryRelation_PhysicalInventory_PhysicalInvento~" FOREIGN KEY ("PhysicalInventoryId") REFERENCES "PhysicalInventory" ("Id") ON DELETE CASCADE;

ALTER TABLE "PhysicalInventorySheetHeader" ADD CONSTRAINT "FK_PhysicalInventorySheetHeader_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "PhysicalInventorySheetHeader" ADD CONSTRAINT "FK_PhysicalInventorySheetHeader_LocationStructure_LocationStru~" FOREIGN KEY ("LocationStructureId") REFERENCES "LocationStructure" ("Id") ON DELETE CASCADE;

ALTER TABLE "PhysicalInventorySheetHeader" ADD CONSTRAINT "FK_PhysicalInventorySheetHeader_Person_WorkerId" FOREIGN KEY ("WorkerId") REFERENCES "Person" ("Id");

ALTER TABLE "PhysicalInventorySheetHeader" ADD CONSTRAINT "FK_PhysicalInventorySheetHeader_PhysicalInventoryTeamDefinitio~" FOREIGN KEY ("PhysicalInventoryTeamDefinitionId") REFERENCES "PhysicalInventoryTeamDefinition" ("Id");

ALTER TABLE "PhysicalInventorySheetHeader" ADD CONSTRAINT "FK_PhysicalInventorySheetHeader_PhysicalInventory_PhysicalInve~" FOREIGN KEY ("PhysicalInventoryId") REFERENCES "PhysicalInventory" ("Id") ON DELETE CASCADE;

ALTER TABLE "PhysicalInventorySheetItem" ADD CONSTRAINT "FK_PhysicalInventorySheetItem_AssetCIType_AssetTypeId" FOREIGN KEY ("AssetTypeId") REFERENCES "AssetCIType" ("Id");

ALTER TABLE "PhysicalInventorySheetItem" ADD CONSTRAINT "FK_PhysicalInventorySheetItem_Asset_AssetId" FOREIGN KEY ("AssetId") REFERENCES "Asset" ("Id");

ALTER TABLE "PhysicalInventorySheetItem" ADD CONSTRAINT "FK_PhysicalInventorySheetItem_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "PhysicalInventorySheetItem" ADD CONSTRAINT "FK_PhysicalInventorySheetItem_LocationStructure_AssetLocationS~" FOREIGN KEY ("AssetLocationStructureId") REFERENCES "LocationStructure" ("Id");

ALTER TABLE "PhysicalInventorySheetItem" ADD CONSTRAINT "FK_PhysicalInventorySheetItem_PhysicalInventorySheetHeader_Phy~" FOREIGN KEY ("PhysicalInventorySheetHeaderId") REFERENCES "PhysicalInventorySheetHeader" ("Id") ON DELETE CASCADE;

ALTER TABLE "OrganizationalStructure" ADD CONSTRAINT "FK_OrganizationalStructure_ConfigurationGroup_AgentConfigurati~" FOREIGN KEY ("AgentConfigurationGroupId") REFERENCES "ConfigurationGroup" ("Id");

ALTER TABLE "OrganizationalStructure" ADD CONSTRAINT "FK_OrganizationalStructure_DomainController_DomainControllerId" FOREIGN KEY ("DomainControllerId") REFERENCES "DomainController" ("Id");

ALTER TABLE "OrganizationalStructure" ADD CONSTRAINT "FK_OrganizationalStructure_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE RESTRICT;

ALTER TABLE "OrganizationalStructure" ADD CONSTRAINT "FK_OrganizationalStructure_Organization_OrganizationId" FOREIGN KEY ("OrganizationId") REFERENCES "Organization" ("Id") ON DELETE RESTRICT;

ALTER TABLE "OrganizationalStructure" ADD CONSTRAINT "FK_OrganizationalStructure_OrganizationalStructure_ParentId" FOREIGN KEY ("ParentId") REFERENCES "OrganizationalStructure" ("Id");

ALTER TABLE "OrganizationalStructure" ADD CONSTRAINT "FK_OrganizationalStructure_Person_ManagedById" FOREIGN KEY ("ManagedById") REFERENCES "Person" ("Id");

ALTER TABLE "OrganizationalStructure" ADD CONSTRAINT "FK_OrganizationalStructure_UserIdentity_RemovedById" FOREIGN KEY ("RemovedById") REFERENCES "UserIdentity" ("Id");

ALTER TABLE "OrganizationalStructure" ADD CONSTRAINT "FK_OrganizationalStructure_UserGroup_ManagedByUserGroupId" FOREIGN KEY ("ManagedByUserGroupId") REFERENCES "UserGroup" ("Id");

ALTER TABLE "UserGroup" ADD CONSTRAINT "FK_UserGroup_DomainController_DomainControllerId" FOREIGN KEY ("DomainControllerId") REFERENCES "DomainController" ("Id");

ALTER TABLE "UserGroup" ADD CONSTRAINT "FK_UserGroup_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "UserGroup" ADD CONSTRAINT "FK_UserGroup_OrganizationalStructure_OrganizationalStructureId" FOREIGN KEY ("OrganizationalStructureId") REFERENCES "OrganizationalStructure" ("Id");

ALTER TABLE "UserGroup" ADD CONSTRAINT "FK_UserGroup_Person_ManagedByPersonId" FOREIGN KEY ("ManagedByPersonId") REFERENCES "Person" ("Id");

ALTER TABLE "UserGroup" ADD CONSTRAINT "FK_UserGroup_Role_DefaultRoleId" FOREIGN KEY ("DefaultRoleId") REFERENCES "Role" ("Id");

ALTER TABLE "UserGroup" ADD CONSTRAINT "FK_UserGroup_UserGroup_ManagedByUserGroupId" FOREIGN KEY ("ManagedByUserGroupId") REFERENCES "UserGroup" ("Id");

ALTER TABLE "OrganizationalStructureRelation" ADD CONSTRAINT "FK_OrganizationalStructureRelation_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "OrganizationalStructureRelation" ADD CONSTRAINT "FK_OrganizationalStructureRelation_OrganizationalStructureRela~" FOREIGN KEY ("OrganizationalStructureRelationContextId") REFERENCES "OrganizationalStructureRelationContext" ("Id");

ALTER TABLE "OrganizationalStructureRelation" ADD CONSTRAINT "FK_OrganizationalStructureRelation_OrganizationalStructure_Org~" FOREIGN KEY ("OrganizationalStructureId") REFERENCES "OrganizationalStructure" ("Id");

ALTER TABLE "OrganizationalStructureRelation" ADD CONSTRAINT "FK_OrganizationalStructureRelation_UserGroup_UserGroupId" FOREIGN KEY ("UserGroupId") REFERENCES "UserGroup" ("Id");

ALTER TABLE "OrganizationPerson" ADD CONSTRAINT "FK_OrganizationPerson_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "OrganizationPerson" ADD CONSTRAINT "FK_OrganizationPerson_LocationStructure_LocationStructureId" FOREIGN KEY ("LocationStructureId") REFERENCES "LocationStructure" ("Id");

ALTER TABLE "OrganizationPerson" ADD CONSTRAINT "FK_OrganizationPerson_Organization_OrganizationId" FOREIGN KEY ("OrganizationId") REFERENCES "Organization" ("Id");

ALTER TABLE "OrganizationPerson" ADD CONSTRAINT "FK_OrganizationPerson_OrganizationalStructure_OrganizationalSt~" FOREIGN KEY ("OrganizationalStructureId") REFERENCES "OrganizationalStructure" ("Id");

ALTER TABLE "OrganizationPerson" ADD CONSTRAINT "FK_OrganizationPerson_Person_ManagerId" FOREIGN KEY ("ManagerId") REFERENCES "Person" ("Id");

ALTER TABLE "OrganizationPerson" ADD CONSTRAINT "FK_OrganizationPerson_Person_PersonId" FOREIGN KEY ("PersonId") REFERENCES "Person" ("Id");

ALTER TABLE "OrganizationPerson" ADD CONSTRAINT "FK_OrganizationPerson_UserGroup_ManagerGroupId" FOREIGN KEY ("ManagerGroupId") REFERENCES "UserGroup" ("Id");

ALTER TABLE "UserGroupMember" ADD CONSTRAINT "FK_UserGroupMember_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "UserGroupMember" ADD CONSTRAINT "FK_UserGroupMember_Person_PersonId" FOREIGN KEY ("PersonId") REFERENCES "Person" ("Id") ON DELETE CASCADE;

ALTER TABLE "UserGroupMember" ADD CONSTRAINT "FK_UserGroupMember_UserGroup_UserGroupId" FOREIGN KEY ("UserGroupId") REFERENCES "UserGroup" ("Id") ON DELETE CASCADE;

ALTER TABLE "RuleActionRelation" ADD CONSTRAINT "FK_RuleActionRelation_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "RuleActionRelation" ADD CONSTRAINT "FK_RuleActionRelation_RuleActionDefinition_ActionId" FOREIGN KEY ("ActionId") REFERENCES "RuleActionDefinition" ("Id") ON DELETE CASCADE;

ALTER TABLE "RuleActionRelation" ADD CONSTRAINT "FK_RuleActionRelation_RuleDefinition_RuleId" FOREIGN KEY ("RuleId") REFERENCES "RuleDefinition" ("Id") ON DELETE CASCADE;

ALTER TABLE "RuleConditionActionRelation" ADD CONSTRAINT "FK_RuleConditionActionRelation_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "RuleConditionActionRelation" ADD CONSTRAINT "FK_RuleConditionActionRelation_RuleActionDefinition_ActionId" FOREIGN KEY ("ActionId") REFERENCES "RuleActionDefinition" ("Id") ON DELETE CASCADE;

ALTER TABLE "RuleConditionActionRelation" ADD CONSTRAINT "FK_RuleConditionActionRelation_RuleConditionDefinition_Conditi~" FOREIGN KEY ("ConditionId") REFERENCES "RuleConditionDefinition" ("Id") ON DELETE CASCADE;

ALTER TABLE "RuleConditionDefinition" ADD CONSTRAINT "FK_RuleConditionDefinition_AttributeDefinition_LeftOperandAttr~" FOREIGN KEY ("LeftOperandAttributeId") REFERENCES "AttributeDefinition" ("Id");

ALTER TABLE "RuleConditionDefinition" ADD CONSTRAINT "FK_RuleConditionDefinition_ContinueWithCheckIfFalse" FOREIGN KEY ("ContinueWithCheckIfFalse") REFERENCES "RuleConditionDefinition" ("Id");

ALTER TABLE "RuleConditionDefinition" ADD CONSTRAINT "FK_RuleConditionDefinition_ContinueWithCheckIfTrue" FOREIGN KEY ("ContinueWithCheckIfTrue") REFERENCES "RuleConditionDefinition" ("Id");

ALTER TABLE "RuleConditionDefinition" ADD CONSTRAINT "FK_RuleConditionDefinition_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "RuleConditionDefinition" ADD CONSTRAINT "FK_RuleConditionDefinition_RuleConditionDefinition_ParentCondi~" FOREIGN KEY ("ParentConditionId") REFERENCES "RuleConditionDefinition" ("Id");

ALTER TABLE "RuleConditionDefinition" ADD CONSTRAINT "FK_RuleConditionDefinition_RuleDefinition_RuleId" FOREIGN KEY ("RuleId") REFERENCES "RuleDefinition" ("Id");

ALTER TABLE "RuleDefinition" ADD CONSTRAINT "FK_RuleDefinition_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "RuleDefinition" ADD CONSTRAINT "FK_RuleDefinition_RuleConditionDefinition_StartingConditionId" FOREIGN KEY ("StartingConditionId") REFERENCES "RuleConditionDefinition" ("Id");

ALTER TABLE "RuleDefinition" ADD CONSTRAINT "FK_RuleDefinition_TaskSchedulerDefinition_ScheduleId" FOREIGN KEY ("ScheduleId") REFERENCES "TaskSchedulerDefinition" ("Id");

ALTER TABLE "RuleEventRelation" ADD CONSTRAINT "FK_RuleEventRelation_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "RuleEventRelation" ADD CONSTRAINT "FK_RuleEventRelation_EventDefinition_EventId" FOREIGN KEY ("EventId") REFERENCES "EventDefinition" ("Id") ON DELETE CASCADE;

ALTER TABLE "RuleEventRelation" ADD CONSTRAINT "FK_RuleEventRelation_RuleDefinition_RuleId" FOREIGN KEY ("RuleId") REFERENCES "RuleDefinition" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScheduledRuleQueue" ADD CONSTRAINT "FK_ScheduledRuleQueue_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScheduledRuleQueue" ADD CONSTRAINT "FK_ScheduledRuleQueue_RuleDefinition_RuleId" FOREIGN KEY ("RuleId") REFERENCES "RuleDefinition" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScanARP" ADD CONSTRAINT "FK_ScanARP_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScanARP" ADD CONSTRAINT "FK_ScanARP_UniqueARP_UniqueARPId" FOREIGN KEY ("UniqueARPId") REFERENCES "UniqueARP" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScanARP" ADD CONSTRAINT "FK_ScanARP_ScanSoftware_ScanSoftwareId" FOREIGN KEY ("ScanSoftwareId") REFERENCES "ScanSoftware" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScanFile" ADD CONSTRAINT "FK_ScanFile_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScanFile" ADD CONSTRAINT "FK_ScanFile_UniqueFile_UniqueFileEFId" FOREIGN KEY ("UniqueFileEFId") REFERENCES "UniqueFile" ("Id");

ALTER TABLE "ScanFile" ADD CONSTRAINT "FK_ScanFile_ScanFileDetail_ScanFileDetailEFId" FOREIGN KEY ("ScanFileDetailEFId") REFERENCES "ScanFileDetail" ("Id");

ALTER TABLE "ScanFileDetail" ADD CONSTRAINT "FK_ScanFileDetail_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScanFileDetail" ADD CONSTRAINT "FK_ScanFileDetail_ScanFile_ScanFileId" FOREIGN KEY ("ScanFileId") REFERENCES "ScanFile" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScanFileDetail" ADD CONSTRAINT "FK_ScanFileDetail_UniqueFile_UniqueFileId" FOREIGN KEY ("UniqueFileId") REFERENCES "UniqueFile" ("Id");

ALTER TABLE "ScanFileDetail" ADD CONSTRAINT "FK_ScanFileDetail_UniquePath_UniquePathId" FOREIGN KEY ("UniquePathId") REFERENCES "UniquePath" ("Id");

ALTER TABLE "ScanSoftware" ADD CONSTRAINT "FK_ScanSoftware_Agent_AgentId" FOREIGN KEY ("AgentId") REFERENCES "Agent" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScanSoftware" ADD CONSTRAINT "FK_ScanSoftware_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScanSoftware" ADD CONSTRAINT "FK_ScanSoftware_ScanFileDetail_ScanFileDetailEFId" FOREIGN KEY ("ScanFileDetailEFId") REFERENCES "ScanFileDetail" ("Id");

ALTER TABLE "ScanSoftware" ADD CONSTRAINT "FK_ScanSoftware_ScanFile_ScanFileId" FOREIGN KEY ("ScanFileId") REFERENCES "ScanFile" ("Id");

ALTER TABLE "ScanSoftware" ADD CONSTRAINT "FK_ScanSoftware_UniqueFile_UniqueFileEFId" FOREIGN KEY ("UniqueFileEFId") REFERENCES "UniqueFile" ("Id");

ALTER TABLE "ScanMobileDeviceApp" ADD CONSTRAINT "FK_ScanMobileDeviceApp_DralaDex_DralaDexId" FOREIGN KEY ("DralaDexId") REFERENCES "DralaDex" ("Id") ON DELETE CASCADE;

ALTER TABLE "ScanMobileDeviceApp" ADD CONSTRAINT "FK_ScanMobileDeviceApp_ScanSoftware_ScanSoftwareId" FOREIGN KEY ("ScanSoftwareId") REFERENCES "ScanSoftware" ("Id");

ALTER TABLE "ScanMobileDeviceApp" ADD CONSTRAINT "FK_ScanMobileDeviceApp_UniqueMobileDeviceApp_UniqueMobileDevic~" FOREIGN KEY ("UniqueMobileDeviceAppId") REFERENCES "UniqueMobileDeviceApp" ("Id") ON DELETE CASCADE;

DROP VIEW IF EXISTS asset_device_view;
CREATE OR REPLACE VIEW asset_device_view AS
SELECT 
    ad."asset_device_id" AS "DeviceID",
    ad."amb_id" AS "AmbID",
    ad."debug_device_net_id" AS "DeviceNetId",
    ad."name" AS "DeviceName",
    ad."oem_serial_number" AS "DeviceSerialNumber",
    ad."firmware_version" AS "DeviceFirmwareVersion",
    ad."serial_number" AS "DevicePelbefenSerialNumber",
    ad."debug_last_seen" AS "DeviceDebugLastSeen",
    ad."cht_code" AS "DeviceCht",
    ad."debug_last_port" AS "DeviceDebugLastPort",
    ad."does_verbose_logging" AS "DoesVerboseLogging",
    adh."asset_device_id" AS "HubID",
    adh."name" AS "HubName",
    adh."do_download_from_upload" AS "HubDoBackupDownload",
    ac."asset_device_id" AS "ConsoleID",
    act."type_name" AS "ConsoleType",
    ac."name" AS "ConsoleName",
    ac."serial_number" AS "ConsoleSerialNumber",
    ac."version_pelbefen_os" AS "ConsolePelbefenOSVersion",
    ac."version_laserbos" AS "ConsoleLaserBOSVersion",
    ac."cht" AS "ConsoleCHT",
    ac."address" AS "ConsoleLocation",
    ac."first_sale_date" AS "ConsoleFirstSaleDate",
    ac."debug_last_poll" AS "ConsoleDebugLastPoll",
    ac."debug_last_seen" AS "ConsoleDebugLastSeen",
    ac."address_city" AS "ConsoleCity",
    ac."address_country" AS "ConsoleCountry",
    ac."customer_name" AS "ConsoleCustomerName",
    ac."is_expected_to_be_online" AS "IsExpectedToBeOnline",
    ac."tags" AS "ConsoleTags",
    ac."asset_console_id" AS "ConsoleDBID",
    adl."asset_device_id" AS "LaserID",
    adl."name" AS "LaserName",
    adl."serial_number" AS "LaserSerialNumber",
    adl."version_firmware" AS "LaserFirmwareVersion",
    adl."version_software" AS "LaserSoftwareVersion",
    adl."version_hardware" AS "LaserHardwareVersion",
    adl."debug_last_status" AS "DebugLastStatus",
    adl."head_serial_number" AS "LaserHeadSerialNumber",
    adl."head_version_firmware" AS "LaserHeadFirmwareVersion",
    adl."head_version_hardware" AS "LaserHeadHardwareVersion",
    al."asset_laserbos_connection_id" AS "LaserLBHId",
    al."ip_address_settings" AS "LaserIPSettings",
    al."has_ntp" AS "HasNTP"
FROM "asset_device" ad
LEFT JOIN "asset_device_assignment" ada_hub 
    ON ad."asset_device_id" = ada_hub."asset_device_id_child" 
    AND ada_hub."asset_device_id_child_type" = 'hub'
LEFT JOIN "asset_device" adh 
    ON ada_hub."asset_device_id_parent" = adh."asset_device_id" 
    AND ada_hub."asset_device_id_parent_type" = 'console'
LEFT JOIN "asset_device_assignment" ada_cons 
    ON ad."asset_device_id" = ada_cons."asset_device_id_child" 
    AND ada_cons."asset_device_id_child_type" = 'console'
LEFT JOIN "asset_device" ac 
    ON ada_cons."asset_device_id_parent" = ac."asset_device_id" 
    AND ada_cons."asset_device_id_parent_type" = 'cart'
LEFT JOIN "asset_laserbos_connection" al ON ad."amb_id" = al."client_id"
LEFT JOIN "asset_device_assignment" ada_laser 
    ON ad."asset_device_id" = ada_laser."asset_device_id_child" 
    AND ada_laser."asset_device_id_child_type" = 'laser'
LEFT JOIN "asset_device" adl 
    ON ada_laser."asset_device_id_parent" = adl."asset_device_id" 
    AND ada_laser."asset_device_id_parent_type" = 'console'
LEFT JOIN "asset_console_type" act ON ac."asset_console_type_id" = act."asset_console_type_id";

