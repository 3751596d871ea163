/*
 * Maps monitor identification data and derives straight from WmiBaseObject. The name, code and
 * serial fields come back as raw ushort arrays, with no conversion to strings.
 */
using Pelbefen.DevicesDiscovery.WMI.Discovery;
using Pelbefen.DevicesDiscovery.WMI.Infrastructure;

namespace Pelbefen.DevicesDiscovery.WMI
{
    public class WmiMonitorID : WmiBaseObject, IMonitorID
    {
        public bool Active => Property<bool>();

        public string InstanceName => Property<string>();

        public ushort[] ManufacturerName => Property<ushort[]>();
        /// <summary>
        /// Read as a separate property that is 0 when absent; the array above is returned as it is,
        /// not trimmed to this length.
        /// </summary>
        public ushort ManufacturerNameLength => Property<ushort>();

        public ushort[] ProductCodeID => Property<ushort[]>();

        public ushort[] SerialNumberID => Property<ushort[]>();

        public byte WeekOfManufacture => Property<byte>();

        public ushort YearOfManufacture => Property<ushort>();

        /// <summary>
        /// Also an array of character codes, like the other name fields.
        /// </summary>
        public ushort[] UserFriendlyName => Property<ushort[]>();
        public ushort UserFriendlyNameLength => Property<ushort>();
    }
}
