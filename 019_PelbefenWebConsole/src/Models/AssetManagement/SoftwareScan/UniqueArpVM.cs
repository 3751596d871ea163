namespace Pelbefen.Web.Console.Models.AssetManagement.SoftwareScan;

/// <summary>
/// An application name seen in software scans, with its vulnerability summary.
/// </summary>
public class UniqueArpVM
{
    public Guid Id { get; set; }
    public string ARPName { get; set; }
    public double VulnerabilityMaxScore { get; set; }
    public int VulnerabilityCount { get; set; }
}
