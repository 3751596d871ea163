/*
 * Delete request that also names the organization and contact Guids, both marked Required, on top
 * of DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.OrganizationContact.Commands
{
    public class DeleteOrganizationContactCommand : DeleteCommand
    {
        [Required]
        public Guid OrganizationId { get; set; }
        [Required]
        public Guid ContactId { get; set; }
    }
}
