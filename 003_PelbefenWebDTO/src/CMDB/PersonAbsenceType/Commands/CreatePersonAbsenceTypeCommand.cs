/*
 * Creation request for an absence type, with an optional system type code and a name and
 * description, each given as an id plus an optional TranslationDto.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.CMDB.PersonAbsenceType.Commands
{
	public class CreatePersonAbsenceTypeCommand : CreateCommand
	{
		public Guid Id { get; set; }
		public PersonAbsenceTypeCode? SystemTypeCode { get; set; }
		/// <summary>
		/// NameId is nullable, so Required fails when it is null.
		/// </summary>
		[Required]
		public Guid? NameId { get; set; }
		public TranslationDto? Name { get; set; }
		public Guid? DescriptionId { get; set; }
		public TranslationDto? Description { get; set; }
	}
}
