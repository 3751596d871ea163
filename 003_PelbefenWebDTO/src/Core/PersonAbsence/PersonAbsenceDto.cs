/*
 * Absence record of a person, with a start, optional end, type, optional substitute and comment.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Core.PersonAbsenceType;
using System;

namespace Pelbefen.Web.DTO.Core.PersonAbsence
{
  public class PersonAbsenceDto : BaseDto
  {
    public Guid Id { get; set; }
    /// <summary>
    /// Person, AbsenceType and Substitute each appear both as a nested DTO and as an id; nothing in
    /// this class keeps each pair in step, and a null SubstituteId pairs with a null Substitute.
    /// </summary>
    public PersonDto Person { get; set; }
    public Guid PersonId { get; set; }
    public DateTime AbsenceStart { get; set; }
    public DateTime? AbsenceEnd { get; set; }
    public PersonAbsenceTypeDto AbsenceType { get; set; }
    public Guid AbsenceTypeId { get; set; }
    public PersonDto Substitute { get; set; }
    public Guid? SubstituteId { get; set; }
    public string Comment { get; set; }
  }
}
