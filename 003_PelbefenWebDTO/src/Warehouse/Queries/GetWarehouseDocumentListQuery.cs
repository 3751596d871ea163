/*
 * List query for warehouse documents that can be narrowed to one product.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Warehouse.Queries
{
    public class GetWarehouseDocumentListQuery : BaseListQuery
    {
        public Guid? ProductId { get; set; }
    }
}
