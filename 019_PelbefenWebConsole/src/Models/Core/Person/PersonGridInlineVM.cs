/*
 * Holds one person row for the person grid, filled field by field from PersonGridInlineDto. The
 * Display names become column titles, and the property names are the keys that PersonGridVM's
 * columns bind to. Values feeds the additional attribute columns by attribute name, and IsAgent is
 * computed from the two agent flags. The DTO constructor does not fill ManagerGroups, so it stays
 * null unless something else sets it.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Core.Person;

namespace Pelbefen.Web.Console.Models.Core.Person
{
    public class PersonGridInlineVM
    {
        /// <summary>
        /// Leaves every property at its default (null, false or Guid.Empty), so FullName is not
        /// composed and IsAgent is false.
        /// </summary>
        public PersonGridInlineVM() { }

        /// <summary>
        /// Copies the DTO value for value, except FullName, which is built here. Reference-typed
        /// values such as the strings and the dictionaries are assigned, not cloned, so this view
        /// model shares the DTO's Values, UserLoginsWithAcitive and OrganizationsManagerGroups
        /// instances.
        /// </summary>
        public PersonGridInlineVM(PersonGridInlineDto dto) 
        {
            this.Id = dto.Id;
            this.FirstName = dto.FirstName;
            this.LastName = dto.LastName;
            // C# concatenation treats a null part as empty: FirstName "Ann" and LastName "Lee"
            // give "Ann Lee", a null LastName gives "Ann " with a trailing space, and both null
            // give " ".
            this.FullName = dto.FirstName+" "+ dto.LastName;
            this.DisplayValue = dto.DisplayValue;
            this.DisplayName = dto.DisplayName;
            this.IdentificationNumber = dto.IdentificationNumber;
            this.NationalIdNumber = dto.NationalIdNumber;
            this.DomainControllerId = dto.DomainControllerId;
            this.DomainControllerName = dto.DomainControllerName;
            this.Language = dto.Language;
            this.PhotoFileResourceId = dto.PhotoFileResourceId;
            this.Disabled = dto.Disabled;
            this.EmploymentEnd = dto.EmploymentEnd;
            this.EmploymentStart = dto.EmploymentStart;
            this.OrganizationsNamesFormatted = dto.OrganizationsNamesFormatted;
            this.OrganizationsJobTitlesFormatted = dto.OrganizationsJobTitlesFormatted;
            this.OrganizationsDepartmentsFormatted = dto.OrganizationsDepartmentsFormatted;
            this.OrganizationsLocationsFormatted = dto.OrganizationsLocationsFormatted;
            this.OrganizationsCompaniesFormatted = dto.OrganizationsCompaniesFormatted;
            this.OrganizationsOrgStructureNamesFormatted = dto.OrganizationsOrgStructureNamesFormatted;
            this.OrganizationsOrgStructureFullPathNamesFormatted = dto.OrganizationsOrgStructureFullPathNamesFormatted;
            this.OrganizationsLocStructureNamesFormatted = dto.OrganizationsLocStructureNamesFormatted;
            this.OrganizationsLocStructureFullPathNamesFormatted = dto.OrganizationsLocStructureFullPathNamesFormatted;
            this.OrganizationsManagerNamesFormatted = dto.OrganizationsManagerNamesFormatted;
            this.OrganizationsCostCentersFormatted = dto.OrganizationsCostCentersFormatted;
            this.DeputyManagersFormatted = dto.DeputyManagersFormatted;
            this.UserLogins = dto.UserLogins;
            this.UserLoginsWithAcitive = dto.UserLoginsWithAcitive;
            this.IsAgentServiceDesk = dto.IsAgentServiceDesk;
            this.IsAgentManagement = dto.IsAgentManagement;
            this.BusinessApprover = dto.BusinessApprover;
            this.Values = dto.Values;
            this.LastLoginDate = dto.LastLoginDate;
            this.Notes = dto.Notes;
            this.IsVIP = dto.IsVIP;
            this.ContactEmailAddressFormatted = dto.ContactEmailAddressFormatted;
            this.ContactMobilePhoneFormatted = dto.ContactMobilePhoneFormatted;
            this.ContactStationaryPhoneFormatted = dto.ContactStationaryPhoneFormatted;
            this.ExternalKey = dto.ExternalKey;
            this.IsJiraUser = dto.IsJiraUser;
            this.OrganizationsManagerGroups = dto.OrganizationsManagerGroups;
        }

        public Guid Id { get; set; }

        [Display(Name = "First name")]
        public string FirstName { get; set; }

        [Display(Name = "Last name")]
        public string LastName { get; set; }

        [Display(Name = "First and last name")]
        public string FullName { get; set; }

        [Display(Name = "DisplayName")]
        public string DisplayName { get; set; }

        [Display(Name = "DisplayValue")]
        public string DisplayValue { get; set; }

        [Display(Name = "Identification number")]
        public string IdentificationNumber { get; set; }

        [Display(Name = "National id number")]
        public string NationalIdNumber { get; set; }

        /// <summary>
        /// Shares the "Domain controller" label with DomainControllerName; the grid column in
        /// PersonGridVM binds to the name and uses a template, while the id is carried alongside.
        /// </summary>
        [Display(Name = "Domain controller")]
        public Guid? DomainControllerId { get; set; }

        [Display(Name = "Domain controller")]
        public string DomainControllerName { get; set; }

        [Display(Name = "Preferred language")]
        public LanguageCode Language { get; set; }

        [Display(Name = "Photo")]
        public Guid? PhotoFileResourceId { get; set; }

        [Display(Name = "Disabled")]
        public bool Disabled { get; set; }

        [Display(Name = "Employment end")]
        public DateTime? EmploymentEnd { get; set; }

        [Display(Name = "Employment start")]
        public DateTime? EmploymentStart { get; set; }

        [Display(Name = "Organizations")]
        public string OrganizationsNamesFormatted { get; set; }

        [Display(Name = "Job titles")]
        public string OrganizationsJobTitlesFormatted { get; set; }

        [Display(Name = "Departments")]
        public string OrganizationsDepartmentsFormatted { get; set; }

        [Display(Name = "Locations")]
        public string OrganizationsLocationsFormatted { get; set; }

        [Display(Name = "Companies")]
        public string OrganizationsCompaniesFormatted { get; set; }

        [Display(Name = "Organizational structures")]
        public string OrganizationsOrgStructureNamesFormatted { get; set; }

        [Display(Name = "Organizational structures - full path")]
        public string OrganizationsOrgStructureFullPathNamesFormatted { get; set; }

        [Display(Name = "Location structures")]
        public string OrganizationsLocStructureNamesFormatted { get; set; }

        [Display(Name = "Location structures - full path")]
        public string OrganizationsLocStructureFullPathNamesFormatted { get; set; }

        [Display(Name = "Deputy managers")] 
        public string DeputyManagersFormatted { get; set; }

        [Display(Name = "Managers")]
        public string OrganizationsManagerNamesFormatted { get; set; }

        [Display(Name = "Cost centers")]
        public string OrganizationsCostCentersFormatted { get; set; }

        [Display(Name = "User logins")]
        public string UserLogins { get; set; }
        /// <summary>
        /// Shares the "User logins" label with UserLogins; the grid column in PersonGridVM binds to
        /// UserLogins, and this map keyed by login with a bool per entry has no column of its own.
        /// </summary>
        [Display(Name = "User logins")]
        public Dictionary<string, bool> UserLoginsWithAcitive { get; set; }

        /// <summary>
        /// Read-only and derived: it is true when either agent flag is set, e.g. IsAgentServiceDesk
        /// true and IsAgentManagement false give true. It has no setter, so the constructor cannot
        /// copy it from the DTO.
        /// </summary>
        [Display(Name = "Agent")]
        public bool IsAgent => IsAgentServiceDesk || IsAgentManagement;

        [Display(Name = "Agent Service Desk")]
        public bool IsAgentServiceDesk { get; set; }

        [Display(Name = "Agent Management")]
        public bool IsAgentManagement { get; set; }

        [Display(Name = "Business approver")]
        public bool BusinessApprover { get; set; }

        [Display(Name = "Last login date")]
        public DateTime? LastLoginDate { get; set; }

        [Display(Name = "Notes")]
        public string Notes { get; set; }

        [Display(Name = "VIP")]
        public bool IsVIP { get; set; }

        [Display(Name = "Stationary phone")]
        public string ContactStationaryPhoneFormatted { get; set; }

        [Display(Name = "Mobile phone")]
        public string ContactMobilePhoneFormatted { get; set; }

        [Display(Name = "Email addres")]
        public string ContactEmailAddressFormatted { get; set; }

        /// <summary>
        /// Additional attribute values keyed by attribute name. PersonGridVM reads them with
        /// GetValueOrDefault(attr.Name), so a key the row lacks shows as null instead of throwing.
        /// </summary>
        public Dictionary<string, string> Values { get; set; }

        [Display(Name = "External key")]
        public string ExternalKey { get; set; }

        [Display(Name = "Is Jira user")]
        public bool IsJiraUser { get; set; }

        /// <summary>
        /// Not assigned in this class; the grid column named "ManagerGroups" in PersonGridVM binds
        /// here, while the constructor fills only OrganizationsManagerGroups.
        /// </summary>
        [Display(Name = "Manager grup")]
        public string ManagerGroups { get; set; }
        public Dictionary<Guid, string> OrganizationsManagerGroups { get; set; }
    }
}
