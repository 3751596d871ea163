/*
 * Create command that links file attachments to a post. Both the post id and the id list carry
 * Required attributes.
 */
namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostRelation.Commands
{
    using System.ComponentModel.DataAnnotations;

    using Pelbefen.Web.DTO.Common.Commands;

    public class AssignAttachmentToKnowledgeBasePostCommand : CreateCommand
    {
        [Required(ErrorMessage = $"You should fill out a {{0}}.")]
        public Guid KnowledgeBasePostId { get; set; }

        /// <summary>
        /// Required rejects only a null list; an empty list still passes validation.
        /// </summary>
        [Required(ErrorMessage = $"You should fill out a {{0}}.")]
        public List<Guid> FileAttachmentIds { get; set; }
    }
}
