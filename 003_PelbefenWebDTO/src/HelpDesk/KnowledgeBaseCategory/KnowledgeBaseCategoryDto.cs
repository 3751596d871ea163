/*
 * Full category record. It holds the name and description each as a translated string, a
 * translation id and a nested translation. A System flag, an optional ParentId and the owning
 * KnowledgeBaseId complete it.
 */
namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBaseCategory
{
    using Pelbefen.Web.DTO.Common;
    using Pelbefen.Web.DTO.Settings.Translation;

    public class KnowledgeBaseCategoryDto : BaseDto
    {
        public Guid Id { get; set; }

        public string? NameTranslated { get; set; }

        public Guid? NameId { get; set; }

        public TranslationDto? Name { get; set; }

        public string? DescriptionTranslated { get; set; }

        public Guid? DescriptionId { get; set; }

        public TranslationDto? Description { get; set; }

        public bool System { get; set; }

        public Guid? ParentId { get; set; }

        public Guid KnowledgeBaseId { get; set; }
    }
}
