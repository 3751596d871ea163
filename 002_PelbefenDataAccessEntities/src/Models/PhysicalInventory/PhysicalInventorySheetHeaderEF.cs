namespace Pelbefen.DataAccess.Entities.Models.PhysicalInventory;

/// <summary>
/// Row of the PhysicalInventorySheetHeader table; its properties follow the domain entity it is mapped to and the columns its migrations add.
/// </summary>
public class PhysicalInventorySheetHeaderEF : HorizonEntityBase
{
    public string SheetNumber { get; set; }
    public DateTime InventoryStart { get; set; }
    public DateTime? InventoryEnd { get; set; }
    public Guid LocationStructureId { get; set; }
    public LocationStructureEF LocationStructure { get; set; }
    public Guid PhysicalInventoryId { get; set; }
    public PhysicalInventoryEF PhysicalInventory { get; set; }
    public Guid? PhysicalInventoryTeamDefinitionId { get; set; }
    public PhysicalInventoryTeamDefinitionEF PhysicalInventoryTeamDefinition { get; set; }
    public Guid? WorkerId { get; set; }
    public PersonEF Worker { get; set; }
    public ICollection<PhysicalInventorySheetItemEF> Items { get; set; }
}
