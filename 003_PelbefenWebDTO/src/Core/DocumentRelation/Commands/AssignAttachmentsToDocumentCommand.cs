/*
 * Create command linking a list of file attachment ids to one document. Required rejects a null
 * list but accepts an empty one.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.DocumentRelation.Commands
{
    public class AssignAttachmentsToDocumentCommand : CreateCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid DocumentId { get; set; }
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<Guid>? FileAttachmentIds { get; set; }
    }
}
