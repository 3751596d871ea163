using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.AgentsInventory.SoftwareScan;

/// <summary>
/// A file as stored once for all scans, keyed by the hash of its name and size.
/// </summary>
public class UniqueFileDto : BaseDto
{
    public Guid Id { get; set; }
    public string FileName { get; set; }
    public string? FileExtension { get; set; }
    public long? Size { get; set; }
    public string Hash { get; set; }
}
