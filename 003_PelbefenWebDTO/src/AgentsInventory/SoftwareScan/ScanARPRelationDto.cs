using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.AgentsInventory.SoftwareScan;

/// <summary>
/// Link between a scanned program and a CVE record.
/// </summary>
public class ScanARPRelationDto : BaseDto
{
    public Guid Id { get; set; }
    public Guid? ScanARPId { get; set; }
    public Guid? VulnerabilitiesCveRecordId { get; set; }
    public VulnerabilitiesCveRecordDto? VulnerabilitiesCveRecord { get; set; }
}
