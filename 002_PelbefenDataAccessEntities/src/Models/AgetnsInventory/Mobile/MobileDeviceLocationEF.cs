namespace Pelbefen.DataAccess.Entities.Models.AgetnsInventory.Mobile;

/// <summary>
/// Row of the MobileDeviceLocation table; its properties follow the transfer object it is mapped to and the columns its migrations add.
/// </summary>
public class MobileDeviceLocationEF : HorizonEntityBase
{
    public Guid AgentId { get; set; }
    public double Latitude { get; set; }
    public double Longitude { get; set; }
    public string City { get; set; }
    public DateTime CreatedDate { get; set; }
}
