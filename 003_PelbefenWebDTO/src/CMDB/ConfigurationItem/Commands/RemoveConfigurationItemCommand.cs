/*
 * Removes a configuration item using only the inherited DeleteCommand fields.
 */
using MediatR;
using Microsoft.AspNetCore.Http;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.ConfigurationItem.Commands
{
    public class RemoveConfigurationItemCommand : DeleteCommand
    {
    }
}
