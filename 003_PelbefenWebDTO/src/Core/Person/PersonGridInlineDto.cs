/*
 * Flattened person row for grid display. Related data arrives as ready-made strings rather than
 * nested objects, for example one string per organization field covering all of the person's
 * organizations. Extra data travels in dictionaries: UserLoginsWithAcitive maps a login string to
 * a bool, Values maps string keys to string values, and OrganizationsManagerGroups maps a Guid key
 * to a string. DomainControllerName is carried in place of the nested controller object that
 * PersonDto uses.
 */
using System;
using System.Collections.Generic;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Core.Person;

public class PersonGridInlineDto : BaseDto
{
    public Guid Id { get; set; }

    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string FullName { get; set; }
    public string IdentificationNumber { get; set; }
    public string NationalIdNumber { get; set; }

    public Guid? DomainControllerId { get; set; }
    public string DomainControllerName { get; set; }


    public LanguageCode Language { get; set; }
    public Guid? PhotoFileResourceId { get; set; }
    public bool Disabled { get; set; }
    public DateTime? EmploymentEnd { get; set; }
    public DateTime? EmploymentStart { get; set; }


    /// <summary>
    /// The Organizations...Formatted strings hold text that is already formatted; this class does
    /// no joining or formatting of its own.
    /// </summary>
    public string OrganizationsNamesFormatted { get; set; }

    public string OrganizationsJobTitlesFormatted { get; set; }

    public string OrganizationsDepartmentsFormatted { get; set; }
    public string OrganizationsLocationsFormatted { get; set; }

    public string OrganizationsCompaniesFormatted { get; set; }

    public string OrganizationsOrgStructureNamesFormatted { get; set; }
    public string OrganizationsLocStructureNamesFormatted { get; set; }

    public string OrganizationsOrgStructureFullPathNamesFormatted { get; set; }
    public string OrganizationsLocStructureFullPathNamesFormatted { get; set; }

    public string OrganizationsManagerNamesFormatted { get; set; }
    public string OrganizationsCostCentersFormatted { get; set; }

    public string DeputyManagersFormatted { get; set; }
    public string UserLogins { get; set; }
    public Dictionary<string, bool> UserLoginsWithAcitive { get; set; }

    public string Notes { get; set; }

    public bool IsVIP { get; set; }

    //Contact values
    public string ContactStationaryPhoneFormatted { get; set; }
    public string ContactMobilePhoneFormatted { get; set; }
    public string ContactEmailAddressFormatted { get; set; }
    public bool IsAgentServiceDesk { get; set; }
    public bool IsAgentManagement { get; set; }
    public bool BusinessApprover { get; set; }
    public DateTime? LastLoginDate { get; set; }
    
    public Dictionary<string, string> Values { get; set; }
    
    public string ExternalKey { get; set; }
    /// <summary>
    /// IsJiraUser is a plain flag here, whereas PersonDto carries a JiraUserId string.
    /// </summary>
    public bool IsJiraUser { get; set; }
    
    public Dictionary<Guid , string> OrganizationsManagerGroups { get; set; }
    /// <summary>
    /// DisplayName and DisplayValue are separate settable strings with no link between them in this
    /// class.
    /// </summary>
    public string DisplayName { get; set; }
    public string DisplayValue { get; set; }
}
