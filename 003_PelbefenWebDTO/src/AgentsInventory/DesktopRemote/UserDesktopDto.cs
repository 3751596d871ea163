/*
 * One desktop, identified by name and index, with its horizontal and vertical resolution.
 */
namespace Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;

public class UserDesktopDto
{
    public string Name { get; set; }
    public int Index { get; set; }
    public int ResolutionX { get; set; }
    public int ResolutionY { get; set; }
}
