/*
 * Full view of a channel: its Guid, its name as translated text, as a TranslationDto and as that
 * TranslationDto's Guid, and an optional SystemCode Guid.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Settings.Translation;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.CommunicationChannel
{
    public class CommunicationChannelDto : BaseDto
    {
        public Guid Id { get; set; }
        public string NameTranslated { get; set; }
        public Guid? NameId { get; set; }
        public TranslationDto Name { get; set; }
        public Guid? SystemCode { get; set; }
    }
}
