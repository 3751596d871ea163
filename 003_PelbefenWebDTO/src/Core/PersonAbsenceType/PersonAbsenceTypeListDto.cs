/*
 * Compact absence type row with only Id and a plain Name string.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Settings.Translation;
using System;

namespace Pelbefen.Web.DTO.Core.PersonAbsenceType
{
  public class PersonAbsenceTypeListDto : BaseDto
  {
    public Guid Id { get; set; }
    public string Name { get; set; }
  }
}
