using System;
using System.Collections.Generic;
using Pelbefen.DataAccess.Entities.Models.Credentials;
using Pelbefen.DataAccess.Entities.Models.Network;
using Pelbefen.Shared.Network;

namespace Pelbefen.DataAccess.Entities.Models;

/// <summary>
/// Network scanning task (history).
/// </summary>
public class NetworkHostEF : HorizonEntityBase
{
    /// <summary>
    /// <see cref="Pelbefen.Infrastructure.Network.Shared.NetworkDeviceType"/>.
    /// </summary>
    public int? DeviceType
    {
        // Stored as int rather than as the enum named in the summary, so a cast is needed when
        // reading and writing.
        get; set;
    }

    /// <summary>
    /// Method of device type recognition <see cref="DeviceTypeRecognitionMethod"/>.
    /// </summary>
    public DeviceTypeRecognitionMethod? DeviceTypeRecognitionMethod
    {
        get; set;
    }

    /// <summary>
    /// Confidence percent calculation after device type recognition <see cref="DeviceTypeRecognitionMethod"/>.
    /// </summary>
    public decimal? DeviceTypeConfidencePercent
    {
        // A nullable percent value, for example 87.5 for 87.5 %.
        get; set;
    }

    /// <summary>
    /// It determines when was the date of recognizion of device type.
    /// </summary>
    public DateTime? DeviceTypeRecognizedAt
    {
        get; set;
    }

    /// <summary>
    /// Flag to determine if the device type was specified by user.
    /// </summary>
    public bool IsDeviceTypeSpecifiedByUser
    {
        // A user-set type is marked separately from the recognition method, date and confidence
        // fields.
        get; set;
    }

    /// <summary>
    ///  Host ipv4 address.
    /// </summary>
    public string IPv4Address
    {
        get; set;
    }

    /// <summary>
    /// Ipv4 address network address ( bitwise and ). eg.: host ip address: 192.168.1.116 mask: 255.255.0.0 -> network address: 192.168.0.0.
    /// </summary>
    public string IPv4NetworkAddress
    {
        get; set;
    }

    /// <summary>
    /// Mac address mask.
    /// </summary>
    public string MacAddress
    {
        get; set;
    }

    /// <summary>
    /// IPv4 address subnetwork mask.
    /// </summary>
    public string SubnetMask
    {
        get; set;
    }

    /// <summary>
    /// SNMP Name of network device. ( network interface name , etc. )
    /// </summary>
    public string DNSName
    {
        get; set;
    }

    /// <summary>
    /// /// SNMP Name of network device. ( network interface name , etc. )
    /// </summary>
    public string SNMPName
    {
        get; set;
    }

    /// <summary>
    /// Location of network device. ( network interface name , etc. )
    /// </summary>
    public string SNMPLocation
    {
        get; set;
    }

    /// <summary>
    /// Description of network device. ( network interface name , etc. )
    /// </summary>
    public string SNMPDescription
    {
        get; set;
    }
    /// <summary>
    /// Vendor  of network device. ( network interface name , etc. )
    /// </summary>
    public string NetworkInterfaceVendor
    {
        get; set;
    }

    /// <summary>
    /// Flag to determine if the device replies to SNMP queries or not.
    /// </summary>
    public bool SNMPEnabled
    {
        get; set;
    }

    /// <summary>
    /// Flag to determine if the device replies to WMI queries or not.
    /// </summary>
    public bool WMIEnabled
    {
        get; set;
    }

    /// <summary>
    /// 
    /// Examples:
    /// 0-2 ms =
    /// 2-5 ms = Great
    /// 5-20 ms = Good
    /// 20-45 ms = OK
    /// 20-100 ms
    /// 100-250 ms
    /// 200-500 ms
    /// 250 ms >
    /// 500 ms >
    /// More than 150 ms
    /// </summary>
    public int? ReplyToPingTimeMs
    {
        // Milliseconds. Null means no reply time is stored.
        get; set;
    }

    /// <summary>
    /// Data of the last scanning ( network host / network interface ).
    /// </summary>
    public DateTime? LastScanDate
    {
        get; set;
    }

    /// <summary>
    /// Date when was insert the record in the database.
    /// </summary>
    public DateTime? CreatedDate
    {
        // CreatedDate records insertion of the row. LastScanDate is kept separately for the latest
        // scan.
        get; set;
    }

    /// <summary>
    /// Reference identifier of the SNMP credential, necessary for accessing managed devices within the network range.
    /// </summary>
    public Guid? CredentialSnmpId
    {
        // The host has its own credential keys, separate from those on NetworkDefinitionEF.
        get; set;
    }

    /// <summary>
    /// SNMP credential object, necessary for accessing managed devices within the network range.
    /// </summary>
    public CredentialSnmpEF CredentialSnmp
    {
        get; set;
    }

    /// <summary>
    /// Windows credential object, necessary for accessing managed devices within the network range.
    /// </summary>
    public CredentialWindowsEF CredentialWindows
    {
        get; set;
    }

    /// <summary>
    /// Reference identifier of the Windows credential object, necessary for accessing managed devices within the network range.
    /// </summary>
    public Guid? CredentialWindowsId
    {
        get; set;
    }

    /// <summary>
    /// Not preset, so it is null until loaded or assigned.
    /// </summary>
    public List<NetworkHostInterfaceEF> NetworkInterfaces
    {
        get; set;
    }
}
