/*
 * Delete command naming a document and a file attachment by id. Both are Required, and each
 * message puts the property name in place of {0}.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.DocumentRelation.Commands
{
    public class RemoveAssignmentAttachmentToDocumentCommand : DeleteCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid DocumentId { get; set; }
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid FileAttachmentId { get; set; }
    }
}
