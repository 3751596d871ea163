/*
 * List query for the inventory grid, adding no fields to BaseListQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.PhysicalInventory.Queries
{
    public class GetPhysicalInventoryForGridListQuery : BaseListQuery
    {
    }
}
