/*
 * Deletion request for a person duty, identified only by the inherited Id.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.PersonDuty.Commands
{
	public class DeletePersonDutyCommand : DeleteCommand
	{
	}
}
