/*
 * Updates a channel's name and its optional SystemCode Guid. NameId must be non-null to pass
 * validation, while Name and SystemCode may be null.
 */
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.CommunicationChannel.Commands
{
    public class UpdateCommunicationChannelCommand : UpdateCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid? NameId { get; set; }
        public TranslationDto Name { get; set; }
        public Guid? SystemCode { get; set; }
    }
}
