/*
 * Request to delete a domain controller entry; it declares no fields beyond DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Settings.DomainController.Commands
{
    public class DeleteDomainControllerCommand : DeleteCommand
    {
    }
}
