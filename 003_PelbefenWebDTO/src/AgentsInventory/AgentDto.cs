/*
 * Carries one agent's full record to the web layer: identity and registration state, check-in and
 * lifecycle dates, the hardware and network data it reported, and nested objects for its type,
 * organizational unit, user and mobile state. Each nested object sits beside its Guid key, as with
 * AgentTypeId and AgentType or UsedById and UsedBy, and nothing in this class keeps a key and its
 * object in step, so a sender may fill either one alone. Value-type fields such as CreatedDate,
 * LastSeenDate and ITMAgentId can't be null and hold their type's default when unset.
 */
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.MobileDeviceConnectivity;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.OrganizationalStructure;
using Pelbefen.Web.DTO.Core.Person;

namespace Pelbefen.Web.DTO.AgentsInventory;

/// <summary>
/// An agent (Windows or mobile) with the device data it last reported.
/// </summary>
public class AgentDto : BaseDto
{
    public Guid Id { get; set; }
    public bool IsActive { get; set; }
    public AgentRegistrationStatus RegistrationStatus { get; set; }
    public DateTime CreatedDate { get; set; }
    public DateTime LastSeenDate { get; set; }
    public DateTime? LastRebootTime { get; set; }
    public DateTime? FirstCheckInTime { get; set; }
    public DateTime? LastCheckInTime { get; set; }
    public Guid AgentTypeId { get; set; }
    public AgentTypeDto AgentType { get; set; }
    public string AgentVersion { get; set; }
    public string Name { get; set; }
    public string NetworkName { get; set; }
    public string ServiceTag { get; set; }
    public string MotherBoardManufacturer { get; set; }
    public string MotherBoardModel { get; set; }
    public string MotherBoardVersion { get; set; }
    public string MotherBoardSerialNumber { get; set; }
    public string CpuModel { get; set; }
    public string HddSerialNumber { get; set; }
    public string HddType { get; set; }
    /// <summary>
    /// Memory size is a whole number of megabytes, while the maximum size and slot count beside it
    /// stay plain text.
    /// </summary>
    public int? MemorySizeInMegabytes { get; set; }
    public string MemoryMaxSize { get; set; }
    public string MemorySlotsNumber { get; set; }
    public string InstallationId { get; set; }
    public string LastIP { get; set; }
    public string ConnectionGatewayIP { get; set; }
    public string DNSServer1 { get; set; }
    public string DNSServer2 { get; set; }
    public string DHCPServer { get; set; }
    public string MacAddress { get; set; }
    public string Model { get; set; }
    public string Vendor { get; set; }
    public string IMEINo { get; set; }
    public string SerialNo { get; set; }
    public string OperatingSystem { get; set; }
    public string OperatingSystemVersion { get; set; }
    public string OperatingSystemBuildVersion { get; set; }
    public string LoggedUser { get; set; }
    public string LastLoggedUserLogin { get; set; }
    public string TeamViewerId { get; set; }
    public string DomainControllerName { get; set; }
    /// <summary>
    /// DomainControllerId is a key kept beside the DomainControllerName text; this class does not
    /// tie the two together.
    /// </summary>
    public Guid? DomainControllerId { get; set; }
    /// <summary>
    /// Held as a raw nullable int rather than an enum, so any integer value passes through
    /// unchecked.
    /// </summary>
    public int? MobileDeviceActivationType { get; set; }
    public Guid? AssetId { get; set; }
    /// <summary>
    /// A plain int, unlike the Guid Id, so an unset value reads as 0.
    /// </summary>
    public int ITMAgentId { get; set; }
    public Guid? OrganizationalStructureId { get; set; }
    public OrganizationalStructureDto OrganizationalStructure { get; set; }
    public Guid? LastScanSoftwareId { get; set; }
    public Guid? LastScanFileId { get; set; }
    public Guid? LastScanHardwareId { get; set; }
    /// <summary>
    /// The LastScan... ids point at the newest scan of each kind, and this class carries only the
    /// keys, not the scans.
    /// </summary>
    public Guid? LastScanMobileDeviceHardwareSIMId { get; set; }
    public Guid? LastMobileDeviceLocationId { get; set; }
    public MobileDeviceLocationDto LastMobileDeviceLocation { get; set; }
    public Guid? MobileDeviceConnectivityId { get; set; }
    public MobileDeviceConnectivityDto MobileDeviceConnectivity { get; set; }
    public Guid? LastMobileDeviceBatteryStateId { get; set; }
    public MobileDeviceBatteryStateDto LastMobileDeviceBatteryState { get; set; }
    public Guid? UsedById { get; set; }
    public PersonDto UsedBy { get; set; }
    public Guid? LastLoggedPersonId { get; set; }
    /// <summary>
    /// Archiving, liquidation and warranty dates are nullable, so null means the date is not set.
    /// </summary>
    public DateTime? ArchivingDate { get; set; }
    public DateTime? LiquidatedDate { get; set; }
    public DateTime? WarrantyExpired { get; set; }
    public Guid? ConfigurationGroupId { get; set; }
    public bool IsInPrivateMode { get; set; }
    public string ExternalKey { get; set; }
}
