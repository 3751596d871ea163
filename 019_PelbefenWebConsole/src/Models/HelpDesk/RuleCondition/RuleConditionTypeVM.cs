#region

using Microsoft.Extensions.Localization;
using Pelbefen.Shared.Common.Extensions;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Shared.Res;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;

#endregion

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleCondition;

/// <summary>
/// Pairs a condition type with the localized name shown for it in rule condition lists.
/// </summary>
public class RuleConditionTypeVM
{
    /// <summary>
    /// Null when built with the parameterless constructor; then DisplayName is always the empty
    /// string.
    /// </summary>
    private IStringLocalizer? localizer;
    public RuleConditionType Id { get; set; }

    /// <summary>
    /// Evaluated on each read, so the name follows the localizer's current culture. Any type
    /// without an arm here, including one added later to RuleConditionType, shows an empty name
    /// until an arm is added.
    /// </summary>
    public string DisplayName =>
        Id switch
        {
            RuleConditionType.IssueCategory => localizer?["Issue category"] ?? "",
            RuleConditionType.IssueStatus => localizer?["Issue status"] ?? "",
            RuleConditionType.IssueStatusLastChangeDateDifference => localizer?["Issue status last change - date difference"] ?? "",
            RuleConditionType.IssueImpact => localizer?["Issue impact"] ?? "",
            RuleConditionType.IssuePriority => localizer?["Issue priority"] ?? "",
            RuleConditionType.IssueUrgency => localizer?["Issue urgency"] ?? "",
            RuleConditionType.IssueSubject => localizer?["Issue subject"] ?? "",
            RuleConditionType.IssueDescription => localizer?["Issue description"] ?? "",
            RuleConditionType.IssueAuthor => localizer?["Issue author"] ?? "",
            RuleConditionType.IssueAuthorManager => localizer?["Issue author - manager"] ?? "",
            RuleConditionType.IssueAuthorCostCenter => localizer?["Issue author - cost center"] ?? "",
            RuleConditionType.IssueReporter => localizer?["Issue reporter"] ?? "",
            RuleConditionType.IssueAssignee => localizer?["Issue assignee"] ?? "",
            RuleConditionType.IssueObserver => localizer?["Issue observer"] ?? "",
            RuleConditionType.SLARemainingTime => localizer?["SLA remaining time"] ?? "",
            RuleConditionType.SLARemainingTimeConsumed => localizer?["SLA remaining time [%]"] ?? "",
            RuleConditionType.ServiceCompany => localizer?["Service company"] ?? "",
            RuleConditionType.IssueReporterOrganization => localizer?["Issue reporter organization"] ?? "",
            RuleConditionType.IssueReporterOrganizationBitAttribute => localizer?["Issue reporter organization - bit attribute"] ?? "",
            RuleConditionType.IssueReporterOrganizationNumAttribute => localizer?["Issue reporter organization - numeric attribute"] ?? "",
            RuleConditionType.IssueReporterOrganizationDictionaryAttribute => localizer?["Issue reporter organization - dictionary attribute"] ?? "",
            RuleConditionType.IssueType => localizer?["Issue type"] ?? "",
            RuleConditionType.IssueLastComment => localizer?["Issue last comment"] ?? "",
            RuleConditionType.IssueLastCommentContent => localizer?["Issue last comment - content"] ?? "",
            RuleConditionType.CommunicationChannel => localizer?["Communication channel"] ?? "",
            RuleConditionType.IssueMailboxConfiguration => localizer?["Issue mailbox configuration"] ?? "",
            RuleConditionType.AssetType => localizer?["Asset type"] ?? "",
            RuleConditionType.DictionaryAttribute => localizer?["Dictionary attribute"] ?? "",
            RuleConditionType.DictionaryAttributeSubform => localizer?["Dictionary attribute (subform)"] ?? "",
            RuleConditionType.BitAttribute => localizer?["Bit attribute"] ?? "",
            RuleConditionType.IssueDateDifference => localizer?["Date difference"] ?? "",
            RuleConditionType.IssueCreatedDate => localizer?["Created date"] ?? "",
            RuleConditionType.IssueCreatedDayOfWeek => localizer?["Created date - day of week"] ?? "",
            RuleConditionType.AssigneeGroup => localizer?["Assignee group"] ?? "",
            RuleConditionType.IssueCreateType => localizer?["Issue create type"] ?? "",
            RuleConditionType.CostCenter => localizer?["Cost center"] ?? "",
            RuleConditionType.LoggedUser => localizer?["Logged user"] ?? "",
            RuleConditionType.IssueLastCommentIsInternalEntry => localizer?["Last comment is internal entry"] ?? "",
            RuleConditionType.LastCommentType => localizer?["Last comment type"] ?? "",
            RuleConditionType.AssetTypeFromIssueAssetRelation => localizer?["Asset type"] ?? "",
            RuleConditionType.ConfigurationItemType => localizer?["Configuration item type"] ?? "",
            RuleConditionType.AssetsFromIssueAssetRelation => localizer?["Assets"] ?? "",
            RuleConditionType.RelatedConfigurationItemsToIssue => localizer?["Related configuration items"] ?? "",
            RuleConditionType.NumericAttribute => localizer?["Numeric attribute"] ?? "",
            RuleConditionType.AssetDateDifference => localizer?["Date difference"] ?? "",
            RuleConditionType.DocumentType => localizer?["Document type"] ?? "",
            RuleConditionType.DocumentStatus => localizer?["Document status"] ?? "",
            RuleConditionType.PersonDateDifference => localizer?["Date difference"] ?? "",
            RuleConditionType.PersonAttribute => localizer?["Dictionary attribute"] ?? "",
            RuleConditionType.IssueReporterParams => localizer?["Issue reporter params"] ?? "",
            RuleConditionType.IssueAuthorEmail => localizer?["Issue author e-mail"] ?? "",
            RuleConditionType.IssueRecipientEmail => localizer?["Issue recipient e-mail"] ?? "",
            RuleConditionType.IssueRecipientEmailCC => localizer?["Issue recipient e-mail (CC)"] ?? "",
            RuleConditionType.IssueApproval => localizer?["Issue approval"] ?? "",
            RuleConditionType.PhoneName => localizer?["Device name"] ?? "",
            RuleConditionType.PhoneModel => localizer?["Device model"] ?? "",
            RuleConditionType.PhoneIMEI => localizer?["Device IMEI number"] ?? "",
            RuleConditionType.ConfigurationItemsRelationsType => localizer?["CI relation type"] ?? "",
            RuleConditionType.ConfigurationItemDateDifference => localizer?["Date difference"] ?? "",
            RuleConditionType.IsAssetRelationActive => localizer?["Relation active"] ?? "",
            RuleConditionType.ExistsPersonToDocumentRelation => localizer?["Exists document to person relation"] ?? "",
            RuleConditionType.AssetVendor => localizer?["Asset vendor"] ?? "",
            RuleConditionType.AssetModel => localizer?["Asset model"] ?? "",
            RuleConditionType.AssetName => localizer?["Asset name"] ?? "",
            RuleConditionType.AssetState => localizer?["Asset state"] ?? "",
            RuleConditionType.PersonHasAnyAssignAsset => localizer?["Person Has Any Assign Asset"] ?? "",
            RuleConditionType.PersonHasAssignedAssetOfType => localizer?["Person has assigned asset of type"] ?? "",
            RuleConditionType.PersonHasAnyOpenedIssue => localizer?["Person Has Any Opened Issue"] ?? "",
            RuleConditionType.BitAttributeForAsset => localizer?["Bit Attribute For Asset"] ?? "",
            RuleConditionType.IssueAuthorParams => localizer?["Issue author params"] ?? "",
            RuleConditionType.WorkflowCurrentStage => localizer?["Issue workflow stage"] ?? "",
            RuleConditionType.LastGeneratedAssetProtocol => localizer?["Last generated asset protocol"] ?? "",
            RuleConditionType.IssueHasAnyRelatedIssue => localizer?["Issue has any related issue"] ?? "",
            RuleConditionType.WithPendingActionToBeComplete => localizer?["Problem with a pending action to be complete"] ?? "",
            RuleConditionType.LastAddedWorkflowStageActionName => localizer?["Last added workflow stage action - name"] ?? "",
            RuleConditionType.LastCalledWorkflowAction => localizer?["Last called workflow stage action"] ?? "",
            RuleConditionType.AuthorOfLastCategoryChange => localizer?["Author of last category change"] ?? "",
            RuleConditionType.DateAttributes=> localizer?["Date attributes"] ?? "",
            RuleConditionType.KnowledgebasePostStatus => localizer?["Knowledgebase post status"] ?? "",
            RuleConditionType.LastRateOfKnowledgebasePost => localizer?["Last knowledgebase post rate"] ?? "",
            RuleConditionType.AttributeValueChangesInLastUpdate => localizer?["Attribute value changes in last update"] ?? "",
            RuleConditionType.DaysDifferenceFromLastKnowledgebasePostCommentToCurrentDate => localizer?["Date difference"] ?? "",
            RuleConditionType.LastAddedCommentAuthorEmail => localizer?["Last added comment author email"] ?? "",
            RuleConditionType.AuthorOfLastStatusChange => localizer?["Author of last status change"] ?? "",
            RuleConditionType.AllTaskTemplateAreComplete => localizer?["All task templates are completed"] ?? "",
            RuleConditionType.IssueIsInJira => localizer?["Issue is in jira"] ?? "",
            RuleConditionType.JiraIssuePriority => localizer?["Jira issue priority"] ?? "",
            RuleConditionType.JiraIssueStatus => localizer?["Jira issue status"] ?? "",
            RuleConditionType.DocumentDepartment => localizer?["Document department"] ?? "",
            RuleConditionType.DocumentDateDifference => localizer?["Date difference"] ?? "",
            RuleConditionType.JiraIssueProject => localizer?["Jira issue project"] ?? "",
            RuleConditionType.IssuePersonHasAnySubordinates => localizer?["Issue person has any subordinates"] ?? "",
            RuleConditionType.PersonIsAbsent => localizer?["Person related with issue is absent"] ?? "",
            RuleConditionType.UserGroupExistsWithMembers => localizer?["User group exists with members"] ?? "",
            RuleConditionType.SubscriptionRemainsHourLimit => localizer?["Subscription remaining hours in limit"] ?? "",
            RuleConditionType.RelatedIssuesStatus => localizer?["Status of related issues"] ?? "",
            RuleConditionType.AttributeValueExistsInContext => localizer?["Attribute value exists in context"] ?? "",
            RuleConditionType.HttpRequestHistoryStatusCode => localizer?["HTTP Request history status code"] ?? "",
            RuleConditionType.IssuePreviousStatus => localizer?["Issue previous status"] ?? "",
            RuleConditionType.ConfirmationStatusForAsset => localizer?["Confirmation for Asset"] ?? "",
            RuleConditionType.AssetOrganizationalStructureUnit => localizer?["Asset organizational structure"] ?? "",
            _ => ""
        };

    /// <summary>
    /// Leaves Id at its default and localizer at null; this suits only binding, because DisplayName
    /// then stays empty.
    /// </summary>
    public RuleConditionTypeVM()
    {
    }

    public RuleConditionTypeVM(IStringLocalizer? localizer)
    {
        this.localizer = localizer;
    }

    /// <summary>
    /// Sets Id before DisplayName is read, so the name is ready for lists built directly from
    /// RuleConditionType values.
    /// </summary>
    public RuleConditionTypeVM(RuleConditionType id, IStringLocalizer? localizer)
    {
        Id = id;
        this.localizer = localizer;
    }
}
