/*
 * Declares read-only contracts for machine records, one per WMI class, covering the motherboard,
 * network adapters, the operating system, disk drives, memory modules, installed products, the
 * system enclosure, user accounts and video controllers. All nine extend a common base that
 * carries five shared members. Every member has only a get accessor, so values only flow out to
 * callers, and whatever fills them lives in the implementing types. There is no logic, shared
 * state or required call order. Code that must handle every record alike can rely only on the base
 * members, even though names like Manufacturer, SerialNumber and CreationClassName recur across
 * several interfaces.
 */
using System;

namespace Pelbefen.DevicesDiscovery.WMI.Discovery;

/// <summary>
/// Caption, Description, InstallDate, Name and Status are the only members a caller can read
/// without knowing which of the nine derived interfaces it holds. Members like Manufacturer are
/// declared separately in each interface, so a collection typed as IWMIElement needs a cast to the
/// specific interface to reach them.
/// </summary>
public interface IWMIElement
{
    string Caption { get; }
    string Description { get; }
    /// <summary>
    /// DateTime is a non-nullable value type, so an element with no install date must still return
    /// some date. Through this member alone, a caller cannot tell a missing value from a real one.
    /// </summary>
    DateTime InstallDate { get; }
    string Name { get; }
    string Status { get; }
}
/// <summary>
/// https://learn.microsoft.com/en-us/windows/win32/cimwin32prov/win32-motherboarddevice
/// </summary>
public interface IMotherboard : IWMIElement
{
    /// <summary>
    /// The array members here and in other interfaces are reference types, so the contract allows a
    /// null or an empty array. Callers should check before enumerating.
    /// </summary>
    string[] ConfigOptions { get; }
    string CreationClassName { get; }
    float Depth { get; }
    float Height { get; }
    /// <summary>
    /// Each bool member can hold only true or false. A property with no value must surface as one
    /// of the two, so false cannot be read as a confirmed "no".
    /// </summary>
    bool HostingBoard { get; }
    bool HotSwappable { get; }
    string Manufacturer { get; }
    string Model { get; }
    string OtherIdentifyingInfo { get; }
    string PartNumber { get; }
    bool PoweredOn { get; }
    string Product { get; }
    bool Removable { get; }
    bool Replaceable { get; }
    string RequirementsDescription { get; }
    bool RequiresDaughterBoard { get; }
    string SerialNumber { get; }
    string SKU { get; }
    string SlotLayout { get; }
    bool SpecialRequirements { get; }
    string Tag { get; }
    string Version { get; }
    float Weight { get; }
    float Width { get; }
}
/// <summary>
/// https://learn.microsoft.com/en-us/windows/win32/cimwin32prov/win32-networkadapter
/// </summary>
public interface INetworkAdapter : IWMIElement
{
    string AdapterType { get; }
    ushort AdapterTypeID { get; }
    bool AutoSense { get; }
    ushort Availability { get; }
    uint ConfigManagerErrorCode { get; }
    bool ConfigManagerUserConfig { get; }
    string CreationClassName { get; }
    string DeviceID { get; }
    bool ErrorCleared { get; }
    string ErrorDescription { get; }
    string GUID { get; }
    uint Index { get; }
    bool Installed { get; }
    uint InterfaceIndex { get; }
    uint LastErrorCode { get; }
    string MACAddress { get; }
    string Manufacturer { get; }
    uint MaxNumberControlled { get; }
    /// <summary>
    /// MaxSpeed and Speed are ulong. Combining them with signed long values needs an explicit cast,
    /// and unchecked addition of two large values wraps past ulong.MaxValue instead of failing.
    /// </summary>
    ulong MaxSpeed { get; }
    string NetConnectionID { get; }
    ushort NetConnectionStatus { get; }
    bool NetEnabled { get; }
    string[] NetworkAddresses { get; }
    string PermanentAddress { get; }
    bool PhysicalAdapter { get; }
    string PNPDeviceID { get; }
    ushort[] PowerManagementCapabilities { get; }
    bool PowerManagementSupported { get; }
    string ProductName { get; }
    string ServiceName { get; }
    ulong Speed { get; }
    ushort StatusInfo { get; }
    string SystemCreationClassName { get; }
    string SystemName { get; }
    /// <summary>
    /// TimeOfLastReset is non-nullable like the base InstallDate, so an adapter that reports no
    /// reset time still yields a DateTime value.
    /// </summary>
    DateTime TimeOfLastReset { get; }
}
/// <summary>
/// https://learn.microsoft.com/en-us/windows/win32/cimwin32prov/win32-operatingsystem
/// </summary>
public interface IOperatingSystem : IWMIElement
{
    string BootDevice { get; }
    string BuildNumber { get; }
    string BuildType { get; }
    string CodeSet { get; }
    string CountryCode { get; }
    string CreationClassName { get; }
    string CSCreationClassName { get; }
    string CSDVersion { get; }
    string CSName { get; }
    /// <summary>
    /// CurrentTimeZone is a signed short, unlike most numeric members here, so negative values are
    /// representable. Code that copies it into an unsigned field would lose them.
    /// </summary>
    short CurrentTimeZone { get; }
    bool DataExecutionPrevention_32BitApplications { get; }
    bool DataExecutionPrevention_Available { get; }
    bool DataExecutionPrevention_Drivers { get; }
    ushort DataExecutionPrevention_SupportPolicy { get; }
    bool Debug { get; }
    bool Distributed { get; }
    uint EncryptionLevel { get; }
    ushort ForegroundApplicationBoost { get; }
    /// <summary>
    /// The memory and paging figures are ulong. In an unchecked context, a difference such as
    /// TotalVisibleMemorySize - FreePhysicalMemory wraps instead of going negative when the second
    /// value is larger. For example, 100 - 150 yields 18,446,744,073,709,551,566.
    /// </summary>
    ulong FreePhysicalMemory { get; }
    ulong FreeSpaceInPagingFiles { get; }
    ulong FreeVirtualMemory { get; }
    uint LargeSystemCache { get; }
    DateTime LastBootUpTime { get; }
    DateTime LocalDateTime { get; }
    string Locale { get; }
    string Manufacturer { get; }
    uint MaxNumberOfProcesses { get; }
    ulong MaxProcessMemorySize { get; }
    string[] MUILanguages { get; }
    uint NumberOfLicensedUsers { get; }
    uint NumberOfProcesses { get; }
    uint NumberOfUsers { get; }
    uint OperatingSystemSKU { get; }
    string Organization { get; }
    string OSArchitecture { get; }
    uint OSLanguage { get; }
    uint OSProductSuite { get; }
    ushort OSType { get; }
    string OtherTypeDescription { get; }
    bool PAEEnabled { get; }
    string PlusProductID { get; }
    string PlusVersionNumber { get; }
    bool PortableOperatingSystem { get; }
    bool Primary { get; }
    uint ProductType { get; }
    ushort QuantumLength { get; }
    ushort QuantumType { get; }
    string RegisteredUser { get; }
    string SerialNumber { get; }
    ushort ServicePackMajorVersion { get; }
    ushort ServicePackMinorVersion { get; }
    ulong SizeStoredInPagingFiles { get; }
    uint SuiteMask { get; }
    string SystemDevice { get; }
    string SystemDirectory { get; }
    string SystemDrive { get; }
    ulong TotalSwapSpaceSize { get; }
    ulong TotalVirtualMemorySize { get; }
    ulong TotalVisibleMemorySize { get; }
    string Version { get; }
    string WindowsDirectory { get; }
}
/// <summary>
/// https://learn.microsoft.com/en-us/windows/win32/cimwin32prov/win32-diskdrive
/// </summary>
public interface IPhysicalDrive : IWMIElement
{
    ushort Availability { get; }
    uint BytesPerSector { get; }
    ushort[] Capabilities { get; }
    string[] CapabilityDescriptions { get; }
    string CompressionMethod { get; }
    uint ConfigManagerErrorCode { get; }
    bool ConfigManagerUserConfig { get; }
    string CreationClassName { get; }
    ulong DefaultBlockSize { get; }
    string DeviceID { get; }
    bool ErrorCleared { get; }
    string ErrorDescription { get; }
    string ErrorMethodology { get; }
    string FirmwareRevision { get; }
    uint Index { get; }
    string InterfaceType { get; }
    uint LastErrorCode { get; }
    string Manufacturer { get; }
    ulong MaxBlockSize { get; }
    ulong MaxMediaSize { get; }
    bool MediaLoaded { get; }
    string MediaType { get; }
    ulong MinBlockSize { get; }
    string Model { get; }
    bool NeedsCleaning { get; }
    uint NumberOfMediaSupported { get; }
    uint Partitions { get; }
    string PNPDeviceID { get; }
    ushort[] PowerManagementCapabilities { get; }
    bool PowerManagementSupported { get; }
    uint SCSIBus { get; }
    ushort SCSILogicalUnit { get; }
    ushort SCSIPort { get; }
    ushort SCSITargetId { get; }
    uint SectorsPerTrack { get; }
    string SerialNumber { get; }
    uint Signature { get; }
    /// <summary>
    /// Size, TotalCylinders, TotalSectors and TotalTracks are ulong, while Partitions, TotalHeads
    /// and BytesPerSector are uint. Products of uint members are computed in uint and can overflow
    /// before being widened, so cast to ulong first.
    /// </summary>
    ulong Size { get; }
    ushort StatusInfo { get; }
    string SystemCreationClassName { get; }
    string SystemName { get; }
    ulong TotalCylinders { get; }
    uint TotalHeads { get; }
    ulong TotalSectors { get; }
    ulong TotalTracks { get; }
    uint TracksPerCylinder { get; }
}
/// <summary>
/// https://learn.microsoft.com/en-us/windows/win32/cimwin32prov/win32-physicalmemory
/// </summary>
public interface IPhysicalMemory : IWMIElement
{
    uint Attributes { get; }
    string BankLabel { get; }
    /// <summary>
    /// Capacity is ulong but Speed and the voltages are uint. A running total of Capacity over
    /// several modules should stay in ulong, because any value above 4,294,967,295 does not fit in
    /// uint.
    /// </summary>
    ulong Capacity { get; }
    uint ConfiguredClockSpeed { get; }
    uint ConfiguredVoltage { get; }
    string CreationClassName { get; }
    ushort DataWidth { get; }
    string DeviceLocator { get; }
    ushort FormFactor { get; }
    bool HotSwappable { get; }
    ushort InterleaveDataDepth { get; }
    uint InterleavePosition { get; }
    string Manufacturer { get; }
    uint MaxVoltage { get; }
    ushort MemoryType { get; }
    uint MinVoltage { get; }
    string Model { get; }
    string OtherIdentifyingInfo { get; }
    string PartNumber { get; }
    uint PositionInRow { get; }
    bool PoweredOn { get; }
    bool Removable { get; }
    bool Replaceable { get; }
    string SerialNumber { get; }
    string SKU { get; }
    uint SMBIOSMemoryType { get; }
    uint Speed { get; }
    string Tag { get; }
    ushort TotalWidth { get; }
    ushort TypeDetail { get; }
    string Version { get; }
}
/// <summary>
/// https://learn.microsoft.com/en-us/windows/win32/cimwin32prov/win32-product
/// </summary>
public interface IProduct : IWMIElement
{
    string IdentifyingNumber { get; }
    string InstallSource { get; }
    short InstallState { get; }
    string Language { get; }
    string PackageName { get; }
    string Vendor { get; }
    string Version { get; }
    /// <summary>
    /// This string InstallDate hides the DateTime InstallDate inherited from IWMIElement. Which one
    /// a caller reads depends on the static type of the reference, IProduct or IWMIElement. An
    /// implementing class must supply both, with at least one implemented explicitly, since two
    /// members cannot share the name in one class.
    /// </summary>
    string InstallDate { get; }
    /// <summary>
    /// InstallDate2 is the separate DateTime member on this interface. It is not linked to either
    /// InstallDate by anything declared here.
    /// </summary>
    DateTime InstallDate2 { get; }
}
/// <summary>
/// https://learn.microsoft.com/en-us/windows/win32/cimwin32prov/win32-systemenclosure
/// </summary>
public interface ISystemEnclosure : IWMIElement
{
    /// <summary>
    /// The explicit public modifier means the same as the implicit accessibility of interface
    /// members. These two members redeclare names that also appear in IMotherboard and other
    /// interfaces without sharing a common declaration.
    /// </summary>
    public string Manufacturer { get; }
    public string SerialNumber { get; }
}
/// <summary>
/// https://learn.microsoft.com/en-us/windows/win32/cimwin32prov/win32-useraccount
/// </summary>
public interface IUserAccount : IWMIElement
{
    uint AccountType { get; }
    bool Disabled { get; }
    string Domain { get; }
    string FullName { get; }
    bool LocalAccount { get; }
    bool Lockout { get; }
    bool PasswordChangeable { get; }
    bool PasswordExpires { get; }
    bool PasswordRequired { get; }
    string SID { get; }
    ushort SIDType { get; }

