using MediatR;
using Microsoft.AspNetCore.Http;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.CMDB.ConfigurationItemDiagram;

namespace Pelbefen.Web.DTO.CMDB.ConfigurationItem.Commands
{
    /// <summary>
    /// Adds nothing to DeleteCommand.
    /// </summary>
    public class RemoveConfigurationItemDiagramCommand : DeleteCommand
    {
    }
}
