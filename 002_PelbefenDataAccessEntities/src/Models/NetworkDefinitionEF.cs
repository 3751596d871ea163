using Pelbefen.DataAccess.Entities.ModelPartials;
using System;
using Pelbefen.DataAccess.Entities.Models.Credentials;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Models;

/// <summary>
/// Network defination, start point of the scanning.
/// </summary>
public partial class NetworkDefinitionEF : HorizonEntityBase
{
    /// <summary>
    /// Identify naming of the customer's network.
    /// </summary>
    public string Name
    {
        get; set;
    }

    /// <summary>
    /// Start point IP address of the range.
    /// </summary>
    public string Ipv4Address1
    {
        get; set;
    }

    /// <summary>
    /// End point IP address of the range.
    /// </summary>
    public string Ipv4Address2
    {
        get; set;
    }

    /// <summary>
    /// Subnet mask of the range.
    /// </summary>
    public string SubnetMask
    {
        get; set;
    }

    /// <summary>
    /// It indicates whether this entire subnetwork belongs to the customer's jurisdiction or whether it has a jurisdiction over a partial address region.
    /// </summary>
    public bool IsEntireSubnet
    {
        // When false, only the part of the subnet between Ipv4Address1 and Ipv4Address2 is in
        // scope.
        get; set;
    }

    /// <summary>
    /// Reference identifier of the SNMP credential, necessary for accessing managed devices within the network range.
    /// </summary>
    public Guid? CredentialSnmpId
    {
        // SNMP and Windows credentials are independent and optional, so a range can have one, both
        // or neither.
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
    /// Reference identifier of the Windows credential object, necessary for accessing managed devices within the network range.
    /// </summary>
    public Guid? CredentialWindowsId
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
    /// Identification of network devices based only on name or IP address.
    /// (Only network devices can be identified based on their hardware numbers, such as SNMP engine id.)
    /// </summary>
    public bool IdentifyDevicesOnlyByNameOrIPAddress
    {
        get; set;
    }
}
