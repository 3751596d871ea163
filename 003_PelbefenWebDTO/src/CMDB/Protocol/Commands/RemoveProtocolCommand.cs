/*
 * Request to delete a protocol; it adds nothing to DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.Protocol.Commands
{
    public class RemoveProtocolCommand : DeleteCommand
    {
    }
}
