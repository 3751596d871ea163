/*
 * Lists every kind of condition a rule can test, covering issue fields, people, assets, documents,
 * configuration items, knowledge base posts and Jira data. Each member has an explicit number and
 * a Display name equal to its identifier, so the number sets its value, not its place in the list.
 * Used numbers run from 0 to 120 with 53 to 59 left free. Several members sit out of numeric order
 * next to related ones.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Shared.Helpdesk
{
    public enum RuleConditionType
    {
        /// <summary>
        /// Members up to 19 are in numeric order. After that the list is not sorted, so a new
        /// member needs a number not yet used; a repeat would give two names one value.
        /// </summary>
        [Display(Name = "IssueCategory")]
        IssueCategory = 0,

        [Display(Name = "IssueStatus")]
        IssueStatus = 1,

        [Display(Name = "IssueImpact")]
        IssueImpact = 2,

        [Display(Name = "IssuePriority")]
        IssuePriority = 3,

        [Display(Name = "IssueUrgency")]
        IssueUrgency = 4,

        [Display(Name = "IssueSubject")]
        IssueSubject = 5,

        [Display(Name = "IssueDescription")]
        IssueDescription = 6,

        [Display(Name = "IssueAuthor")]
        IssueAuthor = 7,

        [Display(Name = "IssueReporter")]
        IssueReporter = 8,

        [Display(Name = "IssueAssignee")]
        IssueAssignee = 9,

        [Display(Name = "IssueSLARemainingTime")]
        IssueSLARemainingTime = 10,

        [Display(Name = "IssueSLARemainingTimePercentage")]
        IssueSLARemainingTimePercentage = 11,

        [Display(Name = "IssueServiceCompany")]
        IssueServiceCompany = 12,

        [Display(Name = "IssueType")]
        IssueType = 13,

        [Display(Name = "IssueReporterOrganization")]
        IssueReporterOrganization = 14,

        [Display(Name = "IssueLastComment")]
        IssueLastComment = 15,

        [Display(Name = "IssueCommunicationChannel")]
        IssueCommunicationChannel = 16,

        [Display(Name = "IssueMailBoxConfiguration")]
        IssueMailBoxConfiguration = 17,

        /// <summary>
        /// AssetType (18) is a separate member from IssueAssetType (27) and AssetCIType (101).
        /// </summary>
        [Display(Name = "AssetType")]
        AssetType = 18,

        [Display(Name = "IssueCustomDictionaryAttribute")]
        IssueCustomDictionaryAttribute = 19,

        /// <summary>
        /// Placed beside the other issue dictionary attribute condition, yet numbered 74, between
        /// AssetType at 18 and the bit attribute at 20.
        /// </summary>
        [Display(Name = "IssueRelationCustomDictionaryAttribute")]
        IssueRelationCustomDictionaryAttribute = 74,

        [Display(Name = "IssueCustomBitAttribute")]
        IssueCustomBitAttribute = 20,

        /// <summary>
        /// The date difference kinds for issues (21), assets (32), documents (33), status changes
        /// (48), CI relations (77), knowledge base posts (95) and CIs (103) are separate members
        /// spread across the list.
        /// </summary>
        [Display(Name = "IssueDateDifference")]
        IssueDateDifference = 21,

        /// <summary>
        /// IssueCreatedDate (45) and IssueCreatedWeekDay (52) sit beside the date difference
        /// condition rather than in numeric order. Moving lines here changes no value.
        /// </summary>
        [Display(Name = "IssueCreatedDate")]
        IssueCreatedDate = 45,

        [Display(Name = "IssueCreatedWeekDay")]
        IssueCreatedWeekDay = 52,

        [Display(Name = "IssueAssigneeGroup")]
        IssueAssigneeGroup = 22,

        [Display(Name = "IssueCreateType")]
        IssueCreateType = 23,

        [Display(Name = "IssueCostCenter")]
        IssueCostCenter = 24,

        [Display(Name = "IssueAssigneeIsLoggedUser")]
        IssueAssigneeIsLoggedUser = 25,

        [Display(Name = "IssueLastCommentIsInternalEntry")]
        IssueLastCommentIsInternalEntry = 26,

        [Display(Name = "IssueAssetType")]
        IssueAssetType = 27,

        [Display(Name = "IssueAsset")]
        IssueAsset = 28,

        /// <summary>
        /// IssueRelatedConfigurationItems is 51, kept beside the asset conditions, and the next
        /// line goes back to 29.
        /// </summary>
        [Display(Name = "IssueRelatedConfigurationItems")]
        IssueRelatedConfigurationItems = 51,

        [Display(Name = "DocumentType")]
        DocumentType = 29,

        /// <summary>
        /// UserHasRole is 30 here, while UserConditionType gives the same name the value 0.
        /// Converting between the two enums must go by name, not by number.
        /// </summary>
        [Display(Name = "UserHasRole")]
        UserHasRole = 30,

        [Display(Name = "IssueCustomNumericAttribute")]
        IssueCustomNumericAttribute = 31,

        [Display(Name = "AssetDateDifference")]
        AssetDateDifference = 32,

        [Display(Name = "DocumentDateDifference")]
        DocumentDateDifference = 33,

        /// <summary>
        /// These three reporter organization attribute conditions (34 to 36) follow the same bit,
        /// numeric, dictionary order that UserConditionType uses for 14 to 16.
        /// </summary>
        [Display(Name = "IssueReporterOrganizationBitAttribute")]
        IssueReporterOrganizationBitAttribute = 34,

        [Display(Name = "IssueReporterOrganizationNumericAttribute")]
        IssueReporterOrganizationNumericAttribute = 35,

        [Display(Name = "IssueReporterOrganizationDictionaryAttribute")]
        IssueReporterOrganizationDictionaryAttribute = 36,

        /// <summary>
        /// UserIsAgent is 37 here and 5 in UserConditionType.
        /// </summary>
        [Display(Name = "UserIsAgent")]
        UserIsAgent = 37,

        [Display(Name = "IssueReporterParams")]
        IssueReporterParams = 38,

        [Display(Name = "IssueAuthorEmail")]
        IssueAuthorEmail = 39,

        /// <summary>
        /// CIRelationType (40) is distinct from CMDBCIRelationType (65), declared further down, and
        /// each has its own number and Display name.
        /// </summary>
        [Display(Name = "CIRelationType")]
        CIRelationType = 40,

        [Display(Name = "CIType")]
        CIType = 41,

        [Display(Name = "CI")]
        CI = 42,

        [Display(Name = "IssueConfigurationItem")]
        IssueConfigurationItem = 43,

        [Display(Name = "IssueApproval")]
        IssueApproval = 44,

        /// <summary>
        /// IssueAuthorManager is 46 here but 12 in IssuePersonRelationContext and
        /// PersonAssignToIssueContext.
        /// </summary>
        [Display(Name = "IssueAuthorManager")]
        IssueAuthorManager = 46,

        [Display(Name = "IssueAuthorCostCenter")]
        IssueAuthorCostCenter = 47,

        [Display(Name = "IssueStatusLastChangeDateDifference")]
        IssueStatusLastChangeDateDifference = 48,

        [Display(Name = "OrganizationType")]
        OrganizationType = 49,

        [Display(Name = "IssueRecipientEmail")]
        IssueRecipientEmail = 50,

        /// <summary>
        /// No member uses 53 to 59. Numbering resumes here at 60 and climbs without gaps to the
        /// end, except 74, which is declared earlier.
        /// </summary>
        [Display(Name = "DocumentCustomDictionaryAttribute")]
        DocumentCustomDictionaryAttribute = 60,

        [Display(Name = "DocumentCustomBitAttribute")]
        DocumentCustomBitAttribute = 61,

        [Display(Name = "MobileDeviceName")]
        MobileDeviceName = 62,

        [Display(Name = "MobileDeviceModel")]
        MobileDeviceModel = 63,

        [Display(Name = "MobileDeviceImeiNo")]
        MobileDeviceImeiNo = 64,

        [Display(Name = "CMDBCIRelationType")]
        CMDBCIRelationType = 65,

        [Display(Name = "IssueLastCommentContent")]
        IssueLastCommentContent = 66,

        [Display(Name = "IssueExistsDocumentToPersonRelation")]
        IssueExistsDocumentToPersonRelation = 67,

        [Display(Name = "AssetVendor")]
        AssetVendor = 68,

        [Display(Name = "AssetModel")]
        AssetModel = 69,

        [Display(Name = "AssetName")]
        AssetName = 70,

        [Display(Name = "PersonHasAnyAssignAsset")]
        PersonHasAnyAssignAsset = 71,

        [Display(Name = "PersonHasAnyOpenedIssue")]
        PersonHasAnyOpenedIssue = 72,

        [Display(Name = "IssueCIType")]
        IssueCIType = 73,

        /// <summary>
        /// AssetState at 75 follows IssueCIType at 73 because 74 is declared earlier, beside the
        /// issue dictionary attribute.
        /// </summary>
        [Display(Name = "AssetState")]
        AssetState = 75,

        [Display(Name = "AssetBitAttribute")]
        AssetBitAttribute = 76,

        [Display(Name = "CIRelationDateDifference")]
        CIRelationDateDifference = 77,

        [Display(Name = "IssueObserver")]
        IssueObserver = 78,

        [Display(Name = "IssueAuthorParams")]
        IssueAuthorParams = 79,

        [Display(Name = "CIRelationIsActive")]
        CIRelationIsActive = 80,

        [Display(Name = "IssueLastCommentType")]
        IssueLastCommentType = 81,

        [Display(Name = "IssueWorkflowStage")]
        IssueWorkflowStage = 82,

        [Display(Name = "LastGeneratedAssetProtocol")]
        LastGeneratedAssetProtocol = 83,

        [Display(Name = "UserFromConditionalGroup")]
        UserFromConditionalGroup = 84,

        [Display(Name = "IssueHasRelatedIssue")]
        IssueHasRelatedIssue = 85,

        [Display(Name = "ServiceCategory")]
        ServiceCategory = 86,

        [Display(Name = "IssueHasStageActionsTobeProcessed")]
        IssueHasStageActionsTobeProcessed = 87,

        [Display(Name = "IssueLastAddedWorkflowStageActionName")]
        IssueLastAddedWorkflowStageActionName = 88,

        [Display(Name = "IssueLastCategoryChangeAuthor")]
        IssueLastCategoryChangeAuthor = 89,

        [Display(Name = "AssetDateTimeAttributes")]
        AssetDateTimeAttributes = 90,

        [Display(Name = "DocumentStatus")]
        DocumentStatus = 91,

        [Display(Name = "KnowledgeBasePostStatus")]
        KnowledgeBasePostStatus = 92,

        [Display(Name = "LastUpdatedAssetAttribute")]
        LastUpdatedAssetAttribute = 93,

        [Display(Name = "KnowledgeBasePostLastRateValue")]
        KnowledgeBasePostLastRateValue = 94,

        [Display(Name = "KnowledgeBasePostDateDifference")]
        KnowledgeBasePostDateDifference = 95,

        [Display(Name = "IssueLastCommentAuthorEmail")]
        IssueLastCommentAuthorEmail = 96,

        [Display(Name = "IssueWorkLogType")]
        IssueWorkLogType = 97,

        [Display(Name = "IssueLastStatusChangeAuthor")]
        IssueLastStatusChangeAuthor = 98,

        [Display(Name = "IssueAllTaskTemplatesDone")]
        IssueAllTaskTemplatesDone = 99,

        /// <summary>
        /// IssueIsInJira (100) and JiraIssuePriority, JiraIssueStatus and JiraIssueProject (106 to
        /// 108) are the Jira-related kinds.
        /// </summary>
        [Display(Name = "IssueIsInJira")]
        IssueIsInJira = 100,

        [Display(Name = "AssetCIType")]
        AssetCIType = 101,

        [Display(Name = "DocumentDepartment")]
        DocumentDepartment = 102,

        [Display(Name = "CIDateDifference")]
        CIDateDifference = 103,

        [Display(Name = "IssueLastCalledWorkflowStageAction")]
        IssueLastCalledWorkflowStageAction = 104,

        [Display(Name = "ProductType")]
        ProductType = 105,

        [Display(Name = "JiraIssuePriority")]
        JiraIssuePriority = 106,

        [Display(Name = "JiraIssueStatus")]
        JiraIssueStatus = 107,

        [Display(Name = "JiraIssueProject")]
        JiraIssueProject = 108,

        [Display(Name = "IssuePersonHasAnySubordinates")]
        IssuePersonHasAnySubordinates = 109,

        [Display(Name = "UserGroupExistsWithMembers")]
        UserGroupExistsWithMembers = 110,

        [Display(Name = "SubscriptionTimeRemaining")]
        SubscriptionTimeRemaining = 111,

        [Display(Name= "IssueStatusOfRelatedIssues")]
        IssueStatusOfRelatedIssues = 112,

        [Display(Name = "IssueAttributeValueExistsInContext")]
        IssueAttributeValueExistsInContext = 113,

        [Display(Name = "IssueHttpRequestHistoryStatusCode")]
        IssueHttpRequestHistoryStatusCode = 114,

        [Display(Name = "IssueRelatedPersonIsAbsent")]
        IssueRelatedPersonIsAbsent = 115,

        [Display(Name = "IssueRecipientEmailCc")]
        IssueRecipientEmailCc = 116,

        /// <summary>
        /// PersonHasAssignedAssetOfType (117) is separate from PersonHasAnyAssignAsset (71).
        /// </summary>
        [Display(Name = "PersonHasAssignedAssetOfType")]
        PersonHasAssignedAssetOfType = 117,

        /// <summary>
        /// IssuePreviousStatus (118) is separate from IssueStatus (1) and
        /// IssueStatusOfRelatedIssues (112).
        /// </summary>
        [Display(Name = "IssuePreviousStatus")]
        IssuePreviousStatus = 118,

        [Display(Name = "ConfirmationForAsset")]
        ConfirmationForAsset = 119,

        /// <summary>
        /// Holds the highest value, 120, so 121 is the next free number above the list. The
        /// trailing comma lets a member be appended below.
        /// </summary>
        [Display(Name = "AssetOrganizationalStructure")]
        AssetOrganizationalStructure = 120,
    }
}
