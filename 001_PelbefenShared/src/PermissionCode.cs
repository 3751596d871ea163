/*
 * Defines a catalog of named integer permission codes, one per module or per operation such as
 * full access to an area, previewing a list, adding, editing, removing or running a specific
 * action. The enum is marked [Flags] and has an int underlying type, but its members are distinct
 * whole numbers rather than single-bit values: None is 0, AccessToEntireSystem is 1, and most
 * others run in consecutive blocks per module from 100 up to 958. A few members sit far above that
 * range: 10_000, 377001, 377002 and 999_999. No two members share a value, so each name maps to
 * exactly one number and back. The file holds only this enum, with no methods and no state.
 */
using System;

namespace Pelbefen.Shared
{
    /// <summary>
    /// Bitwise enumeration responsible for maintaining permissions for endpoint functionalities.
    /// </summary>
    [Flags]
    public enum PermissionCode
    {
        /// <summary>
        /// None is the zero value. It is what default(PermissionCode) and an unassigned field of
        /// this type hold, and because it is defined, a zero value formats as "None" instead of as
        /// a bare 0.
        /// </summary>
        None = 0,

        /// <summary>
        /// AccessToEntireSystem is 1. The member below is computed from it, so changing this number
        /// also moves AccessToEntireApi.
        /// </summary>
        AccessToEntireSystem = 1,
        /// <summary>
        /// Evaluated at compile time: 1 * 999_999 gives 999_999. If AccessToEntireSystem were set
        /// to 2, this member would become 1_999_998. Any base value times 999_999 has to stay
        /// within int range, or the constant expression fails to compile.
        /// </summary>
        AccessToEntireApi = AccessToEntireSystem * 999_999, // 999_999

        /// <summary>
        /// Module-wide full-access codes sit below 100 and are spaced unevenly: 6, 11, 16, 21, 26,
        /// 28, 50, 55, 56 and 90. The numbers between them are unused, and a new code placed in one
        /// of those gaps must not repeat any existing value.
        /// </summary>
        FullAccessToAssetManagement = 6,
        FullAccessToCMDB = 11,
        FullAccessToHelpDesk = 16,
        FullAccessToManage = 21,
        FullAccessToManageDocument = 26,
        FullAccessToMobileDeviceManagement = 28,
        FullAccessToReports = 50,
        FullAccessToRuleDefinitions = 55,
        FullAccessToRuleActionDefinitions = 56,
        FullAccessToSettings = 90,
       
        // IssueCategory
        IssueAssignablePerson = 100,
        FullAccessToIssueCategories = 101,
        AccessToPreviewIssueCategoryList = 102,
        PossibilityToAddIssueCategory = 103,
        PossibilityToEditIssueCategory = 104,
        PossibilityToRemoveIssueCategory = 105,

        // Issue
        FullAccessToIssues = 106,
        AccessToPreviewIssueList = 107,
        PossibilityToAddIssue = 108,
        PossibilityToEditIssue = 109,
        PossibilityToRemoveIssue = 110,
        AccessToIssueDetails = 111,
        AccessToPreviewIssueRelatedIssueList = 112,
        PossibilityToAddIssueRelatedIssue = 113,
        PossibilityToRemoveIssueRelatedIssue = 114,
        AccessToPreviewIssueRelatedToDoTaskList = 115,
        PossibilityToAddIssueRelatedPToDoTask = 116,
        PossibilityToRemoveIssueRelatedToDoTask = 117,
        AccessToPreviewIssueRelatedConfigurationItemList = 118,
        PossibilityToAddIssueRelatedConfigurationItem = 119,
        PossibilityToRemoveIssueRelatedConfigurationItem = 120,
        AccessToPreviewIssueRelatedOrganizationList = 121,
        PossibilityToAddIssueRelatedOrganization = 122,
        PossibilityToRemoveIssueRelatedOrganization = 123,
        AccessToPreviewIssueRelatedDocumentList = 124,
        PossibilityToAddIssueRelatedDocument = 125,
        PossibilityToRemoveIssueRelatedDocument = 126,
        AccessToPreviewIssueRelatedCostCenterList = 127,
        PossibilityToAddIssueRelatedCostCenter = 128,
        PossibilityToRemoveIssueRelatedCostCenter = 129,
        AccessToPreviewIssueSLAs = 130,
        AccessToPreviewIssueSLAsHistory = 131,
        AccessToPreviewIssueAssigneePersonsList = 132,
        PossibilityToAddIssueAssigneePersons = 133,
        PossibilityToRemoveIssueAssigneePersons = 134,
        AccessToPreviewIssueComments = 135,
        PossibilityToAddIssueComments = 136,
        /// <summary>
        /// The helpdesk configuration dictionaries each take five consecutive numbers: full access,
        /// list preview, add, edit and remove. For example, impacts occupy 138 through 142,
        /// urgencies 143 through 147, priorities 148 through 152, types 153 through 157 and
        /// statuses 158 through 162.
        /// </summary>
        FullAccessToHelpdeskConfiguration = 137,
        FullAccessToIssueImpacts = 138,
        AccessToPreviewIssueImpactList = 139,
        PossibilityToAddIssueImpact = 140,
        PossibilityToEditIssueImpact = 141,
        PossibilityToRemoveIssueImpact = 142,
        FullAccessToIssueUrgencies = 143,
        AccessToPreviewIssueUrgencyList = 144,
        PossibilityToAddIssueUrgency = 145,
        PossibilityToEditIssueUrgency = 146,
        PossibilityToRemoveIssueUrgency = 147,
        FullAccessToIssuePriorities = 148,
        AccessToPreviewIssuePriorityList = 149,
        PossibilityToAddIssuePriority = 150,
        PossibilityToEditIssuePriority = 151,
        PossibilityToRemoveIssuePriority = 152,
        FullAccessToIssueTypes = 153,
        AccessToPreviewIssueTypeList = 154,
        PossibilityToAddIssueType = 155,
        PossibilityToEditIssueType = 156,
        PossibilityToRemoveIssueType = 157,
        FullAccessToIssueStatuses = 158,
        AccessToPreviewIssueStatusList = 159,
        PossibilityToAddIssueStatus = 160,
        PossibilityToEditIssueStatus = 161,
        PossibilityToRemoveIssueStatus = 162,
        FullAccessToIssuePrioritiesMatrix = 163,
        /// <summary>
        /// Helpdesk rule codes keep separate numbers for the rule definition, for assigning an
        /// action (169), for conditions (170 to 172) and for action definitions (173 to 176).
        /// Removing an action assignment has its own code much further on, at 804.
        /// </summary>
        AccessToPreviewHelpdeskRuleDefinitionList = 164,
        AccessToHelpdeskRuleDefinitionDetails = 165,
        PossibilityToAddHelpdeskRuleDefinition = 166,
        PossibilityToEditHelpdeskRuleDefinition = 167,
        PossibilityToRemoveHelpdeskRuleDefinition = 168,
        PossibilityToAssignHelpdeskRuleAction = 169,
        PossibilityToAddHelpdeskRuleCondition = 170,
        PossibilityToEditHelpdeskRuleCondition = 171,
        PossibilityToRemoveHelpdeskRuleCondition = 172,
        AccessToPreviewHelpdeskRuleActionDefinitionList = 173,
        PossibilityToAddHelpdeskRuleActionDefinition = 174,
        PossibilityToEditHelpdeskRuleActionDefinition = 175,
        PossibilityToRemoveHelpdeskRuleActionDefinition = 176,
        /// <summary>
        /// Notification templates and SLA definitions use the five-code pattern. SLA definitions
        /// add a details code at 187, placed after the remove code.
        /// </summary>
        FullAccessToNotificationTemplates = 177,
        AccessToPreviewNotificationTemplateList = 178,
        PossibilityToAddNotificationTemplate = 179,
        PossibilityToEditNotificationTemplate = 180,
        PossibilityToRemoveNotificationTemplate = 181,
        FullAccessToSLADefinitions = 182,
        AccessToPreviewSLADefinitionList = 183,
        PossibilityToAddSLADefinition = 184,
        PossibilityToEditSLADefinition = 185,
        PossibilityToRemoveSLADefinition = 186,
        AccessToSLADefinitionDetails = 187,
        /// <summary>
        /// Issue attributes and helpdesk form definitions have only full-access and preview codes,
        /// plus a details code for forms at 192. Neither has add, edit or remove members.
        /// </summary>
        FullAccessToIssueAttributes = 188,
        AccessToPreviewIssueAttributeList = 189,
        FullAccessToHelpdeskFormDefinitions = 190,
        AccessToPreviewHelpdeskFormDefinitionList = 191,
        AccessToHelpdeskFormDefinitionDetails = 192,

