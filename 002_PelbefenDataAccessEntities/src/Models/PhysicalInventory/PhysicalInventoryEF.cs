namespace Pelbefen.DataAccess.Entities.Models.PhysicalInventory;

/// <summary>
/// Row of the PhysicalInventory table; its properties follow the domain entity it is mapped to and the columns its migrations add.
/// </summary>
public class PhysicalInventoryEF : HorizonEntityBase
{
    public String Name { get; set; }
    public DateTime InventoryStart { get; set; }
    public DateTime? InventoryEnd { get; set; }
    public ICollection<PhysicalInventoryRelationEF> PhysicalInventoryRelations { get; set; }
    public String LocationStructureFormattedPath { get; set; }
}
