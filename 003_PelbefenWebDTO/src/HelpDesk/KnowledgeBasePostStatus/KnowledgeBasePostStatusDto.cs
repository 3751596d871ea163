/*
 * Full post status record. It holds the translated name, the translation link and nested
 * translation, an optional order index and an optional EKnowledgeBasePostStatus system code.
 */
namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostStatus
{
    using Pelbefen.Shared;
    using Pelbefen.Web.DTO.Common;
    using Pelbefen.Web.DTO.Settings.Translation;

    public class KnowledgeBasePostStatusDto : BaseDto
    {
        public Guid Id { get; set; }

        public string? NameTranslated { get; set; }

        public Guid? NameId { get; set; }
        public TranslationDto? Name { get; set; }

        public int? OrderIndex { get; set; }

        /// <summary>
        /// Nullable, so a status with no system code is possible.
        /// </summary>
        public EKnowledgeBasePostStatus? SystemStatusCode { get; set; }
    }
}