    bool _LocalAdmin { get; }

}
/// <summary>
/// https://learn.microsoft.com/en-us/windows/win32/cimwin32prov/win32-videocontroller
/// </summary>
public interface IVideoController : IWMIElement
{
    ushort[] AcceleratorCapabilities { get; }
    string AdapterCompatibility { get; }
    string AdapterDACType { get; }
    /// <summary>
    /// AdapterRAM is uint, so it holds at most 4,294,967,295. Any larger amount cannot be expressed
    /// through this member, unlike the ulong members elsewhere in these interfaces.
    /// </summary>
    uint AdapterRAM { get; }
    ushort Availability { get; }
    string[] CapabilityDescriptions { get; }
    uint ColorTableEntries { get; }
    uint ConfigManagerErrorCode { get; }
    bool ConfigManagerUserConfig { get; }
    string CreationClassName { get; }
    uint CurrentBitsPerPixel { get; }
    uint CurrentHorizontalResolution { get; }
    ulong CurrentNumberOfColors { get; }
    uint CurrentNumberOfColumns { get; }
    uint CurrentNumberOfRows { get; }
    uint CurrentRefreshRate { get; }
    ushort CurrentScanMode { get; }
    uint CurrentVerticalResolution { get; }
    string DeviceID { get; }
    uint DeviceSpecificPens { get; }
    uint DitherType { get; }
    /// <summary>
    /// DriverDate is a non-nullable DateTime, so a controller reporting no driver date still
    /// returns some date value.
    /// </summary>
    DateTime DriverDate { get; }
    string DriverVersion { get; }
    bool ErrorCleared { get; }
    string ErrorDescription { get; }
    uint ICMIntent { get; }
    uint ICMMethod { get; }
    string InfFilename { get; }
    string InfSection { get; }
    string InstalledDisplayDrivers { get; }
    uint LastErrorCode { get; }
    uint MaxMemorySupported { get; }
    uint MaxNumberControlled { get; }
    uint MaxRefreshRate { get; }
    uint MinRefreshRate { get; }
    bool Monochrome { get; }
    ushort NumberOfColorPlanes { get; }
    uint NumberOfVideoPages { get; }
    string PNPDeviceID { get; }
    ushort[] PowerManagementCapabilities { get; }
    bool PowerManagementSupported { get; }
    ushort ProtocolSupported { get; }
    uint ReservedSystemPaletteEntries { get; }
    uint SpecificationVersion { get; }
    ushort StatusInfo { get; }
    string SystemCreationClassName { get; }
    string SystemName { get; }
    uint SystemPaletteEntries { get; }
    DateTime TimeOfLastReset { get; }
    ushort VideoArchitecture { get; }
    ushort VideoMemoryType { get; }
    ushort VideoMode { get; }
    string VideoModeDescription { get; }
    string VideoProcessor { get; }
}
