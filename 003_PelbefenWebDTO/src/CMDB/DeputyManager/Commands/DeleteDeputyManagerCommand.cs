/*
 * Requests a deputy manager deletion, adding nothing to its base command.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.DeputyManager.Commands
{
    public class DeleteDeputyManagerCommand : DeleteCommand
    {
    }
}
