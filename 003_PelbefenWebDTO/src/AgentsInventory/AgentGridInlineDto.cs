/*
 * Flattens an agent into one grid row. Related entities appear as text, such as AgentTypeName,
 * UsedByFullName or OrganizationalStructureName, rather than as nested objects, so each fits a
 * single column. Only the asset stays nested. Custom attributes arrive in a dictionary keyed by
 * attribute name. The shared hardware and network fields have the same names and types as in
 * AgentDto, so copying them needs no conversion.
 */
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.AgentsInventory;

/// <summary>
/// One agent row of a grid: the agent's own data with related names flattened, its asset and
/// its custom attribute values by attribute name.
/// </summary>
public class AgentGridInlineDto : BaseDto
{
    public Guid Id { get; set; }
    public bool IsActive { get; set; }
    public AgentRegistrationStatus RegistrationStatus { get; set; }
    public string AgentTypeName { get; set; }
    public DateTime CreatedDate { get; set; }
    public DateTime LastSeenDate { get; set; }
    public DateTime? LastRebootTime { get; set; }
    public DateTime? FirstCheckInTime { get; set; }
    public DateTime? LastCheckInTime { get; set; }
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
    public int? MemorySizeInMegabytes { get; set; }
    public string MemoryMaxSize { get; set; }
    public string MemorySlotsNumber { get; set; }
    public string InstallationId { get; set; }
    public string LastIP { get; set; }
    public string IMEINo { get; set; }
    public string ConnectionGatewayIP { get; set; }
    public string DNSServer1 { get; set; }
    public string DNSServer2 { get; set; }
    public string DHCPServer { get; set; }
    public string MacAddress { get; set; }
    public string Model { get; set; }
    public string Vendor { get; set; }
    public string SerialNo { get; set; }
    public string OperatingSystem { get; set; }
    public string OperatingSystemVersion { get; set; }
    public string OperatingSystemBuildVersion { get; set; }
    public string LoggedUser { get; set; }
    public string LastLoggedUserLogin { get; set; }
    public string TeamViewerId { get; set; }
    public string DomainControllerName { get; set; }
    public int ITMAgentId { get; set; }
    public Guid? OrganizationalStructureId { get; set; }
    /// <summary>
    /// Names are kept beside their Guid keys, so a row can show the text and still link to the
    /// record.
    /// </summary>
    public string OrganizationalStructureName { get; set; }
    public string ConfigurationGroupName { get; set; }
    public Guid? UsedById { get; set; }
    public string UsedByFullName { get; set; }
    public Guid? LastLoggedPersonId { get; set; }
    public string LastLoggedPersonFullName { get; set; }
    public Guid? DomainControllerId { get; set; }
    public DateTime? ArchivingDate { get; set; }
    /// <summary>
    /// Archiving and liquidation each pair a nullable date with the full name of the person
    /// recorded for it.
    /// </summary>
    public string ArchivingByFullName { get; set; }
    public DateTime? LiquidatedDate { get; set; }
    public string LiquidatedByFullName { get; set; }
    public DateTime? WarrantyExpired { get; set; }
    public string ExternalKey { get; set; }
    public string ChassisType { get; set; }
    public string ChassisSerialNumber { get; set; }
    /// <summary>
    /// The one nested object in the row, using the asset grid form rather than the full asset.
    /// </summary>
    public AssetGridInlineDto Asset { get; set; }
    /// <summary>
    /// Maps each custom attribute name to its value as text, so attributes of every type reach the
    /// grid as strings.
    /// </summary>
    public Dictionary<string, string> Values { get; set; }
    /// <summary>
    /// ConditionalAgentGroupFormatted holds the groups as a single formatted string rather than a
    /// list.
    /// </summary>
    public bool HasConfigurationOverrides { get; set; }
    public string ConditionalAgentGroupFormatted { get; set; }
    /// <summary>
    /// A non-nullable double, so a row with no score set carries 0.
    /// </summary>
    public double VulnerabilityMaxScore { get; set; }
}
