namespace Pelbefen.DataAccess.Entities.Models.PhysicalInventory;

/// <summary>
/// Row of the PhysicalInventoryRelation table; its properties follow the domain entity it is mapped to and the columns its migrations add.
/// </summary>
public class PhysicalInventoryRelationEF : HorizonEntityBase
{
    public Guid PhysicalInventoryId { get; set; }
    public Guid? LocationStructureId { get; set; }
    public PhysicalInventoryEF PhysicalInventory { get; set; }
    public LocationStructureEF LocationStructure { get; set; }
}
