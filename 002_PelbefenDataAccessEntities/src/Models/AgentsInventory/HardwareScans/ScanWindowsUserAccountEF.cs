namespace Pelbefen.DataAccess.Entities.Models.AgentsInventory.HardwareScans;

/// <summary>
/// Row of the ScanWindowsUserAccount table; its properties follow the domain entity it is mapped to and the columns its migrations add.
/// </summary>
public class ScanWindowsUserAccountEF : HorizonEntityBase
{
    public ScanHardwareEF ScanWindows { get; set; }
    public Guid ScanWindowsId { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public DateTime InstallDate { get; set; }
    public string Caption { get; set; }
    public string Status { get; set; }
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
    public bool? _Disallowed { get; set; }
}
