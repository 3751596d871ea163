/*
 * Request to read the location given by an optional Target, with an optional author.
 */
namespace Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;

public class RemoteFileManagerReadRequestDto
{
    public string? Target { get; set; }
    public string? RequestAuthor { get; set; }
}
