/*
 * Deletion request for a person, identified only by the inherited Id.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.Person.Commands
{
	public class DeletePersonCommand : DeleteCommand
	{
	}
}
