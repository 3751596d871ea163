/*
 * Deletion request for an absence type, identified only by the inherited Id.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.PersonAbsenceType.Commands
{
	public class DeletePersonAbsenceTypeCommand : DeleteCommand
	{
	}
}
