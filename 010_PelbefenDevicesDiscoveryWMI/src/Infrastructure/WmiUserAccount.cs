/*
 * Maps one CIM instance that describes a user account to IUserAccount, reading each flag and
 * identifier by name on every access.
 */
using Microsoft.Management.Infrastructure;
using Pelbefen.DevicesDiscovery.WMI.Discovery;

namespace Pelbefen.DevicesDiscovery.WMI.Infrastructure;

public class WmiUserAccount(CimInstance instance) : WmiObject(instance), IUserAccount
{
    public uint AccountType => Property<uint>("AccountType");
    public bool Disabled => Property<bool>("Disabled");
    public string Domain => Property<string>("Domain");
    public string FullName => Property<string>("FullName");
    public bool LocalAccount => Property<bool>("LocalAccount");
    public bool Lockout => Property<bool>("Lockout");
    public bool PasswordChangeable => Property<bool>("PasswordChangeable");
    public bool PasswordExpires => Property<bool>("PasswordExpires");
    public bool PasswordRequired => Property<bool>("PasswordRequired");
    public string SID => Property<string>("SID");
    /// <summary>
    /// SIDType is read as a byte and widened to ushort, so it stays within 0 to 255.
    /// </summary>
    public ushort SIDType => Property<byte>("SIDType");
    /// <summary>
    /// The member name carries a leading underscore, but it reads the property named LocalAdmin.
    /// </summary>
    public bool _LocalAdmin => Property<bool>("LocalAdmin");
}
