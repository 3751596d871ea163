/*
 * Request to store a diagram's content as a single nullable string.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.ConfigurationItem.Commands
{
    public class UpdateConfigurationItemDiagramDataCommand : UpdateCommand
    {
        public string? DiagramData { get; set; }
    }
}
