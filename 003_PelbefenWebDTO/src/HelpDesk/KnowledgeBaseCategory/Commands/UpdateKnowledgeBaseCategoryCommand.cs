/*
 * Update command for a category with the same fields as the create command. Name is required and
 * the parent and description are optional.
 */
namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBaseCategory.Commands
{
    using System.ComponentModel.DataAnnotations;

    using Pelbefen.Web.DTO.Common.Commands;
    using Pelbefen.Web.DTO.Settings.Translation;

    public class UpdateKnowledgeBaseCategoryCommand : UpdateCommand
    {
        [Required(ErrorMessage = $"You should fill out a {{0}}.")]
        public Guid? NameId { get; set; }
        public TranslationDto? Name { get; set; }

        public Guid? DescriptionId { get; set; }
        public TranslationDto? Description { get; set; }

        public Guid? ParentId { get; set; }

        public Guid KnowledgeBaseId { get; set; }
    }
}
