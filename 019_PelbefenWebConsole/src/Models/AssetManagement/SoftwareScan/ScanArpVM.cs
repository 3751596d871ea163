/*
 * Carries one application entry of a software scan as plain settable properties: links to its scan
 * and to a shared unique application record, install details, vulnerability figures and a few
 * preformatted text fields. It has no behaviour of its own, and the grids read its properties by
 * name.
 */
namespace Pelbefen.Web.Console.Models.AssetManagement.SoftwareScan;

/// <summary>
/// One installed application (ARP entry) of a software scan, with its known vulnerabilities.
/// </summary>
public class ScanArpVM
{
    public Guid Id { get; set; }
    public Guid ScanSoftwareId { get; set; }
    public Guid UniqueARPId { get; set; }
    /// <summary>
    /// This is nullable even though UniqueARPId is not, so the id can be set while the related
    /// object is absent. The agent ARP grid takes its Name column from this object.
    /// </summary>
    public UniqueArpVM? UniqueARP { get; set; }
    public string? ApplicationName { get; set; }
    public DateTime? InstallationDate { get; set; }
    public string? Version { get; set; }
    public string? ArpVersion { get; set; }
    public string? UserProfile { get; set; }
    public int VulnerabilitiesCount { get; set; }
    public double VulnerabilitiesMaxScore { get; set; }
    public string? Vulnerabilities { get; set; }
    public double CVSSScore { get; set; }
    public string? CveDescription { get; set; }
    public string? FirstSeenAsString { get; set; }
    public string? LastSeenAsString { get; set; }
    public string? EmailAddressAsString { get; set; }
    public string? ProductAsString { get; set; }
    public string? ProducerAsString { get; set; }
    public bool IsLicenseAssigned { get; set; }
}
