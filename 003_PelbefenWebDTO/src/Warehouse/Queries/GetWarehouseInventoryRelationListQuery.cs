/*
 * List query for inventory relations that can be filtered by inventory entry and by location, and
 * limited to products that are not assets.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Warehouse.Queries
{
    public class GetWarehouseInventoryRelationListQuery : BaseListQuery
    {
        public Guid? WarehouseInventoryId { get; set; }
        public Guid? WarehouseInventoryLocationId { get; set; }
        public bool OnlyNonAssetProducts { get; set; }
    }
}
