/*
 * Groups each user's desktops for one agent; UserDesktops starts as an empty list.
 */
namespace Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;

public class RemoteDesktopInfoDto
{
    public Guid AgentId { get; set; }

    public List<UserDesktopsDto> UserDesktops { get; set; } = new();
}
