/*
 * Extends an agent record with hardware details and a list of custom fields. It also describes a
 * single custom field as name, value and type strings, which GetCustomFieldsAsync returns inside a
 * paged envelope.
 */
namespace Pelbefen.Web.ApiClient.External
{
    public class KaseyaAgentItem : KaseyaAgentDto
    {
        public string ChassisSerialNumber { get; set; }
        public string ChassisType { get; set; }
        public string Manufacturer { get; set; }
        public string ProductName { get; set; }
        public string MotherboardManufacturer { get; set; }
        public string MotherboardProduct { get; set; }
        public string MotherboardVersion { get; set; }
        public string MotherboardSerialNumber { get; set; }
        public string DiskDriveType { get; set; }
        /// <summary>
        /// CpuType and RamMBytes hide the inherited properties of the same name, so code holding
        /// this object as KaseyaAgentDto reads separate values.
        /// </summary>
        public string CpuType { get; set; }
        public int? RamMBytes { get; set; }
        public string MaxMemorySize { get; set; }
        public string MemorySlots { get; set; }
        public string DnsComputerName { get; set; }
        public List<KaseyaCustomFieldDto> CustomFields { get; set; }
    }
    public class KaseyaCustomFieldDto
    {
        public string FieldName { get; set; }
        public string FieldValue { get; set; }
        public string FieldType { get; set; }
    }
}
