namespace Pelbefen.Shared.Helpdesk;

/// <summary>
/// Kind of SLA condition; the stored numbers are those of the matching RuleConditionType members
/// (a reporter organization bit condition is stored as 34).
/// </summary>
public enum SLAConditionType
{
    IssueCategory = 0,
    IssueStatus = 1,
    IssuePriority = 3,
    IssueServiceCompany = 12,
    IssueType = 13,
    IssueReporterOrganization = 14,
    IssueLastComment = 15,
    CommunicationChannel = 16,
    FormAttributeDictionary = 19,
    FormAttributeBool = 20,
    IssueDateDifference = 21,
    IssueAssigneeGroup = 22,
    IssueCostCenter = 24,
    IssueLastCommentIsInternalEntry = 26,
    IssueAsset = 28,
    IssueReporterOrganizationBit = 34,
    IssueReporterOrganizationNumeric = 35,
    IssueReporterOrganizationDictionary = 36,
    IssueReporterParams = 38,
    IssueRelatedConfigurationItems = 51,
    IssueWorkflowStage = 82,

    // Other names callers use for the same values.
    ISSUE_CATEGORY = IssueCategory,
    ISSUE_STATUS = IssueStatus,
    LastComment = IssueLastComment,
    IssueDictionary = FormAttributeDictionary,
    IssueBitAttribute = FormAttributeBool,
    DateDifference = IssueDateDifference,
    CostCenter = IssueCostCenter,
    Asset = IssueAsset,
    IssueRelatedCIs = IssueRelatedConfigurationItems,
}
