/*
 * Holds one SIM slot; every field but SlotIndex is nullable, so any can be absent.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.AgentsInventory;

/// <summary>
/// A SIM slot of a mobile device.
/// </summary>
public class MobileDeviceSIMDto : BaseDto
{
    public int SlotIndex { get; set; }
    public string? IMEI { get; set; }
    public string? OperatorName { get; set; }
    public string? Number { get; set; }
    public string? CountryISO { get; set; }
    /// <summary>
    /// Strings keep leading zeros, such as MNC "01".
    /// </summary>
    public string? MCC { get; set; }
    public string? MNC { get; set; }
    public string? IccId { get; set; }
}