        // KnowledgeBase
        FullAccessToKnowledgeBases = 193,
        AccessToPreviewKnowledgeBaseList = 194,
        PossibilityToAddKnowledgeBase = 195,
        PossibilityToEditKnowledgeBase = 196,
        PossibilityToRemoveKnowledgeBase = 197,
        PossibilityToAddKnowledgeBaseCategory = 198,
        PossibilityToEditKnowledgeBaseCategory = 199,
        PossibilityToRemoveKnowledgeBaseCategory = 200,
        AccessToPreviewKnowledgeBasePostList = 201,
        PossibilityToAddKnowledgeBasePost = 202,
        PossibilityToEditKnowledgeBasePost = 203,

        // Organization
        FullAccessToOrganizations = 204,
        AccessToOrganizationDetails = 205,
        PossibilityToAddOrganization = 206,
        PossibilityToEditOrganization = 207,
        PossibilityToRemoveOrganization = 208,
        AccessToPreviewOrganizationStructures = 209,
        PossibilityToAddOrganizationalStructureItem = 210,
        PossibilityToEditOrganizationalStructureItem = 211,
        PossibilityToRemoveOrganizationalStructureItem = 212,
        PossibilityToAddOrganizationAssignedContact = 213,
        PossibilityToRemoveOrganizationAssignedContact = 214,
        AccessToPreviewOrganizationList = 215,
        FullAccessToOrganizationTypes = 216,
        AccessToPreviewOrganizationTypeList = 217,
        PossibilityToAddOrganizationType = 218,
        PossibilityToEditOrganizationType = 219,
        PossibilityToRemoveOrganizationType = 220,
        FullAccessToContacts = 221,
        AccessToPreviewContactList = 222,
        PossibilityToAddContact = 223,
        PossibilityToEditContact = 224,
        PossibilityToRemoveContact = 225,

        // Document
        FullAccessToDocuments = 226,
        AccessToPreviewDocumentList = 227,
        AccessToDocumentDetails = 228,
        PossibilityToAddDocument = 229,
        PossibilityToEditDocument = 230,
        PossibilityToRemoveDocument = 231,
        AccessToPreviewDocumentRelatedAttachmentList = 232,
        PossibilityToDownloadDocumentRelatedAttachment = 233,
        PossibilityToAddDocumentRelatedAttachment = 234,
        PossibilityToRemoveDocumentRelatedAttachment = 235,
        AccessToPreviewDocumentRelatedDocumentList = 236,
        PossibilityToAddDocumentRelatedDocument = 237,
        PossibilityToRemoveDocumentRelatedDocument = 238,
        AccessToPreviewDocumentRelatedCostCenterList = 239,
        PossibilityToAddDocumentRelatedCostCenter = 240,
        PossibilityToRemoveDocumentRelatedCostCenter = 241,
        AccessToPreviewDocumentRelatedOrganizationList = 242,
        PossibilityToAddDocumentRelatedOrganization = 243,
        PossibilityToRemoveDocumentRelatedOrganization = 244,
        AccessToPreviewDocumentRelatedPersonList = 245,
        PossibilityToAddDocumentRelatedPerson = 246,
        PossibilityToRemoveDocumentRelatedPerson = 247,
        /// <summary>
        /// Document types, form definitions and attributes close the document block at 257, and
        /// person codes begin at 258 with no gap.
        /// </summary>
        FullAccessToDocumentTypes = 248,
        AccessToPreviewDocumentTypeList = 249,
        PossibilityToAddDocumentType = 250,
        PossibilityToEditDocumentType = 251,
        PossibilityToRemoveDocumentType = 252,
        FullAccessToDocumentFormDefinitions = 253,
        AccessToPreviewDocumentFormDefinitionList = 254,
        AccessToDocumentFormDefinitionDetails = 255,
        FullAccessToDocumentAttributes = 256,
        AccessToPreviewDocumentAttributeList = 257,

