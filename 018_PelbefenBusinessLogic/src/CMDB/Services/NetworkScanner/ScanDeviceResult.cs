using Pelbefen.DevicesDiscovery.Network.Discovery.Data;

namespace Pelbefen.BusinessLogic.CMDB.Services.NetworkScanner
{
    /// <summary>
    /// Represents the result of a device scan on a network.
    /// </summary>
    public class ScanDeviceResult
    {
        public DeviceBasicData BasicData { get; set; }
        /// <summary>
        /// Null when no SNMP data was collected; host SNMP fields are then stored as null.
        /// </summary>
        public SNMPDeviceSystemInfo? SNMPData { get; set; }
    }
}
