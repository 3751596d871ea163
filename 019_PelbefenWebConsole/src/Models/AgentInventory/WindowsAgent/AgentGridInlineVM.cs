/*
 * Turns an agent DTO into a flat grid-row model whose shown properties carry display names. The
 * DTO constructor copies the fields one by one. It converts the creation, last-seen, archiving,
 * liquidation and warranty dates to the server's local time. It also builds a nested asset row in
 * which missing text fields become empty strings. The parameterless constructor fills nothing, so
 * code that needs Asset present must use the DTO constructor. FCMToken, AssetsFormatted and UsedBy
 * are set by neither constructor and stay at their defaults unless a caller assigns them.
 */
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.DTO.AgentsInventory;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AgentInventory.WindowsAgent;

public class AgentGridInlineVM
{
    /// <summary>
    /// Leaves every property at its default. Strings, Asset, UsedBy and Values are null, dates are
    /// DateTime.MinValue and numbers are zero.
    /// </summary>
    public AgentGridInlineVM()
    { }

    /// <summary>
    /// The dto itself must not be null, since every field is read from it directly and a null dto
    /// throws NullReferenceException on the first assignment. Only the nested dto.Asset may be
    /// null; that case is handled separately below.
    /// </summary>
    public AgentGridInlineVM(AgentGridInlineDto dto)
    {
        Id = dto.Id;
        IsActive = dto.IsActive;
        RegistrationStatus = dto.RegistrationStatus;
        AgentTypeName = dto.AgentTypeName;
        // DateTime.ToLocalTime uses the server process's time zone, not the browser's. On a UTC+2
        // host a UTC value of 12:00 becomes 14:00. A value whose Kind is Local comes back
        // unchanged, and an Unspecified one is treated as UTC. The reboot and check-in times on
        // the next lines are copied without conversion, so they keep whatever zone the DTO used.
        CreatedDate = dto.CreatedDate.ToLocalTime();
        LastSeenDate = dto.LastSeenDate.ToLocalTime();
        LastRebootTime = dto.LastRebootTime;
        FirstCheckInTime = dto.FirstCheckInTime;
        LastCheckInTime = dto.LastCheckInTime;
        AgentVersion = dto.AgentVersion;
        Name = dto.Name;
        NetworkName = dto.NetworkName;
        ServiceTag = dto.ServiceTag;
        MotherBoardManufacturer = dto.MotherBoardManufacturer;
        MotherBoardModel = dto.MotherBoardModel;
        MotherBoardVersion = dto.MotherBoardVersion;
        MotherBoardSerialNumber = dto.MotherBoardSerialNumber;
        CpuModel = dto.CpuModel;
        HddSerialNumber = dto.HddSerialNumber;
        HddType = dto.HddType;
        MemorySizeInMegabytes = dto.MemorySizeInMegabytes;
        MemoryMaxSize = dto.MemoryMaxSize;
        MemorySlotsNumber = dto.MemorySlotsNumber;
        InstallationId = dto.InstallationId;
        LastIP = dto.LastIP;
        IMEINo = dto.IMEINo;
        ConnectionGatewayIP = dto.ConnectionGatewayIP;
        DNSServer1 = dto.DNSServer1;
        DNSServer2 = dto.DNSServer2;
        DHCPServer = dto.DHCPServer;
        MacAddress = dto.MacAddress;
        Model = dto.Model;
        Vendor = dto.Vendor;
        SerialNo = dto.SerialNo;
        OperatingSystem = dto.OperatingSystem;
        OperatingSystemVersion = dto.OperatingSystemVersion;
        OperatingSystemBuildVersion = dto.OperatingSystemBuildVersion;
        LoggedUser = dto.LoggedUser;
        LastLoggedUserLogin = dto.LastLoggedUserLogin;
        TeamViewerId = dto.TeamViewerId;
        DomainControllerName = dto.DomainControllerName;
        ITMAgentId = dto.ITMAgentId;
        OrganizationalStructureName = dto.OrganizationalStructureName;
        ConfigurationGroupName = dto.ConfigurationGroupName;
        UsedByFullName = dto.UsedByFullName;
        LastLoggedPersonFullName = dto.LastLoggedPersonFullName;
        // The null-conditional call converts only a date that is present, so a missing archiving,
        // liquidation or warranty date stays null instead of turning into a converted value.
        ArchivingDate = dto.ArchivingDate?.ToLocalTime();
        ArchivingByFullName = dto.ArchivingByFullName;
        LiquidatedByFullName = dto.LiquidatedByFullName;
        LiquidatedDate = dto.LiquidatedDate?.ToLocalTime();
        WarrantyExpired = dto.WarrantyExpired?.ToLocalTime();
        ExternalKey = dto.ExternalKey;
        ChassisType = dto.ChassisType;
        ChassisSerialNumber = dto.ChassisSerialNumber;
        // Assigns the DTO's dictionary reference, so this row and the DTO share one instance and a
        // change made through either is seen by both.
        Values = dto.Values;
        HasConfigurationOverrides = dto.HasConfigurationOverrides;
        ConditionalAgentGroupFormatted = dto.ConditionalAgentGroupFormatted;
        VulnerabilityMaxScore = dto.VulnerabilityMaxScore;

        // When the DTO has no asset, this still produces a default-constructed AssetGridInlineVM,
        // so Asset is never null after this constructor. When an asset is present, text fields
        // fall back to "", CreatedDate and UpdatedDate fall back to DateTime.MinValue and
        // AutoNumber falls back to 0. Other dates and the purchase amounts stay nullable. Of the
        // nested person objects, only ManagedBy coalesces its name to "", so the others can carry
        // a null FullName. The asset's LastSeenDate is the only asset date converted to local
        // time; the rest are copied as given.
        Asset = dto.Asset == null
            ? new()
            : new()
            {
                Id = dto.Asset.Id,
                AssetTypeFullName = dto.Asset?.AssetTypeFullName ?? "",
                CreatedBy = dto.Asset?.CreatedBy ?? "",
                CreatedDate = dto.Asset?.CreatedDate ?? DateTime.MinValue,
                UpdatedBy = dto.Asset?.UpdatedBy ?? "",
                UpdatedDate = dto.Asset?.UpdatedDate ?? DateTime.MinValue,
                LiquidatedDate = dto.Asset?.LiquidatedDate,
                LiquidatedByFullName = dto.Asset?.LiquidatedByFullName ?? "",
                OrganizationalStructureFullName =  dto.Asset?.OrganizationalStructureFullName ?? "",
                LocationStructureFullName =  dto.Asset?.LocationStructureFullName ?? "",
                LocationStructureTerritorialCode =  dto.Asset?.LocationStructureTerritorialCode ?? "",
                ProductName =  dto.Asset?.ProductName ?? "",
                LicenseName =  dto.Asset?.LicenseName ?? "",
                SoftwareProductName = dto.Asset?.SoftwareProductName ?? "",
                WarehouseName =  dto.Asset?.WarehouseName ?? "",
                InventoriedDate =  dto.Asset?.InventoriedDate,
                AutoNumber =  dto.Asset?.AutoNumber ?? 0,
                Guarantors =  dto.Asset?.Guarantors ?? "",
                Name =  dto.Asset?.Name ?? "",
                DNSName =  dto.Asset?.DNSName ?? "",
                Description =  dto.Asset?.Description ?? "",
                InventoryNo =  dto.Asset?.InventoryNo ?? "",
                FinancialInventoryNo =  dto.Asset?.FinancialInventoryNo ?? "",
                Vendor =  dto.Asset?.Vendor ?? "",
                Distributor = dto.Asset?.Distributor ?? "",
                DistributorOrganization =  dto.Asset?.DistributorOrganization ?? "",
                SerialNo = dto.Asset?.SerialNo ?? "",
                PartNo = dto.Asset?.PartNo ?? "",
                PurchaseInvoiceNo =  dto.Asset?.PurchaseInvoiceNo ?? "",
                PurchaseDate = dto.Asset?.PurchaseDate,
                PurchaseNetValue = dto.Asset?.PurchaseNetValue,
                PurchaseVAT = dto.Asset?.PurchaseVAT,
                PurchaseGrossValue = dto.Asset?.PurchaseGrossValue,
                IMEINo =  dto.Asset?.IMEINo ?? "",
                IMSINo =  dto.Asset?.IMSINo ?? "",
                IPv4Address =  dto.Asset?.IPv4Address ?? "",
                MacAddress =  dto.Asset?.MacAddress ?? "",
                Model =  dto.Asset?.Model ?? "",
                PhoneNumber = dto.Asset?.PhoneNumber ?? "",
                ManufactureDate = dto.Asset?.ManufactureDate,
                WarrantyExpired = dto.Asset?.WarrantyExpired,
                ExpiryDate = dto.Asset?.ExpiryDate,
                SupportDate = dto.Asset?.SupportDate,
                OperatingSystem = dto.Asset?.OperatingSystem ?? "",
                OperatingSystemVersion = dto.Asset?.OperatingSystemVersion ?? "",
                CpuModel = dto.Asset?.CpuModel ?? "",
                UsedBy = new()
                {
                    Id = dto.Asset?.Id,
                    FullName = dto.Asset?.UsedByFullName
                },
                ReceiptConfirmationBy =  new()
                {
                    FullName = dto.Asset?.ReceiptConfirmationByFullName,
                },
                ReceiptConfirmationDate = dto.Asset?.ReceiptConfirmationDate,
                ReturnConfirmationBy =  new()
                {
                    FullName = dto.Asset?.ReturnConfirmationByFullName,
                },
                ReturnConfirmationDate = dto.Asset?.ReturnConfirmationDate,
                ManagedBy =  new()
                {
                    FullName = dto.Asset?.ManagedByFullName ?? ""
                },
                AssetStateId = dto.Asset?.AssetStateName ?? "",
                OrganizationName =  dto.Asset?.OrganizationName ?? "",
                OrganizationalStructuresFormatted =  dto.Asset?.OrganizationalStructuresFormatted ?? "",
                LocationStructureName = dto.Asset?.LocationStructureName,
                TeamViewerId =  dto.Asset?.TeamViewerId ?? "",
                LastReviewDate = dto.Asset?.LastReviewDate,
                NextReviewDate =  dto.Asset?.NextReviewDate,
                LastSeenDate =  dto.Asset?.LastSeenDate?.ToLocalTime(),
                Department = dto.Asset?.Department ?? "",
                Location = dto.Asset?.Location ?? "",
                CostCenter = dto.Asset?.CostCenter ?? "",
                LoanEndDate = dto.Asset?.LoanEndDate,
            }
            ;
    }

