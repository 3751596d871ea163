/*
 * Flat grid row for a sheet item, giving the asset type and both the asset's and the sheet's
 * location as display strings rather than links.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.CMDB.PhysicalInventory
{
    public class PhysicalInventorySheetItemGridInlineDto : BaseDto
    {
        public Guid Id { get; set; }
        public string? AssetName { get; set; }
        public string? AssetInventoryNo { get; set; }
        public string? AssetType { get; set; }
        public string? AssetLocation { get; set; }
        public string? SheetLocation { get; set; }
    }
}
