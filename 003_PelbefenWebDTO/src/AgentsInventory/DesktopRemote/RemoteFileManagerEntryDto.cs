/*
 * One file or directory entry in a remote listing, with its size, created and modified times,
 * extension, path and a HasDirectories flag.
 */
namespace Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;

public class RemoteFileManagerEntryDto
{
    public string Name { get; set; }
    public bool IsDirectory { get; set; }
    public long Size { get; set; }
    public DateTime Created { get; set; }
    public string Extension { get; set; }
    public bool HasDirectories { get; set; }
    public DateTime Modified { get; set; }
    public string Path { get; set; }
}
