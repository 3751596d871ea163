/*
 * Create command for a knowledge base category. It takes a required name translation id, an
 * optional description translation, an optional ParentId and the owning KnowledgeBaseId.
 */
namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBaseCategory.Commands
{
    using System.ComponentModel.DataAnnotations;

    using Pelbefen.Web.DTO.Common.Commands;
    using Pelbefen.Web.DTO.Settings.Translation;

    public class CreateKnowledgeBaseCategoryCommand : CreateCommand
    {
        /// <summary>
        /// Fails validation when NameId is null; {0} becomes the property name in the message.
        /// </summary>
        [Required(ErrorMessage = $"You should fill out a {{0}}.")]
        public Guid? NameId { get; set; }
        public TranslationDto? Name { get; set; }

        public Guid? DescriptionId { get; set; }
        public TranslationDto? Description { get; set; }

        public Guid? ParentId { get; set; }

        /// <summary>
        /// Non-nullable with no Required attribute, so an omitted value arrives as Guid.Empty.
        /// </summary>
        public Guid KnowledgeBaseId { get; set; }
    }
}
