/*
 * Create request attaching several persons, given as a list of Guids, to one organization.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.OrganizationPerson.Commands
{
    public class AssignPersonsToOrganizationCommand : CreateCommand
    {
        public Guid OrganizationId { get; set; }
        public List<Guid> PersonIds { get; set; }
    }
}
