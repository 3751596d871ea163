/*
 * Create request for an organization-person link, carrying the two ids and a list of attribute
 * values to set.
 */
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.OrganizationPerson.Commands
{
    public class CreateOrganizationPersonCommand : CreateCommand
    {
        public Guid OrganizationId { get; set; }
        public Guid PersonId { get; set; }
        public List<AttributeValueForManipulationDto> AttributeValues { get; set; }
    }
}