        // Person
        FullAccessToPersons = 258,
        AccessToPreviewPersonList = 259,
        AccessToPersonDetails = 260,
        PossibilityToAddPerson = 261,
        PossibilityToEditPerson = 262,
        PossibilityToRemovePerson = 263,
        AccessToPreviewPersonAssignedUserLoginList = 264,
        PossibilityToAddPersonAssignedUserLogin = 265,
        AccessToPreviewPersonAssignedOrganizationList = 266,
        PossibilityToAddPersonAssignedOrganization = 267,
        PossibilityToEditPersonAssignedOrganization = 268,
        PossibilityToRemovePersonAssignedOrganization = 269,
        AccessToPreviewPersonAssignedContactList = 270,
        PossibilityToAddPersonAssignedContact = 271,
        PossibilityToRemovePersonAssignedContact = 272,
        /// <summary>
        /// User identities and user logins have no add code: identities get full access, preview,
        /// edit, remove and details (273 to 277), while logins get full access, preview, edit and
        /// remove (278 to 281).
        /// </summary>
        FullAccessToUserIdentities = 273,
        AccessToPreviewUserIdentityList = 274,
        PossibilityToEditUserIdentity = 275,
        PossibilityToRemoveUserIdentity = 276,
        AccessToUserIdentityDetails = 277,
        FullAccessToUserLogins = 278,
        AccessToPreviewUserLoginList = 279,
        PossibilityToEditUserLogin = 280,
        PossibilityToRemoveUserLogin = 281,
        FullAccessToRoles = 282,
        AccessToPreviewRoleList = 283,
        PossibilityToAddRole = 284,
        PossibilityToEditRole = 285,
        PossibilityToRemoveRole = 286,
        AccessToRoleDetails = 287,
        /// <summary>
        /// Cost centers, task scheduler definitions, schedule definitions, active directory
        /// synchronization configurations and network definitions each follow the five-code
        /// pattern. Domain controllers add a details code at 315.
        /// </summary>
        FullAccessToCostCenters = 288,
        AccessToPreviewCostCenterList = 289,
        PossibilityToAddCostCenter = 290,
        PossibilityToEditCostCenter = 291,
        PossibilityToRemoveCostCenter = 292,
        FullAccessToTaskSchedulerDefinitions = 293,
        AccessToPreviewTaskSchedulerDefinitionList = 294,
        PossibilityToAddTaskSchedulerDefinition = 295,
        PossibilityToEditTaskSchedulerDefinition = 296,
        PossibilityToRemoveTaskSchedulerDefinition = 297,
        FullAccessToScheduleDefinitions = 298,
        AccessToPreviewScheduleDefinitionList = 299,
        PossibilityToAddScheduleDefinition = 300,
        PossibilityToEditScheduleDefinition = 301,
        PossibilityToRemoveScheduleDefinition = 302,
        FullAccessToNotificationQueue = 303,
        AccessToPreviewNotificationQueueList = 304,
        FullAccessToActiveDirectorySynchronizationConfigurations = 305,
        AccessToPreviewActiveDirectorySynchronizationConfigurationList = 306,
        PossibilityToAddActiveDirectorySynchronizationConfiguration = 307,
        PossibilityToEditActiveDirectorySynchronizationConfiguration = 308,
        PossibilityToRemoveActiveDirectorySynchronizationConfiguration = 309,
        FullAccessToDomianController = 310,
        AccessToPreviewDomianControllersList = 311,
        PossibilityToAddDomainController = 312,
        PossibilityToEditDomianController = 313,
        PossibilityToRemoveDomainController = 314,
        AccessToDomainControllerDetails = 315,
        FullAccessToNetworkDefinitions = 316,
        AccessToPreviewNetworkDefinitionsList = 317,
        PossibilityToAddNetworkDefinitions = 318,
        PossibilityToEditNetworkDefinitions = 319,
        PossibilityToRemoveNetworkDefinitions = 320,

        /// <summary>
        /// These Windows and SNMP credential codes (321 to 330) are separate from the generic
        /// credential codes at 820 through 824, and holding one set does not imply the other.
        /// </summary>
        FullAccessToCredentialsWindows = 321,
        AccessToPreviewCredentialsWindowsList = 322,
        PossibilityToAddCredentialsWindows = 323,
        PossibilityToEditCredentialsWindows = 324,
        PossibilityToRemoveCredentialsWindows = 325,
        FullAccessToCredentialsSNMP = 326,
        AccessToPreviewCredentialsSNMPList = 327,
        PossibilityToAddCredentialsSNMP = 328,
        PossibilityToEditCredentialsSNMP = 329,
        PossibilityToRemoveCredentialsSNMP = 330,
        FullAccessToDictionaryDefinitions = 331,
        AccessToPreviewDictionaryDefinitionsList = 332,
        PossibilityToAddDictionaryDefinitions = 333,
        PossibilityToEditDictionaryDefinitions = 334,
        PossibilityToRemoveDictionaryDefinitions = 335,
        /// <summary>
        /// Mailbox and GSM modem configurations extend the five-code pattern with a test code at
        /// the end, 341 and 347 respectively.
        /// </summary>
        FullAccessToMailboxConfigurations = 336,
        AccessToPreviewMailboxConfigurationsList = 337,
        PossibilityToAddMailboxConfigurations = 338,
        PossibilityToEditMailboxConfigurations = 339,
        PossibilityToRemoveMailboxConfigurations = 340,
        PossibilityToTestMailboxConfigurations = 341,
        FullAccessToGSMModemConfigurations = 342,
        AccessToPreviewGSMModemConfigurationsList = 343,
        PossibilityToAddGSMModemConfigurations = 344,
        PossibilityToEditGSMModemConfigurations = 345,
        PossibilityToRemoveGSMModemConfigurations = 346,
        PossibilityToTestGSMModemConfigurations = 347,
        /// <summary>
        /// FullAccessToConfiguration is 348. The report codes that follow (349 to 353) have no
        /// full-access member of their own here; the module-wide FullAccessToReports is 50.
        /// </summary>
        FullAccessToConfiguration = 348,
        AccessToPreviewReportsList = 349,
        PossibilityToAddReport = 350,
        PossibilityToEditReport = 351,
        PossibilityToRemoveReport = 352,
        AccessToReportDetails = 353,
        FullAccessToWidgetDefinitions = 354,
        AccessToPreviewWidgetDefinitionList = 355,
        PossibilityToAddWidgetDefinition = 356,
        PossibilityToEditWidgetDefinition = 357,
        PossibilityToRemoveWidgetDefinition = 358,
        FullAccessToForms = 359,
        AccessToPreviewFormList = 360,
        AccessToFormsDetails = 361,
        FullAccessToAttributes = 362,
        AccessToPreviewAttributeList = 363,
        /// <summary>
        /// Issue file attachment codes (364 to 366) and issue history (367) end the unbroken run.
        /// The value 368 is not used, and the next member is 369.
        /// </summary>
        AccessToPreviewIssueRelatedFileAttachmentsList = 364,
        PossibilityToAddIssueRelatedFileAttachment = 365,
        PossibilityToRemoveIssueRelatedFileAttachment = 366,
        AccessToPreviewIssueHistory = 367,

