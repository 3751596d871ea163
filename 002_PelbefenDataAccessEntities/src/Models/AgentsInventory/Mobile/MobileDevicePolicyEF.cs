namespace Pelbefen.DataAccess.Entities.Models.AgentsInventory.Mobile;

/// <summary>
/// Row of the MobileDevicePolicy table; its properties follow the transfer object it is mapped to and the columns its migrations add.
/// </summary>
public class MobileDevicePolicyEF : HorizonEntityBase
{
    public string Name { get; set; }
    public int PolicyType { get; set; }
    public string? Parameters { get; set; }
    public string? Description { get; set; }
    public ICollection<MobileDevicePolicyRelationEF> PolicyRelation { get; set; } = new HashSet<MobileDevicePolicyRelationEF>();
}
