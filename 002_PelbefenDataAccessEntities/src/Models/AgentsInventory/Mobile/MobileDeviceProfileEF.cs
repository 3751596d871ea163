namespace Pelbefen.DataAccess.Entities.Models.AgentsInventory.Mobile;

/// <summary>
/// Row of the MobileDeviceProfile table; its properties follow the transfer object it is mapped to and the columns its migrations add.
/// </summary>
public class MobileDeviceProfileEF : HorizonEntityBase
{
    public string Name { get; set; }
    public int ProfileType { get; set; }
    public string? Parameters { get; set; }
    public string? Description { get; set; }
    public ICollection<MobileDeviceProfileRelationEF> ProfileRelation { get; set; } = new HashSet<MobileDeviceProfileRelationEF>();
}
