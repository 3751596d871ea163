/*
 * Create command linking a list of document ids to one person. The Required list check fails only
 * on null, not on zero items.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.DocumentRelation.Commands
{
    public class AssignDocumentsToPersonCommand : CreateCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid PersonId { get; set; }
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<Guid>? DocumentIds { get; set; }
    }
}
