/*
 * Creation request for one person's duty period: its own Id, a start, an optional end and a
 * comment.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.PersonDuty.Commands
{
	public class CreatePersonDutyCommand : CreateCommand
	{
		public Guid Id { get; set; }
		public Guid PersonId { get; set; }
		public DateTime DutyStart { get; set; }
		public DateTime? DutyEnd { get; set; }
		public string? Comment { get; set; }
	}
}
