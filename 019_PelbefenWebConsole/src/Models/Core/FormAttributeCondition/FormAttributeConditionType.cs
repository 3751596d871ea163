/*
 * Pairs a rule condition type with its display name for selection lists. DisplayName is worked out
 * on every read from Id, through the localizer given at construction. Without a localizer, or for
 * a type the switch does not list, the name is an empty string. Some types share a label: the
 * issue and document bit attribute types both show "Boolean", and both dictionary attribute types
 * show "Dictionary". The names therefore do not tell those types apart on their own.
 */
using Pelbefen.Shared.Helpdesk;
using Microsoft.Extensions.Localization;

namespace Pelbefen.Web.Console.Models.Core.FormAttributeCondition;

public class FormAttributeConditionType
{
    /// <summary>
    /// Stays null when the parameterless constructor is used, which makes every DisplayName empty.
    /// </summary>
    private IStringLocalizer localizer;

    public RuleConditionType Id { get; set; }

    /// <summary>
    /// Example: Id DocumentType with a localizer gives the localized value of the key "Document
    /// type"; the same Id without a localizer gives an empty string, as does any unlisted Id.
    /// </summary>
    public string DisplayName => Id switch
    {
        RuleConditionType.IssueCategory => localizer != null ? localizer["Issue category"].Value : "",
        RuleConditionType.UserHasRole => localizer != null ? localizer["User in role"].Value : "",
        RuleConditionType.IssueCustomBitAttribute => localizer != null ? localizer["Boolean"].Value : "",
        RuleConditionType.IssueCustomDictionaryAttribute => localizer != null ? localizer["Dictionary"].Value : "",
        RuleConditionType.DocumentCustomBitAttribute => localizer != null ? localizer["Boolean"].Value : "",
        RuleConditionType.DocumentCustomDictionaryAttribute => localizer != null ? localizer["Dictionary"].Value : "",
        RuleConditionType.DocumentType => localizer != null ? localizer["Document type"].Value : "",
        RuleConditionType.IssueStatus => localizer != null ? localizer["Issue status"].Value : "",
        RuleConditionType.IssueConfigurationItem => localizer != null ? localizer["Issue configuration items"].Value : "",
        RuleConditionType.IssueAsset => localizer != null ? localizer["Issue assets"].Value : "",
        RuleConditionType.OrganizationType => localizer != null ? localizer["Organization type"].Value : "",
        RuleConditionType.IssueReporterOrganization => localizer != null ? localizer["Issue reporter organization"].Value : "",
        RuleConditionType.UserFromConditionalGroup => localizer != null ? localizer["User from dynamic group"].Value : "",
        RuleConditionType.IssuePriority => localizer != null ? localizer["Issue priority"].Value : "",
        RuleConditionType.IssueImpact => localizer != null ? localizer["Issue impact"].Value : "",
        RuleConditionType.IssueCommunicationChannel => localizer != null ? localizer["Communication channel"].Value : "",
        RuleConditionType.IssueWorkLogType => localizer != null ? localizer["Worklog type"].Value : "",
        RuleConditionType.AssetState => localizer != null ? localizer["Asset state"].Value : "",
        _ => ""
    };

    public FormAttributeConditionType()
    {
        
    }

    /// <summary>
    /// Leaves Id at the enum's default value, so DisplayName depends on which member that is.
    /// </summary>
    public FormAttributeConditionType(IStringLocalizer localizer)
    {
        this.localizer = localizer;
    }

    public FormAttributeConditionType(RuleConditionType id, IStringLocalizer localizer)
    {
        Id = id;
        this.localizer = localizer;
    }
}
