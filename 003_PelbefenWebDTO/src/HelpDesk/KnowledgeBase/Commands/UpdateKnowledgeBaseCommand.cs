/*
 * Input for updating a knowledge base, on top of UpdateCommand. It carries the same name,
 * description, color and link fields as the create command.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBase.Commands
{
    public class UpdateKnowledgeBaseCommand: UpdateCommand
    {
        [Required(ErrorMessage = MessageConstant.RequiredMessage)]
        public Guid? NameId { get; set; }

        public TranslationDto Name { get; set; }

        /// <summary>
        /// Like NameId, this is nullable so that Required can reject a request with no key.
        /// </summary>
        [Required(ErrorMessage = MessageConstant.RequiredMessage)]
        public Guid? DescriptionId { get; set; }

        public TranslationDto Description { get; set; }

        public string Color { get; set; }

        public string Link { get; set; }
    }
}
