/*
 * Update request mirroring the create request: organization and person ids, plus a list of
 * attribute values.
 */
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.OrganizationPerson.Commands
{
    public class UpdateOrganizationPersonCommand : UpdateCommand
    {
        public Guid OrganizationId { get; set; }
        public Guid PersonId { get; set; }
        public List<AttributeValueForManipulationDto> AttributeValues { get; set; }
    }
}
