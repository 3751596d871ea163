/*
 * List query for inventory locations that can be limited to one warehouse.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Warehouse.Queries
{
    public class GetWarehouseInventoryLocationListQuery : BaseListQuery
    {
        public Guid? WarehouseId { get; set; }
    }
}
