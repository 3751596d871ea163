/*
 * Request to create a protocol definition. Type and DataType start at None and OrderIndex at 0
 * unless sent, and unlike the update request it carries no AutoNumber.
 */
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.Protocol.Commands
{
    public class CreateProtocolDefinitionCommand : CreateCommand
    {
        public string Name { get; set; }
        public string? Description { get; set; }
        public ProtocolType Type { get; set; } = ProtocolType.None;
        public ProtocolDataType DataType { get; set; } = ProtocolDataType.None;
        public string? Mask { get; set; }
        public int OrderIndex { get; set; } = 0;
        public string? ProtocolParameters { get; set; }

    }
}
