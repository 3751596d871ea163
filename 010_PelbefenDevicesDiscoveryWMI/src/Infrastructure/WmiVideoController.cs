/*
 * Adapts one CIM instance that describes a video controller to IVideoController, passing the
 * instance to WmiObject and exposing each property through an expression-bodied getter that calls
 * Property with the property name. Values are not copied at construction, so every read calls
 * Property again. Resolution, refresh-rate and memory figures are uint, and CurrentNumberOfColors
 * is ulong. Codes are ushort, and the driver date and last reset time are DateTime.
 */
using Microsoft.Management.Infrastructure;
using Pelbefen.DevicesDiscovery.WMI.Discovery;

namespace Pelbefen.DevicesDiscovery.WMI.Infrastructure;

public class WmiVideoController(CimInstance instance) : WmiObject(instance), IVideoController
{
    /// <summary>
    /// AcceleratorCapabilities is declared as a non-nullable ushort array and is read with the same
    /// Property call shape as the other arrays.
    /// </summary>
    public ushort[] AcceleratorCapabilities => Property<ushort[]>("AcceleratorCapabilities");
    public string AdapterCompatibility => Property<string>("AdapterCompatibility");
    public string AdapterDACType => Property<string>("AdapterDACType");
    /// <summary>
    /// AdapterRAM is a uint, so the largest value it can report is 4,294,967,295.
    /// </summary>
    public uint AdapterRAM => Property<uint>("AdapterRAM");
    public ushort Availability => Property<ushort>("Availability");
    public string[]? CapabilityDescriptions => Property<string[]>("CapabilityDescriptions");
    public uint ColorTableEntries => Property<uint>("ColorTableEntries");
    public uint ConfigManagerErrorCode => Property<uint>("ConfigManagerErrorCode");
    public bool ConfigManagerUserConfig => Property<bool>("ConfigManagerUserConfig");
    public string? CreationClassName => Property<string>("CreationClassName");
    public uint CurrentBitsPerPixel => Property<uint>("CurrentBitsPerPixel");
    public uint CurrentHorizontalResolution => Property<uint>("CurrentHorizontalResolution");
    /// <summary>
    /// CurrentNumberOfColors is ulong, so it holds counts beyond uint's maximum of 4,294,967,295,
    /// such as 2^32.
    /// </summary>
    public ulong CurrentNumberOfColors => Property<ulong>("CurrentNumberOfColors");
    public uint CurrentNumberOfColumns => Property<uint>("CurrentNumberOfColumns");
    public uint CurrentNumberOfRows => Property<uint>("CurrentNumberOfRows");
    /// <summary>
    /// The current, minimum and maximum refresh rates are read independently. This class does not
    /// check that the current rate lies between the other two.
    /// </summary>
    public uint CurrentRefreshRate => Property<uint>("CurrentRefreshRate");
    public ushort CurrentScanMode => Property<ushort>("CurrentScanMode");
    public uint CurrentVerticalResolution => Property<uint>("CurrentVerticalResolution");
    public string DeviceID => Property<string>("DeviceID");
    public uint DeviceSpecificPens => Property<uint>("DeviceSpecificPens");
    public uint DitherType => Property<uint>("DitherType");
    /// <summary>
    /// DriverDate and TimeOfLastReset are requested directly as DateTime, and no string parsing
    /// happens in this class.
    /// </summary>
    public DateTime DriverDate => Property<DateTime>("DriverDate");
    public string? DriverVersion => Property<string>("DriverVersion");
    public bool ErrorCleared => Property<bool>("ErrorCleared");
    public string ErrorDescription => Property<string>("ErrorDescription");
    public uint ICMIntent => Property<uint>("ICMIntent");
    public uint ICMMethod => Property<uint>("ICMMethod");
    public string? InfFilename => Property<string>("InfFilename");
    public string? InfSection => Property<string>("InfSection");
    public string InstalledDisplayDrivers => Property<string>("InstalledDisplayDrivers");
    public uint LastErrorCode => Property<uint>("LastErrorCode");
    public uint MaxMemorySupported => Property<uint>("MaxMemorySupported");
    public uint MaxNumberControlled => Property<uint>("MaxNumberControlled");
    public uint MaxRefreshRate => Property<uint>("MaxRefreshRate");
    public uint MinRefreshRate => Property<uint>("MinRefreshRate");
    public bool Monochrome => Property<bool>("Monochrome");
    public ushort NumberOfColorPlanes => Property<ushort>("NumberOfColorPlanes");
    public uint NumberOfVideoPages => Property<uint>("NumberOfVideoPages");
    public string? PNPDeviceID => Property<string>("PNPDeviceID");
    /// <summary>
    /// PowerManagementCapabilities requests ushort[] but is declared nullable, so a missing value
    /// may surface as null.
    /// </summary>
    public ushort[]? PowerManagementCapabilities => Property<ushort[]>("PowerManagementCapabilities");
    public bool PowerManagementSupported => Property<bool>("PowerManagementSupported");
    public ushort ProtocolSupported => Property<ushort>("ProtocolSupported");
    public uint ReservedSystemPaletteEntries => Property<uint>("ReservedSystemPaletteEntries");
    public uint SpecificationVersion => Property<uint>("SpecificationVersion");
    public ushort StatusInfo => Property<ushort>("StatusInfo");
    public string SystemCreationClassName => Property<string>("SystemCreationClassName");
    public string SystemName => Property<string>("SystemName");
    public uint SystemPaletteEntries => Property<uint>("SystemPaletteEntries");
    public DateTime TimeOfLastReset => Property<DateTime>("TimeOfLastReset");
    /// <summary>
    /// Architecture, memory type and mode are ushort codes returned as read, with no mapping to
    /// names here.
    /// </summary>
    public ushort VideoArchitecture => Property<ushort>("VideoArchitecture");
    public ushort VideoMemoryType => Property<ushort>("VideoMemoryType");
    public ushort VideoMode => Property<ushort>("VideoMode");
    public string VideoModeDescription => Property<string>("VideoModeDescription");
    public string? VideoProcessor => Property<string>("VideoProcessor");
}
