/*
 * Duty period for a person, with both a nested PersonDto and its PersonId, a required start, a
 * DutyEnd that may be null and a comment.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.Person;
using System;

namespace Pelbefen.Web.DTO.Core.PersonDuty
{
  public class PersonDutyDto : BaseDto
  {
    public Guid Id { get; set; }
    public PersonDto Person { get; set; }
    public Guid PersonId { get; set; }
    public DateTime DutyStart { get; set; }
    public DateTime? DutyEnd { get; set; }
    public string Comment { get; set; }
  }
}
