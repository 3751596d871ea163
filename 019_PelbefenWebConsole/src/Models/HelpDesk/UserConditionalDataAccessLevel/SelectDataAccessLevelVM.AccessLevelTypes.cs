/*
 * Offers, for one conditional data-access group, the business objects and access-level types that
 * are still free to add. A fixed dictionary maps each DataAccessLevelType to the business object
 * it restricts. The constructor takes the distinct business objects and keeps only those for which
 * GetAccessLevels still returns a type the group lacks. GetAccessLevels is public, so the same
 * filtering can fill the parameter list once a business object is chosen, and with a null group it
 * lists every type of that object. A type missing from the dictionary is never offered.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Core.UserConditionalDataAccessGroup;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel;

/// <summary>
/// Modal view model for picking which data-access level to add to one conditional data-access
/// group: the business objects offered are those with at least one DataAccessLevelType the group
/// does not hold yet.
/// </summary>
public class SelectDataAccessLevelVM : ModalContentVM
{
    /// <summary>The business object each data-access level type restricts.</summary>
    private static readonly Dictionary<DataAccessLevelType, BusinessObjectType> CategoryOf = new()
    {
        [DataAccessLevelType.AssetWithLocationStructure] = BusinessObjectType.Asset,
        [DataAccessLevelType.AssetWithOrganizationalStructure] = BusinessObjectType.Asset,
        [DataAccessLevelType.AssetWithTypeDataAccessLevel] = BusinessObjectType.Asset,
        [DataAccessLevelType.ConfigurationItemWithOrganizationalStructureDataAccessLevel] = BusinessObjectType.ConfigurationItem,
        [DataAccessLevelType.ConfigurationItemWithTypeDataAccessLevel] = BusinessObjectType.ConfigurationItem,
        [DataAccessLevelType.IssueCategoryDataAccessLevel] = BusinessObjectType.IssueCategory,
        [DataAccessLevelType.IssueWithAssigneeGroupDataAccessLevel] = BusinessObjectType.Issue,
        [DataAccessLevelType.IssueWithCategoryDataAccessLevel] = BusinessObjectType.Issue,
        [DataAccessLevelType.IssueWithCostCenterDataAccessLevel] = BusinessObjectType.Issue,
        [DataAccessLevelType.IssueWithOrganizationDataAccessLevel] = BusinessObjectType.Issue,
        [DataAccessLevelType.IssueWithAssigneeDataAccessLevel] = BusinessObjectType.Issue,
        [DataAccessLevelType.IssueWithReporterCompanyDataAccessLevel] = BusinessObjectType.Issue,
        [DataAccessLevelType.IssueWithReporterDepartmentDataAccessLevel] = BusinessObjectType.Issue,
        [DataAccessLevelType.IssueWithReporterLocationDataAccessLevel] = BusinessObjectType.Issue,
        [DataAccessLevelType.IssueWithSubordinateDataAccessLevel] = BusinessObjectType.Issue,
        [DataAccessLevelType.IssueWithUserDataAccessLevel] = BusinessObjectType.Issue,
        [DataAccessLevelType.KnowledgeBaseDataAccessLevel] = BusinessObjectType.KnowledgeBasePost,
        [DataAccessLevelType.ReportsDataAccessLevel] = BusinessObjectType.Report,
        [DataAccessLevelType.UserGroupDataAccessLevel] = BusinessObjectType.MHUserGroup,
        [DataAccessLevelType.AssetWithSubordinate] = BusinessObjectType.Asset,
        [DataAccessLevelType.ConfigurationItemRelationWithSubordinateDataAccessLevel] = BusinessObjectType.CIRelation,
        [DataAccessLevelType.ConfigurationItemRelationWithTypeDataAccessLevel] = BusinessObjectType.CIRelation,
        [DataAccessLevelType.ConfigurationItemRelationWithUserDataAccessLevel] = BusinessObjectType.CIRelation,
        [DataAccessLevelType.IssueCommentTemplateDataAccessLevel] = BusinessObjectType.IssueCommentTemplate,
        [DataAccessLevelType.DocumentWithSubordinateDataAccessLevel] = BusinessObjectType.Document,
        [DataAccessLevelType.DocumentWithTypeDataAccessLevel] = BusinessObjectType.Document,
        [DataAccessLevelType.DocumentWithUserDataAccessLevel] = BusinessObjectType.Document,
        [DataAccessLevelType.DocumentTypeDataAccessLevel] = BusinessObjectType.DocumentType,
        [DataAccessLevelType.DocumentWithDepartmentDataAccessLevel] = BusinessObjectType.Document,
        [DataAccessLevelType.DocumentWithOrganizationalUnitDataAccessLevel] = BusinessObjectType.Document,
        [DataAccessLevelType.OrganizationTypeDataAccessLevel] = BusinessObjectType.OrganizationType,
        [DataAccessLevelType.AssetWithUserDataAccessLevel] = BusinessObjectType.Asset,
        [DataAccessLevelType.AssetWithOrganizationDataAccessLevel] = BusinessObjectType.Asset,
        [DataAccessLevelType.AssetTypeDataAccessLevel] = BusinessObjectType.AssetType,
        [DataAccessLevelType.ConfigurationItemTypeDataAccessLevel] = BusinessObjectType.ConfigurationItemType,
        [DataAccessLevelType.PrintoutDataAccessLevel] = BusinessObjectType.Printout,
        [DataAccessLevelType.DocumentMenuCustomActionDataAccessLevel] = BusinessObjectType.DocumentMenuCustomAction,
        [DataAccessLevelType.IssueWithReporterOrganizationalUnitDataAccessLevel] = BusinessObjectType.Issue,
        [DataAccessLevelType.IssueWithReporterLocationStructureDataAccessLevel] = BusinessObjectType.Issue,
        [DataAccessLevelType.ConfigurationItemWithOrganizationDataAccessLevel] = BusinessObjectType.ConfigurationItem,
        [DataAccessLevelType.PersonWithOrganizationDataAccessLevel] = BusinessObjectType.MHUser,
        [DataAccessLevelType.ConfigurationItemRelationWithIssueDataAccessLevel] = BusinessObjectType.CIRelation,
        [DataAccessLevelType.ConfigurationItemRelationWithConfigurationItemConnectedToMeDataAccessLevel] = BusinessObjectType.CIRelation,
        [DataAccessLevelType.ContactDataAccessLevel] = BusinessObjectType.Contact,
        [DataAccessLevelType.DomainControllerDataAccessLevel] = BusinessObjectType.DomainController,
        [DataAccessLevelType.NetworkDefinitionDataAccessLevel] = BusinessObjectType.NetworkDefinition,
        [DataAccessLevelType.DatabaseConnectionDataAccessLevel] = BusinessObjectType.DatabaseConnection,
        [DataAccessLevelType.WidgetDefinitionDataAccessLevel] = BusinessObjectType.WidgetDefinition,
        [DataAccessLevelType.OrganizationWithTypeDataAccessLevel] = BusinessObjectType.Organization,
        [DataAccessLevelType.ServiceCatalogDataAccessLevel] = BusinessObjectType.IssueCategory,
        [DataAccessLevelType.AbsenceDataAccessLevel] = BusinessObjectType.Absence,
        [DataAccessLevelType.AbsenceTypeDataAccessLevel] = BusinessObjectType.AbsenceType,
        [DataAccessLevelType.ProtocolDataAccessLevel] = BusinessObjectType.Protocol,
        [DataAccessLevelType.IssueWithTypeDataAccessLevel] = BusinessObjectType.Issue,
        [DataAccessLevelType.IssueWithPriorityDataAccessLevel] = BusinessObjectType.Issue,
        [DataAccessLevelType.IssueWithStatusDataAccessLevel] = BusinessObjectType.Issue,
        [DataAccessLevelType.PersonWithOrganizationalUnitDataAccessLevel] = BusinessObjectType.MHUser,
        [DataAccessLevelType.OrganizationalUnitDataAccessLevel] = BusinessObjectType.OrganizationalStructure,
        [DataAccessLevelType.AnnouncementDataAccessLevel] = BusinessObjectType.Announcement,
        [DataAccessLevelType.AnnouncementWithAuthorOrganizationalUnitDataAccessLevel] = BusinessObjectType.Announcement,
        [DataAccessLevelType.AnnouncementWithUserDataAccessLevel] = BusinessObjectType.Announcement,
        [DataAccessLevelType.ReportWithAuthorOrganizationalUnitDataAccessLevel] = BusinessObjectType.Report,
        [DataAccessLevelType.ReportWithUserDataAccessLevel] = BusinessObjectType.Report,
        [DataAccessLevelType.UserGroupFromOrganizationalUnitDataAccessLevel] = BusinessObjectType.MHUserGroup,
        [DataAccessLevelType.WorkLogDataAccessLevel] = BusinessObjectType.IssueWorklog,
        [DataAccessLevelType.WorkLogWithAuthorUserGroupDataAccessLevel] = BusinessObjectType.IssueWorklog,
        [DataAccessLevelType.WorkLogWithAuthorOrganizationalUnitDataAccessLevel] = BusinessObjectType.IssueWorklog,
        [DataAccessLevelType.RuleDefinitionDataAccessLevel] = BusinessObjectType.RuleDefinition,
        [DataAccessLevelType.CRUContractWithDepartmentDataAccessLevel] = BusinessObjectType.CRUContract,
        [DataAccessLevelType.CRUContractWithOrganizationalUnitDataAccessLevel] = BusinessObjectType.CRUContract,
        [DataAccessLevelType.CRUContractWithLocationDataAccessLevel] = BusinessObjectType.CRUContract,
        [DataAccessLevelType.KnowledgeBasePostWithStatusDataAccessLevel] = BusinessObjectType.KnowledgeBasePost,
        [DataAccessLevelType.KnowledgeBasePostWithUserDataAccessLevel] = BusinessObjectType.KnowledgeBasePost,
        [DataAccessLevelType.LocationUnitDataAccessLevel] = BusinessObjectType.LocationStructure,
        [DataAccessLevelType.DesktopAgentWithOrganizationalUnitDataAccessLevel] = BusinessObjectType.DesktopAgent,
        [DataAccessLevelType.IssueWithUserGroupMemberDataAccessLevel] = BusinessObjectType.Issue,
    };

    /// <summary>
    /// This is neither nullable nor Required, so an unposted value binds as the enum's zero value
    /// instead of failing validation. Only the access-level type is enforced.
    /// </summary>
    [Display(Name = "Business object")]
    public BusinessObjectType SelectedCategory { get; set; }

    /// <summary>
    /// This is nullable with Required, so a post without a choice fails validation rather than
    /// binding to the enum's zero value. This class does not check the pairing with
    /// SelectedCategory; the lists only shape what the form offers.
    /// </summary>
    [Display(Name = "Parameters")]
    [Required]
    public DataAccessLevelType? SelectedAccessLevelType { get; set; }

    /// <summary>
    /// The localizer constructor copies this from the group. The group object itself is not kept,
    /// so this id is the only link from a posted form back to its group.
    /// </summary>
    public Guid ConditionalDataAccessGroupId { get; set; }

    /// <summary>
    /// Starts empty and neither constructor fills it. It holds types only when a caller assigns
    /// them, for example from GetAccessLevels for the chosen category.
    /// </summary>
    public List<DataAccessLevelTypeVM> DataAccessLevelTypes { get; set; } = [];
    /// <summary>
    /// Holds one entry per business object that still has at least one free type. It is empty after
    /// the parameterless constructor, and also when the group already holds every mapped type.
    /// </summary>
    public List<DataAccessLevelCategoryVM> DataAccessLevelCategories { get; set; } = [];

    /// <summary>
    /// Model binding uses this constructor. It sets only the partial view name, so both lists stay
    /// empty and ConditionalDataAccessGroupId stays Guid.Empty until posted values fill them.
    /// </summary>
    public SelectDataAccessLevelVM() : base("UserConditionalDataAccessLevels/SelectDataAccessLevel") { }

    /// <summary>
    /// The group must not be null, because its Id is read at once, even though GetAccessLevels
    /// itself accepts a null group. The localizer may be null; it is only passed on to the view
    /// models built here.
    /// </summary>
    public SelectDataAccessLevelVM(IStringLocalizer? localizer, UserConditionalDataAccessGroupDto conditionalDataAccessGroup) : base("UserConditionalDataAccessLevels/SelectDataAccessLevel")
    {
        ConditionalDataAccessGroupId = conditionalDataAccessGroup.Id;
        // Distinct collapses the many types per object, so Asset appears once even though six
        // types map to it. Each object is kept only if GetAccessLevels yields any type. For
        // example, if the group already holds all three Announcement types, Announcement is
        // dropped, while Issue stays as long as any of its types is missing. The order follows
        // each object's first appearance in the dictionary's enumeration.
        DataAccessLevelCategories = CategoryOf.Values.Distinct()
            .Where(category => GetAccessLevels(category, conditionalDataAccessGroup, localizer).Any())
            .Select(category => new DataAccessLevelCategoryVM(category, localizer))
            .ToList();
    }

    /// <summary>
    /// Returns the data-access level types of one business object that the group does not hold
    /// yet; a null group returns all of them.
    /// </summary>
    public IEnumerable<DataAccessLevelTypeVM> GetAccessLevels(BusinessObjectType category, UserConditionalDataAccessGroupDto? conditionalDataAccessGroup, IStringLocalizer? localizer)
    {
        // Filters the dictionary entries for the category, then drops a type when any level
        // already in the group has the same AccessLevelType. When a group is passed, its
        // DataAccessLevels must therefore be non-null. Two types can restrict the same object: for
        // example, ServiceCatalogDataAccessLevel and IssueCategoryDataAccessLevel both map to
        // IssueCategory, so holding one still leaves the other offered. ToList materializes the
        // result, so the caller's Any check and any later enumeration see a fixed snapshot.
        return CategoryOf
            .Where(x => x.Value == category)
            .Where(x => conditionalDataAccessGroup is null || !conditionalDataAccessGroup.DataAccessLevels.Any(d => d.AccessLevelType == x.Key))
            .Select(x => new DataAccessLevelTypeVM(x.Key, localizer))
            .ToList();
    }
}
