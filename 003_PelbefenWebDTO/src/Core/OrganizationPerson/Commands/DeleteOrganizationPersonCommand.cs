/*
 * Delete request for an organization-person link that adds nothing to DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.OrganizationPerson.Commands
{
    public class DeleteOrganizationPersonCommand : DeleteCommand
    {
    }
}
