/*
 * Request to delete the item at Path, with an optional requesting author.
 */
namespace Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;

public class RemoteFileManagerDeleteRequestDto
{
    public string Path { get; set; }
    public string? RequestAuthor { get; set; }
}
