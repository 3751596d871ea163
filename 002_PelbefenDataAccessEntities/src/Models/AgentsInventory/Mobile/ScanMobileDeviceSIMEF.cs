namespace Pelbefen.DataAccess.Entities.Models.AgentsInventory.Mobile;

/// <summary>
/// One SIM slot found by a SIM scan of a mobile agent.
/// </summary>
public class ScanMobileDeviceSIMEF : HorizonEntityBase
{
    public Guid ScanMobileDeviceHardwareSIMId { get; set; }
    public ScanMobileDeviceHardwareSIMEF ScanMobileDeviceHardwareSIM { get; set; }

    public int SlotIndex { get; set; }
    public string? IMEI { get; set; }
    public string? OperatorName { get; set; }
    public string? Number { get; set; }
    public string? CountryISO { get; set; }
    public string? MCC { get; set; }
    public string? MNC { get; set; }
    public string? IccId { get; set; }
}
