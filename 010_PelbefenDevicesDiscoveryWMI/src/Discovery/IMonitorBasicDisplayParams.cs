/*
 * Holds read-only basic display parameters for a monitor instance named by InstanceName, and does
 * not extend IWMIElement.
 */
namespace Pelbefen.DevicesDiscovery.WMI.Discovery;

public interface IMonitorBasicDisplayParams
{
    bool Active { get; }
    byte DisplayTransferCharacteristic { get; }
    string InstanceName { get; }
    byte MaxHorizontalImageSize { get; }
    byte MaxVerticalImageSize { get; }
    byte VideoInputType { get; }
}
