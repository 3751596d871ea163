namespace Pelbefen.Web.Console.Models.AssetManagement.SoftwareScan;

/// <summary>
/// One software scan of an agent.
/// </summary>
public class ScanSoftwareVM
{
    public Guid Id { get; set; }
    public Guid AgentId { get; set; }
    public DateTime? ScanDate { get; set; }
}
