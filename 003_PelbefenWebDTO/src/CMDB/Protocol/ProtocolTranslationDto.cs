/*
 * Links a protocol to an optional file resource Guid for one LanguageCode.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.CMDB.Protocol
{
    public class ProtocolTranslationDto : BaseDto
    {
        public Guid ProtocolId { get; set; }
        public Guid? FileResourceId { get; set; }
        public LanguageCode LanguageCode { get; set; }
    }
}
