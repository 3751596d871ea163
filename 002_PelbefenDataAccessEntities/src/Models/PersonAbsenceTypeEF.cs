/*
 * Defines an absence type with an optional system code. The name and the description each exist
 * twice: as a plain string with an Old suffix and as a TranslationEF link with its key.
 */
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Shared;
using System;
#pragma warning disable CS8632

namespace Pelbefen.DataAccess.Entities.Models
{
    public class PersonAbsenceTypeEF : HorizonEntityBase
    {
	    public PersonAbsenceTypeCode? SystemTypeCode { get; set; }
	    public string? NameOld { get; set; }
	    public virtual TranslationEF? Name { get; set; }
	    public Guid? NameId { get; set; }
	    public string? DescriptionOld { get; set; }
	    public virtual TranslationEF? Description { get; set; }
	    public Guid? DescriptionId { get; set; }
	}
}
