/*
 * Update request for a person duty, keyed by the inherited Id, with the create fields except Id.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.PersonDuty.Commands
{
	public class UpdatePersonDutyCommand : UpdateCommand
	{
		public Guid PersonId { get; set; }
		public DateTime DutyStart { get; set; }
		public DateTime? DutyEnd { get; set; }
		public string? Comment { get; set; }
	}
}