    /// <summary>
    /// Copied straight from the DTO. The nested asset built by the constructor carries its own
    /// separate Id.
    /// </summary>
    public Guid Id { get; set; }
    public bool IsActive { get; set; }

    [Display(Name = "Registration status")]
    public AgentRegistrationStatus RegistrationStatus { get; set; }

    /// <summary>
    /// When built from a DTO, this holds the local-time form of the DTO's creation date.
    /// </summary>
    [Display(Name = "Created")]
    public DateTime CreatedDate { get; set; }

    [Display(Name = "Last Seen")]
    public DateTime LastSeenDate { get; set; }

    public string AgentTypeName { get; set; }

    /// <summary>
    /// Unlike CreatedDate and LastSeenDate, this time and the two check-in times are not converted
    /// to local time by the constructor.
    /// </summary>
    [Display(Name = "Last Reboot")]
    public DateTime? LastRebootTime { get; set; }

    [Display(Name = "First check in")]
    public DateTime? FirstCheckInTime { get; set; }

    [Display(Name = "Last check in")]
    public DateTime? LastCheckInTime { get; set; }

    [Display(Name = "Agent Version")]
    public string AgentVersion { get; set; }
    [Display(Name = "Name")]
    public string Name { get; set; }
    [Display(Name = "Network name")]
    public string NetworkName { get; set; }

