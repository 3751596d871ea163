/*
 * Describes one SIM slot by an int index and seven strings: IMEI, operator name, number, country
 * ISO code, MCC, MNC and IccId.
 */
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.AgentsInventory.MobileDeviceHardwareSIM;

public class MobileDeviceSIMInventoryDto
{
    public int SlotIndex { get; set; }
    public string IMEI { get; set; }
    public string OperatorName { get; set; }
    public string Number { get; set; }
    public string CountryISO { get; set; }
    public string MCC { get; set; }
    public string MNC { get; set; }
    public string IccId { get; set; }
}
