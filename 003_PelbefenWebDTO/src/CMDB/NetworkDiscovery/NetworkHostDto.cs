using Pelbefen.Shared.Network;
using Pelbefen.Web.DTO.Common;
using System;

namespace Pelbefen.Web.DTO.CMDB.NetworkDiscovery
{
    /// <summary>
    /// NetworkHostDto
    /// </summary>
    public class NetworkHostDto : BaseDto
    {
        #region ===== Properties =================================================================
        /// <summary>
        /// Id
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// DeviceType
        /// </summary>
        public int DeviceType { get; set; }

        /// <summary>
        /// DeviceTypeRecognitionMethod
        /// </summary>
        public DeviceTypeRecognitionMethod? DeviceTypeRecognitionMethod { get; set; }

        /// <summary>
        /// DeviceTypeConfidencePercent
        /// </summary>
        public decimal? DeviceTypeConfidencePercent { get; set; }

        /// <summary>
        /// DeviceTypeRecognizedAt
        /// </summary>
        public DateTime? DeviceTypeRecognizedAt { get; set; }

        /// <summary>
        /// IPv4Address
        /// </summary>
        public string IPv4Address { get; set; }

        /// <summary>
        /// IPv4Network
        /// </summary>
        public string IPv4NetworkAddress { get; set; }

        /// <summary>
        /// MacAddress
        /// </summary>
        public string MacAddress { get; set; }

        /// <summary>
        /// SubnetMask
        /// </summary>
        public string SubnetMask { get; set; }

        /// <summary>
        /// DNSName
        /// </summary>
        public string DNSName { get; set; }

        /// <summary>
        /// SNMPName
        /// </summary>
        public string SNMPName { get; set; }

        /// <summary>
        /// SNMPLocation
        /// </summary>
        public string SNMPLocation { get; set; }

        /// <summary>
        /// SNMPDescription
        /// </summary>
        public string SNMPDescription { get; set; }

        /// <summary>
        /// NetworkInterfaceVendor
        /// </summary>
        public string NetworkInterfaceVendor { get; set; }

        /// <summary>
        /// SNMPEnabled
        /// </summary>
        public bool SNMPEnabled { get; set; }

        /// <summary>
        /// WMIEnabled
        /// </summary>
        public bool WMIEnabled { get; set; }

        /// <summary>
        /// ReplyToPingTimeMs
        /// </summary>
        public int? ReplyToPingTimeMs { get; set; }

        /// <summary>
        /// LastScanDate
        /// </summary>
        public DateTime? LastScanDate { get; set; }

        /// <summary>
        /// CreatedDate
        /// </summary>
        public DateTime? CreatedDate { get; set; }

        #endregion ===========================================================================(Properties)
    }
}
