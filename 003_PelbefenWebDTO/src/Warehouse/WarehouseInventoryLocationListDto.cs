/*
 * List row for a named, coded location inside a warehouse, with the warehouse name flattened in
 * and the creation and update times.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Warehouse;

public class WarehouseInventoryLocationListDto : BaseDto
{
    public Guid Id { get; set; }
    public Guid WarehouseId { get; set; }
    public string WarehouseName { get; set; }
    public string Code { get; set; }
    public string Name { get; set; }
    public DateTime CreatedDate { get; set; }
    public DateTime UpdatedDate { get; set; }
}
