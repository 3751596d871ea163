/*
 * Read model of a protocol definition: name, type and data type, an optional report file Guid, the
 * numbering Mask and its AutoNumber counter, a Custom flag, order, and parameter text.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.CMDB.Protocol
{
    public class ProtocolDefinitionDto : BaseDto
    {
        public Guid? Id { get; set; }
        public string Name { get; set; }
        public string? Description { get; set; }
        public ProtocolType Type { get; set; } = ProtocolType.None;
        public ProtocolDataType DataType { get; set; } = ProtocolDataType.None;
        public Guid? ReportFileId { get; set; }
        public string? Mask { get; set; }
        /// <summary>
        /// The ProtocolDetailsDto constructor, when given protocol number 0, increments this value
        /// on the passed object itself.
        /// </summary>
        public int AutoNumber { get; set; } = 0;
        public bool Custom { get; set; } = false;
        public int OrderIndex { get; set; } = 0;
        public string? ProtocolParameters { get; set; }

    }
}
