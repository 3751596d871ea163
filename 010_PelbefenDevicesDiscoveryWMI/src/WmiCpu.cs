/*
 * Maps one processor instance to ICpu by reading same-named CIM properties through Property<T>.
 * Because the key comes from the caller's member name, renaming a getter changes which CIM
 * property it reads. Each declared type must match the boxed CIM type exactly, since (T) on an
 * object is an unboxing cast.
 */
using Pelbefen.DevicesDiscovery.WMI.Discovery;

namespace Pelbefen.DevicesDiscovery.WMI
{
    /// <summary>
    /// Has only the implicit parameterless constructor, so QueryInstances builds it with
    /// Activator.CreateInstance and then calls Initialize with the result row.
    /// </summary>
    public class WmiCpu : WmiObject, ICpu
    {
        public ushort AddressWidth => Property<ushort>();

        public ushort Architecture => Property<ushort>();

        public string AssetTag => Property<string>();

        public ushort Availability => Property<ushort>();

        public uint Characteristics => Property<uint>();

        public uint ConfigManagerErrorCode => Property<uint>();

        public bool ConfigManagerUserConfig => Property<bool>();

        public ushort CpuStatus => Property<ushort>();

        public string CreationClassName => Property<string>();

        /// <summary>
        /// Declared uint; if the instance held a UInt16 here, the unboxing cast would throw
        /// InvalidCastException instead of widening.
        /// </summary>
        public uint CurrentClockSpeed => Property<uint>();

        public ushort CurrentVoltage => Property<ushort>();

        public ushort DataWidth => Property<ushort>();

        public string DeviceID => Property<string>();

        public bool ErrorCleared => Property<bool>();

        public string ErrorDescription => Property<string>();

        public uint ExtClock => Property<uint>();

        public ushort Family => Property<ushort>();

        public uint L2CacheSize => Property<uint>();

        public uint L2CacheSpeed => Property<uint>();

        public uint L3CacheSize => Property<uint>();

        public uint L3CacheSpeed => Property<uint>();

        public uint LastErrorCode => Property<uint>();

        public ushort Level => Property<ushort>();

        /// <summary>
        /// Returns 0 when the property is null, which cannot be told apart from a real reading of
        /// 0.
        /// </summary>
        public ushort LoadPercentage => Property<ushort>();

        public string Manufacturer => Property<string>();

        public uint MaxClockSpeed => Property<uint>();

        public uint NumberOfCores => Property<uint>();

        public uint NumberOfEnabledCore => Property<uint>();

        public uint NumberOfLogicalProcessors => Property<uint>();

        public string OtherFamilyDescription => Property<string>();

        public string PartNumber => Property<string>();

        public string PNPDeviceID => Property<string>();

        /// <summary>
        /// Returns null, not an empty array, when the property has no value.
        /// </summary>
        public ushort[] PowerManagementCapabilities => Property<ushort[]>();

        public bool PowerManagementSupported => Property<bool>();

        /// <summary>
        /// String getters, this one included, come back null rather than empty when the value is
        /// missing.
        /// </summary>
        public string ProcessorId => Property<string>();

        public ushort ProcessorType => Property<ushort>();

        public ushort Revision => Property<ushort>();

        public string Role => Property<string>();

        public bool SecondLevelAddressTranslationExtensions => Property<bool>();

        public string SerialNumber => Property<string>();

        public string SocketDesignation => Property<string>();

        public ushort StatusInfo => Property<ushort>();

        public string Stepping => Property<string>();

        public string SystemCreationClassName => Property<string>();

        public string SystemName => Property<string>();

        public uint ThreadCount => Property<uint>();

        public string UniqueId => Property<string>();

        public ushort UpgradeMethod => Property<ushort>();

        public string Version => Property<string>();

        /// <summary>
        /// Like every bool getter here, this reads false when the property has no value.
        /// </summary>
        public bool VirtualizationFirmwareEnabled => Property<bool>();

        public bool VMMonitorModeExtensions => Property<bool>();

        public uint VoltageCaps => Property<uint>();
    }
}
