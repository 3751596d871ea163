namespace Pelbefen.Shared;
/// <summary>
/// Kind of a form attribute condition; stored as an integer (ConditionType) and evaluated as the
/// RuleConditionType of the same number (the console's condition models carry those numbers).
/// </summary>
public enum FormAttributeConditionType
{
    IssueCategory = 0,
    IssueStatus = 1,
    IssuePriority = 3,
    IssueImpact = 2,
    IssueWorkLogType = 97,
    CommunicationChannel = 16,
    AssetState = 75,
    DocumentType = 29,
    IssueAsset = 28,
    IssueConfigurationItem = 43,
    IssueReporterOrganization = 14,
    OrganizationType = 49,
    UserHasRole = 30,
    UserFromConditionalGroup = 84,
    IsTrue = 61,
    DictionaryConsistOfValues = 60,
    AttributeIsTrue = 20,
    AttributeDictionaryConsistOfValues = 19,
    DataFilter = 18
}
