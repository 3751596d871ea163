/*
 * Request to rename the item at Path to Name, with an optional author.
 */
namespace Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;

public class RemoteFileManagerRenameRequestDto
{
    public string Path { get; set; }
    public string Name { get; set; }
    public string? RequestAuthor { get; set; }
}
