namespace Pelbefen.DataAccess.Entities.Models.PhysicalInventory;

/// <summary>
/// Row of the PhysicalInventoryTeamWorker table; its properties follow the domain entity it is mapped to and the columns its migrations add.
/// </summary>
public class PhysicalInventoryTeamWorkerEF : HorizonEntityBase
{
    public Guid PhysicalInventoryTeamDefinitionId { get; set; }
    public PhysicalInventoryTeamDefinitionEF PhysicalInventoryTeamDefinition { get; set; }
    public Guid WorkerId { get; set; }
    public PersonEF Worker { get; set; }
}
