/*
 * Request to delete language versions of a definition; despite the spacing in ?Languages, the list
 * is simply nullable.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.Protocol.Commands
{
    public class RemoveProtocolTranslationCommand : DeleteCommand
    {
        public Guid ProtocolDefinitionId { get; set; }
        public List<LanguageCode> ?Languages { get; set; }
    }
}
