/*
 * Carries one issue priority. NameId points to a translation record and Name holds its
 * TranslationDto, while NameTranslated holds the name as one plain string.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.Web.DTO.HelpDesk.IssuePriority
{
    public class IssuePriorityDto : BaseDto
    {
        public Guid Id { get; set; }
        public string? NameTranslated { get; set; }
        public Guid? NameId { get; set; }
        public TranslationDto? Name { get; set; }
        public int? Weight { get; set; }
        public string? Color { get; set; }
        public string? ExternalKey { get; set; }
    }
}
