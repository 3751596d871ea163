/*
 * Request to update a protocol definition. Besides the create fields it carries AutoNumber,
 * matching the counter on ProtocolDefinitionDto that ProtocolDetailsDto increments when building a
 * number.
 */
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.Protocol.Commands
{
    public class UpdateProtocolDefinitionCommand : UpdateCommand
    {
        public string Name { get; set; }
        public string? Description { get; set; }
        public ProtocolType Type { get; set; } = ProtocolType.None;
        public ProtocolDataType DataType { get; set; } = ProtocolDataType.None;
        public string? Mask { get; set; }
        public int AutoNumber { get; set; } = 0;
        public int OrderIndex { get; set; } = 0;
        public string? ProtocolParameters { get; set; }
    }
}
