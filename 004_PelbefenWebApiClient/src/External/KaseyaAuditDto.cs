/*
 * Holds one audit record with an agent's system, network, hardware and disk details. It is read as
 * the items of KaseyaAuditResponseDto's Result list. Several fields repeat KaseyaAgentDto data
 * under different spellings, such as IpAddress against IPAddress. JsonConvert matches property
 * names without regard to case by default, so names that differ only by case read the same JSON
 * name. Numeric and date fields are nullable, so absent values stay null.
 */
namespace Pelbefen.Web.ApiClient.External
{
    public class KaseyaAuditDto
    {
        public string AgentGuid { get; set; }
        public string DisplayName { get; set; }
        public int? TimezoneOffset { get; set; }
        public string CurrentLogin { get; set; }
        public int? AgentType { get; set; }
        public DateTime? RebootTime { get; set; }
        public DateTime? LastCheckinTime { get; set; }
        public string GroupName { get; set; }
        public DateTime? FirstCheckinTime { get; set; }
        public string TimeZone { get; set; }
        public int? WorkgroupDomainType { get; set; }
        public string WorkgroupDomainName { get; set; }
        public string ComputerName { get; set; }
        public string DnsComputerName { get; set; }
        public string OsType { get; set; }
        public string OsInfo { get; set; }
        public string IpAddress { get; set; }
        public string Ipv6Address { get; set; }
        public string SubnetMask { get; set; }
        public string DefaultGateway { get; set; }
        public string ConnectionGatewayIp { get; set; }
        public string GatewayCountry { get; set; }
        public string MacAddress { get; set; }
        public string DnsServer1 { get; set; }
        public string DnsServer2 { get; set; }
        public int? DhcpEnabled { get; set; }
        public string DhcpServer { get; set; }
        public int? WinsEnabled { get; set; }
        /// <summary>
        /// Typed as object, so JsonConvert accepts any JSON value here, whether plain or
        /// structured. The same holds for SecondaryWinsServer and LoginName.
        /// </summary>
        public object PrimaryWinsServer { get; set; }
        public object SecondaryWinsServer { get; set; }
        public string CpuType { get; set; }
        public int? CpuSpeed { get; set; }
        public int? CpuCount { get; set; }
        public int? RamMBytes { get; set; }
        public int? AgentVersion { get; set; }
        public string LastLoginName { get; set; }
        public object LoginName { get; set; }
        public string PrimaryKServer { get; set; }
        public string SecondaryKServer { get; set; }
        /// <summary>
        /// Kept as text, like ExternalBusSpeed, MaxMemorySize and the processor speed fields. These
        /// values are stored as received with no numeric parsing, and JsonConvert turns a JSON
        /// number into its string form.
        /// </summary>
        public string QuickCheckinPeriod { get; set; }
        public string ContactName { get; set; }
        public string ContactEmail { get; set; }
        public string ContactPhone { get; set; }
        public string ContactNotes { get; set; }
        public string Manufacturer { get; set; }
        public string ProductName { get; set; }
        public string SystemVersion { get; set; }
        public string SystemSerialNumber { get; set; }
        public string ChassisSerialNumber { get; set; }
        public string ChassisAssetTag { get; set; }
        public string ExternalBusSpeed { get; set; }
        public string MaxMemorySize { get; set; }
        public string MemorySlots { get; set; }
        public string ChassisManufacturer { get; set; }
        public string ChassisType { get; set; }
        public string ChassisVersion { get; set; }
        public string MotherboardManufacturer { get; set; }
        public string MotherboardProduct { get; set; }
        public string MotherboardVersion { get; set; }
        public string MotherboardSerialNumber { get; set; }
        public string ProcessorFamily { get; set; }
        public string ProcessorManufacturer { get; set; }
        public string ProcessorVersion { get; set; }
        public string ProcessorMaxSpeed { get; set; }
        public string ProcessorCurrentSpeed { get; set; }
        /// <summary>
        /// The disk figures are int?, so a value outside Int32 range makes deserialization fail.
        /// Units are whatever the response uses.
        /// </summary>
        public int? FreeSpace { get; set; }
        public int? UsedSpace { get; set; }
        public int? TotalSize { get; set; }
        public int? NumberOfDrives { get; set; }
        /// <summary>
        /// The purchase and warranty dates are objects rather than DateTime?, so any JSON value is
        /// accepted without a parse error, even text that is not a valid date.
        /// </summary>
        public object SysPurchaseDate { get; set; }
        public object SysWarrantyExpireDate { get; set; }
    }
}
