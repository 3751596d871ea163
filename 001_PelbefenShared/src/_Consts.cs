/*
 * Declares shared enumerations, two classes of string constants and a set of small interfaces used
 * across the Pelbefen.Shared namespace. The enums name statuses, types, events and options; the
 * interfaces describe contracts for hosted services, change notifications and UI commands. Nothing
 * here holds runtime state or logic: behaviour lives in whatever implements the interfaces or
 * reads the values. Most enums fix their numeric values explicitly, but several rely on implicit
 * numbering from 0 in declaration order, so for those the position of each member is part of its
 * value.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Pelbefen.Shared.Common;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Shared
{
    /// <summary>
    /// Values are explicit from 0 to 2, so the numbers stay stable if members are reordered in
    /// source.
    /// </summary>
    public enum AgentTaskScheduledStatus
    {
        Scheduled = 0,
        Queued = 1,
        Finished = 2,
    }

    /// <summary>
    /// Count starts at 0, so default(AggregateFunctionType) is Count, not None; a field left unset
    /// therefore reads as Count unless it is set to None.
    /// </summary>
    public enum AggregateFunctionType
    {
        /// <summary>
        /// None is the only negative member; code that checks for an unset aggregate must compare
        /// with None explicitly rather than with zero.
        /// </summary>
        None = -1,
        Count = 0,
        Sum = 1,
        Avg = 2,
        Min = 3,
        Max = 4,
    }    

    /// <summary>
    /// Three explicit values, 0 to 2, for the assignee role kinds on an asset.
    /// </summary>
    public enum AssestAssigneePersonType
    {
        ManagedBy = 0,

        UsedBy = 1,

        /// <summary>
        /// ManagedByUsedBy is its own value 2 and not a bit combination of 0 and 1, so it cannot be
        /// tested with HasFlag against the other two members.
        /// </summary>
        ManagedByUsedBy = 2,

    }

    /// <summary>
    /// None takes 0, so a zero or default value means no attachment kind was chosen.
    /// </summary>
    public enum AssetAttachmentType
    {
        None = 0,
        AssetAttachments = 1,
        LastGeneratedProtocol = 2,
        ReportDefinition = 3,
    }

    /// <summary>
    /// AssetAndConfigurationItem is the separate value 2, not a flag sum of Asset and
    /// ConfigurationItem.
    /// </summary>
    public enum AssetCIType
    {
        Asset = 0,
        ConfigurationItem = 1,
        AssetAndConfigurationItem = 2,        
    }

    /// <summary>
    /// Only one member exists, with value 0, so any other integer cast to this type has no name.
    /// </summary>
    public enum AssetRelationType
    {
        OrganizationToAssetRelation = 0,
    }


    /// <summary>
    /// Explicit values 0 to 2, which are separate from ItemChangeType further down even though the
    /// member names match.
    /// </summary>
    public enum AttributeChangeType
    {
        Create = 0,

        Update = 1,

        Delete = 2,
    }

    /// <summary>
    /// Values run from 0 to 24 without a gap; a new control type needs the next unused number,
    /// since reusing a value would make two names share it.
    /// </summary>
    public enum AttributeControlType
    {
        SingleLineText = 0,

        MultiLineText = 1,

        Date = 2,

        Time = 3,

        DateTime = 4,

        /// <summary>
        /// None sits at 5, not 0, so default(AttributeControlType) is SingleLineText; an unset
        /// value reads as a single-line text control.
        /// </summary>
        None = 5,

        SingleSelect = 6,
        MultiSelect = 7,
        RadioButtonGroup = 8,
        CheckBoxGroup = 9,

        Label = 10,

        // Control types the seeders store (018 Common/Models/DataSeeding).
        Upload = 11,
        Custom = 12,
        CustomView = 13,
        LocationStructure = 14,
        Grid = 15,
        Image = 16,
        /// <summary>
        /// COLOR is upper case, unlike its neighbours; Enum.Parse and ToString use that exact
        /// spelling unless the ignore-case overload is used.
        /// </summary>
        COLOR = 17,
        TimerTextBox = 18,
        SubForm = 19,
        CompanyList = 20,
        Common = 21,
        DatagridCheckbox = 22,
        TextLink = 23,
        OrganizationContractsSLA = 24,
    }

    /// <summary>
    /// Values run from 0 to 18 without a gap, so Bit (0) is the default for an unset data type.
    /// </summary>
    public enum AttributeDataType
    {
        Bit = 0,

        DateTime = 1,

        Numeric = 2,

        String = 3,

        DictionaryReference = 4,

        DictionaryValue = 5,

        Reference = 6,

        Descriptive = 7,

        FormPlaceholderCIRelationType = 8,

        FormPlaceholderCITypeAndRelationType = 9,

        FormPlaceholderCIAndRelationType = 10,

        Decimal = 11,

        FormattedTextValue = 12,

        CIRelationMapper = 13,

        Json = 14,

        // Data types the seeders store (018 Common/Models/DataSeeding).
        List = 15,

        /// <summary>
        /// Array, List and LOB take 15 to 17, after the earlier members, so existing values from 0
        /// to 14 keep their numbers.
        /// </summary>
        Array = 16,

        LOB = 17,

        Image = 18,
    }

    /// <summary>
    /// None is 0, so default means no automatic authentication; the other six members take 1 to 6.
    /// </summary>
    public enum AutomaticAuthenticationType
    {
        None = 0,
        ActiveDirectory = 1,
        ActiveDirectoryViaAgent = 2,
        GoogleWorkspace = 3,
        MicrosoftAccount = 4,
        Saml = 5,
        OpenIdConnect = 6
    }

    /// <summary>
    /// No member has an explicit value, so each gets its position from 0: AneksDoUmowy is 0 and
    /// ChangeOfValue is 10. Inserting or reordering a member shifts the number of every member
    /// after it.
    /// </summary>
    public enum CRUChangeReason
    {
        AneksDoUmowy,
        CesjaUmowy,
        Inne,
        KorektaDanych,
        OdstapienieOdUmowy,
        RozwiazanieUmowy,
        WygasniecieUmowy,
        WypowiedzenieUmowy,
        ZmianaDanychStronyUmowy,
        ZmianaWZakresieWlaczeniaJawnosciDanych,
        /// <summary>
        /// The trailing codes are comments only; the enum value here is 10 from its position, not a
        /// number taken from the code.
        /// </summary>
        ChangeOfValue, // TSU02
        ChangeOfDueDate, // TSU03
        ChangeOfDebtor, // TSU04
        ChangeOfLocation, // TSU05
        ChangeOfInstrumentCurrency, // TSU06
        ChangeOfRateLevelOrRateMargin, // TSU07
        ChangeOfParametricIndexesOrRateComponents, // TSU10
        ChangeOfConditionsPerformanceCommitment // TSU11
    }

    /// <summary>
    /// Values are implicit, Transfer being 0 and Terminate 9, so the order of members fixes their
    /// numbers.
    /// </summary>
    public enum CRUContractAction
    {
        Transfer, // Przekaż
        Publish, // Opublikuj
        Return, // Weź do edycji
        Withdraw, // Wycofaj
        Edit, // Edytuj
        UpdateContract, // Aktualizuj umowę
        History, // Historia
        ForcePublish, // Wymuś publikację
        Reopen,
        Terminate
    }

    /// <summary>
    /// Implicit values from 0: Art5ust1 is 0 and INNA is 4.
    /// </summary>
    public enum CRUContractDislocureType
    {
        Art5ust1,  // Art. 5 ust. 1 (można nie publikować)
        Art5ust2,  // Art. 5 ust. 2 (można nie publikować)
        Art5ust2a, // Art. 5 ust. 2a (można nie publikować)
        Art5ust2b, // Art. 5 ust. 2b (można nie publikować)
        INNA       // Inne tajemnice ustawowo chronione
    }

    /// <summary>
    /// Implicit values from 0, so Draft is both the first member and the default; Terminating ends
    /// up as 9.
    /// </summary>
    public enum CRUContractPelbefenStatus
    {
        Draft,
        Published,
        SubmittedForPublication, //Na liście Przekazanych
        WithdrawnFromPublication, //Na liście Wycofanych
        PublishedAndChanged, //Na liście Zmienionych

        TransferredForUpdate, //Na liście Przekazanych do aktualizacji
        Removed,
        System,
        Cancelled,
        Terminating,
    }

    /// <summary>
    /// The Display attributes give each member a label that can be read through reflection; the
    /// member names Count and Range, and their values 0 and 1, are unaffected by it.
    /// </summary>
    public enum CRUContractPeriodType
    {
        [Display(Name = "Liczba jednostek czasu")]
        Count,

        [Display(Name = "Zakres dat")]
        Range
    }

    /// <summary>
    /// Implicit values: Day 0, Month 1, Year 2.
    /// </summary>
    public enum CRUContractPeriodUnitType
    {
        Day,
        Month,
        Year
    }

    /// <summary>
    /// Active is 0 and the default; Inactive is 1.
    /// </summary>
    public enum CRUContractStatus
    {
        /// <summary>
        /// The Display name attached to Active is a separate label, so ToString still returns
        /// "Active"; only code that reads DisplayAttribute sees "Active2".
        /// </summary>
        [Display(Name = "Active2")]
        Active,
        /// <summary>
        /// Inactive carries no Display attribute, so a lookup of its display name finds none.
        /// </summary>
        Inactive
    }

    /// <summary>
    /// Implicit values: JSFP 0, NaturalPerson 1, Entrepreneur 2.
    /// </summary>
    public enum CRUTypeOfContractParty
    {
        JSFP,           //Jednostka Sektora Finansów Publicznych
        NaturalPerson,  //Osoba fizyczna
        Entrepreneur    //Przedsiębiorca
    }

    /// <summary>
    /// As const fields, these strings are copied into each assembly that references them when that
    /// assembly is built, so a changed value reaches such an assembly only after it is rebuilt.
    /// </summary>
    public static class CryptographyKey
    {
        public const string RESET_PASSWORD_PARAMS = "RESET_PASSWORD_KEY_PLACEHOLDER";
        public const string CN_PASSWORD_PARAMS = "CN_PASSWORD_KEY_PLACEHOLDER";
    }

    /// <summary>
    /// Undefined is -1, so default(ChartReportModule) is Issues (0) rather than Undefined; code
    /// that needs "no module" must set Undefined explicitly.
    /// </summary>
    public enum ChartReportModule
    {
        Undefined = -1,

        Issues = 0,

        AssetManagement = 1,

        Document = 2,

        MobileAgent = 3,

        CMDB = 4,
        
        DesktopAgents = 5,
    }

    /// <summary>
    /// Explicit values 0 to 5; Line is the default chart type.
    /// </summary>
    public enum ChartType
    {
        Line = 0,
        Column = 1,
        Bar = 2,
        Pie = 3,
        Counter = 4,
        Table = 5,
    }
    
    /// <summary>
    /// StartingCondition is 0 and so the default kind.
    /// </summary>
    public enum ConditionKind
    {
        StartingCondition = 0,
        DiagramCondition = 1,
    }

    public enum ConfigurationCategoryTemplateTag
    {
        AgentComputer = 0,
        AgentUser = 1,
    }

    /// <summary>
    /// Full is 0, so an unset inheritance type reads as Full.
    /// </summary>
    public enum ConfigurationInheritanceType
    {
        Full = 0,
        ConfigurationGroup = 1,
        Custom = 2,
    }

    /// <summary>
    /// Default is 0, with Grant and Revoke as 1 and 2.
    /// </summary>
    public enum ConfigurationOverrideType
    {
        Default = 0,
        Grant = 1,
        Revoke = 2,
    }

    /// <summary>
    /// Google is 0 and therefore the default credential type.
    /// </summary>
    public enum CredentialType
    {
        Google = 0,
        Microsoft = 1,
        Saml = 2,
        OpenIdConnect = 3,
    }

    /// <summary>
    /// Values are explicit and reach 99, but 16 and 52 have no member; casting either integer to
    /// this type gives an unnamed value whose ToString is just the number.
    /// </summary>
    public enum DataAccessLevelType
    {
        AssetWithLocationStructure = 0,

        AssetWithOrganizationalStructure = 1,

        AssetWithTypeDataAccessLevel = 2,

        ConfigurationItemWithOrganizationalStructureDataAccessLevel = 3,

        ConfigurationItemWithTypeDataAccessLevel = 4,

        IssueCategoryDataAccessLevel = 5,

        IssueWithAssigneeGroupDataAccessLevel = 6,

        IssueWithCategoryDataAccessLevel = 7,

        IssueWithCostCenterDataAccessLevel = 8,

        IssueWithOrganizationDataAccessLevel = 9,

        IssueWithAssigneeDataAccessLevel = 10,

        IssueWithReporterCompanyDataAccessLevel = 11,

        IssueWithReporterDepartmentDataAccessLevel = 12,

        IssueWithReporterLocationDataAccessLevel = 13,

        IssueWithSubordinateDataAccessLevel = 14,

        /// <summary>
        /// 15 is followed directly by 17 on the next member, which leaves 16 unnamed.
        /// </summary>
        IssueWithUserDataAccessLevel = 15,
        KnowledgeBaseDataAccessLevel = 17,
        ReportsDataAccessLevel = 18,
        UserGroupDataAccessLevel = 19,

        AssetWithSubordinate = 20,

        ConfigurationItemRelationWithSubordinateDataAccessLevel = 21,

        ConfigurationItemRelationWithTypeDataAccessLevel = 22,
        ConfigurationItemRelationWithUserDataAccessLevel = 23,

        IssueCommentTemplateDataAccessLevel = 24,
        DocumentWithSubordinateDataAccessLevel = 25,
        DocumentWithTypeDataAccessLevel = 26,
        DocumentWithUserDataAccessLevel = 27,
        DocumentTypeDataAccessLevel = 28,
        DocumentWithDepartmentDataAccessLevel = 29,
        DocumentWithOrganizationalUnitDataAccessLevel = 30,
        OrganizationTypeDataAccessLevel = 31,
        AssetWithUserDataAccessLevel = 32,
        AssetWithOrganizationDataAccessLevel = 33,
        AssetTypeDataAccessLevel = 34,
        ConfigurationItemTypeDataAccessLevel = 35,
        PrintoutDataAccessLevel = 36,
        DocumentMenuCustomActionDataAccessLevel = 37,
        IssueWithReporterOrganizationalUnitDataAccessLevel = 38,
        IssueWithReporterLocationStructureDataAccessLevel = 39,
        ConfigurationItemWithOrganizationDataAccessLevel = 40,
        PersonWithOrganizationDataAccessLevel = 41,

        ConfigurationItemRelationWithIssueDataAccessLevel = 42,

        ConfigurationItemRelationWithConfigurationItemConnectedToMeDataAccessLevel = 43,
        ContactDataAccessLevel = 44,
        DomainControllerDataAccessLevel = 45,
        NetworkDefinitionDataAccessLevel = 46,
        DatabaseConnectionDataAccessLevel = 47,
        WidgetDefinitionDataAccessLevel = 48,
        OrganizationWithTypeDataAccessLevel = 49,
        ServiceCatalogDataAccessLevel = 50,
        /// <summary>
        /// 51 is followed by 53 on the next member, which leaves 52 unnamed.
        /// </summary>
        AbsenceDataAccessLevel = 51,
        AbsenceTypeDataAccessLevel = 53,
        ProtocolDataAccessLevel = 54,
        IssueWithTypeDataAccessLevel = 55,
        IssueWithPriorityDataAccessLevel = 56,
        IssueWithStatusDataAccessLevel = 57,
        PersonWithOrganizationalUnitDataAccessLevel = 58,
        OrganizationalUnitDataAccessLevel = 59,
        AnnouncementDataAccessLevel = 60,
        AnnouncementWithAuthorOrganizationalUnitDataAccessLevel = 61,
        AnnouncementWithUserDataAccessLevel = 62,
        ReportWithAuthorOrganizationalUnitDataAccessLevel = 63,
        ReportWithUserDataAccessLevel = 64,
        UserGroupFromOrganizationalUnitDataAccessLevel = 65,
        WorkLogDataAccessLevel = 66,
        WorkLogWithAuthorUserGroupDataAccessLevel = 67,
        WorkLogWithAuthorOrganizationalUnitDataAccessLevel = 68,
        RuleDefinitionDataAccessLevel = 69,
        CRUContractWithDepartmentDataAccessLevel = 70,
        CRUContractWithOrganizationalUnitDataAccessLevel = 71,
        CRUContractWithLocationDataAccessLevel = 72,
        KnowledgeBasePostWithStatusDataAccessLevel = 73,
        KnowledgeBasePostWithUserDataAccessLevel = 74,
        LocationUnitDataAccessLevel = 75,
        DesktopAgentWithOrganizationalUnitDataAccessLevel = 76,
        IssueWithUserGroupMemberDataAccessLevel = 77,
        DesktopAgentsReporterOrgStructure = 78,
        WorkLogEntryAuthorGroupOrgStructure = 79,
        WorkLogEntryOrgStructureGroupOrgStructure = 80,

        // Levels DataAccessLevelMigratorDataSeeder (018) gives to module/business-object pairs.
        Empire_Asset_ByNetwork = 81,
        /// <summary>
        /// The members from 81 onward continue the numbering without a gap up to 99.
        /// </summary>
        Empire_Asset_ByAssetStatus = 82,
        Empire_Asset_ByAssetModel = 83,
        Empire_Asset_ByAssetPlace = 84,
        Empire_Asset_ByInfrastructureModel = 85,
        Empire_Asset_ByAssetType = 86,
        Empire_Asset_ByParentAssetPlace = 87,
        Empire_Asset_ByInfrastructureCategory = 88,
        Empire_Asset_ByVendor = 89,
        Empire_Company = 90,
        Empire_Order = 91,
        Empire_Network = 92,
        Empire_Person = 93,
        Empire_Responsibility = 94,
        HelpDesk_Request_ByRequestCategory = 95,
        HelpDesk_Request_ByPriority = 96,
        CMDB_Entity_Host_ByHost = 97,
        CMDB_Entity_Application_ByApplication = 98,
        CMDB_Entity_Service_ByService = 99,
    }

    /// <summary>
    /// MSSQL is 0, so an unset engine reads as MSSQL.
    /// </summary>
    public enum DatabaseConnectionEngine
    {
        MSSQL = 0,
        Oracle = 1,
    }

    /// <summary>
    /// Text is 0 and so the default value type.
    /// </summary>
    public enum DictionaryValueType
    {
        Text = 0,
        Numeric = 1,
    }

    /// <summary>
    /// Explicit values 0 to 7 for the relation kinds that end at a document.
    /// </summary>
    public enum DocumentRelationType
    {
        DocumentToDocumentRelation = 0,

        ParentDocumentToDocumentRelation = 1,

        AttachmentToDocumentRelation = 2,

        OrganizationToDocumentRelation = 3,

        CostCenterToDocumentRelation = 4,

        PersonToDocumentRelation = 5,

        SLADefinitionToDocumentRelation = 6,
        ContactToDocumentRelation = 7,
    }

    public enum DomainGroupType
    {
        SecurityGroup = 0,
        DistributionGroup = 1
    }

    /// <summary>
    /// Numbering starts at 1, so 0 and default(EJiraSynchronizeDataType) have no name; a zero value
    /// means no member was chosen.
    /// </summary>
    public enum EJiraSynchronizeDataType
    {
        Users = 1,
        Comments = 2,
        AssigneePersons = 3,
        Statuses = 4,
        Priorities = 5,
        AttachmentsFromJiraToPelbefen = 6,
        Projects = 7,
        InternalComments = 8,
    }

    /// <summary>
    /// Implicit values from 0: Draft is 0 and the default, Deleted is 7, and reordering would
    /// change them.
    /// </summary>
    public enum EKnowledgeBasePostStatus
    {
        Draft,
        Review,
        Approved,
        Scheduled,
        Published,
        Expired,
        Archived,
        Deleted
    }

    /// <summary>
    /// None is 0; each policy rule has its own value and they cannot be combined as flags.
    /// </summary>
    public enum EUserLoginPasswordPolicyValidation
    {
        None = 0,
        MinPasswordLength = 1,
        MaxPasswordLength = 2,
        MinUpperCase = 3,
        MinLowerCase = 4,
        MinNumeric = 5,
        MinSymbols = 6,
        MinLetters = 7,
        Popular = 8,
    }

    /// <summary>
    /// Values are explicit and run from 0 to 119 without a gap; a new event needs an unused number,
    /// because reusing one would make two names share a value.
    /// </summary>
    public enum EventType
    {
        RegisteredNewIcident = 0,

        ClosedIssue = 1,

        UpdatedIssueStatus = 2,

        UpdatedIssuePriority = 3,

        UpdatedIssueUrgency = 4,

        AssignedPersonToIssue = 5,

        UpdatedIssueImpact = 6,

        AddedCommnetToIssue = 7,

        ResumedIssue = 8,

        AssignedServiceCompanyToIssue = 9,

        AssignIssueObserver = 10,

        AssignedAssigneeGroupToIssue = 11,

        RegisteredNewTask = 12,

        IssueActionOnClick = 13,

        RegisterNewAsset = 14,

        ConfirmIssue = 15,

        AssignedAssigneeGroupAndAssigneePersonToIssue = 16,

        AssignedMeToIssue = 17,

        RegisteredNewWorklog = 18,

        RegisterNewAndroidAgent = 19,

        RegisteredNewRequest = 20,

        AssignManagedByToAsset = 21,

        AssignUsedByToAsset = 22,

        LiquidatedAsset = 23,

        RegisterNewDocument = 24,

        UpdateIssueCategory = 25,

        AssignMeAsIssueObserver = 26,

        AddIssueApproval = 27,

        ApproveIssue = 28,

        RejectIssue = 29,

        UpdateIssue = 30,

        StartNewWorklog = 31,

        StopWorkWorklog = 32,

        ActivateUserLogin = 33,

        DeactivateUserLogin = 34,

        RegisteredNewReservation = 35,

        AssignedOrganizationalStructureToAsset = 36,

        UpdatedAssetLocationStructure = 37,

        AssignedOrganizationalStructureToPerson = 38,

        AssignedLocationStructureToPerson = 39,

        AddedNewOrganizationalStructure = 40,

        UpdatedOrganizationalStructure = 41,

        RemovedOrganizationalStructure = 42,

        AddedNewLocationStructure = 43,

        UpdatedLocationStructure = 44,

        RemovedLocationStructure = 45,

        AddedNewPerson = 46,

        UpdatedPerson = 47,

        AddedNewLoginToPerson = 48,

        UpdatedPersonLogin = 49,

        AddedNewContactToPerson = 50,

        UpdatedPersonContact = 51,

        RemovedUsedByFromAsset = 52,

        CanceledIssueApproval = 53,

        UpdatedIssueReporter = 54,

        AssignedObserverGroupToIssue = 55,

        ReturnedAsset = 56,

        ArchivedAsset = 57,

        AddedNewConfigurationItem = 58,

        AddedNewCIRelation = 59,

        UpdatedDocument = 60,

        ChangedIssueType = 61,

        AddIssueWorkflowForm = 62,

        DocumentActionOnClick = 63,

        RegisteredNewProblem = 64,

        DeactivatePerson = 65,

        RegisteredNewIssue = 66,

        FilledIssueQuestionnaire = 67,

        UpdatedAssetInventoryNo = 68,

        UpdatedAssetState = 69,

        RestoredAsset = 70,

        AddedTaskToIssue = 71,

        GeneratedAssetsProtocol = 72,

        BeforeRegisteredNewIssue = 73,

        AssetActionOnClick = 74,

        AddedNewIssueWorkflowStageAction = 75,

        ProcessedIssueWorkflowStageAction = 76,

        MentioningPersonInIssueComment = 77,

        RemovedAsset = 78,

        RegisteredNewUserAccount = 79,

        UpdatedAssetName = 80,

        LiquidatedDesktopAgent = 81,

        AssetReceiptConfirmation = 82,

        KnowledgeBasePostRating = 83,

        AssignedContributorToKnowledgeBasePost = 84,

        AssignedReviewerToKnowledgeBasePost = 85,

        AssignedEditorToKnowledgeBasePost = 86,

        KnowledgeBasePostStatusUpdate = 87,

        KnowledgeBasePostLike = 88,

        KnowledgeBasePostDislike = 89,

        AddedNewKnowledgeBasePost = 90,

        AssignedIssueSLAOnResponse = 91,

        AssignedIssueSLAOnResolution = 92,

        UpdatedIssueSLAOnResponse = 93,

        UpdatedIssueSLAOnResolution = 94,

        PublishedKnowledgeBasePost = 95,

        ArchivedKnowledgeBasePost = 96,

        DeletedKnowledgeBasePost = 97,

        ScheduledKnowledgeBasePost = 98,

        EditedAssetData = 99,

        AddedSubIssueToIssue = 100,

        JiraIssueTransfer = 101,

        RemovedIssueApproval = 102,

        AssetReturnConfirmation = 103,

        UpdatedJiraIssueStatus = 104,

        UpdatedJiraIssuePriority = 105,

        AssignedAssetToIssue = 106,

        RemovedAssignmentAssetFromIssue = 107,

        AddedParentIssueToIssue = 108,

        AddedSolutionToIssue = 109,

        UpdatedAssetDescription = 110,
        AddedAttachmentToIssue = 111,
        AddedIssueWorkflowStageActionsForStage = 112,
        IssueWorkflowStageActionsManuallyAdded = 113,

        RemovedManagedByFromAsset = 114,
        UpdatedChildIssueStatus = 115,
        UpdatedParentIssueStatus = 116,
        UpdatedIssueDueDate = 117,
        CanceledIssue = 118,
        RestoredIssue = 119
        
    }

    /// <summary>
    /// DataBase is 0 and so the default repository type.
    /// </summary>
    public enum FileRepositoryType
    {
        DataBase = 0,
        DIR = 1,
        S3 = 2,
    }

    /// <summary>
    /// Values run from 0 to 18; Issue is 0 and the default.
    /// </summary>
    public enum FormDefinitionType
    {
        Issue = 0,

        IssueClose = 1,

        IssueConfirm = 2,

        Document = 3,

        CostCenter = 4,

        Organization = 5,

        Contact = 6,

        Person = 7,

        IssueQuestionnaire = 8,

        IssueChange = 9,

        CIRelation = 10,

        UserRegistration = 11,

        AnonymousIssue = 12,
        IssueResume = 13,
        LocationStructure = 14,
        Product = 15,

        /// <summary>
        /// Formularz służący do rejestrowania 
        /// relacji typu Issue do AssetCI
        /// </summary>
        AssetCI = 16,

        /// <summary>
        /// LicenseInventory and OrganizationPerson follow AssetCI at 17 and 18, so the earlier
        /// values keep their numbers.
        /// </summary>
        LicenseInventory = 17,
        OrganizationPerson = 18,
    }

    /// <summary>
    /// Collaboration is 0 and the default space type.
    /// </summary>
    public enum GoogleChatSpaceType
    {
        Collaboration = 0,
        Announcements = 1,
    }

    /// <summary>
    /// Start is 0 and Stop 1 by position.
    /// </summary>
    public enum HostedServiceCommandCode
    {
        Start, Stop
    }

    /// <summary>
    /// Implicit values from 0, so NotRunning is the default state and Crashed is 4.
    /// </summary>
    public enum HostedServiceState
    {
        NotRunning,
        Starting,
        Running,
        Stopping,
        Crashed
    }

    /// <summary>
    /// The members mirror HTTP verbs, with Get 0 through Patch 4 by position.
    /// </summary>
    public enum HttpMethodType
    {
        Get, 
        Post, 
        Put, 
        Delete, 
        Patch
    }

    /// <summary>
    /// NoAuth is 0, so an unset value means no authentication; Pelbefen takes 4.
    /// </summary>
    public enum HttpRequestAuthType
    {
        NoAuth = 0,
        Basic = 1,
        Bearer = 2,
        Webcon = 3,
        Pelbefen = 4,
    }

    /// <summary>
    /// Implementers expose the id of their web host and answer, per worker type, whether a
    /// background service is enabled.
    /// </summary>
    public interface IBackgroundServiceOptions
    {
        Guid WebHostId { get; }

        /// <summary>
        /// The result is a nullable bool, so callers must handle null as well as true and false.
        /// </summary>
        bool? IsBackgroundServiceEnabled(Pelbefen.Shared.WorkSchedules.WorkerType workerType);
    }

    /// <summary>
    /// Contract for a hosted service that tracks its own HostedServiceState and last error and
    /// reports work status; both report methods take the same arguments, a status and optional
    /// text.
    /// </summary>
    public interface IHorizonHostedService
    {
        string LastError { get; set; }

        /// <summary>
        /// info is optional and defaults to null, so a caller may pass only the new state.
        /// </summary>
        void SetState(HostedServiceState state, string? info = null);

        /// <summary>
        /// Returns a Task, so callers await it instead of blocking.
        /// </summary>
        Task WaitForWork();
        Task TryReportWorkStatus(Pelbefen.Shared.WorkSchedules.WorkScheduleStatus status, string info = null); 
        Task ReportWorkStatus(Pelbefen.Shared.WorkSchedules.WorkScheduleStatus status, string info = null);
    }

    /// <summary>
    /// Every member returns a Task and takes only the data needed to describe the change; how the
    /// change is delivered is left to the implementation.
    /// </summary>
    public interface IItemChangeHubService
    {
        Task NotiffyCreatedIssue(DateTime creationTime);
        Task ProgressReport(Guid reportId, string progress);
        /// <summary>
        /// Combines a BusinessObjectType and item id with the ItemChangeType declared in this
        /// namespace to describe one create, update or delete.
        /// </summary>
        Task NotiffyItemChanged(BusinessObjectType objType, Guid itemId, ItemChangeType changeType);
        Task SessionChanged(Guid draladexId);
        Task UserSessionChanged(Guid personId);
        Task RemoteChatMessageReceived(Guid conversationId, string authorName, string text, DateTime sentAt);
    }

    public interface INamed
    {
        string Name { get; set; }
    }

    public interface IPelbefenBulkEdit
    {
        string ActionUrl { get; }
    }

    public interface IPelbefenCommand
    {
        string Name { get; }
        int KendoThemeColor { get; }
        string Content { get; set; }
        string Event { get; }

        string Icon { get; }
    }

    /// <summary>
    /// The setters are declared protected, so code that holds only the interface reference can read
    /// these values but cannot assign them.
    /// </summary>
    public interface IPelbefenSendToAction
    {
        string SendToActionLocalizerKey { get; protected set; }
        string SendToActionButtonIcon { get; protected set; }
        string ActionUrl { get; protected set; }

        string ActionQueryParameterName { get; protected set; }
    }

    public interface IPelbefenToggle
    {
        string ToggleOnLocalizerKey { get; }
        string ToggleOffLocalizerKey { get; }
        string ToggleOnButtonIcon { get; }
        string ToggleOffButtonIcon { get; }
        string ActionUrl { get; }
    }

    public interface IStyled
    {
        List<string> Styles { get; set; }
    }

    public interface ISystemObject
    {
        bool IsSystemObject { get; }
    }

    public interface ITitled
    {
        string Title { get; set; }
    }

    public interface IWidgetIsActive
    {
        bool IsActive { get; set; } 
    }

    /// <summary>
    /// Explicit values 0 to 3 with the same names and numbers as NotificationStatus, so a cast
    /// between the two keeps the meaning.
    /// </summary>
    public enum IssueAccessQueueStatus
    {
        Pending = 0,
        InProgress = 1,
        Success = 2,
        Failed = 3
    }

    /// <summary>
    /// None is 0, so an unset value means no attachments are chosen.
    /// </summary>
    public enum IssueAttachmentType
    {
        None = 0,
        LastCommentAttachments = 1,
        IssueAttachments = 2,
        IssueAttachmentsWithFileNameMask = 3,
        ReportDefinition = 4,
    }

    public enum IssueConfirmationType
    {
        System = 0,
        User = 1,
    }

    /// <summary>
    /// Explicit values 0 to 8 for the relation kinds that end at an issue.
    /// </summary>
    public enum IssueRelationType
    {
        IssueToIssueRelation = 0,
        PersonToIssueRelation = 1,
        ConfigurationItemToIssueRelation = 2,
        OrganizationToIssueRelation = 3,
        DocumentToIssueRelation = 4,
        CostCenterToIssueRelation = 5,
        ContactToIssueRelation = 6,
        AttachmentToIssueRelation = 7,
        UserGroupToIssueRelation = 8
    }

    /// <summary>
    /// Implicit values Create 0, Update 1, Delete 2, which match AttributeChangeType by number.
    /// </summary>
    public enum ItemChangeType
    {
        Create,
        Update,
        Delete
    }

    /// <summary>
    /// Only one member, value 0.
    /// </summary>
    public enum KnowledgeBasePostRelationType
    {
        PersonToKnowledgeBasePostRelation = 0,
    }

    /// <summary>
    /// Only one member, Article, value 0, which is also the default.
    /// </summary>
    public enum KnowledgeBasePostType
    {
        Article = 0,
    }

    /// <summary>
    /// Implicit values from 0 in declaration order, so EnovaSummary is 0 and the last member is 5.
    /// </summary>
    public enum ELRENOReportType
    {
        EnovaSummary,
        EnovaDetailed,
        EnovaExcel,
        SecurityIncident_ForRegionalBranch,
        SecurityIncident_CumulativeSummary,
        SecurityIncident_CumulativeDetailed
    }
    /// <summary>
    /// EN_US is 0, so an unset language code reads as EN_US.
    /// </summary>
    public enum LanguageCode
    {
        EN_US = 0,
        PL_PL = 1,
        DE_DE = 2,
        ES_ES = 3,
        FR_FR = 4,
        VI_VN = 5,
        NL_NL = 6
    }

    /// <summary>
    /// Dotted key names held as const strings; like the other const fields here, a change reaches
    /// other assemblies only once they are rebuilt.
    /// </summary>
    public static class LooseDataKey
    {
        public const string AgentRegistrationPublicKey = "AgentRegistration.Cryptography.PublicKey";
        public const string AgentRegistrationPrivateKey = "AgentRegistration.Cryptography.PrivateKey";
        public const string BearerTokenIssuerAppSecret = "BearerTokenIssuer.AppSecret";
        public const string TaskSchedulerMaxScheduledTime = "TaskScheduler.MaxScheduledTime";
    }

    /// <summary>
    /// UsernamePassword is 0 and so the default account type.
    /// </summary>
    public enum MailboxAccountType
    {
        UsernamePassword = 0,
        MicrosoftOAuth = 1,
        MicrosoftGraph = 2,
    }

    public enum MailFilterType
    {
        AddressFilter = 0,
        DomainFilter = 1
    }

    public enum MailProtocol
    {
        POP3 = 0,
        IMAP = 1
    }

    public enum MailSplitMarkerLocation
    {
        Top = 0,
        Bottom = 1
    }

    /// <summary>
    /// Hybrid is 0, so an unset threading strategy reads as Hybrid.
    /// </summary>
    public enum MailThreadingStrategy
    {
        Hybrid = 0,
        OnlyByIssueNumberInTopic = 1,
        ByExpressionInSubject = 2,
        ByExpressionInBody = 3
    }

    public enum MainMenuColor
    {
        Dark = 0,
        Base = 1
    }

    public enum MetricsItem
    {
        Other = 0,
        Issue = 1
    }

    public enum MobileDeviceBackupType
    {
        Contacts = 0,
        SMS = 1,
        CallLog = 2
    }

    public enum NotificationStatus
    {
        Pending = 0,
        InProgress = 1,
        Success = 2,
        Failed = 3
    }

    /// <summary>
    /// Email and SMS share 0 and 1 with NotificationType, but values 2 and 3 carry other names
    /// there, so a cast between the two enums maps by number, not by name.
    /// </summary>
    public enum NotificationTemplateType
    {
        Email = 0,
        SMS = 1,
        Portal = 2,
        InfoPanel = 3
    }

    /// <summary>
    /// MobileDevice, at 5, has no counterpart in NotificationTemplateType, whose values stop at 3.
    /// </summary>
    public enum NotificationType
    {
        EMail = 0,
        Sms = 1,
        Www = 2,
        GoogleChat = 3,
        MicrosoftTeams = 4,
        MobileDevice = 5,
    }

    public enum PelbefenSynchronizeDataSource
    {
        Agents = 0,
        NetworkHosts = 1,
    }

    /// <summary>
    /// Default is 0, so an unset method reads as Default rather than MD5 or Sha1.
    /// </summary>
    public enum PasswordEncryptionMethod
    {
        Default = 0,
        MD5 = 1,
        Sha1 = 2
    }
}
