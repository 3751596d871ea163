/*
 * Builds the list of rule condition types a user may pick in a modal, filtered by the rule's
 * module and by whether the pick is for a workflow. The constructor walks every RuleConditionType
 * and keeps those allowed by one of two fixed lists. It then keeps only the types that BelongsTo
 * assigns to the module by name, and wraps each one in a localized view model. The choice posts
 * back as SelectedConditionTypeId, with Module and BusinessObject carried along.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Helpdesk;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleCondition;

/// <summary>
/// Modal view model for choosing one rule condition type. The offered list is the members of
/// RuleConditionType that RuleConditionsController.Create builds and that belong to the rule's module
/// (Issue*, Jira* and the other issue conditions for the service desk; Asset* for asset management;
/// CI* for the CMDB; Document*, KnowledgeBasePost*, MobileDevice* for their modules; Person* for
/// user management, whose rules are about a person), in the enum's declaration order.
/// </summary>
public class SelectRuleConditionTypeVM : ModalContentVM
{
    /// <summary>
    /// Only the localizer constructor fills this list. After the parameterless constructor it stays
    /// null.
    /// </summary>
    public List<RuleConditionTypeVM> ConditionTypes { get; set; }

    /// <summary>
    /// This is nullable so that an unselected dropdown binds as null and Required reports its
    /// message, rather than the value defaulting to zero.
    /// </summary>
    [Display(Name = "Condition type"), Required(ErrorMessage = "Condition type is required!")]
    public int? SelectedConditionTypeId { get; set; }
    public MHModule Module { get; set; }
    public int? BusinessObject { get; set; }

    /// <summary>
    /// Model binding uses this constructor on post-back. It sets only the default partial view name
    /// and leaves ConditionTypes null.
    /// </summary>
    public SelectRuleConditionTypeVM() : base("RuleConditions/SelectConditionType") { }

    /// <summary>
    /// forWorkflow switches from an exclusion list to an inclusion list. A workflow sees only the
    /// types in BuiltByWorkflowCreate, while a rule sees every type not in NotBuiltByCreate. The
    /// module filter applies in both cases.
    /// </summary>
    public SelectRuleConditionTypeVM(IStringLocalizer localizer, MHModule module, int? businessObject, string contentPartialViewName = "RuleConditions/SelectConditionType", bool forWorkflow = false) : base(contentPartialViewName)
    {
        this.Module = module;
        this.BusinessObject = businessObject;
        // Enum.GetValues returns the members sorted by underlying value, and that sets the list
        // order. For example, with forWorkflow true and module HelpDesk, IssueStatus is kept
        // because it is in BuiltByWorkflowCreate and its name matches no other module's test.
        // Because of the && in the filter, BelongsTo is only called for types that pass the list
        // check.
        this.ConditionTypes = Enum.GetValues<RuleConditionType>()
            .Where(type => (forWorkflow ? BuiltByWorkflowCreate.Contains(type) : !NotBuiltByCreate.Contains(type)) && BelongsTo(type, module))
            .Select(type => new RuleConditionTypeVM(type, localizer))
            .ToList();
    }

    /// <summary>The kinds that RuleConditionsController.Create has no view model for.</summary>
    private static readonly RuleConditionType[] NotBuiltByCreate =
    {
        RuleConditionType.UserHasRole, RuleConditionType.UserIsAgent, RuleConditionType.CIType, RuleConditionType.CI,
        RuleConditionType.IssueConfigurationItem, RuleConditionType.OrganizationType, RuleConditionType.DocumentCustomBitAttribute,
        RuleConditionType.CMDBCIRelationType, RuleConditionType.UserFromConditionalGroup, RuleConditionType.ServiceCategory,
        RuleConditionType.IssueWorkLogType, RuleConditionType.AssetCIType, RuleConditionType.ProductType,
    };

    /// <summary>The kinds that WorkflowsController.CreateCondition has a view model for, which a workflow is offered.</summary>
    private static readonly RuleConditionType[] BuiltByWorkflowCreate =
    {
        RuleConditionType.IssueCategory, RuleConditionType.IssueStatus, RuleConditionType.IssueStatusOfRelatedIssues,
        RuleConditionType.IssueStatusLastChangeDateDifference, RuleConditionType.IssueImpact, RuleConditionType.IssuePriority,
        RuleConditionType.IssueUrgency, RuleConditionType.IssueSubject, RuleConditionType.IssueDescription, RuleConditionType.IssueAuthor,
        RuleConditionType.IssueReporter, RuleConditionType.IssueReporterOrganization, RuleConditionType.IssueReporterParams,
        RuleConditionType.IssueAuthorParams, RuleConditionType.IssueAssignee, RuleConditionType.IssueSLARemainingTime,
        RuleConditionType.IssueSLARemainingTimePercentage, RuleConditionType.IssueServiceCompany, RuleConditionType.IssueType,
        RuleConditionType.IssueCommunicationChannel, RuleConditionType.IssueMailBoxConfiguration, RuleConditionType.IssueLastComment,
        RuleConditionType.IssueCustomBitAttribute, RuleConditionType.IssueCustomDictionaryAttribute,
        RuleConditionType.IssueRelationCustomDictionaryAttribute, RuleConditionType.IssueDateDifference, RuleConditionType.IssueAssigneeGroup,
        RuleConditionType.IssueCreateType, RuleConditionType.IssueCostCenter, RuleConditionType.IssueAssigneeIsLoggedUser,
        RuleConditionType.IssueLastCommentIsInternalEntry, RuleConditionType.IssueAssetType, RuleConditionType.IssueCIType,
        RuleConditionType.IssueAsset, RuleConditionType.IssueRelatedConfigurationItems, RuleConditionType.IssueCustomNumericAttribute,
        RuleConditionType.IssueExistsDocumentToPersonRelation, RuleConditionType.IssueHasRelatedIssue, RuleConditionType.JiraIssuePriority,
        RuleConditionType.JiraIssueStatus, RuleConditionType.JiraIssueProject, RuleConditionType.UserGroupExistsWithMembers,
        RuleConditionType.IssueCreatedDate, RuleConditionType.IssuePersonHasAnySubordinates, RuleConditionType.IssueAttributeValueExistsInContext,
        RuleConditionType.IssueHttpRequestHistoryStatusCode, RuleConditionType.IssueAllTaskTemplatesDone,
    };

    /// <summary>
    /// Sorts a type into a module purely by its enum name, so a new enum member lands in whichever
    /// module its spelling matches.
    /// </summary>
    private static bool BelongsTo(RuleConditionType type, MHModule module)
    {
        string name = type.ToString();
        // This is computed before the asset test, which excludes person names. A Person name that
        // contains Asset therefore counts only for user management.
        bool person = name.StartsWith("Person");
        // Issue names that mention assets stay with the service desk. IssueAssetType contains
        // Asset but starts with Issue, so asset is false for it. AssetCIType starts with Asset, so
        // asset is true.
        bool asset = name.Contains("Asset") && !name.StartsWith("Issue") && !person;
        // Both the CI and CMDB prefixes count as CMDB. For example, CMDBCIRelationType would
        // match, but NotBuiltByCreate removes it before this test runs.
        bool ci = name.StartsWith("CI") || name.StartsWith("CMDB");
        bool document = name.StartsWith("Document");
        bool knowledgeBase = name.StartsWith("KnowledgeBasePost");
        bool mobile = name.StartsWith("MobileDevice");
        // HelpDesk and the two workflow modules take every name that no other module claims, so
        // UserGroupExistsWithMembers and JiraIssueStatus fall to them. Any module not listed
        // returns true and sees every type that passed the list filter.
        return module switch
        {
            MHModule.AssetManagement => asset,
            MHModule.CMDB => ci,
            MHModule.DocumentManagement => document,
            MHModule.KnowledgeBase => knowledgeBase,
            MHModule.MobileDeviceManagement => mobile,
            MHModule.UserManagement => person,
            MHModule.HelpDesk or MHModule.Workflows or MHModule.WorkflowStages => !(asset || ci || document || knowledgeBase || mobile || person),
            _ => true
        };
    }
}
