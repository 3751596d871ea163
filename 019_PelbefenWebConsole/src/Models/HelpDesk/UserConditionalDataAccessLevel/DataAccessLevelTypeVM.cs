/*
 * Pairs a DataAccessLevelType with a localizer so the console can show a translated label for a
 * data access level. DisplayName maps the type through a switch to a fixed English localizer key
 * on every read, so the label follows the current AccessLevelType. Every type reported by the
 * params classes in this group, such as AbsenceTypeDataAccessLevel or AssetWithLocationStructure,
 * has an arm in that switch. The localizer is captured at construction and cannot be replaced
 * afterwards.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using System;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    /// <summary>
    /// The label is only a short description, and many types share one key; for example
    /// IssueWithTypeDataAccessLevel and DocumentWithTypeDataAccessLevel both display
    /// localizer["Type"].Value, so AccessLevelType, not DisplayName, is what tells two entries
    /// apart.
    /// </summary>
    public class DataAccessLevelTypeVM
    {
        /// <summary>
        /// Readonly and assigned only by the two constructors that take it; after the parameterless
        /// constructor it is null, and reading DisplayName for any listed type then throws
        /// NullReferenceException.
        /// </summary>
        private readonly IStringLocalizer localizer;

        /// <summary>
        /// Settable, so model binding or later code can change it; DisplayName reflects the new
        /// value on the next read because nothing is cached.
        /// </summary>
        public DataAccessLevelType AccessLevelType { get; set; }

        /// <summary>
        /// Get-only and computed, so model binding cannot set it and it needs no storage.
        /// </summary>
        public string DisplayName
        {
            // Several arms reuse one key: "Type" is returned for the issue, document,
            // configuration item relation, organization, configuration item type, asset,
            // organization type and document type entries, and "User" for the issue, asset,
            // configuration item relation, document and announcement entries and
            // WorkLogDataAccessLevel. "Organizational structure" and "Organizations" also recur. A
            // type absent from the switch, or an undefined integer cast to the enum, returns
            // string.Empty without reading the localizer. Example:
            // AnnouncementWithAuthorOrganizationalUnitDataAccessLevel returns localizer["Author
            // organizational structure"].Value, the same text as
            // ReportWithAuthorOrganizationalUnitDataAccessLevel.
            get => AccessLevelType switch
            {
                DataAccessLevelType.IssueWithCategoryDataAccessLevel => localizer["IssueCategory"].Value,
                DataAccessLevelType.KnowledgeBaseDataAccessLevel => localizer["Knowledge bases and article categories"].Value,
                DataAccessLevelType.KnowledgeBasePostWithStatusDataAccessLevel => localizer["Knowledge base article with status"].Value,
                DataAccessLevelType.KnowledgeBasePostWithUserDataAccessLevel => localizer["Knowledge base article with user"].Value,
                DataAccessLevelType.ReportsDataAccessLevel => localizer["Report"].Value,
                DataAccessLevelType.ReportWithUserDataAccessLevel => localizer["User group"].Value,
                DataAccessLevelType.IssueCategoryDataAccessLevel => localizer["IssueCategory"].Value,
                DataAccessLevelType.IssueWithCostCenterDataAccessLevel => localizer["CostCenter"].Value,

                DataAccessLevelType.IssueWithAssigneeGroupDataAccessLevel => localizer["IssueAssigneeGroup"].Value,
                DataAccessLevelType.IssueWithAssigneeDataAccessLevel => localizer["IssueAssignee"].Value,

                DataAccessLevelType.IssueWithReporterOrganizationalUnitDataAccessLevel => localizer["Organizations"].Value,
                DataAccessLevelType.IssueWithSubordinateDataAccessLevel => localizer["Subordinate"].Value,
                DataAccessLevelType.IssueWithUserDataAccessLevel => localizer["User"].Value,

                DataAccessLevelType.IssueWithUserGroupMemberDataAccessLevel => localizer["User group members"].Value,

                DataAccessLevelType.IssueWithReporterDepartmentDataAccessLevel => localizer["Reporter department"].Value,
                DataAccessLevelType.IssueWithReporterLocationDataAccessLevel => localizer["Reporter location"].Value,
                DataAccessLevelType.IssueWithReporterCompanyDataAccessLevel => localizer["Reporter company"].Value,

                DataAccessLevelType.IssueWithTypeDataAccessLevel => localizer["Type"].Value,
                DataAccessLevelType.IssueWithOrganizationDataAccessLevel => localizer["Organizational structure"].Value,

                DataAccessLevelType.DocumentWithTypeDataAccessLevel => localizer["Type"].Value,
                DataAccessLevelType.AssetWithOrganizationalStructure => localizer["Organizational structure"].Value,
                DataAccessLevelType.LocationUnitDataAccessLevel => localizer["Location structure"].Value,

                DataAccessLevelType.AssetWithSubordinate => localizer["Subordinate"].Value,
                DataAccessLevelType.AssetWithUserDataAccessLevel => localizer["User"].Value,
                DataAccessLevelType.AssetWithOrganizationDataAccessLevel => localizer["Organizations"].Value,

                DataAccessLevelType.ConfigurationItemRelationWithSubordinateDataAccessLevel => localizer["Related to Subordinate"].Value,
                DataAccessLevelType.ConfigurationItemRelationWithTypeDataAccessLevel => localizer["Type"].Value,
                DataAccessLevelType.ConfigurationItemRelationWithUserDataAccessLevel => localizer["User"].Value,

                DataAccessLevelType.ConfigurationItemRelationWithIssueDataAccessLevel => localizer["Related to issue"].Value,
                DataAccessLevelType.ConfigurationItemWithOrganizationDataAccessLevel => localizer["Organizations"].Value,
                DataAccessLevelType.DocumentWithSubordinateDataAccessLevel => localizer["Related to Subordinate"].Value,

                DataAccessLevelType.OrganizationWithTypeDataAccessLevel => localizer["Type"].Value,

                DataAccessLevelType.ConfigurationItemTypeDataAccessLevel => localizer["Type"].Value,
                DataAccessLevelType.ContactDataAccessLevel => localizer["Contact"].Value,

                DataAccessLevelType.AbsenceDataAccessLevel => localizer["Absence"].Value,

                DataAccessLevelType.AssetTypeDataAccessLevel => localizer["Asset type"].Value,
                DataAccessLevelType.OrganizationalUnitDataAccessLevel => localizer["Organizational unit"].Value,

                DataAccessLevelType.AssetWithLocationStructure => localizer["Location structure"].Value,

                DataAccessLevelType.DocumentWithUserDataAccessLevel => localizer["User"].Value,
                DataAccessLevelType.PersonWithOrganizationDataAccessLevel => localizer["Department"].Value,
                DataAccessLevelType.PersonWithOrganizationalUnitDataAccessLevel => localizer["Organizational structure"].Value,

                DataAccessLevelType.IssueCommentTemplateDataAccessLevel => localizer["Issue comment template"].Value,
                DataAccessLevelType.AssetWithTypeDataAccessLevel => localizer["Type"].Value,
                DataAccessLevelType.ConfigurationItemWithTypeDataAccessLevel => localizer["Configuration item type"].Value,
                DataAccessLevelType.PrintoutDataAccessLevel => localizer["Printout"].Value,
                DataAccessLevelType.DocumentMenuCustomActionDataAccessLevel => localizer["Document menu custom action"].Value,
                DataAccessLevelType.DesktopAgentsReporterOrgStructure => localizer["Reporter organizational structure"].Value,
                DataAccessLevelType.IssueWithReporterLocationStructureDataAccessLevel => localizer["Reporter location structure"].Value,
                DataAccessLevelType.DesktopAgentWithOrganizationalUnitDataAccessLevel => localizer["Organizations"].Value,
                DataAccessLevelType.DomainControllerDataAccessLevel => localizer["Domain controller"].Value,
                DataAccessLevelType.AbsenceTypeDataAccessLevel => localizer["Absence type"].Value,
                DataAccessLevelType.NetworkDefinitionDataAccessLevel => localizer["Network definition"].Value,
                DataAccessLevelType.DatabaseConnectionDataAccessLevel => localizer["Database connection"].Value,
                DataAccessLevelType.WidgetDefinitionDataAccessLevel => localizer["Widget definition"].Value,
                DataAccessLevelType.OrganizationTypeDataAccessLevel => localizer["Type"].Value,
                DataAccessLevelType.ConfigurationItemWithOrganizationalStructureDataAccessLevel => localizer["Organizational structure"].Value,
                DataAccessLevelType.ConfigurationItemRelationWithConfigurationItemConnectedToMeDataAccessLevel => localizer["Configuration item connected to me"].Value,
                DataAccessLevelType.ProtocolDataAccessLevel => localizer["Protocol"].Value,
                DataAccessLevelType.IssueWithStatusDataAccessLevel => localizer["Status"].Value,
                DataAccessLevelType.DocumentTypeDataAccessLevel => localizer["Type"].Value,
                DataAccessLevelType.IssueWithPriorityDataAccessLevel => localizer["Priority"].Value,
                DataAccessLevelType.AnnouncementDataAccessLevel => localizer["Announcement"].Value,
                DataAccessLevelType.AnnouncementWithAuthorOrganizationalUnitDataAccessLevel => localizer["Author organizational structure"].Value,
                DataAccessLevelType.AnnouncementWithUserDataAccessLevel => localizer["User"].Value,
                DataAccessLevelType.ReportWithAuthorOrganizationalUnitDataAccessLevel => localizer["Author organizational structure"].Value,
                DataAccessLevelType.WorkLogDataAccessLevel => localizer["User"].Value,
                DataAccessLevelType.WorkLogWithAuthorOrganizationalUnitDataAccessLevel => localizer["Organizational structure"].Value,
                DataAccessLevelType.WorkLogWithAuthorUserGroupDataAccessLevel => localizer["Work log entry author"].Value,
                DataAccessLevelType.WorkLogEntryAuthorGroupOrgStructure => localizer["User group of the work log entry author"].Value,
                DataAccessLevelType.WorkLogEntryOrgStructureGroupOrgStructure => localizer["Organizational structure of the work log entry author"].Value,
                DataAccessLevelType.RuleDefinitionDataAccessLevel => localizer["Rule definitions"].Value,
                DataAccessLevelType.CRUContractWithDepartmentDataAccessLevel => localizer["Department"].Value,
                DataAccessLevelType.CRUContractWithLocationDataAccessLevel => localizer["Location"].Value,
                DataAccessLevelType.CRUContractWithOrganizationalUnitDataAccessLevel => localizer["Organizational structure"].Value,
                DataAccessLevelType.DocumentWithOrganizationalUnitDataAccessLevel => localizer["Organizational structure"].Value,
                _ => string.Empty
            };
        }

        /// <summary>
        /// Leaves localizer null and AccessLevelType at the enum's zero value; such an instance can
        /// hold a type but cannot produce a label for any listed type.
        /// </summary>
        public DataAccessLevelTypeVM() { }

        /// <summary>
        /// Supplies only the localizer; AccessLevelType stays at the enum's zero value until
        /// assigned, and DisplayName maps whatever is set at read time.
        /// </summary>
        public DataAccessLevelTypeVM(IStringLocalizer localizer)
        {
            // Assigning the localizer is all this constructor does, so the resulting label depends
            // on a later assignment of AccessLevelType.
            this.localizer = localizer;
        }

        /// <summary>
        /// Fully initializes the instance; for example DataAccessLevelType.AbsenceDataAccessLevel
        /// with a localizer gives DisplayName = localizer["Absence"].Value.
        /// </summary>
        public DataAccessLevelTypeVM(DataAccessLevelType dataAccessLevelType, IStringLocalizer localizer)
        {
            // The type is stored as given, with no check that it is a defined member; an undefined
            // value later yields an empty DisplayName.
            AccessLevelType = dataAccessLevelType;
            this.localizer = localizer;
        }
    }
}