        FullAccessToUserGroups = 369,
        AccessToPreviewUserGroupsList = 370,
        PossibilityToAddUserGroup = 371,
        PossibilityToEditUserGroup = 372,
        PossibilityToRemoveUserGroup = 373,
        AccessToUserGroupMembers = 374,
        PossibilityToAddUserGroupMember = 375,
        PossibilityToRemoveUserGroupMember = 376,
        /// <summary>
        /// PossibilityToEditDefaultViewDefinitions is 377, but the two view-definition codes after
        /// it are 377001 and 377002, far above their neighbors. The following member returns to
        /// 378, so here the order in the source is not the numeric order.
        /// </summary>
        PossibilityToEditDefaultViewDefinitions = 377,
        PossibilityToEditViewDefinitions = 377001,
        PossibilityToEditViewDefinitionColumns = 377002,
        FullAccessToCommunicationChannels = 378,
        AccessToPreviewCommunicationChannelList = 379,
        PossibilityToAddCommunicationChannel = 380,
        PossibilityToEditCommunicationChannel = 381,
        PossibilityToRemoveCommunicationChannel = 382,
        PossibilityToAddLocationStructureItem = 383,
        PossibilityToEditLocationStructureItem = 384,
        PossibilityToRemoveLocationStructureItem = 385,
        FullAccessToUserConditionalGroups = 386,
        AccessToPreviewUserConditionalGroupsList = 387,
        PossibilityToAddUserConditionalGroup = 388,
        PossibilityToEditUserConditionalGroup = 389,
        PossibilityToRemoveUserConditionalGroup = 390,
        AccessToUserConditionalDetails = 391,
        /// <summary>
        /// These assignment codes (392 to 395) are distinct from the add and remove codes for issue
        /// assignee persons at 133 and 134, so granting one does not cover the other.
        /// </summary>
        PossibilityToSelfAssignToIssue = 392,
        PossibilityToAssignAssigneePerson = 393,
        PossibilityToAssignAssigneeGroup = 394,
        PossibilityToAssignDocument = 395,
        FullAccessToIssueCommentTemplates = 396,
        AccessToPreviewIssueCommentTemplateList = 397,
        PossibilityToAddIssueCommentTemplate = 398,
        PossibilityToEditIssueCommentTemplate = 399,
        PossibilityToRemoveIssueCommentTemplate = 400,
        AccessToPreviewIssueSolutionList = 401,
        PossibilityToAddIssueSolution = 402,
        PossibilityToRemoveIssueSolution = 403,
        /// <summary>
        /// PossibilityToAddTask stands alone at 404. The issue work log codes follow at 405 through
        /// 409, and their type dictionary is separate, at 830 through 834.
        /// </summary>
        PossibilityToAddTask = 404,
        FullAccessToIssueWorkLog = 405,
        AccessToPreviewIssueWorkLogList = 406,
        PossibilityToAddIssueWorkLog = 407,
        PossibilityToEditIssueWorkLog = 408,
        PossibiityToRemoveIssueWorkLog = 409,
        FullAccessToAnnouncement = 410,
        AccessToPreviewAnnouncementList = 411,
        PossibilityToAddAnnouncement = 412,
        PossibilityToEditAnnouncement = 413,
        PossibilityToRemoveAnnouncement = 414,
        /// <summary>
        /// Closing an issue (415) is one of several issue lifecycle codes spread across the range.
        /// Resume is 499, confirm 500, unconfirm 854 and cancel 956.
        /// </summary>
        PossibilityToCloseIssue = 415,
        FullAccessToPersonAbsence = 416,
        AccessToPreviewPersonAbsenceList = 417,
        PossibilityToAddPersonAbsence = 418,
        PossibilityToEditPersonAbsence = 419,
        PossibilityToRemovePersonAbsence = 420,
        FullAccessToPersonAbsenceType = 421,
        AccessToPreviewPersonAbsenceTypeList = 422,
        PossibilityToAddPersonAbsenceType = 423,
        PossibilityToEditPersonAbsenceType = 424,
        PossibilityToRemovePersonAbsenceType = 425,
        PossibilityToDownloadIssueRelatedAttachment = 426,
        FullAccessToDocumentReports = 427,
        AccessToPreviewDocumentReportsList = 428,
        PossibilityToAddDocumentReport = 429,
        PossibilityToEditDocumentReport = 430,
        PossibilityToRemoveDocumentReport = 431,
        AccessToReportDocuemntDetails = 432,
        FullAccessToIssueTemplate = 433,
        AccessToPreviewIssueTemplateList = 434,
        PossibilityToAddIssueTemplate = 435,
        PossibilityToEditIssueTemplate = 436,
        PossibilityToRemoveIssueTemplate = 437,
        AccessToIssueTemplateDetails = 438,
        /// <summary>
        /// Network scan configuration has only full access and preview (439, 440). Translations and
        /// workflows are declared next with 460 and 470, after which numbering drops back to 441
        /// for issue-related assets. Values 451 to 459 and 461 to 477, other than 470, are unused.
        /// </summary>
        FullAccessToNetworkScanConfiguration = 439,
        AccessToPreviewNetworkScanConfigurationsList = 440,
        FullAccessToTranslations = 460,
        FullAccessToWorkflows = 470,
        AccessToPreviewIssueRelatedAssetList = 441,
        PossibilityToAddIssueRelatedAsset = 442,
        PossibilityToRemoveIssueRelatedAsset = 443,
        FullAccessToTaskTemplate = 444,
        AccessToPreviewTaskTemplateList = 445,
        PossibilityToAddTaskTemplate = 446,
        PossibilityToEditTaskTemplate = 447,
        PossibilityToRemoveTaskTemplate = 448,
        AccessToTaskTemplateDetails = 449,
        AccessToTaskTemplateListFromIssueDetails = 450,
        /// <summary>
        /// Document rule codes mirror the helpdesk rule codes at 164 through 176 in the same order,
        /// shifted to 480 through 492, with two full-access codes (478, 479) placed in front.
        /// </summary>
        FullAccessToDocumentRuleDefinitions = 478,
        FullAccessToDocumentRuleActionDefinitions = 479,
        AccessToPreviewDocumentRuleDefinitionList = 480,
        AccessToDocumentRuleDefinitionDetails = 481,
        PossibilityToAddDocumentRuleDefinition = 482,
        PossibilityToEditDocumentRuleDefinition = 483,
        PossibilityToRemoveDocumentRuleDefinition = 484,
        PossibilityToAssignDocumentRuleAction = 485,
        PossibilityToAddDocumentRuleCondition = 486,
        PossibilityToEditDocumentRuleCondition = 487,
        PossibilityToRemoveDocumentRuleCondition = 488,
        AccessToPreviewDocumentRuleActionDefinitionList = 489,
        PossibilityToAddDocumentRuleActionDefinition = 490,
        PossibilityToEditDocumentRuleActionDefinition = 491,
        PossibilityToRemoveDocumentRuleActionDefinition = 492,
        /// <summary>
        /// Numbers 493 through 509 are single codes for helpdesk protocols, SLA contracts,
        /// requests, questionnaires, observers, issue resume and confirm, protocol generation,
        /// approvals and the issue view list.
        /// </summary>
        FullAccessToHelpdeskProtocols = 493,
        FullAccessToSLAContracts = 494,
        PossibilityToAddRequest = 495,
        PossibilityToFillQuestionnaire = 496,
        PossibilityToAssignObserver = 497,
        PossibilityToRemoveObserver = 498,
        PossibilityToResumeIssue = 499,
        PossibilityToConfirmIssue = 500,
        PossibilityToGenerateIssueProtocol = 501,
        FullAccessToPersonProtocols = 502,
        PossibilityToGeneratePersonProtocol = 503,
        PossibilityToAssignObserverGroup = 504,
        PossibilityToSetIssueStatusInComment = 505,
        PossibilityToAddIssueApproval = 506,
        PossibilityToRemoveIssueApproval = 507,
        AccessToPreviewIssueApprovalList = 508,
        AccessToPreviewIssueViewList = 509,


