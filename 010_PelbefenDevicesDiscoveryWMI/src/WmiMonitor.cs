/*
 * Maps one desktop monitor instance to IMonitor, reading each same-named CIM property on access.
 * Absent values become null, 0 or false, and each declared type has to match the stored CIM type
 * for the unboxing cast to succeed.
 */
using Pelbefen.DevicesDiscovery.WMI.Discovery;

namespace Pelbefen.DevicesDiscovery.WMI
{
    public class WmiMonitor : WmiObject, IMonitor
    {
        public ushort Availability => Property<ushort>();

        public uint Bandwidth => Property<uint>();

        public uint ConfigManagerErrorCode => Property<uint>();

        public bool ConfigManagerUserConfig => Property<bool>();

        public string CreationClassName => Property<string>();

        public string DeviceID => Property<string>();

        public ushort DisplayType => Property<ushort>();

        public bool ErrorCleared => Property<bool>();

        public string ErrorDescription => Property<string>();

        public bool IsLocked => Property<bool>();

        public uint LastErrorCode => Property<uint>();

        public string MonitorManufacturer => Property<string>();

        public string MonitorType => Property<string>();

        public uint PixelsPerXLogicalInch => Property<uint>();

        public uint PixelsPerYLogicalInch => Property<uint>();

        public string PNPDeviceID => Property<string>();

        /// <summary>
        /// Null, not an empty array, when the property has no value.
        /// </summary>
        public ushort[] PowerManagementCapabilities => Property<ushort[]>();

        public bool PowerManagementSupported => Property<bool>();

        /// <summary>
        /// ScreenHeight and ScreenWidth both read 0 when unset, so a 0 here may mean no size was
        /// reported rather than a real measurement.
        /// </summary>
        public uint ScreenHeight => Property<uint>();

        public uint ScreenWidth => Property<uint>();

        public ushort StatusInfo => Property<ushort>();

        public string SystemCreationClassName => Property<string>();

        public string SystemName => Property<string>();
    }
}
