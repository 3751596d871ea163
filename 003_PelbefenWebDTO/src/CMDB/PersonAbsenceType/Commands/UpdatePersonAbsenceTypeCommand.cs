/*
 * Update request for an absence type, keyed by the inherited Id, with the same fields as the
 * create command except its own Id; NameId is still required.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.CMDB.PersonAbsenceType.Commands
{
	public class UpdatePersonAbsenceTypeCommand : UpdateCommand
	{
		public PersonAbsenceTypeCode? SystemTypeCode { get; set; }
		[Required]
		public Guid? NameId { get; set; }
		public TranslationDto? Name { get; set; }
		public Guid? DescriptionId { get; set; }
		public TranslationDto? Description { get; set; }
	}
}
