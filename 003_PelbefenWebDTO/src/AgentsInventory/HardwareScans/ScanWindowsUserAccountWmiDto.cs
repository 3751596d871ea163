namespace Pelbefen.Web.DTO.AgentsInventory.HardwareScans;

/// <summary>
/// A Win32 user account as the Windows agent reads it from WMI; _LocalAdmin is set by the agent
/// for members of the local Administrators group.
/// </summary>
public class ScanWindowsUserAccountWmiDto : ScanWindowsElementWmiDto
{
    public uint AccountType { get; set; }
    public bool Disabled { get; set; }
    public string Domain { get; set; }
    public string FullName { get; set; }
    public bool LocalAccount { get; set; }
    public bool Lockout { get; set; }
    public bool PasswordChangeable { get; set; }
    public bool PasswordExpires { get; set; }
    public bool PasswordRequired { get; set; }
    public string SID { get; set; }
    public ushort SIDType { get; set; }
    public bool _LocalAdmin { get; set; }
}
