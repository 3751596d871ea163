/*
 * Create command linking child document ids to a document id. Validation rejects a null child
 * list, while an empty list passes.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.DocumentRelation.Commands
{
    public class AssignDocumentsToDocumentCommand : CreateCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid DocumentId { get; set; }
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<Guid>? ChildDocumentIds { get; set; }
    }
}
