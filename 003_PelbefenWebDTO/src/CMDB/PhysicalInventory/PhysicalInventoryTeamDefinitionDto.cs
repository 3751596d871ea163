/*
 * Team read model with an optional Guid, a name and a worker list; the list is null until assigned
 * despite its non-null type.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.Person;

namespace Pelbefen.Web.DTO.CMDB.PhysicalInventory
{
    public class PhysicalInventoryTeamDefinitionDto : BaseDto
    {
        public Guid? Id { get; set; }
        public string Name { get; set; } = default!;
        public List<PersonListDto> Workers { get; set; } = default!;
    }
}
