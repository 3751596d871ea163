/*
 * Deletion request for a contact, identified only by the inherited Id.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.Contact.Commands
{
	public class DeleteContactCommand : DeleteCommand
	{
	}
}
