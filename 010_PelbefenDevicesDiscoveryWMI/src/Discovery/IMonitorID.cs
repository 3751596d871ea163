namespace Pelbefen.DevicesDiscovery.WMI.Discovery;

/// <summary>
/// This interface does not extend IWMIElement either.
/// </summary>
public interface IMonitorID
{
    public bool Active { get; }
    public string InstanceName { get; }
    /// <summary>
    /// Names and IDs are arrays of UInt16 character codes and are not decoded into strings here.
    /// </summary>
    public UInt16[] ManufacturerName { get; }
    public UInt16 ManufacturerNameLength { get; }
    public UInt16[] ProductCodeID { get; }
    public UInt16[] SerialNumberID { get; }
    public byte WeekOfManufacture { get; }
    public UInt16 YearOfManufacture { get; }
    /// <summary>
    /// UserFriendlyName is an array of UInt16 character codes, like the other names here.
    /// </summary>
    public UInt16[] UserFriendlyName { get; }
    public UInt16 UserFriendlyNameLength { get; }
}
