/*
 * List query for warehouse inventory that can be limited to one warehouse and to products that are
 * not assets.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Warehouse.Queries
{
    public class GetWarehouseInventoryListQuery : BaseListQuery
    {
        public Guid? WarehouseId { get; set; }
        public bool OnlyNonAssetProducts { get; set; }
    }
}
