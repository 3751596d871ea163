/*
 * Builds the view model for an issue's people widget from its dto, plus small nested models for
 * organization persons, contacts, related persons and user groups. The main constructor copies
 * scalar fields one by one. It converts each dto list through the nested type's own dto
 * constructor and leaves the list null when the dto's list is null. The widget parameters arrive
 * beside the dto and are stored unchanged. IssueWidgetPersonVM is a separate flat model with no
 * dto constructor; callers set its values property by property.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Core.WidgetDefinition.IssueDetailsWidgets;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
    /// <summary>
    /// Implements ITitled and IWidgetIsActive like the other issue widget models; the dto
    /// constructor does not fill Title, so a caller sets it after construction.
    /// </summary>
    public class IssueWidgetPersonBlockVM : ITitled, IWidgetIsActive
    {
        /// <summary>
        /// Display parameters passed in beside the dto; null when the parameterless constructor is
        /// used.
        /// </summary>
        public WidgetIssuePersonsBlockViewParametersVM Parameters { get; set; }
        public string? Title { get; set; }

        public Guid IssueId { get; set; }
        /// <summary>
        /// Typed as a nullable Guid despite its name and copied from the dto as is.
        /// </summary>
        public Guid? IssueTypeCode { get; set; }
        /// <summary>
        /// Filled from the dto's IssueIsActive flag, not from a field named IsActive.
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// Each id and full-name pair is copied as two separate dto fields; nothing here keeps the
        /// two consistent.
        /// </summary>
        public Guid? ReporterId { get; set; }
        public Guid? JiraTransferredById { get; set; }
        public string? ReporterFullName { get; set; }
        public string? JiraTransferredByFullName { get; set; }

        public string? ReporterUserLogin { get; set; }
        /// <summary>
        /// ReporterEmail and ReporterEmailAddress are distinct properties copied from distinct dto
        /// fields; neither is derived from the other.
        /// </summary>
        public string? ReporterEmail { get; set; }
        public string? ReporterEmailAddress { get; set; }
        public string? ReporterPhoneNumbers { get; set; }
        public string? ReporterAddress { get; set; }

        /// <summary>
        /// Null, not empty, when the dto carries no list, so views must check for null before
        /// iterating.
        /// </summary>
        public List<OrganizationPersonIssueWidgetVM>? ReporterOrganizationPersons { get; set; }
        public string? ReporterLocationStructureName { get; set; }
        public string? ReporterLocationStructureFullPathName { get; set; }
        public string? ReporterLocationStructureAddress { get; set; }
        public string? ReporterOrganizationalStructureName { get; set; }
        public string? ReporterOrganizationalStructureFullPathName { get; set; }

        /// <summary>
        /// Two contact lists are kept, each converted independently through ContactIssueWidgetVM
        /// from its own dto list.
        /// </summary>
        public List<ContactIssueWidgetVM>? ReporterOrganizationContacts { get; set; }
        public List<ContactIssueWidgetVM>? ReporterOrganizationAllContacts { get; set; }

        public Guid? ReporterOrganizationId { get; set; }
        public string? ReporterOrganizationName { get; set; }
        public string? ReporterCompany { get; set; }

        public Guid? ServiceRecipientId { get; set; }
        public string? ServiceRecipientFullName { get; set; }
        public string? ServiceRecipientEmail { get; set; }
        public string? ServiceRecipientPhoneNumber { get; set; }
        public string? ServiceRecipientLocationStructureFullPath { get; set; }

        public Guid? ReporterUserGroupId { get; set; }
        public string? ReporterUserGroupName { get; set; }

        public string? CommunicationChannelName { get; set; }

        /// <summary>
        /// Author fields are copied one to one; AuthorIPAddress is a plain string, with no parsing
        /// or validation here.
        /// </summary>
        public Guid? AuthorId { get; set; }
        public string? AuthorFullName { get; set; }
        public string? AuthorEmail { get; set; }
        public Guid? AuthorAgentId { get; set; }
        public string? AuthorAgentName { get; set; }
        public string? AuthorIPAddress { get; set; }
        public string? AuthorAgentNetworkName { get; set; }
        public Guid? AuthorAgentAssetId { get; set; }

        public List<PersonIssueWidgetVM>? RelatedPersons { get; set; }
        public Guid? AssigneeGroupId { get; set; }
        public string? AssigneeGroupName { get; set; }
        /// <summary>
        /// The dto constructor does not assign ObserverGroupId or ObserverGroupName; observer
        /// groups arrive only through the ObserverGroups list.
        /// </summary>
        public Guid? ObserverGroupId { get; set; }
        public string? ObserverGroupName { get; set; }

        public List<UserGroupWidgetVM>? ObserverGroups { get; set; }
        /// <summary>
        /// The recipient address fields are single strings copied verbatim; any separators inside
        /// them are whatever the dto supplies.
        /// </summary>
        public string? RecipientMails { get; set; }
        public string? RecipientMailsBcc { get; set; }
        public string? RecipientMailsCc { get; set; }
        /// <summary>
        /// Leaves every property at its default, so all lists and Parameters are null.
        /// </summary>
        public IssueWidgetPersonBlockVM() { }

        /// <summary>
        /// dto must not be null, since its members are read without checks; _params is stored as
        /// given, even when null.
        /// </summary>
        public IssueWidgetPersonBlockVM(IssueWidgetPersonBlockDto dto, WidgetIssuePersonsBlockViewParametersVM _params)
        {
            Parameters = _params;
            IssueId = dto.IssueId;
            IssueTypeCode = dto.IssueTypeCode;
            IsActive = dto.IssueIsActive;
            ReporterId = dto.ReporterId;
            JiraTransferredById = dto.JiraTransferredById;
            ReporterFullName = dto.ReporterFullName;
            JiraTransferredByFullName = dto.JiraTransferredByFullName;
            ReporterUserLogin = dto.ReporterUserLogin;
            ReporterEmail = dto.ReporterEmail;
            ReporterEmailAddress = dto.ReporterEmailAddress;
            ReporterPhoneNumbers = dto.ReporterPhoneNumbers;
            ReporterAddress = dto.ReporterAddress;
            ReporterLocationStructureName = dto.ReporterLocationStructureName;
            ReporterLocationStructureFullPathName = dto.ReporterLocationStructureFullPathName;
            ReporterLocationStructureAddress = dto.ReporterLocationStructureAddress;
            ReporterOrganizationalStructureName = dto.ReporterOrganizationalStructureName;
            ReporterOrganizationalStructureFullPathName = dto.ReporterOrganizationalStructureFullPathName;
            // Each list is projected with ?. so a null dto list stays null and an empty one
            // becomes an empty list.
            ReporterOrganizationPersons = dto.ReporterOrganizationPersons?.Select(x => new OrganizationPersonIssueWidgetVM(x)).ToList();
            ReporterOrganizationContacts = dto.ReporterOrganizationContacts?.Select(x => new ContactIssueWidgetVM(x)).ToList();
            ReporterOrganizationAllContacts = dto.ReporterOrganizationAllContacts?.Select(x => new ContactIssueWidgetVM(x)).ToList();
            ReporterOrganizationId = dto.ReporterOrganizationId;
            ReporterOrganizationName = dto.ReporterOrganizationName;
            ReporterCompany = dto.ReporterCompany;
            ServiceRecipientId = dto.ServiceRecipientId;
            ServiceRecipientFullName = dto.ServiceRecipientFullName;
            ReporterUserGroupId = dto.ReporterUserGroupId;
            ReporterUserGroupName = dto.ReporterUserGroupName;
            ServiceRecipientEmail = dto.ServiceRecipientEmail;
            ServiceRecipientPhoneNumber = dto.ServiceRecipientPhoneNumber;
            ServiceRecipientLocationStructureFullPath = dto.ServiceRecipientLocationStructureFullPath;
            CommunicationChannelName = dto.CommunicationChannelName;
            AuthorId = dto.AuthorId;
            AuthorFullName = dto.AuthorFullName;
            AuthorEmail = dto.AuthorEmail;
            AuthorAgentId = dto.AuthorAgentId;
            AuthorAgentName = dto.AuthorAgentName;
            AuthorIPAddress = dto.AuthorIPAddress;
            AuthorAgentNetworkName = dto.AuthorAgentNetworkName;
            AuthorAgentAssetId = dto.AuthorAgentAssetId;
            AssigneeGroupId = dto.AssigneeGroupId;
            AssigneeGroupName = dto.AssigneeGroupName;
            // Observer groups and related persons follow the same rule, each item wrapped by its
            // own nested view model constructor.
            ObserverGroups = dto.ObserverGroups?.Select(x => new UserGroupWidgetVM(x)).ToList();
            RelatedPersons = dto.RelatedPersons?.Select(x => new PersonIssueWidgetVM(x)).ToList();
            RecipientMails = dto.RecipientMails;
            RecipientMailsCc = dto.RecipientMailsCc;
            RecipientMailsBcc = dto.RecipientMailsBcc;
        }
    }

    /// <summary>
    /// One organization membership of the reporter per dto item, with every field copied unchanged.
    /// </summary>
    public class OrganizationPersonIssueWidgetVM
    {
        public string? OrganizationName { get; set; }
        public string? OrganizationalStructureName { get; set; }
        public string? JobTitle { get; set; }
        public string? Department { get; set; }
        public string? Location { get; set; }
        public string? Company { get; set; }
        public string? CostCenter { get; set; }
        /// <summary>
        /// ManagerId and ManagerFullName come from the dto as a pair.
        /// </summary>
        public Guid? ManagerId { get; set; }
        public string? ManagerFullName { get; set; }
        public OrganizationPersonIssueWidgetVM() {}
        public OrganizationPersonIssueWidgetVM(OrganizationPersonIssueWidgetDto dto)
        {
            OrganizationName = dto.OrganizationName;
            OrganizationalStructureName = dto.OrganizationalStructureName;
            JobTitle = dto.JobTitle;
            Department = dto.Department;
            Location = dto.Location;
            Company = dto.Company;
            CostCenter = dto.CostCenter;
            ManagerId = dto.ManagerId;
            ManagerFullName = dto.ManagerFullName;
        }
    }

    /// <summary>
    /// Contact entry used by both contact lists of the person block; Id is nullable here, unlike
    /// the person and group references below.
    /// </summary>
    public class ContactIssueWidgetVM
    {
        public Guid? Id { get; set; }
        public string? Name { get; set; }
        public string? EmailAddress { get; set; }
        public string? MobilePhone { get; set; }
        public string? StationaryPhone { get; set; }
        public ContactIssueWidgetVM() { }
        public ContactIssueWidgetVM(ContactIssueWidgetDto dto)
        {
            Id = dto.Id;
            Name = dto.Name;
            EmailAddress = dto.EmailAddress;
            MobilePhone = dto.MobilePhone;
            StationaryPhone = dto.StationaryPhone;
        }
    }

    /// <summary>
    /// Minimal person reference for RelatedPersons, holding only an id and a full name.
    /// </summary>
    public class PersonIssueWidgetVM
    {
        public Guid Id { get; set; }
        public string? FullName { get; set; }
        public PersonIssueWidgetVM() { }
        public PersonIssueWidgetVM(PersonIssueWidgetDto dto)
        {
            Id = dto.Id;
            FullName = dto.FullName;
        }
    }

    /// <summary>
    /// Group reference for ObserverGroups, holding an id and a name.
    /// </summary>
    public class UserGroupWidgetVM
    {
        public Guid Id { get; set; }
        public string? Name { get; set; }
        public UserGroupWidgetVM() { }
        public UserGroupWidgetVM(UserGroupWidgetDto dto)
        {
            Id = dto.Id;
            Name = dto.Name;
        }
    }

    /// <summary>
    /// Flat person model without a dto constructor. It repeats many person block fields under
    /// different names, such as ReporterName for ReporterFullName, and holds a single observer
    /// group id and name rather than a list.
    /// </summary>
    public class IssueWidgetPersonVM
    {
        public Guid Id { get; set; }
        public Guid? ReporterOrganizationId { get; set; }
        public string? ReporterOrganizationName { get; set; }
        public Guid? ReporterId { get; set; }
        public string? ReporterName { get; set; }
        /// <summary>
        /// ReporterAbsent has no counterpart in IssueWidgetPersonBlockVM; it stays false unless
        /// set.
        /// </summary>
        public bool ReporterAbsent { get; set; }
        public string? ReporterEmailAddress { get; set; }
        public string? ReporterPhoneNumbers { get; set; }
        public string? ReporterAddress { get; set; }

        /// <summary>
        /// The ReporterOP fields hold, flattened, the same kinds of values that
        /// OrganizationPersonIssueWidgetVM holds per list entry, with room for one entry only.
        /// </summary>
        public string? ReporterOPOrganizationName { get; set; }
        public string? ReporterOPOrganizationalStructureName { get; set; }
        public string? ReporterOPJobTitle { get; set; }
        public Guid? ReporterOPManagerId { get; set; }
        public string? ReporterOPManagerFullName { get; set; }
        public string? ReporterOPLocationStructureName { get; set; }
        public string? ReporterOPDepartment { get; set; }
        public string? ReporterOPLocation { get; set; }
        public string? ReporterOPCompany { get; set; }
        /// <summary>
        /// The channel is kept as id, system code and name here, while the person block keeps only
        /// the name.
        /// </summary>
        public Guid? CommunicationChannelId { get; set; }
        public Guid? CommunicationChannelSystemCode { get; set; }
        public string? CommunicationChannelName { get; set; }

        public Guid? AuthorId { get; set; }
        public string? AuthorName { get; set; }
        public string? AuthorEmail { get; set; }
        public Guid? AuthorAgentId { get; set; }
        public string? AuthorIPAddress { get; set; }
        public string? AuthorAgentNetworkName { get; set; }
        public Guid? AssigneeGroupId { get; set; }
        public string? AssigneeGroupName { get; set; }
        public Guid? ObserverGroupId { get; set; }
        public string? ObserverGroupName { get; set; }
        public IssueWidgetPersonVM() { }
    }
}
