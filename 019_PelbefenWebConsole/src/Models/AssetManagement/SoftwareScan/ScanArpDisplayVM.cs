namespace Pelbefen.Web.Console.Models.AssetManagement.SoftwareScan;

/// <summary>
/// An installed application (ARP entry) as lists show it: its name and version.
/// </summary>
public class ScanArpDisplayVM
{
    public Guid Id { get; set; }
    public UniqueArpVM? UniqueARP { get; set; }
    public string? Version { get; set; }
    public DateTime? InstallationDate { get; set; }
}
