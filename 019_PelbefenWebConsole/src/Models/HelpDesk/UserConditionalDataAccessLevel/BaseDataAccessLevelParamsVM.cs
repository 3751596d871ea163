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
    /// AbstractModelBinder binds this abstract type. The Type property below carries the concrete
    /// class name that the binder can work from.
    /// </summary>
    [Microsoft.AspNetCore.Mvc.ModelBinder(BinderType = typeof(AbstractModelBinder))]
    public abstract class BaseDataAccessLevelParamsVM : ModalContentVM
    {
        /// <summary>
        /// Each subclass must return the enum value that FromType maps back to that same subclass.
        /// Otherwise the round trip builds the wrong model.
        /// </summary>
        public abstract DataAccessLevelType AccessLevelType { get; }

        /// <summary>
        /// Full runtime type name, for example
        /// Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel.AssetWithTypeDataAccessLevelParamsVM.
        /// Renaming or moving a subclass changes this value.
        /// </summary>
        public string Type => GetType().ToString();

        /// <summary>
        /// Null for a rule that has not been saved yet.
        /// </summary>
        public Guid? Id { get; set; }

        [TranslationRequired]
        [Display(Name = "Name")]
        public string Name { get; set; }

        [Display(Name = "Description")]
        public string Description { get; set; }

        /// <summary>
        /// Serializes only the type-specific settings. Name, Description and the other shared
        /// fields are not part of it.
        /// </summary>
        public abstract string SubjectToJson();
        /// <summary>
        /// Returns this so that calls can be chained after construction, for example
        /// FromType(t).AssignSubjectFromJson(json).
        /// </summary>
        public abstract BaseDataAccessLevelParamsVM AssignSubjectFromJson(string value);

        public string AccessGranted { get; set; }

        public string AccessDenied { get; set; }

        [Display(Name = "AccessLevel")]
        public AccessLevel AccessLevel { get; set; }

        /// <summary>
        /// Links the rule to the group that owns it. It is a non-nullable Guid, so an unset value
        /// is Guid.Empty.
        /// </summary>
        public Guid UserConditionalDataAccessGroupId { get; set; }


        /// <summary>
        /// Every subclass renders through this single view, EditableDataAccessLevel, in the modal.
        /// </summary>
        public BaseDataAccessLevelParamsVM() : base("UserConditionalDataAccessLevels/EditableDataAccessLevel") 
        { }

        /// <summary>
        /// Maps a rule type to a new, empty model. Every new DataAccessLevelType needs an arm here,
        /// or it falls through to null.
        /// </summary>
        public static BaseDataAccessLevelParamsVM FromType(DataAccessLevelType accessLevelType)
        {
            // Enum member names must match exactly, including the spelling of IssueWitchCategory.
            // The class names are used just as they are declared.
            return accessLevelType switch
            {
                DataAccessLevelType.IssueCategory => new IssueCategoryDataAccessLevelParamsVM(),
                DataAccessLevelType.IssueWithCostCenter => new IssueWitchCostCenterDataAccessLevelParamsVM(),
                DataAccessLevelType.IssueWithAssigneeGroup => new IssueWitchAssigneeGroupDataAccessLevelParamsVM(),
                DataAccessLevelType.IssueWithAssignee => new IssueWithAssigneeDataAccessLevelParamsVM(),
                DataAccessLevelType.IssueWithOrganization => new IssueWitchOrganizationDataAccessLevelParamsVM(),
                DataAccessLevelType.IssueWitchCategory => new IssueWitchCategoryDataAccessLevelParamsVM(),
                DataAccessLevelType.IssueWithReporterLocation => new IssueWithReporterLocationDataAccessLevelParamsVM(),
                DataAccessLevelType.IssueWithReporterDepartment => new IssueWithReporterDepartmentDataAccessLevelParamsVM(),
                DataAccessLevelType.IssueWithReporterCompany => new IssueWithReporterCompanyDataAccessLevelParamsVM(),
                DataAccessLevelType.IssueWithSubordinate => new IssueWithSubordinateDataAccessLevelParamsVM(),
                DataAccessLevelType.IssueWithUser => new IssueWithUserDataAccessLevelParamsVM(),
                DataAccessLevelType.IssueWithUserGroupMember => new IssueWithUserGroupMemberDataAccessLevelParamsVM(),
                DataAccessLevelType.IssueWithReporterOrganizationalUnit => new IssueWithReporterOrganizationalUnitDataAccessLevelParamsVM(),
                DataAccessLevelType.IssueWithReporterLocationStructure => new IssueWithReporterLocationStructureDataAccessLevelParamsVM(),

                DataAccessLevelType.KnowledgeBase => new KnowledgeBaseDataAccessLevelParamsVM(),
                DataAccessLevelType.KnowledgeBasePostWithStatus => new KnowledgeBasePostWithStatusDataAccessLevelParamsVM(),
                DataAccessLevelType.KnowledgeBasePostWithUser => new KnowledgeBasePostWithUserDataAccessLevelParamsVM(),
                DataAccessLevelType.UserGroup => new UserGroupDataAccessLevelParamsVM(),
                DataAccessLevelType.UserGroupFromOrganizationalUnit => new UserGroupFromOrganizationalUnitDataAccessLevelParamsVM(),
                DataAccessLevelType.Reports => new ReportsDataAccessLevelParamsVM(),
                DataAccessLevelType.DomainController => new DomainControllerDataAccessLevelParamsVM(),
                DataAccessLevelType.NetworkDefinition => new NetworkDefinitionDataAccessLevelParamsVM(),
                DataAccessLevelType.DatabaseConnection => new DatabaseConnectionDataAccessLevelParamsVM(),
                DataAccessLevelType.WidgetDefinition => new WidgetDefinitionDataAccessLevelParamsVM(),
                DataAccessLevelType.OrganizationWithType => new OrganizationWithTypeDataAccessLevelParamsVM(),

                DataAccessLevelType.ConfigurationItemWithType => new ConfigurationItemWithTypeDataAccessLevelParamsVM(),
                DataAccessLevelType.ConfigurationItemWithOrganizationalStructure => new ConfigurationItemWithOrganizationalStructureDataAccessLevelParamsVM(),
                DataAccessLevelType.ConfigurationItemWithOrganization => new ConfigurationItemWithOrganizationDataAccessLevelParamsVM(),

                DataAccessLevelType.AssetWithType => new AssetWithTypeDataAccessLevelParamsVM(),
                DataAccessLevelType.AssetWithOrganizationalStructure => new AssetWithOrganizationalStructureDataAccessLevelParamsVM(),
                DataAccessLevelType.AssetWithLocationStructure => new AssetWithLocationStructureDataAccessLevelParamsVM(),
                DataAccessLevelType.AssetWithSubordinate => new AssetWithSubordinateDataAccessLevelParamsVM(),
                DataAccessLevelType.AssetWithUser => new AssetWithUserDataAccessLevelParamsVM(),
                DataAccessLevelType.AssetWithOrganization => new AssetWithOrganizationDataAccessLevelParamsVM(),

                DataAccessLevelType.ConfigurationItemRelationWithSubordinate => new ConfigurationItemRelationWithSubordinateDataAccessLevelParamsVM(),
                DataAccessLevelType.ConfigurationItemRelationWithType => new ConfigurationItemRelationWithTypeDataAccessLevelParamsVM(),
                DataAccessLevelType.ConfigurationItemRelationWithUser => new ConfigurationItemRelationWithUserDataAccessLevelParamsVM(),
                DataAccessLevelType.ConfigurationItemRelationWithIssue => new ConfigurationItemRelationWithIssueDataAccessLevelParamsVM(),
                DataAccessLevelType.CIRelationWithCIConnectedToMe => new CIRelationWithCIConnectedToMeDataAccessLevelParamsVM(),

                DataAccessLevelType.DocumentWithSubordinate => new DocumentWithSubordinateDataAccessLevelParamsVM(),
                DataAccessLevelType.DocumentWithType => new DocumentWithTypeDataAccessLevelParamsVM(),
                DataAccessLevelType.DocumentWithUser => new DocumentWithUserDataAccessLevelParamsVM(),
                DataAccessLevelType.DocumentWithDepartment => new DocumentWithDepartmentDataAccessLevelParamsVM(),
                DataAccessLevelType.DocumentWithOrganizationalUnit => new DocumentWithOrganizationalUnitDataAccessLevelParamsVM(),
                DataAccessLevelType.IssueCommentTemplate => new IssueCommentTemplateDataAccessLevelParamsVM(),
                DataAccessLevelType.DocumentType => new DocumentTypeDataAccessLevelParamsVM(),

                DataAccessLevelType.Contact => new ContactDataAccessLevelParamsVM(),
                DataAccessLevelType.Absence => new AbsenceDataAccessLevelParamsVM(),
                DataAccessLevelType.AbsenceType => new AbsenceTypeDataAccessLevelParamsVM(),
                DataAccessLevelType.AssetType => new AssetTypeDataAccessLevelParamsVM(),
                DataAccessLevelType.ConfigurationItemType => new ConfigurationItemTypeDataAccessLevelParamsVM(),
                DataAccessLevelType.OrganizationType => new OrganizationTypeDataAccessLevelParamsVM(),
                DataAccessLevelType.OrganizationalStructure => new OrganizationalStructureDataAccessLevelParamsVM(),
                DataAccessLevelType.LocationStructure => new LocationStructureDataAccessLevelParamsVM(),
                DataAccessLevelType.Printout => new PrintoutDataAccessLevelParamsVM(),
                DataAccessLevelType.CustomMenuItem => new MenuCustomActionDataAccessLevelParamsVM(MHModule.Admin),
                DataAccessLevelType.PersonWithOrganization => new PersonWithOrganizationDataAccessLevelParamsVM(),
                DataAccessLevelType.PersonWithOrganizationalUnit => new PersonWithOrganizationalUnitDataAccessLevelParamsVM(),
                DataAccessLevelType.Protocol => new ProtocolDataAccessLevelParamsVM(),
                DataAccessLevelType.IssueWithType => new IssueWithTypeDataAccessLevelParamsVM(),
                DataAccessLevelType.IssueWithPriority => new IssueWithPriorityDataAccessLevelParamsVM(),
                DataAccessLevelType.IssueWithStatus => new IssueWithStatusDataAccessLevelParamsVM(),
                DataAccessLevelType.Announcement => new AnnouncementDataAccessLevelParamsVM(),
                DataAccessLevelType.AnnouncementWithAuthorOrganizationalUnit => new AnnouncementWithAuthorOrganizationalUnitDataAccessLevelParamsVM(),
                DataAccessLevelType.AnnouncementWithUser => new AnnouncementWithUserDataAccessLevelParamsVM(),
                DataAccessLevelType.ReportWithAuthorOrganizationalUnit => new ReportWithAuthorOrganizationalUnitDataAccessLevelParamsVM(),
                DataAccessLevelType.ReportWithUser => new ReportWithUserDataAccessLevelParamsVM(),
                DataAccessLevelType.WorkLog => new WorkLogDataAccessLevelParamsVM(),
                DataAccessLevelType.WorkLogWithAuthorInUserGroup => new WorkLogWithAuthorInUserGroupDataAccessLevelParamsVM(),
                DataAccessLevelType.WorkLogWithAuthorOrganizationalUnit => new WorkLogWithAuthorOrganizationalUnitDataAccessLevelParamsVM(),
                DataAccessLevelType.RuleDefinition => new RuleDefinitionDataAccessLevelParamsVM(),
                DataAccessLevelType.CRUContractWithDepartment => new CRUContractWithDepartmentDataAccessLevelParamsVM(),
                DataAccessLevelType.CRUContractWithLocation => new CRUContractWithLocationDataAccessLevelParamsVM(),
                DataAccessLevelType.CRUContractWithOrganizationalUnit => new CRUContractWithOrganizationalUnitDataAccessLevelParamsVM(),
                DataAccessLevelType.DesktopAgentWithOrganizationalUnit => new DesktopAgentWithOrganizationalUnitDataAccessLevelParamsVM(),
                _ => null,
            };
        }

        /// <summary>
        /// Builds the concrete model for the transfer object's type and then copies the fields
        /// across.
        /// </summary>
        public static BaseDataAccessLevelParamsVM FromDto(UserConditionalDataAccessLevelDto dto, IMapper mapper)
        {
            // Throws NullReferenceException when dto is null. A model is still null when the type
            // has no arm in FromType.
            var model = FromType(dto.AccessLevelType);

            // With a null mapper this step is skipped, and the model comes back empty apart from
            // its defaults.
            mapper?.Map(dto, model);

            return model;
        }
    }
}
