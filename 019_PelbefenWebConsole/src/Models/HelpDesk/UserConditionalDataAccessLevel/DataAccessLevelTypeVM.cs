using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using System;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class DataAccessLevelTypeVM
    {
        private readonly IStringLocalizer localizer;

        public DataAccessLevelType AccessLevelType { get; set; }

        public string DisplayName
        {
            // Several types share one label, such as "Type" or "User", so a label alone does not
            // identify a type. Unlisted types yield an empty string. This needs a non-null
            // localizer.
            get => AccessLevelType switch
            {
                DataAccessLevelType.KnowledgeBaseIssueCategory => localizer["IssueCategory"].Value,
                DataAccessLevelType.KnowledgeBaseWithStatus => localizer["Knowledge bases and article categories"].Value,
                DataAccessLevelType.KnowledgeBaseArticleWithStatus => localizer["Knowledge base article with status"].Value,
                DataAccessLevelType.KnowledgeBaseArticleWithUser => localizer["Knowledge base article with user"].Value,
                DataAccessLevelType.ReportWithStatus => localizer["Report"].Value,
                DataAccessLevelType.ReportWithUser => localizer["User group"].Value,
                DataAccessLevelType.IssueCategory => localizer["IssueCategory"].Value,
                DataAccessLevelType.CostCenterIssue => localizer["CostCenter"].Value,

                DataAccessLevelType.IssueAssigneeGroup => localizer["IssueAssigneeGroup"].Value,
                DataAccessLevelType.IssueAssignee => localizer["IssueAssignee"].Value,

                DataAccessLevelType.IssueReporterOrgUnit => localizer["Organizations"].Value,
                DataAccessLevelType.IssueReporterOrgUnitSub => localizer["Subordinate"].Value,
                DataAccessLevelType.IssueReporter => localizer["User"].Value,

                DataAccessLevelType.MyUserGroupMembers => localizer["User group members"].Value,

                DataAccessLevelType.ReporterDepartment => localizer["Reporter department"].Value,
                DataAccessLevelType.ReporterLocation => localizer["Reporter location"].Value,
                DataAccessLevelType.ReporterCompany => localizer["Reporter company"].Value,

                DataAccessLevelType.IssueType => localizer["Type"].Value,
                DataAccessLevelType.IssueOrgStructure => localizer["Organizational structure"].Value,

                DataAccessLevelType.IssueWorkLogType => localizer["Type"].Value,
                DataAccessLevelType.IssueWorkLogOrgStructure => localizer["Organizational structure"].Value,
                DataAccessLevelType.IssueWorkLogLocation => localizer["Location structure"].Value,

                DataAccessLevelType.IssueWorkLogSubordinate => localizer["Subordinate"].Value,
                DataAccessLevelType.IssueWorkLogUser => localizer["User"].Value,
                DataAccessLevelType.IssueWorkLogOrgUnit => localizer["Organizations"].Value,

                DataAccessLevelType.IssueCommentSubordinate => localizer["Related to Subordinate"].Value,
                DataAccessLevelType.IssueCommentType => localizer["Type"].Value,
                DataAccessLevelType.IssueCommentUser => localizer["User"].Value,

                DataAccessLevelType.IssueCommentIssue => localizer["Related to issue"].Value,
                DataAccessLevelType.IssueCommentOrgUnit => localizer["Organizations"].Value,
                DataAccessLevelType.IssueCommentSubordinateType => localizer["Related to Subordinate"].Value,

                DataAccessLevelType.IssueCommentTemplateType => localizer["Type"].Value,

                DataAccessLevelType.ConfigurationItemType => localizer["Type"].Value,
                DataAccessLevelType.ConfigurationItemContact => localizer["Contact"].Value,

                DataAccessLevelType.Absence => localizer["Absence"].Value,

                DataAccessLevelType.AssetType => localizer["Asset type"].Value,
                DataAccessLevelType.OrganizationalUnitType => localizer["Organizational unit"].Value,

                DataAccessLevelType.IssueOrgLocStructure => localizer["Location structure"].Value,

                DataAccessLevelType.PersonSubordinate => localizer["User"].Value,
                DataAccessLevelType.PersonDepartment => localizer["Department"].Value,
                DataAccessLevelType.PersonOrgStructure => localizer["Organizational structure"].Value,

                DataAccessLevelType.IssueCommentTemplate => localizer["Issue comment template"].Value,
                DataAccessLevelType.AssetAssetType => localizer["Type"].Value,
                DataAccessLevelType.AssetCITypeOnly => localizer["Configuration item type"].Value,
                DataAccessLevelType.PrintoutType => localizer["Printout"].Value,
                DataAccessLevelType.DocumentMenuCustomActionType => localizer["Document menu custom action"].Value,
                DataAccessLevelType.DesktopAgentsReporterOrgStructure => localizer["Reporter organizational structure"].Value,
                DataAccessLevelType.DesktopAgentsReporterLocStructure => localizer["Reporter location structure"].Value,
                DataAccessLevelType.DesktopAgentReporterOrgUnit => localizer["Organizations"].Value,
                DataAccessLevelType.DomainController => localizer["Domain controller"].Value,
                DataAccessLevelType.AbsenceType => localizer["Absence type"].Value,
                DataAccessLevelType.NetworkDefinition => localizer["Network definition"].Value,
                DataAccessLevelType.DatabaseConnection => localizer["Database connection"].Value,
                DataAccessLevelType.WidgetDefinition => localizer["Widget definition"].Value,
                DataAccessLevelType.OrganizationType => localizer["Type"].Value,
                DataAccessLevelType.OrganizationOrganizationalUnit => localizer["Organizational structure"].Value,
                DataAccessLevelType.ConfigurationItemSubordinateRelation => localizer["Configuration item connected to me"].Value,
                DataAccessLevelType.Protocol => localizer["Protocol"].Value,
                DataAccessLevelType.ProtocolStatus => localizer["Status"].Value,
                DataAccessLevelType.ProtocolType => localizer["Type"].Value,
                DataAccessLevelType.ProtocolSeverity => localizer["Priority"].Value,
                DataAccessLevelType.Announcement => localizer["Announcement"].Value,
                DataAccessLevelType.AnnouncementWithAuthorOrganizationalUnit => localizer["Author organizational structure"].Value,
                DataAccessLevelType.AnnouncementWithUserAsAuthor => localizer["User"].Value,
                DataAccessLevelType.MyUserGroup => localizer["Author organizational structure"].Value,
                DataAccessLevelType.WorkLogEntryAuthor => localizer["User"].Value,
                DataAccessLevelType.WorkLogEntryAuthorOrganizationalStructure => localizer["Organizational structure"].Value,
                DataAccessLevelType.WorkLogEntryAuthorUserGroup => localizer["Work log entry author"].Value,
                DataAccessLevelType.WorkLogEntryAuthorGroupOrgStructure => localizer["User group of the work log entry author"].Value,
                DataAccessLevelType.WorkLogEntryOrgStructureGroupOrgStructure => localizer["Organizational structure of the work log entry author"].Value,
                DataAccessLevelType.RuleDefinition => localizer["Rule definitions"].Value,
                DataAccessLevelType.CRUContractDepartment => localizer["Department"].Value,
                DataAccessLevelType.CRUContractLocation => localizer["Location"].Value,
                DataAccessLevelType.CRUContractOrganizationalStructure => localizer["Organizational structure"].Value,
                DataAccessLevelType.AbsenceWithOrgStructure => localizer["Organizational structure"].Value,
                _ => string.Empty
            };
        }

        /// <summary>
        /// Leaves the localizer null, so DisplayName throws for every listed type. This constructor
        /// suits model binding only.
        /// </summary>
        public DataAccessLevelTypeVM() { }

        public DataAccessLevelTypeVM(IStringLocalizer localizer)
        {
            this.localizer = localizer;
        }

        public DataAccessLevelTypeVM(DataAccessLevelType dataAccessLevelType, IStringLocalizer localizer)
        {
            AccessLevelType = dataAccessLevelType;
            this.localizer = localizer;
        }
    }
}
