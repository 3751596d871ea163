/*
 * Carries a person together with an absence flag, one chosen substitute and a list of candidate
 * substitutes.
 */
using System.Collections.Generic;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Core.Person;

public class AssignablePersonDto : BaseDto
{
    public PersonDto Person { get; set; }
    
    public bool IsAbsent { get; set; }

    public PersonDto Substitute { get; set; }

    public List<PersonDto> Substitutes { get; set; }
}
