/*
 * Request to store a protocol file: raw bytes with their content type and file name, optional
 * parameter text, optional person, asset and issue links, and the Guid of the definition it
 * belongs to.
 */
using Pelbefen.Web.DTO.CMDB.Protocol;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.Protocol.Commands
{
    public class CreateProtocolCommmand : CreateCommand
    {
        public byte[] Content { get; set; }
        public string ContentType { get; set; }
        public string FileName { get; set; }
        public string? Parameters { get; set; }
        public List<Guid>? PersonIds { get; set; }
        public List<Guid>? AssetIds { get; set; }
        public Guid? IssueId { get; set; }
        public Guid ProtocolDefinitionId { get; set; }
    }
}
