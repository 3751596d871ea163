namespace Pelbefen.DataAccess.Entities.Models.AgetnsInventory.HardwareScans;

/// <summary>
/// Row of the ScanWindowsMotherboard table; its properties follow the transfer object it is mapped to and the columns its migrations add.
/// </summary>
public class ScanWindowsMotherboardEF : HorizonEntityBase
{
    public string Name { get; set; }
    public string Description { get; set; }
    public DateTime InstallDate { get; set; }
    public string Caption { get; set; }
    public string Status { get; set; }
    public Guid ScanWindowsId { get; set; }
    public AgentsInventory.HardwareScans.ScanHardwareEF ScanWindows { get; set; }
    public string Manufacturer { get; set; }
    public string Product { get; set; }
    public string SerialNumber { get; set; }
}
