/*
 * Request to delete a network definition, adding no fields to DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Settings.NetworkDefinition.Commands
{
    public class DeleteNetworkDefinitionCommand : DeleteCommand
    {
    }
}
