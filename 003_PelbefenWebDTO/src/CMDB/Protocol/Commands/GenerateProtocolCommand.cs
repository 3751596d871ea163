/*
 * Request to produce a protocol for the objects in ObjectIds and AdditionalObjectIds, optionally
 * for one person, in LanguageCode, which stays EN_US when the caller does not set it.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.CMDB.Protocol.Commands
{
    public class GenerateProtocolCommand : CreateCommand
    {
        [Required]
        public Guid ProtocolId { get; set; }
        public List<Guid>? ObjectIds { get; set; }
        public List<Guid>? AdditionalObjectIds { get; set; }
        public Guid? PersonId { get; set; }
        public LanguageCode LanguageCode { get; set; } = LanguageCode.EN_US;
    }
}
