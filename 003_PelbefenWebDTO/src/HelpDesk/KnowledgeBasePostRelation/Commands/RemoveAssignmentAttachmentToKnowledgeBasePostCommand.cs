/*
 * Delete command that unlinks one file attachment from one post, both named by id.
 */
namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostRelation.Commands
{
    using System.ComponentModel.DataAnnotations;

    using Pelbefen.Web.DTO.Common.Commands;

    public class RemoveAssignmentAttachmentToKnowledgeBasePostCommand : DeleteCommand
    {
        [Required(ErrorMessage = $"You should fill out a {{0}}.")]
        public Guid PostId { get; set; }

        [Required(ErrorMessage = $"You should fill out a {{0}}.")]
        public Guid FileAttachmentId { get; set; }
    }
}
