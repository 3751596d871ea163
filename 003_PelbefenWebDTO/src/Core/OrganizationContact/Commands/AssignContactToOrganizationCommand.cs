/*
 * Create request linking a contact to an organization by their two Guid ids, both marked Required.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.OrganizationContact.Commands
{
    public class AssignContactToOrganizationCommand : CreateCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid ContactId { get; set; }
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid OrganizationId { get; set; }
    }
}