        PossibilityToEditIssueComment = 510,

        /// <summary>
        /// Management rule codes repeat the same fifteen-member layout as document rules, from 511
        /// through 525.
        /// </summary>
        FullAccessToManagementRuleDefinitions = 511,
        FullAccessToManagementRuleActionDefinitions = 512,
        AccessToPreviewManagementRuleDefinitionList = 513,
        AccessToManagementRuleDefinitionDetails = 514,
        PossibilityToAddManagementRuleDefinition = 515,
        PossibilityToEditManagementRuleDefinition = 516,
        PossibilityToRemoveManagementRuleDefinition = 517,
        PossibilityToAssignManagementRuleAction = 518,
        PossibilityToAddManagementRuleCondition = 519,
        PossibilityToEditManagementRuleCondition = 520,
        PossibilityToRemoveManagementRuleCondition = 521,
        AccessToPreviewManagementRuleActionDefinitionList = 522,
        PossibilityToAddManagementRuleActionDefinition = 523,
        PossibilityToEditManagementRuleActionDefinition = 524,
        PossibilityToRemoveManagementRuleActionDefinition = 525,

        /// <summary>
        /// Reservation codes are declared out of numeric order: add is 526, full access 527, edit
        /// 529 and list preview 528. This group has no remove code.
        /// </summary>
        PossibilityToAddReservation = 526,
        FullAccessToReservations = 527,
        PossibilityToEditReservation = 529,
        AccessToPreviewReservationsList = 528,
        /// <summary>
        /// Tags use 540 through 544. Their list-preview member is named PossibilityToPreview...
        /// rather than AccessToPreview..., so callers must use it exactly as spelled.
        /// </summary>
        FullAccessToTags = 540,
        PossibilityToPreviewTagList = 541,
        PossibilityToAddTag = 542,
        PossibilityToEditTag = 543,
        PossibilityToRemoveTag = 544,

        PossibilityToEditKnowledgeBasePostTags = 545,

        /// <summary>
        /// Issue SLA cancel and edit take 550 and 551, and document protocols take 552 and 553.
        /// </summary>
        PossibilityToCancelIssueSLA = 550,
        PossibilityToEditIssueSLA = 551,
        FullAccessToDocumentProtocols = 552,
        PossibilityToGenerateDocumentProtocol = 553,
        /// <summary>
        /// TenantManager is 10_000, well outside the sequential range, while the members on either
        /// side go from 553 to 554.
        /// </summary>
        TenantManager = 10_000, // 10_000
        FullAccessToUserPortal = 554,
        /// <summary>
        /// Access and permission management uses 555 through 558, and adding a problem is 559.
        /// </summary>
        FullAccessToAccessesAndPermissions = 555,
        AccessToPreviewAccessAndPermissionList = 556,
        PossibilityToGrantPermissionToITSystems = 557,
        PossibilityToRevokePermissions = 558,
        PossibilityToAddProblem = 559,

        // WarehouseManagement
        FullAccessToProducts = 560,
        AccessToPreviewProductList = 561,
        PossibilityToAddProduct = 562,
        PossibilityToEditProduct = 563,
        PossibilityToRemoveProduct = 564,
        FullAccessToWarehouses = 565,
        AccessToPreviewWarehouseList = 566,
        PossibilityToAddWarehouse = 567,
        PossibilityToEditWarehouse = 568,
        PossibilityToRemoveWarehouse = 569,
        AccessToPreviewWarehouseProductList = 570,
        PossibilityToAddWarehouseProduct = 571,
        PossibilityToAddWarehouseSupplier = 681,
        PossibilityToEditWarehouseProduct = 572,
        PossibilityToRemoveWarehouseProduct = 573,        
        /// <summary>
        /// Warehouse documents have a general add, edit and remove code plus one code per
        /// document-kind suffix (GRN, IGRN, IGIN, IT, ST). Each operation takes six consecutive
        /// numbers: add 575 to 580, edit 581 to 586, remove 587 to 592.
        /// </summary>
        AccessToPreviewWarehouseDocumentList = 574,
        PossibilityToAddWarehouseDocument = 575,
        PossibilityToAddWarehouseDocumentGRN = 576,
        PossibilityToAddWarehouseDocumentIGRN = 577,
        PossibilityToAddWarehouseDocumentIGIN = 578,
        PossibilityToAddWarehouseDocumentIT = 579,
        PossibilityToAddWarehouseDocumentST = 580,
        PossibilityToEditWarehouseDocument = 581,
        PossibilityToEditWarehouseDocumentGRN = 582,
        PossibilityToEditWarehouseDocumentIGRN = 583,
        PossibilityToEditWarehouseDocumentIGIN = 584,
        PossibilityToEditWarehouseDocumentIT = 585,
        PossibilityToEditWarehouseDocumentST = 586,
        PossibilityToRemoveWarehouseDocument = 587,
        PossibilityToRemoveWarehouseDocumentGRN = 588,
        PossibilityToRemoveWarehouseDocumentIGRN = 589,
        PossibilityToRemoveWarehouseDocumentIGIN = 590,
        PossibilityToRemoveWarehouseDocumentIT = 591,
        PossibilityToRemoveWarehouseDocumentST = 592,
        /// <summary>
        /// Inventory preview is 593 and remote connection from an issue is 594. Values 595 to 599
        /// are unused, and mail filters start at 600.
        /// </summary>
        AccessToPreviewWarehouseInventoryList = 593,
        PossibilityToRemoteConnectionFromIssue = 594,


