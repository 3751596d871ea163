/*
 * Maps one CIM instance that describes a physical drive onto IPhysicalDrive, handing the instance
 * to the WmiObject base and exposing each drive property through an expression-bodied getter. Each
 * read calls Property again with the property name and target type, so no value is cached in this
 * class. Geometry, size and block figures use ulong or uint, and SCSI addressing uses uint and
 * ushort. Optional data, such as the capabilities and the serial number, is marked nullable.
 */
using Microsoft.Management.Infrastructure;
using Pelbefen.DevicesDiscovery.WMI.Discovery;

namespace Pelbefen.DevicesDiscovery.WMI.Infrastructure;

public class WmiPhysicalDrive(CimInstance instance) : WmiObject(instance), IPhysicalDrive
{
    public ushort Availability => Property<ushort>("Availability");
    public uint BytesPerSector => Property<uint>("BytesPerSector");
    /// <summary>
    /// Capabilities asks Property for a nullable array type, while CapabilityDescriptions asks for
    /// a non-nullable one. At run time both are the same array type, because the annotation only
    /// affects compile-time checks.
    /// </summary>
    public ushort[]? Capabilities => Property<ushort[]?>("Capabilities");
    public string[]? CapabilityDescriptions => Property<string[]>("CapabilityDescriptions");
    public string? CompressionMethod => Property<string>("CompressionMethod");
    public uint ConfigManagerErrorCode => Property<uint>("ConfigManagerErrorCode");
    public bool ConfigManagerUserConfig => Property<bool>("ConfigManagerUserConfig");
    public string CreationClassName => Property<string>("CreationClassName");
    public ulong DefaultBlockSize => Property<ulong>("DefaultBlockSize");
    public string DeviceID => Property<string>("DeviceID");
    public bool ErrorCleared => Property<bool>("ErrorCleared");
    public string ErrorDescription => Property<string>("ErrorDescription");
    public string ErrorMethodology => Property<string>("ErrorMethodology");
    public string FirmwareRevision => Property<string>("FirmwareRevision");
    /// <summary>
    /// Index is a uint read straight from the instance; this class does not renumber drives.
    /// </summary>
    public uint Index => Property<uint>("Index");
    public string InterfaceType => Property<string>("InterfaceType");
    public uint LastErrorCode => Property<uint>("LastErrorCode");
    public string Manufacturer => Property<string>("Manufacturer");
    public ulong MaxBlockSize => Property<ulong>("MaxBlockSize");
    public ulong MaxMediaSize => Property<ulong>("MaxMediaSize");
    public bool MediaLoaded => Property<bool>("MediaLoaded");
    public string MediaType => Property<string>("MediaType");
    public ulong MinBlockSize => Property<ulong>("MinBlockSize");
    public string Model => Property<string>("Model");
    public bool NeedsCleaning => Property<bool>("NeedsCleaning");
    public uint NumberOfMediaSupported => Property<uint>("NumberOfMediaSupported");
    public uint Partitions => Property<uint>("Partitions");
    public string PNPDeviceID => Property<string>("PNPDeviceID");
    public ushort[]? PowerManagementCapabilities => Property<ushort[]?>("PowerManagementCapabilities");
    public bool PowerManagementSupported => Property<bool>("PowerManagementSupported");
    /// <summary>
    /// SCSI addressing is split over four getters: the bus is uint, and port, logical unit and
    /// target id are ushort.
    /// </summary>
    public uint SCSIBus => Property<uint>("SCSIBus");
    public ushort SCSILogicalUnit => Property<ushort>("SCSILogicalUnit");
    public ushort SCSIPort => Property<ushort>("SCSIPort");
    public ushort SCSITargetId => Property<ushort>("SCSITargetId");
    public uint SectorsPerTrack => Property<uint>("SectorsPerTrack");
    public string? SerialNumber => Property<string>("SerialNumber");
    public uint Signature => Property<uint>("Signature");
    /// <summary>
    /// Size is read as ulong, so values above 4,294,967,295 fit without overflow.
    /// </summary>
    public ulong Size => Property<ulong>("Size");
    public ushort StatusInfo => Property<ushort>("StatusInfo");
    public string SystemCreationClassName => Property<string>("SystemCreationClassName");
    public string SystemName => Property<string>("SystemName");
    public ulong TotalCylinders => Property<ulong>("TotalCylinders");
    public uint TotalHeads => Property<uint>("TotalHeads");
    public ulong TotalSectors => Property<ulong>("TotalSectors");
    public ulong TotalTracks => Property<ulong>("TotalTracks");
    public uint TracksPerCylinder => Property<uint>("TracksPerCylinder");
}
