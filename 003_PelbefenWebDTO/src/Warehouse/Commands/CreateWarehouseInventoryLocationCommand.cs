using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Warehouse.Commands;

/// <summary>
/// CreatedDate and CreatedByUserId are filled in by the handler.
/// </summary>
public class CreateWarehouseInventoryLocationCommand : CreateCommand
{
    public Guid WarehouseId { get; set; }
    public string Code { get; set; }
    public string Name { get; set; }
    public Guid? ParentId { get; set; }
    public string CreatedBy { get; set; }
    public Guid? CreatedByUserId { get; set; }
    public DateTime CreatedDate { get; set; }
}
