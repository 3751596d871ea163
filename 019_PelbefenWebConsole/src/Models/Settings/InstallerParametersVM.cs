using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings;

/// <summary>
/// Represents the installer parameter and related configuration settings for the
/// Pelbefen system's integration with server components and security mechanisms,
/// used as a data binder, view model for various configuration forms.
/// </summary>
public class InstallerParametersVM
{
    /// <summary>
    /// The display name is the installer parameter key rather than a readable label, so the form
    /// shows the same name the installer uses.
    /// </summary>
    [Display(Name = "PELBEFEN_API")]
    public string ApiClientBaseAddress { get; set; }

    [Display(Name = "PELBEFEN_API_DRALADEX_ID")]
    public string? DralaDexId { get; set; }

    [Display(Name = "PELBEFEN_API_SERVER_KEY_FINGERPRINT")]
    public string? ServerKeyFingerprint { get; set; }
}
/// <summary>
/// Holds only the anonymous portal on/off switch for its settings form.
/// </summary>
public class AnonymousPortalConfigurationVM {
    [Display(Name = "Anonymous portal enabled")]
    public bool PortalEnabled { get; set; }
}


/// <summary>
/// Each property is a free-text mask string; null means no mask was entered.
/// </summary>
public class AssetMaskVM {
    [Display(Name = "Mask - inventory no")]
    public string? AssetMask { get; set; }
    [Display(Name = "Mask - name")]
    public string? AssetNameValueMask { get; set; }
    [Display(Name = "Mask - allowed user accounts with administrative privileges")]
    public string? AllowedUserAccountsWithAdministrativePrivilegesMaskList { get; set; }
}
