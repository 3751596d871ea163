/*
 * Wraps one CIM instance that describes a memory module as IPhysicalMemory, reading each property
 * by name through the inherited Property helper whenever a getter is accessed. Capacity is a
 * ulong, voltages and clock speeds are uint, and codes such as form factor and memory type are
 * ushort. Identifying strings, such as the manufacturer, part number and serial number, are marked
 * nullable and may be null.
 */
using Microsoft.Management.Infrastructure;
using Pelbefen.DevicesDiscovery.WMI.Discovery;

namespace Pelbefen.DevicesDiscovery.WMI.Infrastructure;

public class WmiPhysicalMemory(CimInstance instance) : WmiObject(instance), IPhysicalMemory
{
    public uint Attributes => Property<uint>("Attributes");
    public string BankLabel => Property<string>("BankLabel");
    /// <summary>
    /// Capacity is ulong, so values of 4 GiB and above fit; a uint would stop at 4,294,967,295.
    /// </summary>
    public ulong Capacity => Property<ulong>("Capacity");
    public uint ConfiguredClockSpeed => Property<uint>("ConfiguredClockSpeed");
    public uint ConfiguredVoltage => Property<uint>("ConfiguredVoltage");
    public string CreationClassName => Property<string>("CreationClassName");
    public ushort DataWidth => Property<ushort>("DataWidth");
    public string? DeviceLocator => Property<string>("DeviceLocator");
    public ushort FormFactor => Property<ushort>("FormFactor");
    public bool HotSwappable => Property<bool>("HotSwappable");
    public ushort InterleaveDataDepth => Property<ushort>("InterleaveDataDepth");
    public uint InterleavePosition => Property<uint>("InterleavePosition");
    public string? Manufacturer => Property<string>("Manufacturer");
    public uint MaxVoltage => Property<uint>("MaxVoltage");
    public ushort MemoryType => Property<ushort>("MemoryType");
    public uint MinVoltage => Property<uint>("MinVoltage");
    public string? Model => Property<string>("Model");
    public string? OtherIdentifyingInfo => Property<string>("OtherIdentifyingInfo");
    public string? PartNumber => Property<string>("PartNumber");
    public uint PositionInRow => Property<uint>("PositionInRow");
    public bool PoweredOn => Property<bool>("PoweredOn");
    public bool Removable => Property<bool>("Removable");
    public bool Replaceable => Property<bool>("Replaceable");
    public string? SerialNumber => Property<string>("SerialNumber");
    public string? SKU => Property<string>("SKU");
    /// <summary>
    /// SMBIOSMemoryType is uint, while MemoryType above is ushort. Each getter's type argument
    /// matches its member type, because no conversion is written here.
    /// </summary>
    public uint SMBIOSMemoryType => Property<uint>("SMBIOSMemoryType");
    public uint Speed => Property<uint>("Speed");
    public string Tag => Property<string>("Tag");
    public ushort TotalWidth => Property<ushort>("TotalWidth");
    public ushort TypeDetail => Property<ushort>("TypeDetail");
    public string Version => Property<string>("Version");
}
