namespace Pelbefen.Shared;
/// <summary>
/// Kind of a form attribute condition; stored as an integer (ConditionType).
/// </summary>
public enum FormAttributeConditionType
{
    IssueCategory,
    IssueStatus,
    IssuePriority,
    IssueImpact,
    IssueWorkLogType,
    CommunicationChannel,
    AssetState,
    DocumentType,
    IssueAsset,
    IssueConfigurationItem,
    IssueReporterOrganization,
    OrganizationType,
    UserHasRole,
    UserFromConditionalGroup,
    IsTrue,
    DictionaryConsistOfValues,
    AttributeIsTrue,
    AttributeDictionaryConsistOfValues,
    DataFilter
}