    [Display(Name = "IMEI Number")]
    public string IMEINo { get; set; }

    [Display(Name = "Service Tag")]
    public string ServiceTag { get; set; }

    [Display(Name = "Motherboard Manufacturer")]
    public string MotherBoardManufacturer { get; set; }
    
    [Display(Name = "Motherboard Model")]
    public string MotherBoardModel { get; set; }
    
    [Display(Name = "Motherboard Version")]
    public string MotherBoardVersion { get; set; }

    [Display(Name = "Motherboard Serial Number")]
    public string MotherBoardSerialNumber { get; set; }

    [Display(Name = "CPU model")]
    public string CpuModel { get; set; }

    [Display(Name = "Hdd Serial Number")]
    public string HddSerialNumber { get; set; }

    [Display(Name = "Hdd type")]
    public string HddType { get; set; }

    [Display(Name = "Memory size")]
    public int? MemorySizeInMegabytes { get; set; }

    [Display(Name = "Memory max size")]
    public string MemoryMaxSize { get; set; }

    [Display(Name = "Memory slots number")]
    public string MemorySlotsNumber { get; set; }

    [Display(Name = "Installation Id")]
    public string InstallationId { get; set; }
    [Display(Name = "Last IP Address")]
    public string LastIP { get; set; }

    [Display(Name = "Connection gateway IP")]
    public string ConnectionGatewayIP { get; set; }

