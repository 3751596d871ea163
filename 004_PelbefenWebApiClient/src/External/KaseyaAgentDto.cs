/*
 * Holds one managed-machine record from a Kaseya response. It is read as the items of
 * KaseyaAgentsResponseDto's Result list and is extended by KaseyaAgentItem. Every property has a
 * public setter and no logic, so each value is exactly what deserialization supplies. Numeric and
 * date fields are nullable, so a missing or null JSON value stays null instead of becoming zero.
 * String fields likewise stay null when absent.
 */
namespace Pelbefen.Web.ApiClient.External
{
    public class KaseyaAgentDto
    {
        public string AgentId { get; set; }
        public string AgentName { get; set; }
        public int? Online { get; set; }
        public string OSType { get; set; }
        public string OSInfo { get; set; }
        public string OrgId { get; set; }
        public string MachineGroupId { get; set; }
        public string MachineGroup { get; set; }
        public string ComputerName { get; set; }
        public string IPv6Address { get; set; }
        public string IPAddress { get; set; }
        public string MacAddr { get; set; }
        public string OperatingSystem { get; set; }
        public string OSVersion { get; set; }
        public string LastLoggedInUser { get; set; }
        public DateTime? LastRebootTime { get; set; }
        public DateTime? LastCheckInTime { get; set; }
        public string Country { get; set; }
        public string CurrentUser { get; set; }
        public string Contact { get; set; }
        public string TimeZone { get; set; }
        public int? RamMBytes { get; set; }
        public int? CpuCount { get; set; }
        public int? CpuSpeed { get; set; }
        public string CpuType { get; set; }
        public string DomainWorkgroup { get; set; }
        public int? AgentFlags { get; set; }
        public int? AgentVersion { get; set; }
        public string ToolTipNotes { get; set; }
        public int? ShowToolTip { get; set; }
        public string DefaultGateway { get; set; }
        public string DNSServer1 { get; set; }
        public string DNSServer2 { get; set; }
        public string DHCPServer { get; set; }
        public string PrimaryWINS { get; set; }
        public string SecondaryWINS { get; set; }
        public string ConnectionGatewayIP { get; set; }
        public DateTime? FirstCheckIn { get; set; }
        public string PrimaryKServer { get; set; }
        public string SecondaryKServer { get; set; }
        public DateTime? CreationDate { get; set; }
        public DateTime? TransitionTime { get; set; }
        /// <summary>
        /// This bool is not nullable like the other flags, so an absent value leaves it false, and
        /// a JSON null makes JsonConvert fail with a conversion error.
        /// </summary>
        public bool OneClickAccess { get; set; }
        public string AdminContact { get; set; }
        public string SystemSerialNumber { get; set; }
        public string ContactPhone { get; set; }
        public string ContactEmail { get; set; }
        /// <summary>
        /// Typed as object, so no shape is fixed here. When read with JsonConvert, it holds a
        /// JObject or JArray for structured JSON and a plain value otherwise.
        /// </summary>
        public object Attributes { get; set; }
    }
}
