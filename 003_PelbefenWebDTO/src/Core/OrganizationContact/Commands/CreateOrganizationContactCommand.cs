/*
 * Creates a contact for an organization by nesting a full CreateContactCommand beside the
 * OrganizationId. The contact's own fields and rules therefore come from that command.
 */
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Contact.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.OrganizationContact.Commands
{
    public class CreateOrganizationContactCommand : CreateCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid OrganizationId { get; set; }
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public CreateContactCommand Contact { get; set; }
    }
}