    [Display(Name = "DNS server 1")]
    public string DNSServer1 { get; set; }

    [Display(Name = "DNS server 2")]
    public string DNSServer2 { get; set; }

    [Display(Name = "DHCP server")]
    public string DHCPServer { get; set; }

    [Display(Name = "MAC address")]
    public string MacAddress { get; set; }
    [Display(Name = "Model")]
    public string Model { get; set; }
    [Display(Name = "Vendor")]
    public string Vendor { get; set; }
    [Display(Name = "Serial no")]
    public string SerialNo { get; set; }
    [Display(Name = "Operating System")]
    public string OperatingSystem { get; set; }
    [Display(Name = "OS Version")]
    public string OperatingSystemVersion { get; set; }

    [Display(Name = "OS build version")]
    public string OperatingSystemBuildVersion { get; set; }

    /// <summary>
    /// Neither constructor sets this, so it stays null unless assigned later.
    /// </summary>
    public string FCMToken { get; set; }
    [Display(Name = "Logged user")]
    public string LoggedUser { get; set; }

    [Display(Name = "Last logged userlogin")]
    public string LastLoggedUserLogin { get; set; }
    [Display(Name = "TeamViewer Id")]
    public string TeamViewerId { get; set; }
    [Display(Name = "Domain controller")]
    public string DomainControllerName { get; set; }
    [Display(Name = "ITM agent Id")]
    public int ITMAgentId { get; set; }
    [Display(Name = "Organizational structure")]
    public string OrganizationalStructureName { get; set; }
    /// <summary>
    /// Neither constructor fills this, so it stays null unless assigned later.
    /// </summary>
    public string AssetsFormatted { get; set; }
    public bool HasConfigurationOverrides { get; set; }

    [Display(Name = "Configuration group")]
    public string ConfigurationGroupName { get; set; }

    [Display(Name = "Used by")]
    public string UsedByFullName { get; set; }

    [Display(Name = "Last logged user")]
    public string LastLoggedPersonFullName { get; set; }

    [Display(Name = "Archiving date")]
    public DateTime? ArchivingDate { get; set; }

    [Display(Name = "Archiving by")]
    public string ArchivingByFullName { get; set; }

    /// <summary>
    /// When built from a DTO, this is null or the DTO's date converted to the server's local time.
    /// </summary>
    [Display(Name = "Liquidated date")]
    public DateTime? LiquidatedDate { get; set; }

    [Display(Name = "Liquidated by")]
    public string LiquidatedByFullName { get; set; }

    /// <summary>
    /// Converted to local time only when the DTO supplies a value; otherwise it stays null.
    /// </summary>
    [Display(Name = "Warranty date")]
    public DateTime? WarrantyExpired { get; set; }

    [Display(Name = "External key")]
    public string ExternalKey { get; set; }

    [Display(Name = "Chassis type")]
    public string ChassisType { get; set; }

    [Display(Name = "Chassis serial number")]
    public string ChassisSerialNumber { get; set; }
    /// <summary>
    /// Never null after the DTO constructor, which puts an empty asset in place when the DTO has
    /// none. After the parameterless constructor it is null.
    /// </summary>
    public AssetGridInlineVM Asset { get; set; }
    /// <summary>
    /// Neither constructor sets this. The nested asset gets its own UsedBy object from the DTO
    /// asset, and that object is separate from this property.
    /// </summary>
    public Core.Person.PersonGridInlineVM UsedBy { get; set; }
    /// <summary>
    /// When built from a DTO, this is the same dictionary instance the DTO holds.
    /// </summary>
    public Dictionary<string, string> Values { get; set; }
    [Display(Name = "Conditional user group")]
    public string ConditionalAgentGroupFormatted { get; set; }
    /// <summary>
    /// Copied as given from the DTO, with no rounding or range check.
    /// </summary>
    [Display(Name = "Maximum vulnerability")]
    public double VulnerabilityMaxScore { get; set; }
}
