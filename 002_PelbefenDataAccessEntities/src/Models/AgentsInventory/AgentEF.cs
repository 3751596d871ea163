/*
 * Maps one agent row for EF Core. It mixes plain columns for hardware, network, operating system
 * and lifecycle data with reference pairs, where a navigation property and a property of the same
 * name plus Id form one relationship by EF Core convention. Nullable Guid keys make those
 * relationships optional. The three collections at the end reach attribute values, configuration
 * overrides and assets. The context reads and writes these rows through its Agent set.
 */
using Pelbefen.DataAccess.Entities.Models.AgentsInventory.HardwareScans;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory.Mobile;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory.SoftwareScan;
using Pelbefen.DataAccess.Entities.Models.AgetnsInventory.Mobile;
using Pelbefen.DataAccess.Entities.ModelPartials;
using Pelbefen.Shared.AgentsInventory;

namespace Pelbefen.DataAccess.Entities.Models.AgentsInventory;

/// <summary>
/// Row of the Agent table; its properties follow the domain entity it is mapped to and the columns its migrations add.
/// </summary>
public class AgentEF : HorizonEntityBase, IAttributeHolder<AgentEF>
{
    public bool IsActive { get; set; }
    public AgentRegistrationStatus RegistrationStatus { get; set; }
    public string RegistrationPasswordHash { get; set; }
    /// <summary>
    /// CreatedDate and LastSeenDate are non-nullable, so an agent saved without them stores
    /// default(DateTime), 0001-01-01, rather than null.
    /// </summary>
    public DateTime CreatedDate { get; set; }
    public DateTime LastSeenDate { get; set; }
    public DateTime? LastRebootTime { get; set; }
    public DateTime? FirstCheckInTime { get; set; }
    public DateTime? LastCheckInTime { get; set; }
    /// <summary>
    /// AgentTypeId is a non-nullable Guid, so by convention the AgentType relationship is required
    /// and, unless configured otherwise, deleting an agent type cascades to its agents.
    /// </summary>
    public Guid AgentTypeId { get; set; }
    public AgentTypeEF AgentType { get; set; }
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
    /// This is a whole number of megabytes, so 16 GB is stored as 16384. MemoryMaxSize and
    /// MemorySlotsNumber are strings, so they can't be compared or summed as numbers without
    /// parsing.
    /// </summary>
    public int? MemorySizeInMegabytes { get; set; }
    public string MemoryMaxSize { get; set; }
    public string MemorySlotsNumber { get; set; }
    public string InstallationId { get; set; }
    /// <summary>
    /// Addresses and server names are plain strings; this type checks no format.
    /// </summary>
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
    public string SecureAndroidId { get; set; }
    public string FCMToken { get; set; }
    public string LoggedUser { get; set; }
    public string LastLoggedUserLogin { get; set; }
    public string TeamViewerId { get; set; }
    public string DomainControllerName { get; set; }
    public OrganizationalStructureEF OrganizationalStructure { get; set; }
    public int? MobileDeviceActivationType { get; set; }
    public DateTime? RemovedDate { get; set; }
    /// <summary>
    /// AssetId has no reference navigation beside it in this class. The Asset property below is a
    /// collection whose foreign key lives on the asset side, so the two do not form one pair.
    /// </summary>
    public Guid? AssetId { get; set; }
    /// <summary>
    /// Non-nullable int, so an agent saved without it stores 0.
    /// </summary>
    public int ITMAgentId { get; set; }
    public Guid? OrganizationalStructureId { get; set; }
    /// <summary>
    /// ScanHardwareEF also holds its own AgentId, so an agent and its latest hardware scan link in
    /// both directions through separate keys. Nothing in this class keeps those keys in step.
    /// </summary>
    public ScanSoftwareEF LastScanSoftware { get; set; }
    public Guid? LastScanSoftwareId { get; set; }
    /// <summary>
    /// LastScanFileId has no navigation here and is held as a bare column value.
    /// </summary>
    public Guid? LastScanFileId { get; set; }
    public ScanHardwareEF LastScanHardware { get; set; }
    public Guid? LastScanHardwareId { get; set; }
    public ScanMobileDeviceHardwareSIMEF LastScanMobileDeviceHardwareSIM { get; set; }
    public Guid? LastScanMobileDeviceHardwareSIMId { get; set; }
    public MobileDeviceLocationEF LastMobileDeviceLocation { get; set; }
    public Guid? LastMobileDeviceLocationId { get; set; }
    public MobileDeviceConnectivityEF MobileDeviceConnectivity { get; set; }
    public Guid? MobileDeviceConnectivityId { get; set; }
    public MobileDeviceBatteryStateEF LastMobileDeviceBatteryState { get; set; }
    public Guid? LastMobileDeviceBatteryStateId { get; set; }
    /// <summary>
    /// UsedBy, LastLoggedPerson, ArchivingBy and LiquidatedBy all point at PersonEF. Each is paired
    /// with its own Id property by name, so they stay four separate relationships.
    /// </summary>
    public PersonEF UsedBy { get; set; }
    public Guid? UsedById { get; set; }
    public PersonEF LastLoggedPerson { get; set; }
    public Guid? LastLoggedPersonId { get; set; }
    public Guid? DomainControllerId { get; set; }
    public DateTime? ArchivingDate { get; set; }
    public PersonEF ArchivingBy { get; set; }
    public Guid? ArchivingById { get; set; }
    public DateTime? LiquidatedDate { get; set; }
    public PersonEF LiquidatedBy { get; set; }
    public Guid? LiquidatedById { get; set; }
    /// <summary>
    /// RemovedBy points at UserIdentityEF, unlike the PersonEF references, and goes with
    /// RemovedDate above.
    /// </summary>
    public UserIdentityEF RemovedBy { get; set; }
    public Guid? RemovedById { get; set; }
    public DateTime? WarrantyExpired { get; set; }
    public Guid? ConfigurationGroupId { get; set; }
    public ConfigurationGroupEF ConfigurationGroup { get; set; }
    public bool IsInPrivateMode { get; set; }
    /// <summary>
    /// The bool? fields have three states, and null is distinct from false.
    /// </summary>
    public bool? DisallowedUserAccountsWithAdministrativePrivileges { get; set; }
    public string ExternalKey { get; set; }
    public string ChassisType { get; set; }
    public string ChassisSerialNumber { get; set; }
    public bool? IsAnyVulnerabilities { get; set; }
    public double? VulnerabilityMaxScore { get; set; }
    /// <summary>
    /// This is the same closed type as the context's AgentAttributeValue set, so values added here
    /// land in that set's table. None of these collections is initialized, so on a new AgentEF they
    /// are null until assigned.
    /// </summary>
    public ICollection<AttributeValueEF<AgentEF>> AttributeValues { get; set; }
    public ICollection<ConfigurationOverrideEF> ConfigurationOverrides { get; set; }
    public ICollection<AssetEF> Asset { get; set; }
}
