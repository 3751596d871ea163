/*
 * Update request for a person absence, keyed by the inherited Id, with the same fields as the
 * create command apart from its own Id.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.PersonAbsence.Commands
{
	public class UpdatePersonAbsenceCommand : UpdateCommand
	{
		public Guid PersonId { get; set; }
		public DateTime AbsenceStart { get; set; }
		public DateTime? AbsenceEnd { get; set; }
		public Guid AbsenceTypeId { get; set; }
		public Guid? SubstituteId { get; set; }
		public string? Comment { get; set; }
	}
}
