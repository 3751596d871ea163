namespace Pelbefen.Web.DTO.AgentsInventory.SoftwareScan;

/// <summary>
/// One installed program as an agent reports it in a software scan.
/// </summary>
public class ScanArpPutDataDto
{
    public string Name { get; set; }
    public DateTime? InstallationDate { get; set; }
    public string? Version { get; set; }
    public string? UserProfile { get; set; }
}
