/*
 * Records one interface of a NetworkHost: identity, IPv4 and MAC addressing, type and media,
 * speeds, duplex, MTU, status bytes, slot, sub-slot and port, and hardware details. Nearly every
 * value is nullable, so a value a scan does not report can stay unset. NetworkHostId is a
 * non-nullable Guid, so every interface must belong to a host.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared.Network;
using System;
using Newtonsoft.Json;

namespace Pelbefen.Domain.Entities.Networking
{
    public class NetworkHostInterface : BaseModel
    {
        public int? InterfaceIndex { get; set; }

        public string Name { get; set; }

		public string Description { get; set; }

		public string Alias { get; set; }

		public string IPv4Address { get; set; }
		
		public string IPv4NetworkAddress { get; set; }
		
		public string MacAddress { get; set; }

		public string SubnetMask { get; set; }

        public int? InterfaceType { get; set; }

        public string MediaType { get; set; }

        public string ConnectorType { get; set; }

        /// <summary>
        /// Speed and MaxSpeed are long, so they hold values beyond the int range.
        /// </summary>
        public long? Speed { get; set; }

		public long? MaxSpeed { get; set; }

		public byte? DuplexMode { get; set; }

		public int? Mtu { get; set; }

		public byte? AdminStatus { get; set; }

		public byte? OperationalStatus { get; set; }
        
		public bool? IsPhysical { get; set; }
        
		public bool? IsEnabled { get; set; }

		public short? SlotNumber { get; set; }

		public short? SubSlotNumber { get; set; }

		public short? PortNumber { get; set; }

		public string Vendor { get; set; }

		public string Model { get; set; }

		public string SerialNumber { get; set; }

		public Guid NetworkHostId { get; set; }

		public NetworkHost NetworkHost { get; set; }
    }
}
