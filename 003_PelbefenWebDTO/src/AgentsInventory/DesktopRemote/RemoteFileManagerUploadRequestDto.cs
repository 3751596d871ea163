/*
 * Request to upload a file called FileName into an optional Target, tagged with a TransferId and
 * an optional author.
 */
namespace Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;

public class RemoteFileManagerUploadRequestDto
{
    public Guid TransferId { get; set; }
    public string? Target { get; set; }
    public string FileName { get; set; }
    public string? RequestAuthor { get; set; }
}
