/*
 * Request to download the file at Path, tagged with a TransferId Guid and an optional author.
 */
namespace Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;

public class RemoteFileManagerDownloadRequestDto
{
    public Guid TransferId { get; set; }
    public string Path { get; set; }
    public string? RequestAuthor { get; set; }
}
