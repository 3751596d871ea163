/*
 * Name, content type and size of a remote file.
 */
namespace Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;

public class RemoteFileManagerFileInfoDto
{
    public string FileName { get; set; }
    public string ContentType { get; set; }
    public long Size { get; set; }
}
