/*
 * Groups the two grids shown together for an organization's structures: the organizational
 * structure grid and the location structure grid.
 */
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Core.LocationStructure;

namespace Pelbefen.Web.Console.Models.Core.Organization
{
    public class OrganizationStructuresVM
    {
        public OrganizationalStructureGridVM OrganizationalStructureGrid { get; set; }
        public LocationStructureGridVM LocationStructureGrid { get; set; }
    }
}
