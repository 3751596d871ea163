namespace Pelbefen.DataAccess.Entities.Models.AgetnsInventory.Mobile;

/// <summary>
/// Row of the MobileDeviceBatteryState table; its properties follow the transfer object it is mapped to and the columns its migrations add.
/// </summary>
public class MobileDeviceBatteryStateEF : HorizonEntityBase
{
    public Guid AgentId { get; set; }
    public int CurrentLevel { get; set; }
    public int Health { get; set; }
    public bool IsCharging { get; set; }
    public int Temperature { get; set; }
    public DateTime StateDate { get; set; }
}
