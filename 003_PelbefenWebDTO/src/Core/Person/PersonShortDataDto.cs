/*
 * Compact person summary made only of strings: names, email and phone numbers, job title,
 * department and the names of the organizational and location structures, with no identifiers.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Core.Person;

public class PersonShortDataDto : BaseDto
{
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string EmailAddress { get; set; }
    public string MobilePhone { get; set; }
    public string StationaryPhone { get; set; }
    public string JobTitle { get; set; }
    public string Department { get; set; }
    public string OrganizationalStructure { get; set; }
    public string LocationStructure { get; set; }
}
