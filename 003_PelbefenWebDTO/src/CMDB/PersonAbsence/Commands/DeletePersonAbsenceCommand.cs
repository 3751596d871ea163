/*
 * Deletion request for a person absence, identified only by the inherited Id.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.PersonAbsence.Commands
{
	public class DeletePersonAbsenceCommand : DeleteCommand
	{
	}
}
