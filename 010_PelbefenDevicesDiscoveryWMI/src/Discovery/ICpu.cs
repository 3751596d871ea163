/*
 * Lists the processor data that a discovered element exposes through IWMIElement, as read-only
 * getters. Clock and cache figures are uint, codes and states are ushort, and identifiers are
 * strings. Several identifiers, including ProcessorId, SerialNumber and UniqueId, are nullable and
 * may be absent, so callers check them for null before use.
 */
namespace Pelbefen.DevicesDiscovery.WMI.Discovery;

public interface ICpu : IWMIElement
{
    ushort AddressWidth { get; }
    ushort Architecture { get; }
    string AssetTag { get; }
    ushort Availability { get; }
    uint Characteristics { get; }
    uint ConfigManagerErrorCode { get; }
    bool ConfigManagerUserConfig { get; }
    ushort CpuStatus { get; }
    string CreationClassName { get; }
    uint CurrentClockSpeed { get; }
    ushort CurrentVoltage { get; }
    ushort DataWidth { get; }
    string DeviceID { get; }
    bool ErrorCleared { get; }
    string ErrorDescription { get; }
    uint ExtClock { get; }
    ushort Family { get; }
    uint L2CacheSize { get; }
    uint L2CacheSpeed{ get; }
    uint L3CacheSize { get; }
    uint L3CacheSpeed { get; }
    uint LastErrorCode { get; }
    ushort Level { get; }
    ushort LoadPercentage { get; }
    string Manufacturer { get; }
    uint MaxClockSpeed { get; }
    /// <summary>
    /// The core counts are kept apart from NumberOfLogicalProcessors and ThreadCount. A caller that
    /// compares them reads each getter on its own and does not derive one value from another.
    /// </summary>
    uint NumberOfCores { get; }
    uint NumberOfEnabledCore { get; }
    uint NumberOfLogicalProcessors { get; }
    string? OtherFamilyDescription { get; }
    string? PartNumber { get; }
    string PNPDeviceID { get; }
    /// <summary>
    /// PowerManagementCapabilities is a nullable array, so an absent list is different from an
    /// empty one, and callers need to handle both cases.
    /// </summary>
    ushort[]? PowerManagementCapabilities { get; }
    bool PowerManagementSupported { get; }
    string? ProcessorId { get; }
    ushort ProcessorType { get; }
    ushort Revision { get; }
    string? Role { get; }
    bool SecondLevelAddressTranslationExtensions { get; }
    string? SerialNumber { get; }
    string SocketDesignation { get; }
    ushort StatusInfo { get; }
    string? Stepping { get; }
    string SystemCreationClassName { get; }
    string SystemName { get; }
    uint ThreadCount { get; }
    string? UniqueId { get; }
    ushort UpgradeMethod { get; }
    string Version { get; }
    bool VirtualizationFirmwareEnabled { get; }
    bool VMMonitorModeExtensions { get; }
    uint VoltageCaps { get; }
}
