/*
 * Pairs two plain PersonDto references, one named Person and one named AbsentPerson.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Core.Person;

public class AssigneePersonWithAbsentPersonDto 
{
    public PersonDto Person { get; set; }
    public PersonDto AbsentPerson { get; set; }
}
