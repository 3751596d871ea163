/*
 * Request to add language versions to a protocol definition, naming the definition and listing the
 * LanguageCode values.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.CMDB.Protocol.Commands
{
    public class CreateProtocolTranslationCommand : CreateCommand
    {
        public Guid? ProtocolDefinitionId { get; set; }
        public List<LanguageCode>? Languages { get; set; }
    }
}
