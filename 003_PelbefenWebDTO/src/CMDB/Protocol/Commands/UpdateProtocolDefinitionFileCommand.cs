/*
 * Request to update a definition's file for one LanguageCode, carrying it as text in Content and
 * as bytes in ContetnByte.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.Protocol.Commands
{
    public class UpdateProtocolDefinitionFileCommand : UpdateCommand
    {
        [SanitizeIgnore]
        public string ?Content { get; set; }
        public byte[]? ContetnByte { get; set; }

        public LanguageCode LanguageCode { get; set; }
    }
}
