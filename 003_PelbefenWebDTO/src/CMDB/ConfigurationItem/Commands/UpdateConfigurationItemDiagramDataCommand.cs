using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.CMDB.ConfigurationItemDiagram;

namespace Pelbefen.Web.DTO.CMDB.ConfigurationItem.Commands
{
    /// <summary>
    /// Diagram content travels as one opaque string.
    /// </summary>
    public class UpdateConfigurationItemDiagramDataCommand : UpdateCommand
    {
        public string? DiagramData { get; set; }
    }
}
