/*
 * Organization chart node for a person, holding their job, organization, manager and a flag that
 * starts false, plus a computed avatar path.
 */
using Pelbefen.Web.DTO.Core.Organization;
using Pelbefen.Web.DTO.Core.Person;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.Web.DTO.Core.OrganizationPerson;

public class OrganizationChartPersonDto
{
    public Guid Id { get; set; }
    public string JobTitle { get; set; }
    public string Department { get; set; }
    public OrganizationDto Organization { get; set; }
    public PersonDto Person { get; set; }
    public Guid? ManagerId { get; set; }
    public PersonDto Manager { get; set; }
    public bool Expanded { get; set; } = false;
    [NotMapped]
    public string Avatar { get
        {
            // Person must be set before Avatar is read. A photo id of abc gives
            // "/images/cache/abc", and no photo id gives an empty string.
            if (Person.PhotoFileResourceId is not null)
                return $"/images/cache/{Person.PhotoFileResourceId}";
            return string.Empty;
        } 
    }
}
