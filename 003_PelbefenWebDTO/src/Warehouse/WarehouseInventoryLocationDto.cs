using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Warehouse
{
    /// <summary>
    /// A place inside a warehouse (row, aisle, bin); ParentId nests locations.
    /// </summary>
    public class WarehouseInventoryLocationDto : BaseDto
    {
        public Guid Id { get; set; }
        public Guid WarehouseId { get; set; }
        public Guid? ParentId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime UpdatedDate { get; set; }
    }
}
