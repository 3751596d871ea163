/*
 * Flat model for one discovered network host, used by the host grid and by the Windows scan model;
 * the [Display] names supply captions. Name is derived: it prefers DNSName and falls back to
 * SNMPName, so a host known only over SNMP still gets a label. Nullable members such as Id,
 * ReplyToPingTimeMs and the dates can be missing. DeviceType is a plain int coded like the host
 * grid's type list.
 */
using Pelbefen.Shared.Network;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.DataSource.Network
{
    public class DeviceVM
    {
        public Guid? Id { get; set; }
        [Display(Name = "DNS Name")]
        public string DNSName { get; set; }
        [Display(Name = "[SNMP] Name")]
        public string SNMPName { get; set; }
        [Display(Name = "Name")]
        public string Name => !string.IsNullOrEmpty(DNSName) ? DNSName : SNMPName;
        [Display(Name = "IPv4 Address")]
        public string IPv4Address { get; set; }
        [Display(Name = "IPv4 Network Address")]
        public string IPv4NetworkAddress { get; set; }
        [Display(Name = "Subnet Mask")]
        public string SubnetMask { get; set; }
        [Display(Name = "Mac Address")]
        public string MacAddress { get; set; }
        [Display(Name = "Interface vendor")]
        public string NetworkInterfaceVendor { get; set; }
        public bool SNMPEnabled { get; set; }
        [Display(Name = "[SNMP] Description")]
        public string SNMPDescription { get; set; }
        [Display(Name = "[SNMP] Location")]
        public string SNMPLocation { get; set; }
        [Display(Name = "Ping response [ms]")]
        public int? ReplyToPingTimeMs { get; set; }
        [Display(Name = "Created date")]
        public DateTime? CreatedDate { get; set; }
        [Display(Name = "Last scan")]
        public DateTime? LastScanDate { get; set; }
        /// <summary>
        /// The host grid maps codes 0 to 4 to Workstation, Server, Printer, Network device and
        /// Unknown device.
        /// </summary>
        [Display(Name = "Device type")]
        public int DeviceType { get; set; }
        [Display(Name = "Device type - recognition date")]
        public DateTime? DeviceTypeRecognizedAt { get; set; }
        /// <summary>
        /// Nullable, so a device without a recognised type can carry no confidence value.
        /// </summary>
        [Display(Name = "Device type - recognition confidence [%]")]
        public decimal? DeviceTypeConfidencePercent { get; set; }
        [Display(Name = "Device type - recognition method")]
        public DeviceTypeRecognitionMethod? DeviceTypeRecognitionMethod { get; set; }
        public DeviceVM() { }
    }
}
