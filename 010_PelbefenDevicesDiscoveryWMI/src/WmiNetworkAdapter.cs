/*
 * Maps one network adapter instance to INetworkAdapter by reading same-named CIM properties on
 * each access. A missing value gives null for strings and arrays, 0 for numbers, false for flags
 * and DateTime.MinValue for TimeOfLastReset.
 */
using Pelbefen.DevicesDiscovery.WMI.Discovery;

using System;

namespace Pelbefen.DevicesDiscovery.WMI
{
    public class WmiNetworkAdapter : WmiObject, INetworkAdapter
    {
        public string AdapterType => Property<string>();

        public ushort AdapterTypeID => Property<ushort>();

        public bool AutoSense => Property<bool>();

        public ushort Availability => Property<ushort>();

        public uint ConfigManagerErrorCode => Property<uint>();

        public bool ConfigManagerUserConfig => Property<bool>();

        public string CreationClassName => Property<string>();

        public string DeviceID => Property<string>();

        public bool ErrorCleared => Property<bool>();

        public string ErrorDescription => Property<string>();

        public string GUID => Property<string>();

        public uint Index => Property<uint>();

        public bool Installed => Property<bool>();

        public uint InterfaceIndex => Property<uint>();

        public uint LastErrorCode => Property<uint>();

        /// <summary>
        /// Null, not empty, when no address is reported.
        /// </summary>
        public string MACAddress => Property<string>();

        public string Manufacturer => Property<string>();

        public uint MaxNumberControlled => Property<uint>();

        /// <summary>
        /// MaxSpeed and Speed unbox to ulong, so the stored value must be a UInt64; a narrower
        /// boxed integer would make the cast throw.
        /// </summary>
        public ulong MaxSpeed => Property<ulong>();

        public string NetConnectionID => Property<string>();

        public ushort NetConnectionStatus => Property<ushort>();

        /// <summary>
        /// Reads false when absent, the same as a disabled adapter.
        /// </summary>
        public bool NetEnabled => Property<bool>();

        /// <summary>
        /// Null when no addresses are stored, not an empty array.
        /// </summary>
        public string[] NetworkAddresses => Property<string[]>();

        public string PermanentAddress => Property<string>();

        public bool PhysicalAdapter => Property<bool>();

        public string PNPDeviceID => Property<string>();

        public ushort[] PowerManagementCapabilities => Property<ushort[]>();

        public bool PowerManagementSupported => Property<bool>();

        public string ProductName => Property<string>();

        public string ServiceName => Property<string>();

        public ulong Speed => Property<ulong>();

        public ushort StatusInfo => Property<ushort>();

        public string SystemCreationClassName => Property<string>();

        public string SystemName => Property<string>();

        /// <summary>
        /// The stored value must already be a DateTime for this cast to succeed.
        /// </summary>
        public DateTime TimeOfLastReset => Property<DateTime>();
    }
}