        // MailFilters
        FullAccessToMailFilters = 600,
        AccessToPreviewMailFiltersList = 601,
        PossibilityToAddMailFilters = 602,
        PossibilityToEditMailFilters = 603,
        PossibilityToRemoveMailFilters = 604,




        // Asset
        FullAccessToAssetTypes = 605,
        FullAccessToAssets = 606,
        FullAccessToAssetAttributes = 607,
        FullAccessToAssetRules = 608,
        FullAccessToAssetRuleActions = 609,
        FullAccessToAssetReports = 610,
        FullAccessToAssetProtocols = 611,
        FullAccessToAssetDataFileImports = 612,
        FullAccessToAssetConfiguration = 613,

        FullAccessToClientAssets = 620,
        FullAccessToClientAssetsList=621,
        FullAccessToClientAssetsGridEdit= 622,
        PossibilityToIssueWarehouseGoodsFromIssue = 623,

        // Asset Management
        AccessToPreviewAssetList = 624,
        PossibilityToAddAsset = 625,

        /// <summary>
        /// Assigning both used-by and managed-by has its own code, 628, rather than being
        /// represented by 626 and 627 together.
        /// </summary>
        PossibilityToAssignUsedByToAsset = 626,
        PossibilityToAssignManagedByToAsset = 627,
        PossibilityToAssignUsedByAndManagedByToAsset = 628,

        PossibilityToTransferAsset = 629,
        PossibilityToReturnAsset = 630,
        PossibilityToArchiveAsset = 631,
        PossibilityToLiquidateAsset = 632,
        PossibilityToAssignOrganizationalStructureToAsset = 633,
        PossibilityToAssignLocationStructureToAsset = 634,
        PossibilityToChangeAssetType = 635,
        PossibilityToGenerateAssetProtocols = 636,
        PossibilityToIssueWarehouseGoodsFromAsset = 637,
        PossibilityToEditAsset = 638,
        PossibilityToRemoveAsset = 639,
        AccessToAssetDetails = 640,

        /// <summary>
        /// Related documents, service companies and file attachments each get a preview, assign and
        /// remove triple (641 to 649). The protocol pair declared here uses 684 and 685 and has no
        /// assign code.
        /// </summary>
        AccessToPreviewAssetRelatedDocumentList = 641,
        PossibilityToAssignDocumentToAsset = 642,
        PossibilityToRemoveDocumentToAssetAssignment = 643,

        AccessToPreviewAssetRelatedServiceCompanyList = 644,
        PossibilityToAssignServiceCompanyToAsset = 645,
        PossibilityToRemoveServiceCompanyToAssetAssignment = 646,

        AccessToPreviewAssetRelatedFileAttachmentsList = 647,
        PossibilityToAssignFileAttachmentToAsset = 648,
        PossibilityToRemoveFileAttachmentToAssetAssignment = 649,
        AccessToPreviewAssetRelatedProtocolsList = 684,
        PossibilityToRemoveProtocolToAssetAssignment = 685,

        /// <summary>
        /// Asset history (650), related issues (651), hardware (652) and related assets (653 to
        /// 655) complete the asset group. The issue-type change (656) and asset view list (657) are
        /// numbered inside it as well.
        /// </summary>
        AccessToPreviewAssetHistory = 650,

        AccessToPreviewAssetRelatedIssueList = 651,

        AccessToPreviewAssetHardware = 652,

        AccessToPreviewAssetRelatedAssetList = 653,
        PossibilityToAssignAssetToAsset = 654,
        PossibilityToRemoveAssetToAssetAssignment = 655,

        PossibilityToChangeIssueType = 656,

        AccessToPreviewAssetViewList = 657,

        /// <summary>
        /// Client-side person absence is 658. The codes in the section that follows are spaced by
        /// ten: 660, 670 and 680.
        /// </summary>
        ClientFullAccessToPersonAbsence = 658,


        // Agent
        FullAccessToUserKnowledgeBases = 660,
        FullAccessToUserReservations = 670,
        FullAccessToUserAndroid = 680,


        // CI
        FullAccessToConfigurationItems = 682,
        PossibilityToAddNewCI = 683,
        PossibilityToAddNewCIRelation = 717,
        PossibilityToEditCIRelation = 690,
        PossibilityToRemoveCIRelation = 691,
        AccessToConfigurationItemDetails = 692,

        // Issue
        FullAccessToIssueCommentType = 718,
        AccessToPreviewIssueCommentTypeList = 686,
        PossibilityToAddIssueCommentType = 687,
        PossibilityToEditIssueCommentType = 688,
        PossibilityToRemoveIssueCommentType = 689,
        PossibilityToRemoveIssueAssigneeGroupAssignment=693,
        PossibilityToAddIssueCommentsAsInternalEntry = 694,

        /// <summary>
        /// Person-related list previews take 695 through 700. Their full-access counterparts for
        /// contacts, logins, organizations, assets, documents, attachments and protocols are at 778
        /// through 784.
        /// </summary>
        AccessToPreviewPersonRelatedAssetInUseList = 695,
        AccessToPreviewPersonRelatedAssetsHistoricallyList = 696,
        AccessToPreviewPersonRelatedProtocolList = 697,
        AccessToPreviewPersonRelatedAccessPermissionList = 698,
        AccessToPreviewPersonRelatedDocumentList = 699,

        AccessToPreviewPersonRelatedAttachmentList = 700, 

        PossibilityToRemoveIssueComments = 701,
        FullAccessToUserDocuments = 702,
        PossibilityToAddIssueTypeChange = 703,

        /// <summary>
        /// Diagnostics codes are 704 through 708. Confirming receipt of a transferred asset is 709,
        /// and confirming its return is 888.
        /// </summary>
        FullAccessToDiagnostics = 704,
        AccessToListHttpRequests = 705,
        AccessToAuditLogons = 706,
        AccessToHostedServices = 707,
        AccessToDirectoryServiceSynchronizationLogs = 708,
        PossibilityToConfirmReceiptOfTransferredAsset = 709,

        /// <summary>
        /// Service desk configuration codes occupy 710 through 716, mixing
        /// FullAccessToServicedesk... and AccessToHelpdesk... names.
        /// </summary>
        FullAccessToServicedeskConfigurationDictionaries=710,
        FullAccessToServicedeskConfigurationUserInterface=711,
        AccessToHelpdeskConfigurationUserInterfaceGeneral=712,
        FullAccessToServicedeskConfigurationOthers=713,
        AccessToHelpdeskConfigurationOthersGeneral=714,
        AccessToHelpdeskConfigurationOthersAutomaticApproveIssue=715,
        AccessToHelpdeskConfigurationOthersMobileAplication=716,

