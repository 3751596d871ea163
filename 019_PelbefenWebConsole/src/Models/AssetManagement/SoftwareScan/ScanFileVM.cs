namespace Pelbefen.Web.Console.Models.AssetManagement.SoftwareScan;

/// <summary>
/// One file found by a file scan: its path and file.
/// </summary>
public class ScanFileVM
{
    public Guid Id { get; set; }
    public Guid ScanFileId { get; set; }
    public Guid? UniquePathId { get; set; }
    public UniquePathVM? UniquePath { get; set; }
    public Guid? UniqueFileId { get; set; }
    public UniqueFileVM? UniqueFile { get; set; }
}

/// <summary>
/// A file seen in file scans: name, extension, size and hash.
/// </summary>
public class UniqueFileVM
{
    public Guid Id { get; set; }
    public string FileName { get; set; }
    public string? FileExtension { get; set; }
    public long? Size { get; set; }
    public string Hash { get; set; }
}

/// <summary>
/// A folder seen in file scans.
/// </summary>
public class UniquePathVM
{
    public Guid Id { get; set; }
    public string Path { get; set; }
}
