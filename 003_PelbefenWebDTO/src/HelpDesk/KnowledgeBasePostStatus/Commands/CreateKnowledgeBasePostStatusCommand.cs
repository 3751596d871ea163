/*
 * Create command for a post status with a required name translation id, an optional inline
 * translation and an optional OrderIndex.
 */
namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostStatus.Commands
{
    using System.ComponentModel.DataAnnotations;

    using Pelbefen.Web.DTO.Common.Commands;
    using Pelbefen.Web.DTO.Settings.Translation;

    public class CreateKnowledgeBasePostStatusCommand : CreateCommand
    {
        /// <summary>
        /// Validation fails when NameId is null; {0} becomes the property name.
        /// </summary>
        [Required(ErrorMessage = $"You should fill out a {{0}}.")]
        public Guid? NameId { get; set; }
        public TranslationDto? Name { get; set; }

        public int? OrderIndex { get; set; }
    }
}
