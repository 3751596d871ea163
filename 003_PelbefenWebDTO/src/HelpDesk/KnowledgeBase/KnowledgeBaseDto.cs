/*
 * Read model of a knowledge base. It holds the name and description both as a flat string and as a
 * translation with its key, along with the color, link, a system flag and the base's categories.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBaseCategory;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBase
{
    public class KnowledgeBaseDto : BaseDto
    {
        public Guid Id { get; set; }

        public string NameTranslated { get; set; }

        public Guid? NameId { get; set; }

        public TranslationDto Name { get; set; }

        public string DescriptionTranslated { get; set; }

        public Guid? DescriptionId { get; set; }

        public TranslationDto Description { get; set; }

        public string Color { get; set; }

        public bool System { get; set; }

        public string Link { get; set; }

        /// <summary>
        /// This list has no initializer, so it stays null unless something sets it.
        /// </summary>
        public List<KnowledgeBaseCategoryDto> KnowledgeBaseCategories { get; set; }
    }
}
