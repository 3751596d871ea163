using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.AgentsInventory.SoftwareScan;

/// <summary>
/// One file found by a file scan: the scan it belongs to, its path and its file record.
/// </summary>
public class ScanFileDetailDto : BaseDto
{
    public Guid Id { get; set; }
    public Guid ScanFileId { get; set; }
    public Guid? UniquePathId { get; set; }
    public UniquePathDto? UniquePath { get; set; }
    public Guid? UniqueFileId { get; set; }
    public UniqueFileDto? UniqueFile { get; set; }
}
