/*
 * Stores one SIM slot reading from a mobile device scan. The two DTO constructors copy the same
 * eight fields from either of two DTO shapes and give the row a new Id. The parameterless
 * constructor leaves every value, Id included, at its default. Neither constructor sets
 * ScanMobileDeviceHardwareSIMId, so it stays Guid.Empty until assigned.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.MobileDeviceHardwareSIM;

namespace Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;

/// <summary>
/// One SIM card found by a mobile device SIM scan.
/// </summary>
public class ScanMobileDeviceSIM : BaseModel
{
    public ScanMobileDeviceSIM()
    {
    }

    public ScanMobileDeviceSIM(MobileDeviceSIMDto sim)
    {
        Id = Guid.NewGuid();
        SlotIndex = sim.SlotIndex;
        IMEI = sim.IMEI;
        OperatorName = sim.OperatorName;
        Number = sim.Number;
        CountryISO = sim.CountryISO;
        MCC = sim.MCC;
        MNC = sim.MNC;
        IccId = sim.IccId;
    }

    public ScanMobileDeviceSIM(MobileDeviceSIMInventoryDto sim)
    {
        Id = Guid.NewGuid();
        SlotIndex = sim.SlotIndex;
        IMEI = sim.IMEI;
        OperatorName = sim.OperatorName;
        Number = sim.Number;
        CountryISO = sim.CountryISO;
        MCC = sim.MCC;
        MNC = sim.MNC;
        IccId = sim.IccId;
    }

    public Guid ScanMobileDeviceHardwareSIMId { get; set; }
    public int SlotIndex { get; set; }
    public string IMEI { get; set; }
    public string OperatorName { get; set; }
    public string Number { get; set; }
    public string CountryISO { get; set; }
    public string MCC { get; set; }
    public string MNC { get; set; }
    public string IccId { get; set; }
}