        // Mdm
        FullAccessToMobileAgents = 719,
        FullAccessToMobileDeviceReports = 720,
        FullAccessToMobileDevicePolicies = 721,
        FullAccessToMobileDeviceProfiles = 722,
        FullAccessToMobileDeviceRules = 723,
        FullAccessToMobileDeviceAcions = 724,
        FullAccessToMobileDeviceBackups = 725,
        FullAccessToMobileDeviceConfiguration=726,
        AccessToPreviewMobileDeviceAgentsList = 727,
        FullAccessToMobileDeviceTaks = 728,
        AccessToAndroidWipeAction = 729,
        AccessToAndroidScreenshotAction = 730,
      
        AccessToAndroidGetLogsAction = 732,
        AccessToAndroidAndroidSendNotificationAction = 733,
        AccessToAndroidScanFilesAction = 734,
        AccessToAndroidBackupAction = 735,
        AccessToAndroidRestoreBackupAction = 736,
        AccessToAndroidDeactivationAction = 737,
        AccessToAndroidAssignPolicyAction = 738,
        AccessToAndroidRemovePolicyAction = 739,
        AccessToAndroidAssignProfileAction = 740,
        AccessToAndroidRemoveProfileAction = 741,
        AccessToAndroidResetPasswordAction = 742,
        AccessToAndroidEnableAppAction = 743,
        AccessToAndroidUninstallApp = 744,
        AccessToAndroidInstallAppAction = 745,
        AccessToAndroidRebootDeviceAction = 746,
        AccessToAndroidBlockDeviceAction = 747,
        AccessToAndroidUnlockDeviceAction = 748,
        AccessToAndroidSetBluetoothState = 749,
        AccessToAndroidSetWiFiState = 750,
        AccessToAndroidSetLocationState = 751,
        AccessToAndroidCheckForAgentUpdateAction = 752,
        AccessToAndroidDisablePrivateModeAction = 753,
        AccessToAndroidAssignPersonAction = 754,
        AccessToAndroidRemoteConnectionAction = 755 ,
       

        AccessToAndroidUpdateConfigurationAction = 803,

        /// <summary>
        /// Issue workflow stage action codes are 756 to 758, numerically right after the mobile
        /// device actions.
        /// </summary>
        PossibilityToAddIssueWorkflowStageAction = 756,
        PossibilityToEditIssueWorkflowStageAction = 757,
        PossibilityToRemoveIssueWorkflowStageAction = 758,

      
        /// <summary>
        /// Database connections use the five-code pattern at 759 through 763, and data source
        /// definitions take 764.
        /// </summary>
        FullAccessToDatabaseConnections = 759,
        AccessToPreviewDatabaseConnectionsList = 760,
        PossibilityToAddDatabaseConnection = 761,
        PossibilityToEditDatabaseConnection = 762,
        PossibilityToRemoveDatabaseConnection = 763,

        FullAccessToDataSourceDefinitions=764,
     
        /// <summary>
        /// SLA conditions use the five-code pattern at 765 through 769.
        /// </summary>
        FullAccessToSLAConditions=765,
        AccessToPreviewSLAConditionList = 766,
        PossibilityToAddSLACondition = 767,
        PossibilityToEditSLACondition = 768,
        PossibilityToRemoveSLACondition = 769,
       
        /// <summary>
        /// Person details actions are 770 through 777. The per-relation full-access codes that
        /// follow, 778 through 784, finish at the value just before the service catalog.
        /// </summary>
        FullAccessToPersonDetailsActions = 770,
        PossibilityToAssignDocumentToPerson = 771,
        PossibilityToAddPersonRelatedAttachment = 772,
        PossibilityToRemovePersonRelatedAttachment = 773,
        PossibilityToAssignOrganizationalStructureToPerson = 774,
        PossibilityToAssignLocationStructureToPerson = 775,
        PossibilityToRemovePersonRelatedProtocol = 776,
        PossibilityToAssignAssetToPerson = 777,
        FullAccessToPersonRelatedContacts = 778,
        FullAccessToPersonRelatedLogins = 779,
        FullAccessToPersonRelatedOrganizations = 780,
        FullAccessToPersonRelatedAssets = 781,
        FullAccessToPersonRelatedDocuments = 782,
        FullAccessToPersonRelatedAttachments = 783,
        FullAccessToPersonRelatedProtocols = 784,


        // Service Catalog
        AccessToServiceCatalog = 785,
        AccessToServiceCatalogCategoryTree = 786,
        PossibilityToRemoveServiceCategory = 787,
        PossibilityToEditServiceCategory = 788,
        PossibilityToAddServiceCategory = 789,

        // Configuration Items
        FullAccessToCITypes = 790,
        FullAccessToCIRelations = 791,
        FullAccessToCIAttributes = 792,
        FullAccessToCIRelationTypes = 793,
        FullAccessToCIRelationAttributes = 794,
        FullAccessToCIRelationForms = 795,
        FullAccessToCMDBRuleDefinitions = 796,
        FullAccessToCMDBRuleActionDefinitions = 797,
        FullAccessToCMDBReports = 798,
        FullAccessToCMDBDataFileImport = 799,
        FullAccessToCMDBDataSources = 800,
        FullAccessToCMDBConfiguration = 801,
        AccessToPreviewCIList = 802,

        /// <summary>
        /// Each rule family has one code for removing an action assignment: helpdesk 804, document
        /// 805 and management 806.
        /// </summary>
        PossibilityToRemoveHelpdeskRuleActionAssignment = 804,
        PossibilityToRemoveDocumentRuleActionAssignment = 805,
        PossibilityToRemoveManagementRuleActionAssignment = 806,

        /// <summary>
        /// Codes 807 to 812 cover client person lists, desktop agents, physical inventory and
        /// licenses. Values 813 to 819 are unused, and the generic credential codes follow at 820
        /// to 824.
        /// </summary>
        ClientFullAccessToPersonList = 807,
        FullAccessToDesktopAgentsManagement = 808,
        FullAccessToDesktopAgents = 809,
        FullAccessToDesktopAgentRules = 810,
        FullAccessToPhysicalInventory = 811,

        FullAccessToLicenses = 812,
        FullAccessToCredentials = 820,
        AccessToPreviewCredentialsList = 821,
        PossibilityToAddCredentials = 822,
        PossibilityToEditCredentials = 823,
        PossibilityToRemoveCredentials = 824,

