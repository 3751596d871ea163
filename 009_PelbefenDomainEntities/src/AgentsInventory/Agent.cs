/*
 * Records one managed agent: its registration state, check-in times, hardware, network and mobile
 * inventory, and lifecycle dates. Each "Last..." scan or mobile-state navigation has its own
 * nullable Guid key, so an agent can exist with no scans linked. Archiving, liquidation and
 * removal are each stored as a nullable date with a nullable by-id, and only removal also has a
 * navigation. The constructor gives every new instance its own Guid Id as soon as it is created.
 */
using Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;

using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Agents;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared.AgentsInventory;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Pelbefen.Domain.Entities.AgentsInventory.SoftwareScan;

namespace Pelbefen.Domain.Entities.AgentsInventory
{
    public class Agent : BaseModel
    {
        /// <summary>
        /// Calls the base constructor first and then sets Id to a fresh Guid, so any Id the base
        /// leaves behind is replaced.
        /// </summary>
        public Agent() : base()
        {
            this.Id = Guid.NewGuid();
        }

        public bool IsActive { get; set; }

        public AgentRegistrationStatus RegistrationStatus { get; set; }

        public string RegistrationPasswordHash { get; set; }
        /// <summary>
        /// CreatedDate and LastSeenDate are non-nullable, so an unset value reads as
        /// DateTime.MinValue. The reboot and check-in times below are nullable and can stay null.
        /// </summary>
        public DateTime CreatedDate { get; set; }
        public DateTime LastSeenDate { get; set; }
        public DateTime? LastRebootTime { get; set; }
        public DateTime? FirstCheckInTime { get; set; }
        public DateTime? LastCheckInTime { get; set; }

        /// <summary>
        /// Non-nullable key, so every agent carries a type id. The AgentType navigation below is
        /// the object for that key.
        /// </summary>
        public Guid AgentTypeId { get; set; }

        public AgentType AgentType { get; set; }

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
        /// Only the memory size is numeric (a nullable int). MemoryMaxSize and MemorySlotsNumber
        /// are strings, so their values are kept as given and are not checked as numbers.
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

        public string SecureAndroidId { get; set; }
        public string FCMToken { get; set; }

        public string LoggedUser { get; set; }
        public string LastLoggedUserLogin { get; set; }
        public string TeamViewerId { get; set; }

        public string DomainControllerName { get; set; }

        /// <summary>
        /// Optional navigation for the organizational structure. It pairs with the nullable
        /// OrganizationalStructureId further down.
        /// </summary>
        public virtual OrganizationalStructure OrganizationalStructure { get; set; }

        public int? MobileDeviceActivationType { get; set; }

        /// <summary>
        /// A null RemovedDate together with a null RemovedById is how a record with no removal step
        /// is stored.
        /// </summary>
        public DateTime? RemovedDate { get; set; }
        public virtual Guid? AssetId { get; set; }
        /// <summary>
        /// ITMAgentId is a plain int, so when it is not set it reads as 0 rather than null.
        /// </summary>
        public int ITMAgentId { get; set; }
        public Guid? OrganizationalStructureId { get; set; }

        /// <summary>
        /// The latest software scan is held both as a navigation and as a key. LastScanFileId is a
        /// bare Guid with no navigation in this class.
        /// </summary>
        public virtual ScanSoftware LastScanSoftware { get; set; }
        public Guid? LastScanSoftwareId { get; set; }
        //SCAN file ID that started LastScanSoftware
        public Guid? LastScanFileId { get; set; }

        public virtual ScanHardware LastScanHardware { get; set; }
        public Guid? LastScanHardwareId { get; set; }

        public virtual ScanMobileDeviceHardwareSIM LastScanMobileDeviceHardwareSIM { get; set; }
        public Guid? LastScanMobileDeviceHardwareSIMId { get; set; }

        public virtual MobileDeviceLocation LastMobileDeviceLocation { get; set; }
        public Guid? LastMobileDeviceLocationId { get; set; }

        public virtual MobileDeviceConnectivity MobileDeviceConnectivity { get; set; }
        public Guid? MobileDeviceConnectivityId { get; set; }

        public virtual MobileDeviceBatteryState LastMobileDeviceBatteryState { get; set; }
        public Guid? LastMobileDeviceBatteryStateId { get; set; }

        /// <summary>
        /// JsonIgnore keeps the Person object out of System.Text.Json output, while UsedById is
        /// still written.
        /// </summary>
        [JsonIgnore]
        public virtual Person UsedBy { get; set; }
        public Guid? UsedById { get; set; }
        /// <summary>
        /// LastLoggedPersonId and DomainControllerId are plain keys with no navigation here.
        /// DomainControllerName above is stored separately as text.
        /// </summary>
        public Guid? LastLoggedPersonId { get; set; }
        public Guid? DomainControllerId { get; set; }

        public DateTime? ArchivingDate { get; set; }
        public Guid? ArchivingById { get; set; }
        public DateTime? LiquidatedDate { get; set; }
        public Guid? LiquidatedById { get; set; }

        /// <summary>
        /// Same pattern as UsedBy: the UserIdentity object is left out of JSON, and RemovedById
        /// carries the link.
        /// </summary>
        [JsonIgnore]
        public virtual UserIdentity RemovedBy { get; set; }
        public Guid? RemovedById { get; set; }

        // The date until which the warranty is valid.
        public DateTime? WarrantyExpired { get; set; }

        public Guid? ConfigurationGroupId { get; set; }
        public virtual ConfigurationGroup ConfigurationGroup { get; set; }

        /// <summary>
        /// Indicates if the user is in private mode - CannotShareAnything
        /// </summary>
        public bool IsInPrivateMode { get; set; }

        /// <summary>
        /// The external ID for ERP integration.
        /// </summary>
        public string ExternalKey { get; set; }

        public string ChassisType { get; set; }

        public string ChassisSerialNumber { get; set; }

        // Vulnerability information
        public bool? IsAnyVulnerabilities { get; set; }
        /// <summary>
        /// IsAnyVulnerabilities is a nullable bool, so it has three states: true, false and
        /// unknown. VulnerabilityMaxScore can likewise be null.
        /// </summary>
        public double? VulnerabilityMaxScore { get; set; }



        //Value attributes
        public List<AgentAttributeValue> AttributeValues { get; set; }
        /// <summary>
        /// Neither this collection nor AttributeValues is initialised, so both are null on a new
        /// Agent until they are assigned or loaded.
        /// </summary>
        public ICollection<ConfigurationOverride> ConfigurationOverrides { get; set; }
    }
}
