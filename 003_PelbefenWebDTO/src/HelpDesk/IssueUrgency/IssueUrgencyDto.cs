/*
 * Full issue urgency record: id, translated name, translation link, optional nested translation,
 * weight and color.
 */
namespace Pelbefen.Web.DTO.HelpDesk.IssueUrgency
{
    using Pelbefen.Web.DTO.Common;
    using Pelbefen.Web.DTO.Settings.Translation;

    public class IssueUrgencyDto : BaseDto
    {
        public Guid Id { get; set; }

        /// <summary>
        /// Non-nullable here, while NameId and Name may be null.
        /// </summary>
        public string NameTranslated { get; set; }

        public Guid? NameId { get; set; }
        public TranslationDto? Name { get; set; }

        public int? Weight { get; set; }

        public string? Color { get; set; }
    }
}
