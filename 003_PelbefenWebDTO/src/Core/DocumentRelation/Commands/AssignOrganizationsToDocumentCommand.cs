/*
 * Create command linking a list of organization ids to one document. A null OrganizationIds fails
 * validation, but an empty list does not.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.DocumentRelation.Commands
{
    public class AssignOrganizationsToDocumentCommand : CreateCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid DocumentId { get; set; }
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<Guid>? OrganizationIds { get; set; }
    }
}
