namespace Pelbefen.DataAccess.Entities.Models.PhysicalInventory;

/// <summary>
/// Row of the PhysicalInventorySheetItem table; its properties follow the domain entity it is mapped to and the columns its migrations add.
/// </summary>
public class PhysicalInventorySheetItemEF : HorizonEntityBase
{
    public string AssetName { get; set; }
    public string AssetInventoryNo { get; set; }
    public Guid? AssetId { get; set; }
    public AssetEF Asset { get; set; }
    public Guid? AssetTypeId { get; set; }
    public AssetCITypeEF AssetType { get; set; }
    public Guid? AssetLocationStructureId { get; set; }
    public LocationStructureEF AssetLocationStructure { get; set; }
    public Guid PhysicalInventorySheetHeaderId { get; set; }
    public PhysicalInventorySheetHeaderEF PhysicalInventorySheetHeader { get; set; }
}
