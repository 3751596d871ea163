/*
 * Query with no extra fields that asks for the default warehouse's id.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Warehouse.Queries
{
    public class GetDefaultWarehouseIdQuery : BaseQuery
    {
    }
}
