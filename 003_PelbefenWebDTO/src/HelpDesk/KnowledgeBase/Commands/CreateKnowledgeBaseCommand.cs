/*
 * Input for creating a knowledge base: a translated name and description with their keys, a color
 * and a link.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBase.Commands
{
    public class CreateKnowledgeBaseCommand : CreateCommand
    {
        /// <summary>
        /// The Guid? type lets Required reject a request that omits the key, since only null fails
        /// that check.
        /// </summary>
        [Required(ErrorMessage = MessageConstant.RequiredMessage)]
        public Guid? NameId { get; set; }

        public TranslationDto Name { get; set; }

        [Required(ErrorMessage = MessageConstant.RequiredMessage)]
        public Guid? DescriptionId { get; set; }

        public TranslationDto Description { get; set; }

        public string Color { get; set; }

        public string Link { get; set; }
    }
}
