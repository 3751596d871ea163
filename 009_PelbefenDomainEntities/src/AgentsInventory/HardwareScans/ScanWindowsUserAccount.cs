/*
 * Windows user account found by a hardware scan. FromDto builds one from its WMI DTO, copying the
 * shared element fields (name, description, install date, caption, status) and the account fields
 * one to one, with no conversion or validation.
 */
using Pelbefen.Web.DTO.AgentsInventory.HardwareScans;

namespace Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;

public class ScanWindowsUserAccount : ScanWindowsElement
{
    /// <summary>
    /// Each instance gets a fresh Id, including those made by FromDto, because its object
    /// initializer runs this constructor first.
    /// </summary>
    public ScanWindowsUserAccount()
    {
        Id = Guid.NewGuid();
    }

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
    /// <summary>
    /// This property is nullable and is not set by FromDto, so a converted account starts with null
    /// here.
    /// </summary>
    public bool? _Disallowed { get; set; }

    public static ScanWindowsUserAccount FromDto(ScanWindowsUserAccountWmiDto dto)
    {
        return new ScanWindowsUserAccount
        {
            Name = dto.Name,
            Description = dto.Description,
            InstallDate = dto.InstallDate,
            Caption = dto.Caption,
            Status = dto.Status,
            AccountType = dto.AccountType,
            Disabled = dto.Disabled,
            Domain = dto.Domain,
            FullName = dto.FullName,
            LocalAccount = dto.LocalAccount,
            Lockout = dto.Lockout,
            PasswordChangeable = dto.PasswordChangeable,
            PasswordExpires = dto.PasswordExpires,
            PasswordRequired = dto.PasswordRequired,
            SID = dto.SID,
            SIDType = dto.SIDType,
            _LocalAdmin = dto._LocalAdmin
        };
    }

}
