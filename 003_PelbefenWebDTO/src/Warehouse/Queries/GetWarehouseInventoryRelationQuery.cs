/*
 * Query for a single inventory relation that adds nothing to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Warehouse.Queries
{
    public class GetWarehouseInventoryRelationQuery : BaseQuery
    {
    }
}
