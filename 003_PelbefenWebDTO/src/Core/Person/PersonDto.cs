/*
 * Full person record: identity numbers, names, language, employment dates, agent and VIP flags,
 * plus nested lists of user identities, organization links, contacts, attribute values, deputy
 * managers and configuration overrides. The class computes nothing, so FullName, DisplayValue and
 * HasConfigurationOverrides are set independently of the members they seem to summarize. Several
 * references come as an id plus an optional nested object, as with the domain controller and the
 * agent configuration group, and nothing here keeps the pair in step.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.Contact;
using Pelbefen.Web.DTO.Core.DeputyManager;
using Pelbefen.Web.DTO.Core.OrganizationPerson;
using Pelbefen.Web.DTO.Core.UserIdentity;
using Pelbefen.Web.DTO.Settings.ConfigurationGroups;
using Pelbefen.Web.DTO.Settings.ConfigurationOverrides;
using Pelbefen.Web.DTO.Settings.DomainController;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.Person;

public class PersonDto : BaseDto
{
    public Guid Id { get; set; }

    /// <summary>
    /// Both name fields are required and capped at 255 characters. In the messages {0} becomes the
    /// property's display name and {1} the limit, so an over-long FirstName reports 255.
    /// </summary>
    [Required(ErrorMessage = "You should fill out a {0}.")]
    [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string FirstName { get; set; }

    [Required(ErrorMessage = "You should fill out a {0}.")]
    [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string LastName { get; set; }

    public string FullName { get; set; }

    public string DisplayValue { get; set; }

    public string IdentificationNumber { get; set; }
    public string NationalIdNumber { get; set; }

    public Guid? PhotoFileResourceId { get; set; }

    public LanguageCode Language { get; set; }

    public Guid? DomainControllerId { get; set; }
    public DomainControllerDto DomainController { get; set; }

    public bool Disabled { get; set; }
    public bool Absent { get; set; }
    public bool IsAgentServiceDesk { get; set; }
    public bool IsAgentManagement { get; set; }

    /// <summary>
    /// Both employment dates are optional, and the class does not check that EmploymentStart comes
    /// before EmploymentEnd.
    /// </summary>
    public DateTime? EmploymentEnd { get; set; }
    public DateTime? EmploymentStart { get; set; }

    public Guid? SystemCode { get; set; }

    public string Notes { get; set; }

    public bool IsVIP { get; set; }

    public List<UserIdentityDto> UserIdentity { get; set; }

    public List<OrganizationPersonDto> OrganizationPerson { get; set; }

    public List<ContactDto> Contacts { get; set; }

    public List<AttributeValueDto> AttributeValues { get; set; }

    public string UserLogins { get; set; }

    public ICollection<DeputyManagerDto> DeputyManagers { get; set; }
    
    public string ExternalKey{ get; set; }
    
    public string JiraUserId { get; set; }

    public string JobTitle { get; set; }

    public List<ConfigurationOverrideDto> ConfigurationOverrides { get; set; } //the Configuration Overrides assigned to the Person

    public bool HasConfigurationOverrides { get; set; } //Flag to indicate whether there are any configuration overrides assigned


    public Guid? AgentConfigurationGroupId { get; set; }
    public ConfigurationGroupDto AgentConfigurationGroup { get; set; }
}
