/*
 * Reads basic monitor display parameters. It derives straight from WmiBaseObject, so it has only a
 * parameterless constructor and gets its CIM instance through Initialize before any getter runs.
 */
using Pelbefen.DevicesDiscovery.WMI.Discovery;
using Pelbefen.DevicesDiscovery.WMI.Infrastructure;


namespace Pelbefen.DevicesDiscovery.WMI
{
    internal class WmiMonitorBasicDisplayParams : WmiBaseObject, IMonitorBasicDisplayParams
    {
        public bool Active => Property<bool>();

        public byte DisplayTransferCharacteristic => Property<byte>();

        public string InstanceName => Property<string>();

        public byte MaxHorizontalImageSize => Property<byte>();

        public byte MaxVerticalImageSize => Property<byte>();

        public byte VideoInputType => Property<byte>();
    }
}
