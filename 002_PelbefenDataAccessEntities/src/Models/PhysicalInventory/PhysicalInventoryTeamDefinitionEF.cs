namespace Pelbefen.DataAccess.Entities.Models.PhysicalInventory;

/// <summary>
/// Row of the PhysicalInventoryTeamDefinition table; its properties follow the domain entity it is mapped to and the columns its migrations add.
/// </summary>
public class PhysicalInventoryTeamDefinitionEF : HorizonEntityBase
{
    public String Name { get; set; }

    public ICollection<PhysicalInventoryTeamWorkerEF> Workers { get; set; } = new List<PhysicalInventoryTeamWorkerEF>();
}
