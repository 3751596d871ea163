/*
 * Read model of one physical inventory: its Guid, name, start time, an optional end time, and its
 * location structures given both as Guids and as one formatted path string.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.LocationStructure;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.CMDB.PhysicalInventoryAssetState;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.AssetCIType;

namespace Pelbefen.Web.DTO.CMDB.PhysicalInventory
{
    public class PhysicalInventoryDto : BaseDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; } = default!;
        public DateTime InventoryStart { get; set; }
        public DateTime? InventoryEnd { get; set; }
        public List<Guid>? LocationStructures { get; set; }
        public string? LocationStructureFormattedPath { get; set; }
    }
}
