/*
 * List query for team definitions, adding no fields to BaseListQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.PhysicalInventory.Queries
{
    public class GetPhysicalInventoryTeamDefinitionListQuery : BaseListQuery
    {
    }
}
