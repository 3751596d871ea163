/*
 * Absence type read model with an optional system type code, and name and description each given
 * as a translated string, an optional translation id and a TranslationDto.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Settings.Translation;
using System;

namespace Pelbefen.Web.DTO.Core.PersonAbsenceType
{
  public class PersonAbsenceTypeDto : BaseDto
  {
    public Guid Id { get; set; }
    public PersonAbsenceTypeCode? SystemTypeCode { get; set; }
    public string NameTranslated { get; set; }
    public Guid? NameId { get; set; }
    public TranslationDto Name { get; set; }
    public string DescriptionTranslated { get; set; }
    public Guid? DescriptionId { get; set; }
    public TranslationDto Description { get; set; }
  }
}
