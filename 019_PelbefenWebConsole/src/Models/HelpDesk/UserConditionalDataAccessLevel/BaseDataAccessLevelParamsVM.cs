/*
 * Defines the common shape of every conditional data access level edit model: shared fields such
 * as name, description, access level and group id, an abstract AccessLevelType, and an abstract
 * pair that writes and reads the subclass's own parameters as a JSON string. FromType is the
 * factory that turns a DataAccessLevelType into a fresh concrete model. FromDto builds on it,
 * choosing the class from the DTO's AccessLevelType and then letting AutoMapper copy the DTO's
 * values onto the new object. Subclass parameters travel separately as JSON through SubjectToJson
 * and AssignSubjectFromJson.
 */
using AutoMapper;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Helpers.Validation;
using Pelbefen.Web.DTO.Core.UserConditionalDataAccessLevel;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    /// <summary>
    /// Binding of this abstract type is routed to AbstractModelBinder, because MVC cannot create an
    /// instance of an abstract class by itself.
    /// </summary>
    [Microsoft.AspNetCore.Mvc.ModelBinder(BinderType = typeof(AbstractModelBinder))]
    public abstract class BaseDataAccessLevelParamsVM : ModalContentVM
    {
        /// <summary>
        /// Each concrete subclass returns one fixed enum value, which must match the case in
        /// FromType that creates that subclass. For example,
        /// AssetWithSubordinateDataAccessLevelParamsVM returns AssetWithSubordinate, and
        /// FromType(AssetWithSubordinate) builds that same class, so the value survives a round
        /// trip.
        /// </summary>
        public abstract DataAccessLevelType AccessLevelType { get; }

        /// <summary>
        /// Full runtime type name, for example
        /// Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel.AssetWithTypeDataAccessLevelParamsVM.
        /// Renaming or moving a subclass changes this value.
        /// </summary>
        public string Type => GetType().ToString();

        /// <summary>
        /// Nullable, whereas UserConditionalDataAccessGroupId below is a plain Guid that reads as
        /// Guid.Empty when nothing sets it.
        /// </summary>
        public Guid? Id { get; set; }

        [TranslationRequired]
        [Display(Name = "Name")]
        public string Name { get; set; }

        [Display(Name = "Description")]
        public string Description { get; set; }

        /// <summary>
        /// The asset and configuration item subclasses serialize only their Params object, so Name,
        /// Description and the other shared fields are not part of this string.
        /// </summary>
        public abstract string SubjectToJson();
        /// <summary>
        /// Counterpart of SubjectToJson: it overwrites the subclass parameters from the string and
        /// returns the same instance, so it can be chained after FromType. FromType returns null
        /// for unmapped types, which would make such a chain throw.
        /// </summary>
        public abstract BaseDataAccessLevelParamsVM AssignSubjectFromJson(string value);

        /// <summary>
        /// AccessGranted and AccessDenied are free strings with no display name or validation
        /// attribute, unlike Name and Description.
        /// </summary>
        public string AccessGranted { get; set; }

        public string AccessDenied { get; set; }

        /// <summary>
        /// A property of type AccessLevel, separate from AccessLevelType, which identifies the kind
        /// of rule itself.
        /// </summary>
        [Display(Name = "AccessLevel")]
        public AccessLevel AccessLevel { get; set; }

        public Guid UserConditionalDataAccessGroupId { get; set; }


        /// <summary>
        /// Passes one fixed string to ModalContentVM, the same for every instance created through
        /// this constructor.
        /// </summary>
        public BaseDataAccessLevelParamsVM() : base("UserConditionalDataAccessLevels/EditableDataAccessLevel") 
        { }

        /// <summary>
        /// Maps each DataAccessLevelType to a new, unfilled instance of its model class. Values
        /// without a case fall through to null, so callers must handle a null result. Adding a new
        /// kind needs a case here as well as the subclass's AccessLevelType override.
        /// </summary>
        public static BaseDataAccessLevelParamsVM FromType(DataAccessLevelType accessLevelType)
        {
            // Class names do not always mirror the enum names: OrganizationalUnitDataAccessLevel
            // builds OrganizationalStructureDataAccessLevelParamsVM, LocationUnitDataAccessLevel
            // builds LocationStructureDataAccessLevelParamsVM,
            // WorkLogWithAuthorUserGroupDataAccessLevel builds
            // WorkLogWithAuthorInUserGroupDataAccessLevelParamsVM, and the connected-to-me
            // relation kind builds CIRelationWithCIConnectedToMeDataAccessLevelParamsVM, so search
            // by enum value rather than by class name. DocumentMenuCustomActionDataAccessLevel is
            // the only case that passes a constructor argument, MHModule.HelpDesk.
            return accessLevelType switch
            {
                DataAccessLevelType.IssueCategoryDataAccessLevel => new IssueCategoryDataAccessLevelParamsVM(),
                DataAccessLevelType.IssueWithCostCenterDataAccessLevel => new IssueWitchCostCenterDataAccessLevelParamsVM(),
                DataAccessLevelType.IssueWithAssigneeGroupDataAccessLevel => new IssueWitchAssigneeGroupDataAccessLevelParamsVM(),
                DataAccessLevelType.IssueWithAssigneeDataAccessLevel => new IssueWithAssigneeDataAccessLevelParamsVM(),
                DataAccessLevelType.IssueWithOrganizationDataAccessLevel => new IssueWitchOrganizationDataAccessLevelParamsVM(),
                DataAccessLevelType.IssueWithCategoryDataAccessLevel => new IssueWitchCategoryDataAccessLevelParamsVM(),
                DataAccessLevelType.IssueWithReporterLocationDataAccessLevel => new IssueWithReporterLocationDataAccessLevelParamsVM(),
                DataAccessLevelType.IssueWithReporterDepartmentDataAccessLevel => new IssueWithReporterDepartmentDataAccessLevelParamsVM(),
                DataAccessLevelType.IssueWithReporterCompanyDataAccessLevel => new IssueWithReporterCompanyDataAccessLevelParamsVM(),
                DataAccessLevelType.IssueWithSubordinateDataAccessLevel => new IssueWithSubordinateDataAccessLevelParamsVM(),
                DataAccessLevelType.IssueWithUserDataAccessLevel => new IssueWithUserDataAccessLevelParamsVM(),
                DataAccessLevelType.IssueWithUserGroupMemberDataAccessLevel => new IssueWithUserGroupMemberDataAccessLevelParamsVM(),
                DataAccessLevelType.IssueWithReporterOrganizationalUnitDataAccessLevel => new IssueWithReporterOrganizationalUnitDataAccessLevelParamsVM(),
                DataAccessLevelType.IssueWithReporterLocationStructureDataAccessLevel => new IssueWithReporterLocationStructureDataAccessLevelParamsVM(),

                DataAccessLevelType.KnowledgeBaseDataAccessLevel => new KnowledgeBaseDataAccessLevelParamsVM(),
                DataAccessLevelType.KnowledgeBasePostWithStatusDataAccessLevel => new KnowledgeBasePostWithStatusDataAccessLevelParamsVM(),
                DataAccessLevelType.KnowledgeBasePostWithUserDataAccessLevel => new KnowledgeBasePostWithUserDataAccessLevelParamsVM(),
                DataAccessLevelType.UserGroupDataAccessLevel => new UserGroupDataAccessLevelParamsVM(),
                DataAccessLevelType.UserGroupFromOrganizationalUnitDataAccessLevel => new UserGroupFromOrganizationalUnitDataAccessLevelParamsVM(),
                DataAccessLevelType.ReportsDataAccessLevel => new ReportsDataAccessLevelParamsVM(),
                DataAccessLevelType.DomainControllerDataAccessLevel => new DomainControllerDataAccessLevelParamsVM(),
                DataAccessLevelType.NetworkDefinitionDataAccessLevel => new NetworkDefinitionDataAccessLevelParamsVM(),
                DataAccessLevelType.DatabaseConnectionDataAccessLevel => new DatabaseConnectionDataAccessLevelParamsVM(),
                DataAccessLevelType.WidgetDefinitionDataAccessLevel => new WidgetDefinitionDataAccessLevelParamsVM(),
                DataAccessLevelType.OrganizationWithTypeDataAccessLevel => new OrganizationWithTypeDataAccessLevelParamsVM(),

                DataAccessLevelType.ConfigurationItemWithTypeDataAccessLevel => new ConfigurationItemWithTypeDataAccessLevelParamsVM(),
                DataAccessLevelType.ConfigurationItemWithOrganizationalStructureDataAccessLevel => new ConfigurationItemWithOrganizationalStructureDataAccessLevelParamsVM(),
                DataAccessLevelType.ConfigurationItemWithOrganizationDataAccessLevel => new ConfigurationItemWithOrganizationDataAccessLevelParamsVM(),

                DataAccessLevelType.AssetWithTypeDataAccessLevel => new AssetWithTypeDataAccessLevelParamsVM(),
                DataAccessLevelType.AssetWithOrganizationalStructure => new AssetWithOrganizationalStructureDataAccessLevelParamsVM(),
                DataAccessLevelType.AssetWithLocationStructure => new AssetWithLocationStructureDataAccessLevelParamsVM(),
                DataAccessLevelType.AssetWithSubordinate => new AssetWithSubordinateDataAccessLevelParamsVM(),
                DataAccessLevelType.AssetWithUserDataAccessLevel => new AssetWithUserDataAccessLevelParamsVM(),
                DataAccessLevelType.AssetWithOrganizationDataAccessLevel => new AssetWithOrganizationDataAccessLevelParamsVM(),

                DataAccessLevelType.ConfigurationItemRelationWithSubordinateDataAccessLevel => new ConfigurationItemRelationWithSubordinateDataAccessLevelParamsVM(),
                DataAccessLevelType.ConfigurationItemRelationWithTypeDataAccessLevel => new ConfigurationItemRelationWithTypeDataAccessLevelParamsVM(),
                DataAccessLevelType.ConfigurationItemRelationWithUserDataAccessLevel => new ConfigurationItemRelationWithUserDataAccessLevelParamsVM(),
                DataAccessLevelType.ConfigurationItemRelationWithIssueDataAccessLevel => new ConfigurationItemRelationWithIssueDataAccessLevelParamsVM(),
                DataAccessLevelType.ConfigurationItemRelationWithConfigurationItemConnectedToMeDataAccessLevel => new CIRelationWithCIConnectedToMeDataAccessLevelParamsVM(),

                DataAccessLevelType.DocumentWithSubordinateDataAccessLevel => new DocumentWithSubordinateDataAccessLevelParamsVM(),
                DataAccessLevelType.DocumentWithTypeDataAccessLevel => new DocumentWithTypeDataAccessLevelParamsVM(),
                DataAccessLevelType.DocumentWithUserDataAccessLevel => new DocumentWithUserDataAccessLevelParamsVM(),
                DataAccessLevelType.DocumentWithDepartmentDataAccessLevel => new DocumentWithDepartmentDataAccessLevelParamsVM(),
                DataAccessLevelType.DocumentWithOrganizationalUnitDataAccessLevel => new DocumentWithOrganizationalUnitDataAccessLevelParamsVM(),
                DataAccessLevelType.IssueCommentTemplateDataAccessLevel => new IssueCommentTemplateDataAccessLevelParamsVM(),
                DataAccessLevelType.DocumentTypeDataAccessLevel => new DocumentTypeDataAccessLevelParamsVM(),

                DataAccessLevelType.ContactDataAccessLevel => new ContactDataAccessLevelParamsVM(),
                DataAccessLevelType.AbsenceDataAccessLevel => new AbsenceDataAccessLevelParamsVM(),
                DataAccessLevelType.AbsenceTypeDataAccessLevel => new AbsenceTypeDataAccessLevelParamsVM(),
                DataAccessLevelType.AssetTypeDataAccessLevel => new AssetTypeDataAccessLevelParamsVM(),
                DataAccessLevelType.ConfigurationItemTypeDataAccessLevel => new ConfigurationItemTypeDataAccessLevelParamsVM(),
                DataAccessLevelType.OrganizationTypeDataAccessLevel => new OrganizationTypeDataAccessLevelParamsVM(),
                DataAccessLevelType.OrganizationalUnitDataAccessLevel => new OrganizationalStructureDataAccessLevelParamsVM(),
                DataAccessLevelType.LocationUnitDataAccessLevel => new LocationStructureDataAccessLevelParamsVM(),
                DataAccessLevelType.PrintoutDataAccessLevel => new PrintoutDataAccessLevelParamsVM(),
                DataAccessLevelType.DocumentMenuCustomActionDataAccessLevel => new MenuCustomActionDataAccessLevelParamsVM(MHModule.HelpDesk),
                DataAccessLevelType.PersonWithOrganizationDataAccessLevel => new PersonWithOrganizationDataAccessLevelParamsVM(),
                DataAccessLevelType.PersonWithOrganizationalUnitDataAccessLevel => new PersonWithOrganizationalUnitDataAccessLevelParamsVM(),
                DataAccessLevelType.ProtocolDataAccessLevel => new ProtocolDataAccessLevelParamsVM(),
                DataAccessLevelType.IssueWithTypeDataAccessLevel => new IssueWithTypeDataAccessLevelParamsVM(),
                DataAccessLevelType.IssueWithPriorityDataAccessLevel => new IssueWithPriorityDataAccessLevelParamsVM(),
                DataAccessLevelType.IssueWithStatusDataAccessLevel => new IssueWithStatusDataAccessLevelParamsVM(),
                DataAccessLevelType.AnnouncementDataAccessLevel => new AnnouncementDataAccessLevelParamsVM(),
                DataAccessLevelType.AnnouncementWithAuthorOrganizationalUnitDataAccessLevel => new AnnouncementWithAuthorOrganizationalUnitDataAccessLevelParamsVM(),
                DataAccessLevelType.AnnouncementWithUserDataAccessLevel => new AnnouncementWithUserDataAccessLevelParamsVM(),
                DataAccessLevelType.ReportWithAuthorOrganizationalUnitDataAccessLevel => new ReportWithAuthorOrganizationalUnitDataAccessLevelParamsVM(),
                DataAccessLevelType.ReportWithUserDataAccessLevel => new ReportWithUserDataAccessLevelParamsVM(),
                DataAccessLevelType.WorkLogDataAccessLevel => new WorkLogDataAccessLevelParamsVM(),
                DataAccessLevelType.WorkLogWithAuthorUserGroupDataAccessLevel => new WorkLogWithAuthorInUserGroupDataAccessLevelParamsVM(),
                DataAccessLevelType.WorkLogWithAuthorOrganizationalUnitDataAccessLevel => new WorkLogWithAuthorOrganizationalUnitDataAccessLevelParamsVM(),
                DataAccessLevelType.RuleDefinitionDataAccessLevel => new RuleDefinitionDataAccessLevelParamsVM(),
                DataAccessLevelType.CRUContractWithDepartmentDataAccessLevel => new CRUContractWithDepartmentDataAccessLevelParamsVM(),
                DataAccessLevelType.CRUContractWithLocationDataAccessLevel => new CRUContractWithLocationDataAccessLevelParamsVM(),
                DataAccessLevelType.CRUContractWithOrganizationalUnitDataAccessLevel => new CRUContractWithOrganizationalUnitDataAccessLevelParamsVM(),
                DataAccessLevelType.DesktopAgentWithOrganizationalUnitDataAccessLevel => new DesktopAgentWithOrganizationalUnitDataAccessLevelParamsVM(),
                _ => null,
            };
        }

        /// <summary>
        /// Builds a view model from a stored DTO: the DTO's AccessLevelType picks the class and the
        /// mapper fills it. dto must not be null, because its AccessLevelType is read
        /// unconditionally.
        /// </summary>
        public static BaseDataAccessLevelParamsVM FromDto(UserConditionalDataAccessLevelDto dto, IMapper mapper)
        {
            // For an enum value that FromType does not cover, model is null at this point.
            var model = FromType(dto.AccessLevelType);

            // With a null mapper this step is skipped and the result is a blank instance of the
            // right class. The returned object is always the one FromType created, because the
            // return value of Map is ignored.
            mapper?.Map(dto, model);

            return model;
        }
    }
}
