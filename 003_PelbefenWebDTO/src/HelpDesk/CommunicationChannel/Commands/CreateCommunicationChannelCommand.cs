/*
 * Creates a communication channel from a translatable name. Validation fails when NameId is null,
 * while Name itself is not required.
 */
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.CommunicationChannel.Commands
{
    public class CreateCommunicationChannelCommand : CreateCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid? NameId { get; set; }
        public TranslationDto Name { get; set; }
    }
}
