/*
 * Creation request for one person's absence, with its own Id, a start, an optional end, an absence
 * type, and an optional substitute and comment.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.PersonAbsence.Commands
{
	public class CreatePersonAbsenceCommand : CreateCommand
	{
		public Guid Id { get; set; }
		public Guid PersonId { get; set; }
		public DateTime AbsenceStart { get; set; }
		public DateTime? AbsenceEnd { get; set; }
		public Guid AbsenceTypeId { get; set; }
		public Guid? SubstituteId { get; set; }
		public string? Comment { get; set; }
	}
}
