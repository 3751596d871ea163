/*
 * Exposes the read-only data of a discovered monitor through IWMIElement, from availability and
 * error codes to screen size and logical pixel density. PowerManagementCapabilities is the only
 * nullable member. The screen width, height and pixels-per-inch figures are unsigned integers.
 */
namespace Pelbefen.DevicesDiscovery.WMI.Discovery;

public interface IMonitor : IWMIElement
{
    ushort Availability { get; }
    uint Bandwidth { get; }
    uint ConfigManagerErrorCode { get; }
    bool ConfigManagerUserConfig { get; }
    string CreationClassName { get; }
    string DeviceID { get; }
    ushort DisplayType { get; }
    bool ErrorCleared { get; }
    string ErrorDescription { get; }
    bool IsLocked { get; }
    uint LastErrorCode { get; }
    string MonitorManufacturer { get; }
    string MonitorType { get; }
    uint PixelsPerXLogicalInch { get; }
    uint PixelsPerYLogicalInch { get; }
    string PNPDeviceID { get; }
    ushort[]? PowerManagementCapabilities { get; }
    bool PowerManagementSupported { get; }
    uint ScreenHeight { get; }
    uint ScreenWidth { get; }
    ushort StatusInfo { get; }
    string SystemCreationClassName { get; }
    string SystemName { get; }
}
