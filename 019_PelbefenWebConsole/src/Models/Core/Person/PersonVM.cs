/*
 * Holds one person's data for modal forms and views: name, identity, employment dates, agent
 * flags, attribute values and a list of organization links. Read-only properties build display
 * text from the stored fields, mostly from the first OrganizationPerson entry. The DTO constructor
 * fills only the name, display, photo and deputy fields and leaves the rest for the caller to set.
 * The static GetAttributes and the instance GetFileAttachmentTemplate build configuration objects
 * for attribute editing and the attachment list.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Core.OrganizationPerson;
using Pelbefen.Web.Console.Models.Core.UserIdentity;
using Pelbefen.Web.Console.Models.Settings.DataSourceDefinitions;

namespace Pelbefen.Web.Console.Models.Core.Person
{
    public class PersonVM:ModalContentVM
    {
        public Guid? Id { get; set; }
        [Display(Name = "First name")]
        [Required(ErrorMessage = "First name is required!")]
        public string FirstName { get; set; }
        [Display(Name = "Last name")]
        [Required(ErrorMessage = "Last name is required!")]
        public string LastName { get; set; }
        [Display(Name = "First and last name")]
        public string FullName { get; set; }
        public string DisplayValue { get; set; }
        [Display(Name = "Identification number")]
        public string IdentificationNumber { get; set; }
        [Display(Name = "Photo")]
        public Guid? PhotoFileResourceId { get; set; }
        public Guid? DomainControllerId { get; set; }
        public DomainControllerVM DomainController { get; set; }
        public List<UserIdentityVM> UserIdentity { get; set; }
        [Display(Name = "Prefered language")]
        public LanguageCode? Language { get; set; }
        [Display(Name = "Login")]
        public string UserLogins { get; set; }
        [Display(Name = "Disabled")]
        public bool Disabled { get; set; }
        [Display(Name = "Employment end")]
        public DateTime? EmploymentEnd { get; set; }
        [Display(Name = "Employment start")]
        public DateTime? EmploymentStart { get; set; }
        [Display(Name = "Last login date")]
        public DateTime? LastLoginDate { get; set; }
        public bool Absent { get; set; }
        public List<Guid> DeputyManagerIds { get; set; }


        /// <summary>
        /// True when either agent role flag is set. It has no setter, so it is recomputed from
        /// IsAgentServiceDesk and IsAgentManagement on every read.
        /// </summary>
        [Display(Name = "Agent")]
        public bool IsAgent
        {
            get
            {
                return IsAgentServiceDesk || IsAgentManagement;
            }
        }
        [Display(Name = "Agent Service Desk")]
        public bool IsAgentServiceDesk { get; set; }
        [Display(Name = "Agent Management")]
        public bool IsAgentManagement { get; set; }
        [Display(Name = "Notes")]
        public string Notes { get; set; }
        public bool IsVIP { get; set; }

        public Dictionary<string, PersonAttributeValueVM> Values { get; set; }
        /// <summary>
        /// Appends the logins in parentheses with no space before them. FullName "X Y" with
        /// UserLogins "xy" gives "X Y(xy)". A null or empty UserLogins returns FullName unchanged,
        /// and that value may itself be null.
        /// </summary>
        public string FullNameWithLogin
        {
            get
            {
                if (!string.IsNullOrEmpty(UserLogins))
                {
                    return this.FullName + "(" + this.UserLogins + ")";
                }
                return FullName;
            }
        }
        public List<OrganizationPersonVM> OrganizationPerson { get; set; }
        public string JobTitle { get; set; }

        /// <summary>
        /// Each OrganizationPerson* property reads only the first organization link. A null list
        /// gives an empty string, but an empty list gives null because FirstOrDefault finds
        /// nothing, so views can get either value when there is no data.
        /// </summary>
        [Display(Name = "JobTitle")]
        public string? OrganizationPersonJobTitle
        {
            get
            {
                if (OrganizationPerson == null)
                {
                    return "";
                }
                return OrganizationPerson.FirstOrDefault()?.JobTitle;
            }
        }
        [Display(Name = "Department")]
        public string? OrganizationPersonDepartment
        {
            get
            {
                if (OrganizationPerson == null)
                {
                    return "";
                }
                return OrganizationPerson.FirstOrDefault()?.Department;
            }
        }
        [Display(Name = "Location")]
        public string? OrganizationPersonLocation
        {
            get
            {
                if (OrganizationPerson == null)
                {
                    return "";
                }
                return OrganizationPerson.FirstOrDefault()?.Location;
            }
        }
        [Display(Name = "Company")]
        public string? OrganizationPersonCompany
        {
            get
            {
                if (OrganizationPerson == null)
                {
                    return "";
                }
                return OrganizationPerson.FirstOrDefault()?.Company;
            }
        }
        [Display(Name = "Organization")]
        public string? OrganizationPersonOrganizationName
        {
            get
            {
                if (OrganizationPerson == null)
                {
                    return "";
                }
                return OrganizationPerson.FirstOrDefault()?.OrganizationName;
            }
        }
        [Display(Name = "Organizational structure")]
        public string? OrganizationPersonOrganizationalStructureName
        {
            get
            {
                if (OrganizationPerson == null)
                {
                    return "";
                }
                return OrganizationPerson.FirstOrDefault()?.OrganizationalStructureName;
            }
        }
        [Display(Name = "Location structure")]
        public string? OrganizationPersonLocationStructureName
        {
            get
            {
                if (OrganizationPerson == null)
                {
                    return "";
                }
                return OrganizationPerson.FirstOrDefault()?.LocationStructureName;
            }
        }
        /// <summary>
        /// Gives the manager's full name from the first link, with the same null and empty-list
        /// results as the properties above.
        /// </summary>
        [Display(Name = "Manager")]
        public string? OrganizationPersonManagerName
        {
            get
            {
                if (OrganizationPerson == null)
                {
                    return "";
                }
                return OrganizationPerson.FirstOrDefault()?.ManagerFullName;
            }
        }
        public string? JiraUserId { get; set; }
        [Display(Name = "Jira first and last name")]
        public string? JiraUserFullName { get; set; }

        /// <summary>
        /// Leaves every property at its default, including the lists and the Values dictionary, so
        /// model binding or the caller must fill them.
        /// </summary>
        public PersonVM(

            )
        {    
        }

        // Konstruktor przyjmujący PersonDto
        public PersonVM(DTO.Core.Person.PersonDto person)
        {
            // Only these fields and DeputyManagerIds come from the DTO. Identity, employment,
            // organization, agent and attribute data stay null or false here.
            Id = person.Id;
            FirstName = person.FirstName;
            LastName = person.LastName;
            FullName = person.FullName;
            DisplayValue = person.DisplayValue;

            PhotoFileResourceId = person.PhotoFileResourceId;

            // Null when the DTO has no deputy list. Otherwise it keeps only entries that have a
            // DeputyId, so two deputies where one lacks an id give a one-item list.
            DeputyManagerIds = person.DeputyManagers?.Where(x => x.DeputyId.HasValue).Select(x => x.DeputyId.Value).ToList();
        }

        /// <summary>
        /// Builds two String attribute definitions named FirstName and LastName, each with the
        /// given language list. A new list is created on every call.
        /// </summary>
        public static List<AttributeDefinitionVM> GetAttributes(List<LanguageCode> avalaibleLanguages)
        {
            return [

                    new AttributeDefinitionVM(avalaibleLanguages)
                    {
                        DataTypeId = AttributeDataType.String,
                        Name = "FirstName"
                    },

                    new AttributeDefinitionVM(avalaibleLanguages)
                    {
                        DataTypeId = AttributeDataType.String,
                        Name = "LastName"
                    }
                ];
        }

        public FileAttachmentTemplateVM GetFileAttachmentTemplate()
        {


            // A person without an Id passes Guid.Empty as the owner id, while the route values
            // still carry the null Id. Removing an attachment requires the FullAccessToPersons
            // permission, and server operation is switched on for the list.
            return FileAttachmentTemplateVM.Create(Id ?? Guid.Empty, "AllRelatedAttachments", "Persons", new { id = Id })
                            .WithName("ListViewAttachments")
            .WithHtmlAttributes(new { @class = "next-flex transparent next-bg" })
                .WithClientTemplateId("fileAttachmentMiniBlockTemplate")
                .WithRemovePermission(PermissionCode.FullAccessToPersons)
                .SetServerOperation(true);
        }
        /// <summary>
        /// Both Jira fields must be non-empty. An id without a full name, or a full name without an
        /// id, counts as not linked.
        /// </summary>
        public bool IsJira()
        {
            return !string.IsNullOrEmpty(JiraUserId) && !string.IsNullOrEmpty(JiraUserFullName);
        }
    }
}
