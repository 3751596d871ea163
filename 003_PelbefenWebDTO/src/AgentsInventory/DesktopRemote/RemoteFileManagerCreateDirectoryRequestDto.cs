/*
 * Request to create a directory called Name under an optional Target, with an optional author.
 */
namespace Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;

public class RemoteFileManagerCreateDirectoryRequestDto
{
    public string? Target { get; set; }
    public string Name { get; set; }
    public string? RequestAuthor { get; set; }
}
