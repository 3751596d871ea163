using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.AgentsInventory.SoftwareScan;

/// <summary>
/// A program name with the number of latest scans that list it.
/// </summary>
public class ARPApplicationCountDto : BaseDto
{
    public Guid Id { get; set; }
    public string ApplicationName { get; set; }
    public int Count { get; set; }
    public double VulnerabilitiesMaxScore { get; set; }
    public int VulnerabilitiesCount { get; set; }
    public Guid? ScanARPId { get; set; }
}