        /// <summary>
        /// Work log types use 830 to 834. The full-access member says WorkLogTypes, while the
        /// others say IssueWorklogType.
        /// </summary>
        FullAccessToWorkLogTypes = 830,
        AccessToPreviewIssueWorklogTypeList = 831,
        PossibilityToAddIssueWorklogType = 832,
        PossibilityToEditIssueWorklogType = 833,
        PossibilityToRemoveIssueWorklogType = 834,


        /// <summary>
        /// These knowledge base post actions run from 840 to 846. Editing role permissions (847)
        /// and adding an issue from a post (848) follow them.
        /// </summary>
        PossibilityToRateKnowledgeBasePost = 840,
        PossibilityToAssignPersonToKnowledgeBasePost = 841,
        PossibilityToRemoveAssignmentPersonToKnowledgeBasePost = 842,
        PossibilityToAddKnowledgebasePostStatus = 843,
        PossibilityToEditKnowledgebasePostStatus = 844,
        PossibilityToRemoveKnowledgebasePostStatus = 845,
        PossibilityToMarkFavoriteKnowledgeBasePost = 846,

        PossibilityToEditRolePermissions = 847,
        PossibilityToAddIssueFromKnowledgeBasePost = 848,



        //PersonDuty

        FullAccessToPersonDuty = 849,
        AccessToPreviewPersonDutyList = 850,
        PossibilityToAddPersonDuty = 851,
        PossibilityToEditPersonDuty = 852,
        PossibilityToRemovePersonDuty = 853,

        PossibilityToUnconfirmIssue=854,

        /// <summary>
        /// Organization detail actions and list previews run from 855 through 873 without gaps,
        /// ending with organization contacts.
        /// </summary>
        PossibilityToAssignPersonToOrganization = 855,

        PossibilityToAddOrganizationRelatedCostCenter = 856,
        PossibilityToRemoveOrganizationRelatedCostCenter = 857,
        PossibilityToAddOrganizationRelatedDocument = 858,
        PossibilityToRemoveOrganizationRelatedDocument = 859,
        PossibilityToSynchronizeWithActiveDirectory = 860,
        PossibilityToOrganizationRegisterUser = 861,
        PossibilityToAddOrganizationBillingContract = 862,
        PossibilityToOrganizationCreatePerson = 863,

        AccessToPreviewOrganizationCostCenterList = 864,
        AccessToPreviewOrganizationSLAContractList = 865,
        AccessToPreviewOrganizationPersonList = 866,
        AccessToPreviewOrganizationContractBillingRateList = 867,
        AccessToPreviewOrganizationOrganizationalStructureList = 868,
        AccessToPreviewOrganizationLocationStructureList = 869,
        AccessToPreviewOrganizatinoIssuesList = 870,

        FullAccessToOrganizationDetailsActions = 871,
        FullAccessToOrganizationStructures = 872,
        AccessToPreviewOrganizationContactsList = 873,

        /// <summary>
        /// Codes 880 to 890 are single actions. CI notes take 900 to 903, and agent conditional
        /// groups take 910 to 913, with disabling a CI relation at 914.
        /// </summary>
        PossibilityToLogoutPerson=880,

        FullAccessToHelpdeskDataFileImport=881,

        AccessToPreviewAssetManagementFormList = 882,

        PossibilityToSetIssueCommentType = 883,

        ClientFullAccessToProtocolList = 884,

        FullAccessToUsersDataFileImports=885,
        PossibilityToEditConfigurationItem = 886,
        AccessToPreviewConfigurationItemHistory = 887,
        PossibilityToConfirmReturnOfTransferredAsset = 888,
        FullAccessToDesktopAgentsManagementReports = 889,
        PossibilityToRemoveIssueObserverGroupAssignment = 890,

        PossibilityToPreviewCINotes = 900,
        PossibilityToCreateCINotes = 901,
        PossibilityToEditCINotes = 902,
        PossibilityToRemoveCINotes = 903,


        AccessToPreviewAgentConditionalGroupsList=910,
        PossibilityToAddAgentConditionalGroup=911,
        PossibilityToEditAgentConditionalGroup=912,
        PossibilityToRemoveAgentConditionalGroup=913,
        PossibilityToDisableCIRelation = 914,

        /// <summary>
        /// Agent action definitions use 920 to 924. Adding only one's own absence (925) has a code
        /// distinct from the general add-absence code, 418.
        /// </summary>
        FullAccessToAgentActionDefinition=920,
        AccessToPreviewAgentActionDefinitionList=921,
        PossibilityToAddAgentActionDefinition=922,
        PossibilityToEditAgentActionDefinition=923,
        PossibilityToRemoveAgentActionDefinition=924,

        PossibilityToAddOnlyOwnPersonAbsence=925,
        AccessToAssetConfigurationOthersMobileAplication=926,


        // CRU
        FullAccessToCRUContracts = 930,
        PossibilityToPreviewCRUContract = 931,
        PossibilityToAddCRUContract = 932,
        PossibilityToEditDraftCRUContract = 933,
        PossibilityToRemoveCRUContract = 934,
        PossibilityToPublishCRUContract = 935,
        PossibilityToWithdrawCRUContract = 937,
        PossibilityToPreviewCRUContractHistory = 938,
        PossibilityToTransferCRUContract = 939,
        PossibilityToReturnCRUContract = 940,
        PossibilityToEditPublishedCRUContract = 941,
        PossibilityToEditSubmittedForPublicationCRUContract = 942,
        PossibilityToEditWithdrawnFromPublicationCRUContract = 943,
        PossibilityToEditPublishedAndChangedCRUContract = 944,
        PossibilityToEditTransferredForUpdateCRUContract = 945,
        PossibilityToForcePublishCRUContract = 946,
        PossibilityToRemoveConfigurationItem = 936,
        /// <summary>
        /// The two issue transfer codes take 950 and 951, and invoking rules in issue details is
        /// 955.
        /// </summary>
        PossibilityToTransferIssueToJira = 950,
        PossibilityToOpenTransferedIssueInJira = 951,

        PossibilityToInvokeRulesInIssueDetails = 955,

        PossibilityToCancelIssue = 956,//Anulowanie


        /// <summary>
        /// These last two members end the sequential range at 958. The only larger values are
        /// 10_000, 377001, 377002 and 999_999. The final member has no trailing comma, so appending
        /// another needs one.
        /// </summary>
        AccessToHelpdeskConfigurationDictionariesKnowledgeBasePostStatuses = 957,
        AccessToHelpdeskConfigurationDictionariesInfoPanels = 958
    }
}
