/*
 * Reads the JSON settings stored on a granted data access level into the matching typed settings
 * class. FromDataAccessLevel looks up the level's kind in the ParameterTypes table and
 * deserializes AccessGranted into that type with Newtonsoft.Json. It then copies the level's
 * AccessLevel and conditional group id onto the result, because those two properties are kept out
 * of the JSON. Subclasses add their own settings fields, and they may override Merge to fold a
 * second rule set of the same kind into the first; the base Merge does nothing.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

/// <summary>
/// Base of the rule settings a granted data access level carries as JSON in AccessGranted. The
/// level's AccessLevel and its conditional data access group travel with the settings but are not
/// part of the JSON.
/// </summary>
public abstract class DataAccessLevelParameters
{
    /// <summary>
    /// Maps each level kind to the class its AccessGranted JSON is read into. A kind with no entry
    /// is treated as having no settings, so FromDataAccessLevel returns null for it, and a new
    /// settings class needs a new entry here. Several kinds share one class:
    /// ConfigurationItemRelationWithUserDataAccessLevel and
    /// ConfigurationItemRelationWithConfigurationItemConnectedToMeDataAccessLevel both read into
    /// ConfigurationItemRelationWithUserDataAccessLevelParams. Class names need not match kind
    /// names, as with ServiceCatalogDataAccessLevel and ServiceCategoryDataAccessLevelParams.
    /// Indexer initializers overwrite instead of throwing, so a repeated kind would keep its last
    /// type. The table is static and is only read after it is built.
    /// </summary>
    private static readonly Dictionary<DataAccessLevelType, Type> ParameterTypes = new()
    {
        [DataAccessLevelType.AssetWithLocationStructure] = typeof(AssetWithLocationStructureDataAccessLevelParams),
        [DataAccessLevelType.AssetWithOrganizationalStructure] = typeof(AssetWithOrganizationalStructureDataAccessLevelParams),
        [DataAccessLevelType.AssetWithTypeDataAccessLevel] = typeof(AssetWithTypeDataAccessLevelParams),
        [DataAccessLevelType.ConfigurationItemWithOrganizationalStructureDataAccessLevel] = typeof(ConfigurationItemWithOrganizationalStructureDataAccessLevelParams),
        [DataAccessLevelType.ConfigurationItemWithTypeDataAccessLevel] = typeof(ConfigurationItemWithTypeDataAccessLevelParams),
        [DataAccessLevelType.IssueCategoryDataAccessLevel] = typeof(IssueCategoryDataAccessLevelParams),
        [DataAccessLevelType.IssueWithAssigneeGroupDataAccessLevel] = typeof(IssueWithAssigneeGroupDataAccessLevelParams),
        [DataAccessLevelType.IssueWithCategoryDataAccessLevel] = typeof(IssueWithCategoriesDataAccessLevelParams),
        [DataAccessLevelType.IssueWithCostCenterDataAccessLevel] = typeof(IssueWithCostCentersDataAccessLevelParams),
        [DataAccessLevelType.IssueWithOrganizationDataAccessLevel] = typeof(IssueWithOrganizationsDataAccessLevelParams),
        [DataAccessLevelType.IssueWithAssigneeDataAccessLevel] = typeof(IssueWithAssigneeDataAccessLevelParams),
        [DataAccessLevelType.IssueWithReporterCompanyDataAccessLevel] = typeof(IssueWithReporterCompanyDataAccessLevelParams),
        [DataAccessLevelType.IssueWithReporterDepartmentDataAccessLevel] = typeof(IssueWithReporterDepartmentDataAccessLevelParams),
        [DataAccessLevelType.IssueWithReporterLocationDataAccessLevel] = typeof(IssueWithReporterLocationDataAccessLevelParams),
        [DataAccessLevelType.IssueWithSubordinateDataAccessLevel] = typeof(IssueWithSubordinateDataAccessLevelParams),
        [DataAccessLevelType.IssueWithUserDataAccessLevel] = typeof(IssueWithUserDataAccessLevelParams),
        [DataAccessLevelType.KnowledgeBaseDataAccessLevel] = typeof(KnowledgeBaseWithCategoriesDataAccessLevelParams),
        [DataAccessLevelType.ReportsDataAccessLevel] = typeof(ReportDataAccessLevelParams),
        [DataAccessLevelType.UserGroupDataAccessLevel] = typeof(UserGroupDataAccessLevelParams),
        [DataAccessLevelType.AssetWithSubordinate] = typeof(AssetWithSubordinateDataAccessLevelParams),
        [DataAccessLevelType.ConfigurationItemRelationWithSubordinateDataAccessLevel] = typeof(ConfigurationItemRelationWithSubordinateDataAccessLevelParams),
        [DataAccessLevelType.ConfigurationItemRelationWithTypeDataAccessLevel] = typeof(ConfigurationItemRelationWithTypeDataAccessLevelParams),
        [DataAccessLevelType.ConfigurationItemRelationWithUserDataAccessLevel] = typeof(ConfigurationItemRelationWithUserDataAccessLevelParams),
        [DataAccessLevelType.IssueCommentTemplateDataAccessLevel] = typeof(IssueCommentTemplateDataAccessLevelParams),
        [DataAccessLevelType.DocumentWithSubordinateDataAccessLevel] = typeof(DocumentWithSubordinateDataAccessLevelParams),
        [DataAccessLevelType.DocumentWithTypeDataAccessLevel] = typeof(DocumentWithTypeDataAccessLevelParams),
        [DataAccessLevelType.DocumentWithUserDataAccessLevel] = typeof(DocumentWithUserDataAccessLevelParams),
        [DataAccessLevelType.DocumentTypeDataAccessLevel] = typeof(DocumentTypeDataAccessLevelParams),
        [DataAccessLevelType.DocumentWithDepartmentDataAccessLevel] = typeof(DocumentWithDepartmentDataAccessLevelParams),
        [DataAccessLevelType.DocumentWithOrganizationalUnitDataAccessLevel] = typeof(DocumentWithOrganizationalUnitDataAccessLevelParams),
        [DataAccessLevelType.OrganizationTypeDataAccessLevel] = typeof(OrganizationTypeDataAccessLevelParams),
        [DataAccessLevelType.AssetWithUserDataAccessLevel] = typeof(AssetWithUserDataAccessLevelParams),
        [DataAccessLevelType.AssetWithOrganizationDataAccessLevel] = typeof(AssetWithOrganizationDataAccessLevelParams),
        [DataAccessLevelType.AssetTypeDataAccessLevel] = typeof(AssetTypeDataAccessLevelParams),
        [DataAccessLevelType.ConfigurationItemTypeDataAccessLevel] = typeof(ConfigurationItemTypeDataAccessLevelParams),
        [DataAccessLevelType.PrintoutDataAccessLevel] = typeof(PrintoutDataAccessLevelParams),
        [DataAccessLevelType.DocumentMenuCustomActionDataAccessLevel] = typeof(MenuCustomActionDataAccessLevelParams),
        [DataAccessLevelType.IssueWithReporterOrganizationalUnitDataAccessLevel] = typeof(IssueWithReporterOrganizationalUnitDataAccessLevelParams),
        [DataAccessLevelType.IssueWithReporterLocationStructureDataAccessLevel] = typeof(IssueWithReporterLocationStructureDataAccessLevelParams),
        [DataAccessLevelType.ConfigurationItemWithOrganizationDataAccessLevel] = typeof(ConfigurationItemWithOrganizationDataAccessLevelParams),
        [DataAccessLevelType.PersonWithOrganizationDataAccessLevel] = typeof(PersonWithOrganizationDataAccessLevelParams),
        [DataAccessLevelType.ConfigurationItemRelationWithIssueDataAccessLevel] = typeof(ConfigurationItemRelationWithIssueDataAccessLevelParams),
        [DataAccessLevelType.ConfigurationItemRelationWithConfigurationItemConnectedToMeDataAccessLevel] = typeof(ConfigurationItemRelationWithUserDataAccessLevelParams),
        [DataAccessLevelType.ContactDataAccessLevel] = typeof(ContactDataAccessLevelParams),
        [DataAccessLevelType.DomainControllerDataAccessLevel] = typeof(DomainControllerDataAccessLevelParams),
        [DataAccessLevelType.NetworkDefinitionDataAccessLevel] = typeof(NetworkDefinitionDataAccessLevelParams),
        [DataAccessLevelType.DatabaseConnectionDataAccessLevel] = typeof(DatabaseConnectionDataAccessLevelParams),
        [DataAccessLevelType.WidgetDefinitionDataAccessLevel] = typeof(WidgetDefinitionDataAccessLevelParams),
        [DataAccessLevelType.OrganizationWithTypeDataAccessLevel] = typeof(OrganizationWithTypeDataAccessLevelParams),
        [DataAccessLevelType.ServiceCatalogDataAccessLevel] = typeof(ServiceCategoryDataAccessLevelParams),
        [DataAccessLevelType.AbsenceDataAccessLevel] = typeof(AbsenceDataAccessLevelParams),
        [DataAccessLevelType.AbsenceTypeDataAccessLevel] = typeof(AbsenceTypeDataAccessLevelParams),
        [DataAccessLevelType.ProtocolDataAccessLevel] = typeof(ProtocolDataAccessLevelParams),
        [DataAccessLevelType.IssueWithTypeDataAccessLevel] = typeof(IssueWithTypesDataAccessLevelParams),
        [DataAccessLevelType.IssueWithPriorityDataAccessLevel] = typeof(IssueWithPrioritiesDataAccessLevelParams),
        [DataAccessLevelType.IssueWithStatusDataAccessLevel] = typeof(IssueWithStatusesDataAccessLevelParams),
        [DataAccessLevelType.PersonWithOrganizationalUnitDataAccessLevel] = typeof(PersonWithOrganizationalUnitAccessLevelParams),
        [DataAccessLevelType.OrganizationalUnitDataAccessLevel] = typeof(OrganizationalStructureDataAccessLevelParams),
        [DataAccessLevelType.AnnouncementDataAccessLevel] = typeof(AnnouncementDataAccessLevelParams),
        [DataAccessLevelType.AnnouncementWithAuthorOrganizationalUnitDataAccessLevel] = typeof(AnnouncementWithAuthorOrganizationalUnitDataAccessLevelParams),
        [DataAccessLevelType.AnnouncementWithUserDataAccessLevel] = typeof(AnnouncementWithUserDataAccessLevelParams),
        [DataAccessLevelType.ReportWithAuthorOrganizationalUnitDataAccessLevel] = typeof(ReportWithAuthorOrganizationalUnitDataAccessLevelParams),
        [DataAccessLevelType.ReportWithUserDataAccessLevel] = typeof(ReportWithUserDataAccessLevelParams),
        [DataAccessLevelType.UserGroupFromOrganizationalUnitDataAccessLevel] = typeof(UserGroupFromOrganizationalUnitDataAccessLevelParams),
        [DataAccessLevelType.WorkLogDataAccessLevel] = typeof(WorkLogDataAccessLevelParams),
        [DataAccessLevelType.WorkLogWithAuthorUserGroupDataAccessLevel] = typeof(WorkLogWithAuthorInUserGroupDataAccessLevelParams),
        [DataAccessLevelType.WorkLogWithAuthorOrganizationalUnitDataAccessLevel] = typeof(WorkLogWithAuthorOrganizationalUnitDataAccessLevelParams),
        [DataAccessLevelType.RuleDefinitionDataAccessLevel] = typeof(RuleDefinitionDataAccessLevelParams),
        [DataAccessLevelType.CRUContractWithDepartmentDataAccessLevel] = typeof(CRUContractWithDepartmentDataAccessLevelParams),
        [DataAccessLevelType.CRUContractWithOrganizationalUnitDataAccessLevel] = typeof(CRUContractWithOrganizationalUnitDataAccessLevelParams),
        [DataAccessLevelType.CRUContractWithLocationDataAccessLevel] = typeof(CRUContractWithLocationDataAccessLevelParams),
        [DataAccessLevelType.KnowledgeBasePostWithStatusDataAccessLevel] = typeof(KnowledgeBasePostWithStatusDataAccessLevelParams),
        [DataAccessLevelType.KnowledgeBasePostWithUserDataAccessLevel] = typeof(KnowledgeBasePostWithUserDataAccessLevelParams),
        [DataAccessLevelType.LocationUnitDataAccessLevel] = typeof(LocationStructureDataAccessLevelParams),
        [DataAccessLevelType.DesktopAgentWithOrganizationalUnitDataAccessLevel] = typeof(DesktopAgentWithOrganizationalUnitDataAccessLevelParams),
        [DataAccessLevelType.IssueWithUserGroupMemberDataAccessLevel] = typeof(IssueWithUserGroupMemberDataAccessLevelParams),
    };

    /// <summary>
    /// Not serialized. FromDataAccessLevel fills it from the level after deserializing, so no value
    /// in the JSON can set it.
    /// </summary>
    [JsonIgnore]
    public AccessLevel AccessLevel { get; set; }

    /// <summary>
    /// Also excluded from the JSON and copied from the level; it carries the level's conditional
    /// data access group id, which may be null.
    /// </summary>
    [JsonIgnore]
    public Guid? UserConditionalDataAccessGroupId { get; set; }

    /// <summary>
    /// Unions another rule set of the same kind into this one. Kinds that cannot be merged keep
    /// their own settings.
    /// </summary>
    public virtual void Merge(DataAccessLevelParameters parapeters)
    {
    }

    /// <summary>
    /// Reads the granted settings of a level. Returns null for a level kind without settings or
    /// with nothing granted, so such a level grants nothing.
    /// </summary>
    public static DataAccessLevelParameters? FromDataAccessLevel(UserConcreteDataAccessLevel level)
    {
        // Returns null before any JSON work when the level is null, when AccessGranted is null,
        // empty or whitespace, or when the kind has no entry in ParameterTypes. The null check
        // comes first, so the later member reads cannot throw.
        if (level is null || string.IsNullOrWhiteSpace(level.AccessGranted) || !ParameterTypes.TryGetValue(level.AccessLevelType, out Type? type))
            return null;

        // DeserializeObject returns object. The pattern both casts the result and rejects null,
        // such as the result of the JSON literal null, as well as any object that does not derive
        // from this class. Malformed JSON is not caught here and throws from Newtonsoft.Json
        // instead of returning null. Example: a ConfigurationItemWithTypeDataAccessLevel level
        // whose AccessGranted lists two type ids becomes a
        // ConfigurationItemWithTypeDataAccessLevelParams whose AllowedConfigurationItemTypes holds
        // those two ids.
        if (JsonConvert.DeserializeObject(level.AccessGranted, type) is not DataAccessLevelParameters parameters)
            return null;

        // These assignments are the only source of these two values on this path; without them the
        // result would carry a default AccessLevel and a null group id.
        parameters.AccessLevel = level.AccessLevel;
        parameters.UserConditionalDataAccessGroupId = level.UserConditionalDataAccessGroupId;
        // Each call deserializes a new object, so changing one result, for example through Merge,
        // leaves other results for the same level untouched.
        return parameters;
    }
}
