/*
 * Gives each rule condition type a human-readable, localized label. An instance pairs a
 * RuleConditionType id with an optional string localizer supplied at construction. DisplayName is
 * computed on every read: it maps the id to a fixed English key and looks that key up through the
 * localizer. Without a localizer every label comes out empty, so the constructor used decides
 * whether the instance can show any text at all.
 */
#region

using Microsoft.Extensions.Localization;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;

#endregion

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleCondition;

/// <summary>
/// DisplayName is read-only and is recomputed from Id on every read. Because Id has a public
/// setter, changing Id after construction changes the label with it, while the localizer stays
/// fixed for the life of the instance.
/// </summary>
public class RuleConditionTypeVM
{
    /// <summary>
    /// Only the two parameterized constructors set this private field, and it has no getter or
    /// setter. When it is null, each arm's localizer?[...] short-circuits to null, and the ?? ""
    /// fallback makes DisplayName an empty string.
    /// </summary>
    private IStringLocalizer? localizer;
    /// <summary>
    /// Selects the label. An instance from the parameterless or localizer-only constructor keeps
    /// the enum's default (zero) value until this is assigned.
    /// </summary>
    public RuleConditionType Id { get; set; }

    /// <summary>
    /// Each arm passes a fixed English key to the localizer indexer, and the ?? "" converts the
    /// LocalizedString result to string while also covering a null localizer. Labels are not
    /// unique. Six date-difference types (issue, asset, CI relation, CI, knowledge base post,
    /// document) all use "Date difference". AssetType and IssueAssetType share "Asset type", and
    /// the issue and document custom dictionary types share "Dictionary attribute". So a label
    /// cannot be mapped back to one Id. A value without an arm, such as a newly added enum member,
    /// falls to the discard and yields "". For example, Id = CIDateDifference gives the localized
    /// "Date difference", or "" with no localizer.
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
            RuleConditionType.IssueSLARemainingTime => localizer?["SLA remaining time"] ?? "",
            RuleConditionType.IssueSLARemainingTimePercentage => localizer?["SLA remaining time [%]"] ?? "",
            RuleConditionType.IssueServiceCompany => localizer?["Service company"] ?? "",
            RuleConditionType.IssueReporterOrganization => localizer?["Issue reporter organization"] ?? "",
            RuleConditionType.IssueReporterOrganizationBitAttribute => localizer?["Issue reporter organization - bit attribute"] ?? "",
            RuleConditionType.IssueReporterOrganizationNumericAttribute => localizer?["Issue reporter organization - numeric attribute"] ?? "",
            RuleConditionType.IssueReporterOrganizationDictionaryAttribute => localizer?["Issue reporter organization - dictionary attribute"] ?? "",
            RuleConditionType.IssueType => localizer?["Issue type"] ?? "",
            RuleConditionType.IssueLastComment => localizer?["Issue last comment"] ?? "",
            RuleConditionType.IssueLastCommentContent => localizer?["Issue last comment - content"] ?? "",
            RuleConditionType.IssueCommunicationChannel => localizer?["Communication channel"] ?? "",
            RuleConditionType.IssueMailBoxConfiguration => localizer?["Issue mailbox configuration"] ?? "",
            RuleConditionType.AssetType => localizer?["Asset type"] ?? "",
            RuleConditionType.IssueCustomDictionaryAttribute => localizer?["Dictionary attribute"] ?? "",
            RuleConditionType.IssueRelationCustomDictionaryAttribute => localizer?["Dictionary attribute (subform)"] ?? "",
            RuleConditionType.IssueCustomBitAttribute => localizer?["Bit attribute"] ?? "",
            RuleConditionType.IssueDateDifference => localizer?["Date difference"] ?? "",
            RuleConditionType.IssueCreatedDate => localizer?["Created date"] ?? "",
            RuleConditionType.IssueCreatedWeekDay => localizer?["Created date - day of week"] ?? "",
            RuleConditionType.IssueAssigneeGroup => localizer?["Assignee group"] ?? "",
            RuleConditionType.IssueCreateType => localizer?["Issue create type"] ?? "",
            RuleConditionType.IssueCostCenter => localizer?["Cost center"] ?? "",
            RuleConditionType.IssueAssigneeIsLoggedUser => localizer?["Logged user"] ?? "",
            RuleConditionType.IssueLastCommentIsInternalEntry => localizer?["Last comment is internal entry"] ?? "",
            RuleConditionType.IssueLastCommentType => localizer?["Last comment type"] ?? "",
            RuleConditionType.IssueAssetType => localizer?["Asset type"] ?? "",
            RuleConditionType.IssueCIType => localizer?["Configuration item type"] ?? "",
            RuleConditionType.IssueAsset => localizer?["Assets"] ?? "",
            RuleConditionType.IssueRelatedConfigurationItems => localizer?["Related configuration items"] ?? "",
            RuleConditionType.IssueCustomNumericAttribute => localizer?["Numeric attribute"] ?? "",
            RuleConditionType.AssetDateDifference => localizer?["Date difference"] ?? "",
            RuleConditionType.DocumentType => localizer?["Document type"] ?? "",
            RuleConditionType.DocumentStatus => localizer?["Document status"] ?? "",
            RuleConditionType.CIRelationDateDifference => localizer?["Date difference"] ?? "",
            RuleConditionType.DocumentCustomDictionaryAttribute => localizer?["Dictionary attribute"] ?? "",
            RuleConditionType.IssueReporterParams => localizer?["Issue reporter params"] ?? "",
            RuleConditionType.IssueAuthorEmail => localizer?["Issue author e-mail"] ?? "",
            RuleConditionType.IssueRecipientEmail => localizer?["Issue recipient e-mail"] ?? "",
            RuleConditionType.IssueRecipientEmailCc => localizer?["Issue recipient e-mail (CC)"] ?? "",
            RuleConditionType.IssueApproval => localizer?["Issue approval"] ?? "",
            RuleConditionType.MobileDeviceName => localizer?["Device name"] ?? "",
            RuleConditionType.MobileDeviceModel => localizer?["Device model"] ?? "",
            RuleConditionType.MobileDeviceImeiNo => localizer?["Device IMEI number"] ?? "",
            RuleConditionType.CIRelationType => localizer?["CI relation type"] ?? "",
            RuleConditionType.CIDateDifference => localizer?["Date difference"] ?? "",
            RuleConditionType.CIRelationIsActive => localizer?["Relation active"] ?? "",
            RuleConditionType.IssueExistsDocumentToPersonRelation => localizer?["Exists document to person relation"] ?? "",
            RuleConditionType.AssetVendor => localizer?["Asset vendor"] ?? "",
            RuleConditionType.AssetModel => localizer?["Asset model"] ?? "",
            RuleConditionType.AssetName => localizer?["Asset name"] ?? "",
            RuleConditionType.AssetState => localizer?["Asset state"] ?? "",
            RuleConditionType.PersonHasAnyAssignAsset => localizer?["Person Has Any Assign Asset"] ?? "",
            RuleConditionType.PersonHasAssignedAssetOfType => localizer?["Person has assigned asset of type"] ?? "",
            RuleConditionType.PersonHasAnyOpenedIssue => localizer?["Person Has Any Opened Issue"] ?? "",
            RuleConditionType.AssetBitAttribute => localizer?["Bit Attribute For Asset"] ?? "",
            RuleConditionType.IssueAuthorParams => localizer?["Issue author params"] ?? "",
            RuleConditionType.IssueWorkflowStage => localizer?["Issue workflow stage"] ?? "",
            RuleConditionType.LastGeneratedAssetProtocol => localizer?["Last generated asset protocol"] ?? "",
            RuleConditionType.IssueHasRelatedIssue => localizer?["Issue has any related issue"] ?? "",
            RuleConditionType.IssueHasStageActionsTobeProcessed => localizer?["Problem with a pending action to be complete"] ?? "",
            RuleConditionType.IssueLastAddedWorkflowStageActionName => localizer?["Last added workflow stage action - name"] ?? "",
            RuleConditionType.IssueLastCalledWorkflowStageAction => localizer?["Last called workflow stage action"] ?? "",
            RuleConditionType.IssueLastCategoryChangeAuthor => localizer?["Author of last category change"] ?? "",
            RuleConditionType.AssetDateTimeAttributes=> localizer?["Date attributes"] ?? "",
            RuleConditionType.KnowledgeBasePostStatus => localizer?["Knowledgebase post status"] ?? "",
            RuleConditionType.KnowledgeBasePostLastRateValue => localizer?["Last knowledgebase post rate"] ?? "",
            RuleConditionType.LastUpdatedAssetAttribute => localizer?["Attribute value changes in last update"] ?? "",
            RuleConditionType.KnowledgeBasePostDateDifference => localizer?["Date difference"] ?? "",
            RuleConditionType.IssueLastCommentAuthorEmail => localizer?["Last added comment author email"] ?? "",
            RuleConditionType.IssueLastStatusChangeAuthor => localizer?["Author of last status change"] ?? "",
            RuleConditionType.IssueAllTaskTemplatesDone => localizer?["All task templates are completed"] ?? "",
            RuleConditionType.IssueIsInJira => localizer?["Issue is in jira"] ?? "",
            RuleConditionType.JiraIssuePriority => localizer?["Jira issue priority"] ?? "",
            RuleConditionType.JiraIssueStatus => localizer?["Jira issue status"] ?? "",
            RuleConditionType.DocumentDepartment => localizer?["Document department"] ?? "",
            RuleConditionType.DocumentDateDifference => localizer?["Date difference"] ?? "",
            RuleConditionType.JiraIssueProject => localizer?["Jira issue project"] ?? "",
            RuleConditionType.IssuePersonHasAnySubordinates => localizer?["Issue person has any subordinates"] ?? "",
            RuleConditionType.IssueRelatedPersonIsAbsent => localizer?["Person related with issue is absent"] ?? "",
            RuleConditionType.UserGroupExistsWithMembers => localizer?["User group exists with members"] ?? "",
            RuleConditionType.SubscriptionTimeRemaining => localizer?["Subscription remaining hours in limit"] ?? "",
            RuleConditionType.IssueStatusOfRelatedIssues => localizer?["Status of related issues"] ?? "",
            RuleConditionType.IssueAttributeValueExistsInContext => localizer?["Attribute value exists in context"] ?? "",
            RuleConditionType.IssueHttpRequestHistoryStatusCode => localizer?["HTTP Request history status code"] ?? "",
            RuleConditionType.IssuePreviousStatus => localizer?["Issue previous status"] ?? "",
            RuleConditionType.ConfirmationForAsset => localizer?["Confirmation for Asset"] ?? "",
            RuleConditionType.AssetOrganizationalStructure => localizer?["Asset organizational structure"] ?? "",
            _ => ""
        };

    /// <summary>
    /// Leaves both Id and localizer at their defaults. Nothing can set the localizer later, so
    /// DisplayName returns an empty string for every Id on an instance built this way.
    /// </summary>
    public RuleConditionTypeVM()
    {
    }

    /// <summary>
    /// Sets only the localizer, so Id stays at the enum's default until assigned. Passing null
    /// gives the same empty labels as the parameterless constructor.
    /// </summary>
    public RuleConditionTypeVM(IStringLocalizer? localizer)
    {
        // Stored as given, null included. No check is made, so a null produces empty labels rather
        // than an error.
        this.localizer = localizer;
    }

    /// <summary>
    /// The only constructor that sets both values, so a label is ready right after construction.
    /// For example, new RuleConditionTypeVM(RuleConditionType.IssueStatus, localizer).DisplayName
    /// is the localized "Issue status".
    /// </summary>
    public RuleConditionTypeVM(RuleConditionType id, IStringLocalizer? localizer)
    {
        // Nothing reads either value during construction, so the order of these two assignments
        // has no effect.
        Id = id;
        this.localizer = localizer;
    }
}
