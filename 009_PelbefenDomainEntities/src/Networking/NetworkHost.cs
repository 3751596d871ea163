/*
 * Describes one host found on the network: addresses, names and SNMP details, the detected device
 * type with how, when and how confidently it was recognised, ping reply time, scan and creation
 * times, and its interfaces. SNMPEnabled and WMIEnabled start false. NetworkInterfaces is not
 * initialised, so it stays null until assigned or loaded.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared.Network;
using System;
using System.Collections.Generic;

namespace Pelbefen.Domain.Entities.Networking
{
    public class NetworkHost : BaseModel
    {
        public int? DeviceType { get; set; }

        public DeviceTypeRecognitionMethod? DeviceTypeRecognitionMethod { get; set; }

        public decimal? DeviceTypeConfidencePercent { get; set; }

        public DateTime? DeviceTypeRecognizedAt { get; set; }

		public string IPv4Address { get; set; }

		public string IPv4NetworkAddress { get; set; }
		
		public string MacAddress { get; set; }

		public string SubnetMask { get; set; }

		public string DNSName { get; set; }

		public string SNMPName { get; set; }

		public string SNMPLocation { get; set; }

		public string SNMPDescription { get; set; }

		public string NetworkInterfaceVendor { get; set; }

		public bool SNMPEnabled { get; set; } = false;

		public bool WMIEnabled { get; set; } = false;

		public int? ReplyToPingTimeMs { get; set; }

		public DateTime? LastScanDate { get; set; }

		public DateTime? CreatedDate { get; set; }

        public List<NetworkHostInterface> NetworkInterfaces { get; set; }
    }
}
