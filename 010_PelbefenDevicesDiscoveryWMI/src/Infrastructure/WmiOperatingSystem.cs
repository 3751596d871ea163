/*
 * Adapts one CIM instance that describes the operating system to IOperatingSystem, passing the
 * instance to the WmiObject base and mapping each interface member to a named property. Every
 * getter is expression-bodied, so each read calls Property again with its property name and
 * requested type, and this class stores nothing. The type argument chooses how the value is read.
 * Most match their member type, but a few are read as byte and widened to ushort. Members marked
 * nullable may return null.
 */
using Microsoft.Management.Infrastructure;
using Pelbefen.DevicesDiscovery.WMI.Discovery;

namespace Pelbefen.DevicesDiscovery.WMI.Infrastructure;

public class WmiOperatingSystem(CimInstance instance) : WmiObject(instance), IOperatingSystem
{
    /// <summary>
    /// The string passed to Property must match the CIM property name exactly. Renaming a member
    /// leaves the lookup unchanged, but changing the string changes which value is read.
    /// </summary>
    public string CreationClassName => Property<string>("CreationClassName");
    public string CSCreationClassName => Property<string>("CSCreationClassName");
    public string CSName => Property<string>("CSName");
    /// <summary>
    /// CurrentTimeZone is read as a signed short, so negative values are kept.
    /// </summary>
    public short CurrentTimeZone => Property<short>("CurrentTimeZone");
    public bool Distributed => Property<bool>("Distributed");
    /// <summary>
    /// Memory and paging figures are read as ulong, so large values do not overflow a 32-bit type.
    /// </summary>
    public ulong FreePhysicalMemory => Property<ulong>("FreePhysicalMemory");
    public ulong FreeSpaceInPagingFiles => Property<ulong>("FreeSpaceInPagingFiles");
    public ulong FreeVirtualMemory => Property<ulong>("FreeVirtualMemory");
    /// <summary>
    /// Time stamps are requested directly as DateTime, and this class does no parsing of its own.
    /// </summary>
    public DateTime LastBootUpTime => Property<DateTime>("LastBootUpTime");
    public DateTime LocalDateTime => Property<DateTime>("LocalDateTime");
    public uint MaxNumberOfProcesses => Property<uint>("MaxNumberOfProcesses");
    public ulong MaxProcessMemorySize => Property<ulong>("MaxProcessMemorySize");
    public uint NumberOfLicensedUsers => Property<uint>("NumberOfLicensedUsers");
    public uint NumberOfProcesses => Property<uint>("NumberOfProcesses");
    public uint NumberOfUsers => Property<uint>("NumberOfUsers");
    public ushort OSType => Property<ushort>("OSType");
    public string OtherTypeDescription => Property<string>("OtherTypeDescription");
    public ulong SizeStoredInPagingFiles => Property<ulong>("SizeStoredInPagingFiles");
    public ulong TotalSwapSpaceSize => Property<ulong>("TotalSwapSpaceSize");
    public ulong TotalVirtualMemorySize => Property<ulong>("TotalVirtualMemorySize");
    public ulong TotalVisibleMemorySize => Property<ulong>("TotalVisibleMemorySize");
    public string Version => Property<string>("Version");
    public string? BootDevice => Property<string>("BootDevice");
    public string BuildNumber => Property<string>("BuildNumber");
    public string? BuildType => Property<string>("BuildType");
    public string CodeSet => Property<string>("CodeSet");
    public string CountryCode => Property<string>("CountryCode");
    public string? CSDVersion => Property<string>("CSDVersion");
    public bool DataExecutionPrevention_Available => Property<bool>("DataExecutionPrevention_Available");
    public bool DataExecutionPrevention_32BitApplications => Property<bool>("DataExecutionPrevention_32BitApplications");
    public bool DataExecutionPrevention_Drivers => Property<bool>("DataExecutionPrevention_Drivers");
    /// <summary>
    /// The policy is read as a byte and widened to ushort by an implicit conversion. The reported
    /// value therefore stays within 0 to 255, even though the member type allows more.
    /// </summary>
    public ushort DataExecutionPrevention_SupportPolicy => Property<byte>("DataExecutionPrevention_SupportPolicy");
    public bool Debug => Property<bool>("Debug");
    public uint EncryptionLevel => Property<uint>("EncryptionLevel");
    /// <summary>
    /// Like the DEP policy, the boost is read as a byte and widened, which limits it to 0 to 255.
    /// </summary>
    public ushort ForegroundApplicationBoost => Property<byte>("ForegroundApplicationBoost");
    public uint LargeSystemCache => Property<uint>("LargeSystemCache");
    public string Locale => Property<string>("Locale");
    public string? Manufacturer => Property<string>("Manufacturer");
    /// <summary>
    /// MUILanguages is read as a string array and may be null, so callers check it before
    /// iterating.
    /// </summary>
    public string[]? MUILanguages => Property<string[]>("MUILanguages");
    public uint OperatingSystemSKU => Property<uint>("OperatingSystemSKU");
    public string? Organization => Property<string>("Organization");
    public string OSArchitecture => Property<string>("OSArchitecture");
    public uint OSLanguage => Property<uint>("OSLanguage");
    public uint OSProductSuite => Property<uint>("OSProductSuite");
    public bool PAEEnabled => Property<bool>("PAEEnabled");
    public string? PlusProductID => Property<string>("PlusProductID");
    public string? PlusVersionNumber => Property<string>("PlusVersionNumber");
    public bool PortableOperatingSystem => Property<bool>("PortableOperatingSystem");
    public bool Primary => Property<bool>("Primary");
    public uint ProductType => Property<uint>("ProductType");
    public string RegisteredUser => Property<string>("RegisteredUser");
    public string SerialNumber => Property<string>("SerialNumber");
    public ushort ServicePackMajorVersion => Property<ushort>("ServicePackMajorVersion");
    public ushort ServicePackMinorVersion => Property<ushort>("ServicePackMinorVersion");
    public uint SuiteMask => Property<uint>("SuiteMask");
    public string SystemDevice => Property<string>("SystemDevice");
    public string SystemDirectory => Property<string>("SystemDirectory");
    public string SystemDrive => Property<string>("SystemDrive");
    public string WindowsDirectory => Property<string>("WindowsDirectory");
    /// <summary>
    /// Both quantum settings are also read as bytes and widened to ushort, so each stays between 0
    /// and 255.
    /// </summary>
    public ushort QuantumLength => Property<byte>("QuantumLength");
    public ushort QuantumType => Property<byte>("QuantumType");
}
